using UnityEngine;
using UnityEngine.UI;
using UIWidgetsSamples;

/// <summary>
/// The popup with another player's profile; btnKetBan (add friend) is hidden by callers that
/// open it for a player who should not get the offer.
/// </summary>
public class ProfileCompoment : MonoBehaviour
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
    Text TxtId;

    public GameObject btnKetBan;

    public void setDataProfile(ProfileModel profile)
    {
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            ListViewImagesItem item = new ListViewImagesItem();
            item.Url = MPHelper.GetAvatarUrl(profile.Avatar);
            item.Height = 70f;
            Avatar.GetComponent<ListViewImagesComponent>().SetData(item);
        }
        UserName.text = profile.UserName;
        Level.text = "Level " + profile.Level;
        Money.text = MPHelper.FormatMoney(profile.Money);
        TxtId.text = "ID: " + profile.Uid;
    }
}
