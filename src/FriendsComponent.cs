using UnityEngine;
using UnityEngine.UI;
using UIWidgetsSamples;

/// <summary>
/// One row of the friends list (type 1) or of the search results (type 2); both show the same fields.
/// </summary>
public class FriendsComponent : MonoBehaviour
{
    [SerializeField]
    GameObject Avatar;

    [SerializeField]
    Text UserName;

    [SerializeField]
    Text Level;

    [SerializeField]
    Text Money;

    [SerializeField]
    public int Id;

    public void setDataListFrends(FriendModel friend, int type)
    {
        // As in the other lists, the avatar is fetched only on a local-area network.
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            ListViewImagesItem item = new ListViewImagesItem();
            item.Url = MPHelper.GetAvatarUrl(friend.Avatar);
            item.Height = 70f;
            Avatar.GetComponent<ListViewImagesComponent>().SetData(item);
        }
        UserName.text = friend.UserName;
        Level.text = "Level " + friend.Level;
        Money.text = MPHelper.FormatMoney(friend.Money);
        Id = friend.Uid;
    }
}
