using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The own profile popup (replies 52, 67, 68); its form is not in this code.
/// </summary>
public class ProfileControll : MonoBehaviour
{
    [SerializeField]
    Text TxtMessage = null;

    public void pasterDataResponse(IDictionary response)
    {
        // Another player's profile (67) carries that player's balance in "5".
        if (response["3"] == null || response["3"].ToString() == BaseGameController.myPlayer.Uid.ToString())
        {
            MoveMoneyController.ShowReply(TxtMessage, response);
        }
        else if (response["2"] != null)
        {
            TxtMessage.text = response["2"].ToString();
        }
    }
}
