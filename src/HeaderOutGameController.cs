using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The header of the out-game scenes (tag "HeaderOutGame"): its unread-message mark.
/// </summary>
public class HeaderOutGameController : MonoBehaviour
{
    [SerializeField]
    GameObject UnReadMsg;

    [SerializeField]
    Text TxtUnReadMsg;

    public void updateUnReadMsg()
    {
        UnReadMsg.SetActive(BaseGameController.myPlayer.UnreadMsg > 0);
        TxtUnReadMsg.text = BaseGameController.myPlayer.UnreadMsg.ToString();
    }
}
