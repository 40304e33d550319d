using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The move-money popup (replies 20, 21, 22); its form is not in this code.
/// </summary>
public class MoveMoneyController : MonoBehaviour
{
    [SerializeField]
    Text TxtMessage = null;

    public void pasterDataResponse(IDictionary response)
    {
        ShowReply(TxtMessage, response);
    }

    /// <summary>
    /// What the out-game popups take from a reply: "2" their message, "5" the player's new balance.
    /// </summary>
    public static void ShowReply(Text message, IDictionary response)
    {
        if (response["2"] != null)
        {
            message.text = response["2"].ToString();
        }
        if (response["5"] != null)
        {
            BaseGameController.myPlayer.Money = long.Parse(response["5"].ToString());
            GameObject header = BaseGameController.topController.PlayerUI;
            if (header != null)
            {
                header.GetComponent<OutGamePlayerController>().UpdatePlayerMoney(BaseGameController.myPlayer);
            }
        }
    }
}
