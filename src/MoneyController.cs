using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The card form: the card's serial and PIN as typed, and the card type chosen on it.
/// </summary>
public class MoneyController : MonoBehaviour
{
    public InputField TxtSerial;
    public InputField TxtPin;
    public int IdCard;
}
