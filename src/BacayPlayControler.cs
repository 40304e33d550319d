/*
 * Manages one seat's end-of-round display: the result icon, a signed and coloured money label, and
 * a point label, all filled from a BacayEndModel. ResetUI clears these widgets, hides the point
 * and turns off input on the hand's cards. The one-argument EndgameBacayStatus passes the win
 * amount straight to the icon. The four-argument overload picks one of four result codes, which
 * updateTypeEndMatch turns into a sprite path. Both overloads first call RemoveBetStatus and then
 * updateMoneyWin.
 */
using UnityEngine.UI;
using UnityEngine;

public class BacayPlayControler : IngamePlayerController
{
    [SerializeField]
    public GameObject Point;

    [SerializeField]
    public Text MoneyWin;

    [SerializeField]
    public GameObject EndGame;

    /// <summary>
    /// These four codes are read only by updateTypeEndMatch's switch. Any other value produces an
    /// empty sprite name.
    /// </summary>
    public const int WIN = 52;
    public const int LOSE = 53;
    public const int WIN_ALL = 54;
    public const int LOSE_ALL = 55;

    public BacayPlayControler()
    {
       
    }

    public override void UpdateData(UserModel userData)
    {
		
        base.UpdateData(userData);
    }

    public void ResetPotView()
    {
        if (BetView != null)
        {
            BetView.SetActive(false);
            // Hides the bet view and sets its amount to 0, so the next time it is shown it does
            // not carry over the last pot.
            BetView.GetComponent<BetViewComponent>().UpdateBetMoney(0);
        }
    }

    public override void ResetUI()
    {
        base.ResetUI();
        if (MoneyWin != null)
        {
            MoneyWin.text = string.Empty;
        }
        if (Point != null)
        {
            Point.SetActive(false);
        }
        if (EndGame != null)
        {
            EndGame.GetComponent<EndMatchImageComponent>().updateIcon(string.Empty);
        }
		// After a reset, the cards in hand ignore input until something makes them interactive
		// again.
		OnHandCardView.GetComponent<OnhandCardController> ().setIsInteractive (false);
    }

    public void updateMoneyWin( long money){
        string content = MPHelper.FormatGameMoney(money);

        // Only amounts strictly above zero get a "+" and yellow text. Zero and losses show in
        // gray, so 5000 shows as "+" before the formatted 5000, while 0 shows just the formatted
        // zero.
        if (money > 0)
        {
            content = "+" + content;
            MoneyWin.color = Color.yellow;
        }
        else
        {
            MoneyWin.color = Color.gray;
        }
        MoneyWin.text = content;
    }

    public void EndgameBacayStatus(BacayEndModel _endUserData)
    {
		RemoveBetStatus ();
        if (EndGame != null)
        {
            // In this overload the icon component receives the win amount itself rather than a
            // result code from updateTypeEndMatch.
            EndGame.GetComponent<EndMatchImageComponent>().updateIcon(_endUserData.WinMoney);
        }
        updateMoneyWin(_endUserData.WinMoney);
        if (Point != null)
        {
            Point.SetActive(true);
            // The point text is shown exactly as received. The other overload strips a word from
            // it first.
            Point.GetComponentInChildren<Text>().text = _endUserData.Point;
        }
    }

    public void EndgameBacayStatus(BacayEndModel _endUserData, int ownweID, int countWin, int allPlayer)
    {
        RemoveBetStatus();
        if (EndGame != null)
        {
            // A result code is chosen only when EndGame exists. For the owner's seat, a win with
            // countWin of 1 shows WIN_ALL, and a loss where countWin equals allPlayer - 1 shows
            // LOSE_ALL. With 4 players, an owner loss with countWin 3 gives LOSE_ALL, while
            // countWin 2 gives LOSE. Other seats only ever get WIN or LOSE.
            if (_endUserData.Uid == ownweID)
            {
                if (_endUserData.WinMoney > 0)
                {
                    if (countWin == 1)
                    {
                        updateTypeEndMatch(WIN_ALL);
                    }
                    else
                    {
                        updateTypeEndMatch(WIN);
                    }
                }
                else
                {
                    if (countWin == allPlayer - 1)
                    {
                        updateTypeEndMatch(LOSE_ALL);
                    }
                    else
                    {
                        updateTypeEndMatch(LOSE);
                    }
                }
            }
            else
            {
                if (_endUserData.WinMoney > 0)
                {
                    updateTypeEndMatch(WIN);
                }
                else
                {
                    updateTypeEndMatch(LOSE);
                }
            }
        }

        updateMoneyWin(_endUserData.WinMoney);
        if (Point != null)
        {
            Point.SetActive(true);
            // Removes the word "điểm" and trims the rest, so "7 điểm" becomes "7".
            Point.GetComponentInChildren<Text>().text = _endUserData.Point.Replace("điểm", string.Empty).Trim();
        }
    }

    public void updateTypeEndMatch(int type) 
    {
        // An unrecognised type leaves the name empty, the same value ResetUI passes to clear the
        // icon.
        string spriteName = string.Empty;
        switch(type)
        {
            case WIN:
                spriteName = "Zenrorio/Bacay/thang";
                break;
            case LOSE:
                spriteName = "Zenrorio/Bacay/thua";
                break;
            case WIN_ALL:
                spriteName = "Zenrorio/Bacay/ca_lang_sang_tien";
                break;
            case LOSE_ALL:
                spriteName = "Zenrorio/Bacay/Icon_Phat-luong";
                break;
            default:
                break;
        }
        if (EndGame != null)
        {
            EndGame.GetComponent<EndMatchImageComponent>().updateIcon(spriteName);
        }
    }
}
