/*
 * Fills the out-of-game player panel from a UserModel. LoadPlayerData writes the level, the
 * formatted money and the user name into whichever Text fields are assigned, and on a local-area
 * connection it passes an avatar URL to an image list view. UpdatePlayerMoney refreshes only the
 * money text.
 */
using UIWidgetsSamples;
using UnityEngine;
using UnityEngine.UI;

public class OutGamePlayerController : MonoBehaviour {

  [SerializeField]
  private GameObject Avatar;

  [SerializeField]
  private Text Level;

  [SerializeField]
  private Slider SliderExp;

  [SerializeField]
  private Text Money;

  [SerializeField]
  private Text UserName;

  public void LoadPlayerData(UserModel playerData)
  {
    if (Level != null)
    {
      Level.text = playerData.Level.ToString();
    }
    if (Money != null)
    {
      Money.text = MPHelper.FormatMoney(playerData.Money);
    }
    if (UserName != null)
    {
      UserName.text = playerData.UserName;
    }
    // The avatar is only requested when Unity reports reachability via local area network, so on a
    // carrier connection or offline no avatar item is set.
    if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork && Avatar != null)
    {
      ListViewImagesComponent _imgListView = Avatar.GetComponent<ListViewImagesComponent>();
      var _imgItem = new ListViewImagesItem();
      _imgListView.isCycleImage = false;
      _imgItem.Url = MPHelper.GetAvatarUrl(playerData.Avatar);
      // The item's Height is taken from the image's current width (sizeDelta.x).
      _imgItem.Height = _imgListView.Image.rectTransform.sizeDelta.x;
      _imgListView.SetData(_imgItem);
    }
  }

  public void UpdatePlayerMoney(UserModel playerData)
  {
    if (Money != null)
    {
      Money.text = MPHelper.FormatMoney(playerData.Money);
    }
  }
}
