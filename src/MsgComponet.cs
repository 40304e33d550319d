/*
 * Fills one inbox row from a MsgModel. deleteItem marks the message as read on the server and
 * refreshes each unread counter that is present.
 */
using UnityEngine;
using UnityEngine.UI;
using UIWidgetsSamples;

public class MsgComponet : MonoBehaviour
{
	[SerializeField]
	GameObject Avatar;

	[SerializeField]
	Text Sender;

	[SerializeField]
	Text Msg;

	[SerializeField]
	GameObject imgNew;

	[SerializeField]
	Text TxtTime;

	[SerializeField]
	public int Id;




    void Start()
    {

    }
	void Update()
	{

	}

	public void setDataListMsg(MsgModel userData)
	{
		ListViewImagesComponent avatar = Avatar.GetComponent<ListViewImagesComponent>();
		// The avatar is fetched only on a local-area connection (Wi-Fi or wired); on other
		// connections the avatar component is left as it was.
		if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
		{
			ListViewImagesItem item = new ListViewImagesItem();
			item.Url = MPHelper.GetAvatarUrl(userData.Avatar);
			item.Height = 70;
			avatar.SetData(item);
		}
		imgNew.SetActive(!userData.Read);
		Sender.text = userData.Sender;
		Msg.text = userData.Msg;
		this.TxtTime.text = userData.Date;
		Id =userData.Id;;
	}

	public void deleteItem()
	{
		// Sends a read request for Id, keeps the local unread count from going below zero, and
		// updates the home and out-game header badges when those objects exist.
		UDPConnection.getInstance().sendRequest(RequestDataModel.ReadMsgBox(this.Id));
		BaseGameController.myPlayer.UnreadMsg--;
		if(BaseGameController.myPlayer.UnreadMsg<0){
			BaseGameController.myPlayer.UnreadMsg = 0;
		}
		imgNew.SetActive(false);
		HomeController homeCOtroller = BaseGameController.topController.gameObject.GetComponent<HomeController>();
		if(homeCOtroller!=null){
			homeCOtroller.UpdateUnReadMSg();
		}
		// out game
		GameObject g = GameObject.FindGameObjectWithTag("HeaderOutGame");
        if (g != null)
        {
            g.GetComponent<HeaderOutGameController>().updateUnReadMsg();
        }

	}
}
