/*
 * Shows the amount won and the experience gained.
 */
using UnityEngine;
using UnityEngine.UI;

public class OwnerWinComponent : MonoBehaviour
{
    [SerializeField]
    public Text Money;
    [SerializeField]
    public Text Exp;

    public void updateMoney(long money, long exp)
    {
        // A non-positive amount blanks the text but leaves Money enabled, while a non-positive exp
        // disables Exp entirely.
        if (money > 0)
        {
            Money.enabled = true;
            Money.text = "THẮNG " + MPHelper.FormatGameMoney(money) + " " + BaseGameController.appConfig.gameConFig.Currency;
        }
        else
        {
            Money.text = string.Empty;
        }
        if (exp > 0)
        {
            Exp.enabled = true;
            Exp.text = exp.ToString();
        }
        else
        {
            Exp.enabled = false;
        }
    }
}
