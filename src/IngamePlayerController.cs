using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A seat at a card table: the player's name and balance, turn indicator, action status, money
/// won or lost, rank, chat bubble and hand. UserUI holds the seat's content and is hidden while
/// the seat is empty.
/// </summary>
public class IngamePlayerController : MonoBehaviour
{
    public GameObject Avatar;
    public GameObject UserUI;
    public GameObject BetView;
    public GameObject OnHandCardView;
    public GameObject FullCards;
    public GameObject CycleProress;
    public GameObject ImgBetType;
    public GameObject ImgEndGame;
    public int mBetType;

    [SerializeField]
    Text TxtName;
    [SerializeField]
    Text TxtMoney;
    [SerializeField]
    Text TxtStatus;
    [SerializeField]
    Text TxtMoneyWin;
    [SerializeField]
    Text TxtRank;
    [SerializeField]
    Text TxtChat;
    [SerializeField]
    Image Emoticon;

    Coroutine chatRoutine;
    const float ChatTime = 3f;

    /// <summary>Shows the player on this seat.</summary>
    public virtual void UpdateData(UserModel userData)
    {
        UserUI.SetActive(true);
        TxtName.text = userData.UserName;
        UpdatePlayerMoney(userData);
        TxtStatus.text = userData.Owner ? "Chủ bàn" : userData.Ready ? "Sẵn sàng" : string.Empty;
    }

    /// <summary>Clears what a hand left on the seat: cards, turn, status, result.</summary>
    public virtual void ResetUI()
    {
        OnHandCardView.GetComponent<OnhandCardController>().ClearOnHandCard();
        FullCards.GetComponent<OnhandCardController>().ClearOnHandCard();
        PlayerThingking(false);
        RemoveBetStatus();
        TxtMoneyWin.text = string.Empty;
        TxtRank.text = string.Empty;
        BetView.SetActive(false);
        if (ImgEndGame != null)
        {
            Destroy(ImgEndGame);
            ImgEndGame = null;
        }
    }

    /// <summary>The seat of a player who left a Ba Cây table: no hand, bet or turn left on it.</summary>
    public void ResetUINonLock()
    {
        OnHandCardView.GetComponent<OnhandCardController>().ClearOnHandCard();
        BetView.SetActive(false);
        PlayerThingking(false);
    }

    /// <summary>The turn indicator.</summary>
    public void PlayerThingking(bool thinking)
    {
        CycleProress.SetActive(thinking);
    }

    public void UpdatePlayerMoney(UserModel userData)
    {
        TxtMoney.text = MPHelper.FormatMoney(userData.Money);
    }

    /// <summary>The player's bet in this hand, beside the seat.</summary>
    public void UpdatePlayerBet(UserModel userData)
    {
        BetView.SetActive(userData.MoneyBet > 0);
        BetView.GetComponent<BetViewComponent>().UpdateBetMoney(userData.MoneyBet);
    }

    /// <summary>As UpdatePlayerBet (Xì Tố calls it by both names).</summary>
    public void UpdateBetMoney(UserModel userData)
    {
        UpdatePlayerBet(userData);
    }

    /// <summary>The action label over the avatar, codes -1..5 as TextBetTypeComponent draws them.</summary>
    public void UpdateBetStatus(int betType)
    {
        mBetType = betType;
        if (ImgBetType == null)
        {
            ImgBetType = (GameObject)Instantiate(GameUIInstance.GetImgBetType(), Avatar.transform.position, Quaternion.identity);
            ImgBetType.transform.SetParent(transform);
        }
        ImgBetType.SetActive(true);
        ImgBetType.GetComponent<TextBetTypeComponent>().UpdateStatusBet(betType);
        string[] labels = { "Úp Bỏ", "Xem Bài", "Theo", "Tố", "Tất Tay", "Báo", "Bỏ Lượt" };
        ImgBetType.GetComponentInChildren<Text>().text = betType >= -1 && betType <= 5 ? labels[betType + 1] : string.Empty;
    }

    public void RemoveBetStatus()
    {
        if (ImgBetType != null)
        {
            Destroy(ImgBetType);
            ImgBetType = null;
        }
    }

    /// <summary>A new street clears the last action's label; a fold stays.</summary>
    public void resetBetType()
    {
        if (mBetType != -1)
        {
            RemoveBetStatus();
        }
    }

    /// <summary>Money won (+) or lost (-) in this hand.</summary>
    public void ShowMoney(long money)
    {
        TxtMoneyWin.text = MPHelper.FormatMoney2(money);
        TxtMoneyWin.color = money >= 0 ? Color.yellow : Color.gray;
    }

    /// <summary>The win, draw or lose image of a Xì Tố or Liêng hand; the bets have gone to the pot.</summary>
    public void EndgameStatus(XiToTurnUser endUserData)
    {
        EndgameStatus(endUserData.WinMoney);
        BetView.SetActive(false);
    }

    /// <summary>The win, draw or lose image of the hand's result.</summary>
    public void EndgameStatus(long money)
    {
        if (ImgEndGame != null)
        {
            Destroy(ImgEndGame);
        }
        GameObject prefab = money > 0 ? GameUIInstance.GetImgEndGameWin() : money == 0 ? GameUIInstance.GetImgEndGameHoa() : GameUIInstance.GetImgEndGameLose();
        ImgEndGame = (GameObject)Instantiate(prefab, Avatar.transform.position, Quaternion.identity);
        ImgEndGame.transform.SetParent(transform);
    }

    /// <summary>The Liêng hand: 0..9 points, 10 three face cards, 11 a run, 12 three of a kind.</summary>
    public void ShowLiengEndPoint(int cardType)
    {
        string[] kinds = { "Ảnh", "Liêng", "Sáp" };
        TxtRank.text = cardType < 10 ? cardType + " Điểm" : kinds[Math.Min(cardType, 12) - 10];
    }

    /// <summary>Tiến Lên rank: 1..4 finishing order, 100 winner, 101 loser.</summary>
    public void TLMNEndRank(int rank)
    {
        string[] ranks = { "Nhất", "Nhì", "Ba", "Bét" };
        TxtRank.text = rank == 100 ? "Thắng" : rank == 101 ? "Thua" : rank >= 1 && rank <= 4 ? ranks[rank - 1] : string.Empty;
    }

    /// <summary>
    /// A chat bubble by the seat for a few seconds; a message that is one emoticon marker such as
    /// "[emoticon5]" shows that emoticon instead.
    /// </summary>
    public void PlayerChat(string msg)
    {
        if (string.IsNullOrEmpty(msg))
        {
            return;
        }
        bool emoji = MPHelper.checkEmojiChat(msg);
        Emoticon.gameObject.SetActive(emoji);
        TxtChat.gameObject.SetActive(!emoji);
        if (emoji)
        {
            Emoticon.sprite = Resources.Load<Sprite>("Emoticon/" + msg.Trim('[', ']'));
        }
        else
        {
            TxtChat.text = msg;
        }
        if (chatRoutine != null)
        {
            StopCoroutine(chatRoutine);
        }
        chatRoutine = gameObject.activeInHierarchy ? StartCoroutine(HideChat()) : null;
    }

    IEnumerator HideChat()
    {
        yield return new WaitForSeconds(ChatTime);
        Emoticon.gameObject.SetActive(false);
        TxtChat.gameObject.SetActive(false);
    }
}
