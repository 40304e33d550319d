using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the Tài Xỉu history: round, time, the side bet on, the dice, the stake, the part
/// handed back and the win (negative for a loss).
/// </summary>
public class HistoryTxComponent : MonoBehaviour
{
    [SerializeField]
    private Text txtMatchNum, txtTime, txtPot, txtResult, txtBet, txtReturn, txtWin;

    public void SetData(HistoryTXModel data)
    {
        txtMatchNum.text = "#" + data.MatchNum;
        txtTime.text = data.Time;
        txtPot.text = data.Pot == 1 ? "Tài" : "Xỉu";
        txtResult.text = data.Result;
        txtBet.text = MPHelper.FormatGameMoney(data.MoneyBet);
        txtReturn.text = MPHelper.FormatGameMoney(data.ReturnMoney);
        txtWin.text = MPHelper.FormatGameMoney(data.WinMoney);
    }
}
