using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One card denomination in the card tab: the card's value and the game money it brings with its
/// bonus.
/// </summary>
public class ItemMenhGia : MonoBehaviour
{
    [SerializeField]
    private Text TxtMoneyVN;
    [SerializeField]
    private Text TxtMoneyGame;

    public void setDataShop(ItemShopModel item)
    {
        TxtMoneyVN.text = MPHelper.FormatGameMoney(item.Money) + " VND";
        TxtMoneyGame.text = MPHelper.FormatGameMoney(item.VirtualAmt + item.VirtualAmt * item.percentRate / 100f) + " " + BaseGameController.appConfig.gameConFig.Currency;
    }
}
