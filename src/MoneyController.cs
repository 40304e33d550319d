using UnityEngine;
using UnityEngine.UI;

public class MoneyController : MonoBehaviour
{
    public InputField TxtSerial;
    public InputField TxtPin;
    public int IdCard;
}
