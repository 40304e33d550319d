using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A seat at a pot table (Xóc Đĩa, Bầu Cua): the player's balance shown under the avatar.
/// </summary>
public class PlayerController : MonoBehaviour
{
    [SerializeField]
    public Text Money;

    public void UpdateMoneyPlayer(UserModel userData)
    {
        Money.text = MPHelper.FormatMoney(userData.Money);
    }
}
