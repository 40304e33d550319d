using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The cash-out popup (replies 56, 64); its form is not in this code.
/// </summary>
public class CashOutController : MonoBehaviour
{
    [SerializeField]
    Text TxtMessage = null;

    public void pasterDataResponse(IDictionary response)
    {
        MoveMoneyController.ShowReply(TxtMessage, response);
    }
}
