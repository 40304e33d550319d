using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The header of the out-game screens (tag "HeaderOutGame"): its unread message mark, shown from the start of its scene.
/// </summary>
public class HeaderOutGameController : MonoBehaviour
{
    [SerializeField]
    GameObject UnReadMsg = null;
    [SerializeField]
    Text TxtUnReadMsg = null;

    void Start()
    {
        updateUnReadMsg();
    }

    public void updateUnReadMsg()
    {
        UnReadMsg.SetActive(BaseGameController.myPlayer.UnreadMsg > 0);
        TxtUnReadMsg.text = BaseGameController.myPlayer.UnreadMsg.ToString();
    }
}
