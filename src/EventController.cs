using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The event popup (replies 73, 74); its form is not in this code.
/// </summary>
public class EventController : MonoBehaviour
{
    [SerializeField]
    Text TxtMessage = null;

    public void pasterDataResponse(IDictionary response)
    {
        MoveMoneyController.ShowReply(TxtMessage, response);
    }
}
