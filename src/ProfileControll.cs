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
        MoveMoneyController.ShowReply(TxtMessage, response);
    }
}
