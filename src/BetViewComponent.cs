using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bet amount: the stake beside a seat, or the amount chosen in the raise popup. Zero clears it.
/// </summary>
public class BetViewComponent : MonoBehaviour
{
    [SerializeField]
    public Text BetMoney;

    public void UpdateBetMoney(long money)
    {
        BetMoney.text = money > 0 ? MPHelper.FormatGameMoney(money) : string.Empty;
    }
}
