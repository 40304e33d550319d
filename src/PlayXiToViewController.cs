/*
 * Runs the table view of a Xi To card match. It reads server responses handed to
 * pasterDataResponse, updates seats, card views, the pot label and the four action buttons, and
 * sends the local player's choices over UDP. Responses are often parsed on Task.Run worker
 * threads, and each Unity object change is queued to UnityMainThreadDispatcher. MinBet and MaxBet
 * are shared state: turn and new-round responses overwrite them, and the action methods read them
 * to build bet requests. UpdateMatchStatus rebuilds the view once loading finishes, then replays
 * responses held in listRespone. Command 3 deals a match, 4 carries reveals, turns and new rounds,
 * and 5 ends the match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BeardedManStudios.Threading;
using UnityEngine;
using UnityEngine.UI;

public class PlayXiToViewController : BaseGamePlayController<IngamePlayerController>
{
    /// <summary>
    /// Root of the card-pick dialog. Its CanvasManager.Dialog holds both the DialogManager that
    /// shows and closes it and the XitoSelectCardController filled with the dealt cards on command
    /// 3.
    /// </summary>
    [SerializeField]
    private GameObject SelectCard;
    /// <summary>
    /// Pot label. It is written as "Tổng: " plus the formatted pot, and ResetTotalBet sets it back
    /// to "0" after a match ends.
    /// </summary>
    [SerializeField]
    private Text TotalBet;

    /// <summary>
    /// Amount the local player must match. When it is above zero, the BtnXemBai caption becomes
    /// "THEO" plus this amount, and ViewCardAction and UpboAction send it. The inspector value is
    /// only a starting point, because snapshot, turn and new-round data overwrite it.
    /// </summary>
    [SerializeField]
    private long MinBet;
    /// <summary>
    /// Upper bet limit. The all-in actions send it unchanged, and checkMyTurn enables BtnTo only
    /// when it is greater than MinBet.
    /// </summary>
    [SerializeField]
    private long MaxBet;
    

    /// <summary>
    /// Raise popup holding a BetCallController. Turn, reveal and match-end handlers close it, so it
    /// never stays open with outdated limits.
    /// </summary>
    [SerializeField] private GameObject ToPopUp;
    

    protected override void Start()
    {
        base.Start();
        // The coroutine waits for loading to finish before it reads match state, so it can start
        // in Start without any ordering concerns.
        StartCoroutine(UpdateMatchStatus());
    }

    protected override void Update()
    {
        base.Update();
    }

    private IEnumerator UpdateMatchStatus()
    {
        // Yielding any value, here false, waits one frame. The loop therefore polls once per frame
        // until isFinishLoad is true, and only then reads _MatchManager and the seat UI.
        while (!isFinishLoad)
        {
            yield return false    ;
        }
        
        // When no match is running, all four buttons are hidden. The listRespone replay at the end
        // still runs.
        if (!_MatchManager.IsPlaying)
        {
            BtnAllIn.SetActive(false);
            BtnUpBo.SetActive(false);
            BtnTo.SetActive(false);
            BtnXemBai.SetActive(false);
        }
        else
        {
            var _myPlayer = _MatchManager.GetPlayerByUid(BaseGameController.myPlayer.Uid);
            // A player who joined mid-hand as an observer sees no action buttons and gets a notice
            // to wait for the hand to end.
            if (_myPlayer.IsObserve)
            {
                BtnAllIn.SetActive(false);
                BtnUpBo.SetActive(false);
                BtnTo.SetActive(false);
                BtnXemBai.SetActive(false);
                ShowNotificatonOnGame("Bàn đang chơi vui lòng đợi hết ván.");
            }
            else
            {
                // With AdminTool set, a request for every hand goes out after one second. The
                // reply arrives as command 4 with action 2 and is drawn by DrawPlayerCards.
                if(MPHelper.AdminTool)
                {
                    StartCoroutine(GetOtherPlayerCards());
                }
                BtnAllIn.SetActive(true);
                BtnUpBo.SetActive(true);
                BtnTo.SetActive(true);
                BtnXemBai.SetActive(true);
                if (_MatchManager.OwnerID == BaseGameController.myPlayer.Uid)
                {
                    BaseGameController.myPlayer.Owner = true;
                }
                // Only the player whose turn it is gets interactive buttons. Everyone else sees
                // them visible but disabled, and the seat of the current turn holder is marked as
                // thinking.
                if (_MatchManager.curTurnId == _myPlayer.Uid)
                {
                    _myPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
                    BtnAllIn.GetComponent<Button>().interactable = true;
                    BtnUpBo.GetComponent<Button>().interactable = true;

                    BtnTo.GetComponent<Button>().interactable = true;
                    BtnXemBai.GetComponent<Button>().interactable = true;
                }
                else
                {
                    BtnAllIn.GetComponent<Button>().interactable = false;
                    BtnUpBo.GetComponent<Button>().interactable = false;

                    BtnTo.GetComponent<Button>().interactable = false;
                    BtnXemBai.GetComponent<Button>().interactable = false;
                    
                    var currentPlayer = _MatchManager.GetPlayerByUid(_MatchManager.curTurnId);
                    if (currentPlayer != null)
                        currentPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
                }
            }

            // Rebuilds the bet and cards of each seated non-observer from the snapshot.
            // cardsLength ends up as the character length of the last non-empty card string, and
            // that number is passed to the deal sound.
            int cardsLength = 0;
            for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
            {
                var _userData = _MatchManager.ListPlayer[i];
                if (!_userData.IsObserve)
                {
                    _userData.PlayerUI.GetComponent<IngamePlayerController>().UpdateBetMoney(_userData);
                    // A limit of zero from the match manager counts as unset, so the current
                    // MinBet or MaxBet is kept.
                    if (_MatchManager.minOnBet > 0)
                    {
                        MinBet = _MatchManager.minOnBet;
                    }
                    if (_MatchManager.maxOnbet > 0)
                    {
                        MaxBet = _MatchManager.maxOnbet;
                    }
                    if (_userData.Cards.Length > 0)
                    {
                        // A lone "-1#" is padded to "-1#-1" so the '#' split yields two entries. A
                        // folded player with that string then shows two blind cards instead of
                        // one.
                        if (_userData.Cards.Equals("-1#"))
                        {
                            _userData.Cards = "-1#-1";
                        }

                        cardsLength = _userData.Cards.Length;
                        // For a folded player, the face-down card count comes from the
                        // '#'-separated entries, so "3#17#-1" gives 3. The bet status is set to
                        // -1, the same code XitoTurnAction uses for folding.
                        if (_userData.IsFold)
                        {
                            string[] _onhand = _userData.Cards.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                            _userData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView
                                .GetComponent<OnhandCardController>()
                                .DrawXitoBlindCard(CenterCard, _onhand.Length);
                            _userData.PlayerUI.GetComponent<IngamePlayerController>().UpdateBetStatus(-1);
                        }
                        else if (_userData.Uid == BaseGameController.myPlayer.Uid)
                        {
                            // The local player's caption follows the same rule as checkMyTurn.
                            // Their own cards are drawn from XitoComponent.cards, then
                            // XitoRejoindDrawCard receives the snapshot string.
                            if (MinBet > 0)
                            {
                                BtnXemBai.GetComponentInChildren<Text>().text = "THEO " + MPHelper.FormatMoney(MinBet);
                            }
                            else
                            {
                                BtnXemBai.GetComponentInChildren<Text>().text = "XEM BÀI";
                            }

                            _userData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView
                                .GetComponent<OnhandCardController>()
                                .DrawXitoCard(CenterCard, _MatchManager.XitoComponent.cards);
                            _userData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView
                                .GetComponent<OnhandCardController>().XitoRejoindDrawCard(_userData.Cards);
                        }
                        else
                        {
                            // Other active players get their snapshot string drawn exactly as
                            // received.
                            _userData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView
                                .GetComponent<OnhandCardController>()
                                .DrawXitoCard(CenterCard, _userData.Cards);
                        }

                        // The snapshot string is cleared after drawing, so a later pass cannot
                        // draw the same cards again.
                        _userData.Cards = string.Empty;
                    }
                }
            }
            MPSoundManager.getInstance().PlaySound("cardPlace1",cardsLength,0.2f);
        }

        // Buffered responses are replayed in list order through pasterDataResponse and then
        // cleared. This happens for both idle and running tables.
        if (listRespone.Count > 0)
        {
            foreach (IDictionary respone in listRespone)
            {
                pasterDataResponse(respone);
            }

            listRespone.Clear();
        }
    }

    /// <summary>
    /// Sends MinBet with the final flag set to false. It differs from UpboAction only in that flag
    /// and in showing a loading indicator. When MinBet is 0, the button reads "XEM BÀI".
    /// </summary>
    public void ViewCardAction()
    {
        showProgressLoadingIngame("Xem bài...");
        UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(MinBet,_MatchManager.Match_id, false));
    }

    /// <summary>
    /// Only opens the raise popup, limited by MinBet and MaxBet, with the table's MinBet as the
    /// third value. Nothing is sent until CallPopupAction or CallAllInPopupAction runs.
    /// </summary>
    public void ToAction()
    {
        ToPopUp.SetActive(true);
        var popupController = ToPopUp.GetComponent<BetCallController>();
        popupController.setBetValue(MinBet, MaxBet,_MatchManager.MinBet);
    }
    
    public void UpboAction()
    {
        // The same request as ViewCardAction, with the final flag set to true and no loading
        // indicator.
        UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(MinBet, _MatchManager.Match_id, true));
    }
    
    /// <summary>
    /// Curbet is read from the popup controller before the popup is hidden, and that chosen amount
    /// is sent as the bet.
    /// </summary>
    public void CallPopupAction()
    {
        showProgressLoadingIngame("Tố");
        var popupController = ToPopUp.GetComponent<BetCallController>();
        ToPopUp.SetActive(false);
        UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(popupController.Curbet, _MatchManager.Match_id, false));
    }

    public void CallAllInPopupAction()
    {
        showProgressLoadingIngame("Tố Hết");
        ToPopUp.SetActive(false);
        // Sends the same request as AllInAction, but hides the popup without checking it, because
        // this is called from inside the popup.
        UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(MaxBet,_MatchManager.Match_id, false));
    }
    

    /// <summary>
    /// All-in sends MaxBet as the amount. The popup is closed first if it is open, so this also
    /// works from the main button row.
    /// </summary>
    public void AllInAction()
    {
        showProgressLoadingIngame("Tố Hết");
        if (ToPopUp.activeSelf)
        {
            ToPopUp.SetActive(false);
        }
        UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(MaxBet,_MatchManager.Match_id, false));
    }

    public void SelectCardAction()
    {
        // The name of the clicked GameObject is sent as the card identifier. Pick buttons must
        // therefore be named with the card value the server expects.
        string _name = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name;
        showProgressLoadingIngame("Chọn bài...");
        UDPConnection.getInstance().sendRequest(RequestDataModel.OpenXiToCard(_name,_MatchManager.Match_id));
        DialogManager tempDialog = SelectCard.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>();
        // The dialog closes as soon as the request is sent. The reveal reply on command 4 closes
        // it again and opens the card.
        tempDialog.CloseAction();
    }

    /// <summary>
    /// Deals the opening hand. Every seat is reset and marked as thinking, then the local player's
    /// seat draws the given card string face up. Every other seat gets exactly two blind cards,
    /// whatever the string contains.
    /// </summary>
    private void drawCardGetPokerXito(string Cards)
    {
        for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
        {
            _MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().ResetUI();
            _MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
        }
        MPHelper.DebugLog("Chia bài: "+Cards);
        MPSoundManager.getInstance().PlaySound("cardPlace1",2,0.5f);
        for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
        {
            var _userData = _MatchManager.ListPlayer[i];
            if (_userData.Uid == BaseGameController.myPlayer.Uid)
            {
                MPHelper.DebugLog("chia bài cho mình: "+Cards);
                _userData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawXitoCard(CenterCard,Cards);
            }else{
                MPHelper.DebugLog("chia bài cho người chơi khác");
                _userData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawXitoBlindCard(CenterCard,2);
            }
        }
    }
    

    /// <summary>
    /// Enables the buttons only when uid is the local player's id, and isTO controls BtnTo alone.
    /// Callers pass 0 to disable all four, which relies on no local uid being 0. Example: MinBet
    /// 500 gives the caption "THEO " plus the formatted 500.
    /// </summary>
    private void checkMyTurn(int uid, bool isTO)
    {
        MPHelper.DebugLog("check myturn: "+uid+"====="+BaseGameController.myPlayer.Uid);
        if (uid == BaseGameController.myPlayer.Uid)
        {
            BtnXemBai.GetComponent<Button>().interactable = true;
            BtnTo.GetComponent<Button>().interactable = isTO;
            BtnAllIn.GetComponent<Button>().interactable = true;
            BtnUpBo.GetComponent<Button>().interactable = true;
            if (MinBet > 0)
            {
                BtnXemBai.GetComponentInChildren<Text>().text = "THEO " + MPHelper.FormatMoney(MinBet);
            }
            else
            {
                BtnXemBai.GetComponentInChildren<Text>().text = "XEM BÀI";
            }
        }
        else
        {
            BtnXemBai.GetComponent<Button>().interactable = false;
            BtnTo.GetComponent<Button>().interactable = false;
            BtnUpBo.GetComponent<Button>().interactable = false;
            BtnAllIn.GetComponent<Button>().interactable = false;
        }
    }
    /// <summary>
    /// Starts a betting round. "m" holds per-player data, "n" set to 1 means the new card is dealt
    /// face up, "e" and "f" are the new MinBet and MaxBet, and "d" is the next player's uid.
    /// Parsing and the curTurnId update run on the calling thread, and the seat work is queued.
    /// </summary>
    private void XiToNewRound(IDictionary response)
    {
        IList _ListPlayer = (IList) response["m"];
        var cardVisible = short.Parse(response["n"].ToString()) == 1;
        MinBet = long.Parse(response["e"].ToString());
        MaxBet = long.Parse(response["f"].ToString());
        int nextId = int.Parse(response["d"].ToString());
        _MatchManager.curTurnId = nextId;
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            // With MinBet 1000 and MaxBet 1000, BtnTo stays disabled. checkMyTurn sets the caption
            // first, and the next line replaces it, so every new round starts with "XEM BÀI" even
            // when MinBet is above zero.
            checkMyTurn(nextId,MaxBet>MinBet);
            MPSoundManager.getInstance().PlaySound("myturn");
            BtnXemBai.GetComponentInChildren<Text>().text = "XEM BÀI";
            // Thinking marks and bet types are cleared on every seat, then only the next player's
            // seat is marked as thinking again.
            for (int i = 0; i < ListPlayerUI.Length; i++)
            {
                ListPlayerUI[i].GetComponent<IngamePlayerController>().PlayerThingking(false);
                ListPlayerUI[i].GetComponent<IngamePlayerController>().resetBetType();
            }
            var player_cur = _MatchManager.GetPlayerByUid(nextId);
            if (player_cur != null)
                player_cur.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
            MPSoundManager.getInstance().PlaySound("cardPlace1");
            for (int i = 0; i < _ListPlayer.Count; i++)
            {
                XiToTurnUser tempData = new XiToTurnUser();
                tempData.PasterData((IDictionary) _ListPlayer[i]);
                var playerData = _MatchManager.GetPlayerByUid(tempData.Uid);
                // Folded players receive no new card and keep their earlier money and card type.
                if (playerData != null&&playerData.IsFold)
                {
                    continue;
                }
                
                if (playerData != null)
                {
                    MPHelper.DebugLog("loi khong hien thi dc bai cua user==========" + playerData.IsFold);

                    playerData.Money = tempData.Cash;
                    playerData.CardType = tempData.CardType;
                    playerData.ForcusCard = tempData.ForcusCards;
                    // A face-up card is added for everyone, and only the local player's
                    // highlighted ForcusCards are shown. A hidden card is added and opened for the
                    // local player, while every other seat gets one blind card.
                    if (cardVisible)
                    {
                        playerData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView
                            .GetComponent<OnhandCardController>().XiToAddNewCard(CenterCard, tempData.cards);
                        if (tempData.ForcusCards.Length > 0 && playerData.Uid == BaseGameController.myPlayer.Uid)
                        {
                            playerData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView
                                .GetComponent<OnhandCardController>().ShowForcusCard(tempData.ForcusCards);
                        }
                    }
                    else
                    {
                        if (playerData.Uid == BaseGameController.myPlayer.Uid)
                        {
                            playerData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView
                                .GetComponent<OnhandCardController>().XiToAddNewCard(CenterCard, tempData.cards);
                            playerData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView
                                .GetComponent<OnhandCardController>().OpenCard(tempData.cards);
                        }
                        else
                        {
                            playerData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView
                                .GetComponent<OnhandCardController>().DrawXitoBlindCard(CenterCard, 1);
                        }
                    }
                }
            }
        });
        
    }
    
    
    /// <summary>
    /// Applies one player's bet action. The model is parsed and curTurnId, MinBet and MaxBet are
    /// set on the calling thread, before the UI closure runs, so the action methods already see the
    /// new limits.
    /// </summary>
    private void XitoTurnAction(IDictionary response)
    {
        XiToTurnModel _turnModel = new XiToTurnModel();
        _turnModel.PasterData(response);
        UserModel _curPlayer =  _MatchManager.GetPlayerByUid(_turnModel.CurID);
        UserModel _nextPlayer =  _MatchManager.GetPlayerByUid(_turnModel.NextID);
        _MatchManager.curTurnId = _turnModel.NextID;
        MinBet = _turnModel.MinBet;
        MaxBet = _turnModel.MaxBet;
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            if (ToPopUp.activeSelf)
            {
                ToPopUp.SetActive(false);
            }       
            TotalBet.text = "Tổng: "+MPHelper.FormatMoney(_turnModel.TotalBet);
            // Updates the seat of the player who just acted with their bet, cash and fold state. A
            // fold also turns off their on-hand cards before the bet, money and status labels are
            // refreshed.
            if (_curPlayer != null)
            {
                _curPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
                _curPlayer.MoneyBet = _turnModel.CurBet;
                _curPlayer.Money = _turnModel.Cash;
                _curPlayer.IsFold = _turnModel.IsFold;
                if (_turnModel.IsFold)
                {
                    _curPlayer.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView
                        .GetComponent<OnhandCardController>().OffOnCard();
                }

                _curPlayer.PlayerUI.GetComponent<IngamePlayerController>().UpdatePlayerBet(_curPlayer);
                _curPlayer.PlayerUI.GetComponent<IngamePlayerController>().UpdatePlayerMoney(_curPlayer);
                _curPlayer.PlayerUI.GetComponent<IngamePlayerController>().UpdateBetStatus(_turnModel.BetType);
            }

            checkMyTurn(_turnModel.NextID,MaxBet>MinBet);
            if(_nextPlayer!=null)
            {
                _nextPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
            }
            // Plays a sound for the bet type: -1 fold, 0 and 1 the call sound, 2 a click, 3 the
            // all-in sound. Any other value plays nothing.
            switch (_turnModel.BetType)
            {
                case -1:
                    MPSoundManager.getInstance().PlaySound("fold");
                    break;
                case 1:
                    MPSoundManager.getInstance().PlaySound("onActCall");
                    break;
                case 2:
                    MPSoundManager.getInstance().PlaySound("Click");
                    break;
                case 0:
                    MPSoundManager.getInstance().PlaySound("onActCall");
                    break;
                case 3:
                    MPSoundManager.getInstance().PlaySound("onActAllIn");
                    break;
            }
        });
    }

    /// <summary>
    /// Waits one second so the highlight is applied after OpenCardXitoEndGame, which runs later in
    /// the same match-end closure that starts this coroutine.
    /// </summary>
    IEnumerator ShowForcusCardMatchEnd(XiToTurnUser _endUserData, UserModel _playerData)
    {
        yield return new WaitForSeconds(1);
        if (_endUserData.ForcusCards.Length > 0)
        {
            _playerData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView
                .GetComponent<OnhandCardController>().ShowForcusCard(_endUserData.ForcusCards);
        }
    }

    /// <summary>
    /// The base class handles every response first. Processing here stops when field "9" is missing
    /// or parses to 0, and field "0" selects the command.
    /// </summary>
    public override void pasterDataResponse(IDictionary response)
    {
        base.pasterDataResponse(response);
        if (response["9"] == null)
        {
            return;
        }
        string cmd = response["0"].ToString();
        int success = Convert.ToInt32(response["9"].ToString());
        if (success == 0)
        {
            return;
        }
        switch (int.Parse(cmd))
        {
                // Match start. "a" is the match number, "c" the pot, "b" the local player's cards
                // and "d" the seat order. Reordering and IsPlaying are set on the worker thread.
                // The queued UI then shows the buttons disabled, deals, and opens the pick dialog
                // with the same card string.
                case 3:
                    Task.Run( () => {
                    _MatchManager.MatchNumb = int.Parse(response["a"].ToString());
                    long potMoney = long.Parse(response["c"].ToString());
                    string cards = response["b"].ToString();
                    IList _PlayerList = (IList) response["d"];

                    _MatchManager.ResortPlayerWithOrder(_PlayerList);
                    _MatchManager.IsPlaying = true;
                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        TotalBet.text = "Tổng: "+MPHelper.FormatMoney(potMoney);
                        BtnXemBai.GetComponentInChildren<Text>().text = "XEM BÀI";
                        BtnAllIn.SetActive(true);
                        BtnUpBo.SetActive(true);
                        BtnTo.SetActive(true);
                        BtnXemBai.SetActive(true);
                        checkMyTurn(0, false);
                        UpdateUI();
                        drawCardGetPokerXito(cards);
                        updateMatchDetail();
                        SelectCard.SetActive(true);
                        DialogManager tempDialog = SelectCard.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>();
                        XitoSelectCardController _controller = SelectCard.GetComponent<CanvasManager>().Dialog.GetComponent<XitoSelectCardController>();
                        _controller.SetSelectCard(cards);
                        tempDialog.showDialog(true);
                        if (MPHelper.AdminTool)
                        {
                            StartCoroutine(GetOtherPlayerCards());
                        }
                    });
                }, 0);
                break;
            
                case 4:
                Task.Run( () => {
                    int action = 0;
                    // Field "1" is optional, and when it is absent the action stays 0 and is
                    // handled as turn traffic.
                    if (response["1"] != null)
                    {
                        // action 2 carries every player's full hand for a separate view. All
                        // other values are normal turn traffic, selected by fields "k" and "l".
                        action = Int16.Parse(response["1"].ToString());
                    }
                    if (action == 2)
                    {
                        UnityMainThreadDispatcher.Instance().Enqueue(() =>
                        {
                            DrawPlayerCards(response);
                           
                        });
                    }
                    else
                    {
                        // "k" set to 1 marks a card reveal. "c" is the opened card, "3" the
                        // player's uid, "5" their cash, "e" their bet and "d" the pot. The
                        // player's money is updated here, before the UI closure is queued.
                        var cardVisible = short.Parse(response["k"].ToString()) == 1;
                        if (cardVisible)
                        {
                            // sắp xếp 1 con bài
                            string _openCard = response["c"].ToString();
                            long totalMoney = long.Parse(response["5"].ToString());
                            int bettingID = int.Parse(response["3"].ToString());
                            long moneyBeted = long.Parse(response["e"].ToString());
                            var playerTurn = _MatchManager.GetPlayerByUid(bettingID);
                            playerTurn.Money = totalMoney;
                            playerTurn.MoneyBet = moneyBeted;
                            long potMoney = long.Parse(response["d"].ToString());
                            
                            UnityMainThreadDispatcher.Instance().Enqueue(() =>
                            {
                                playerTurn.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
                                playerTurn.PlayerUI.GetComponent<IngamePlayerController>().UpdateBetMoney(playerTurn);
                                playerTurn.PlayerUI.GetComponent<IngamePlayerController>().UpdatePlayerMoney(playerTurn);
                                TotalBet.text = "Tổng: "+MPHelper.FormatMoney(potMoney);
                                // The local player's chosen card opens face up, the pick dialog
                                // closes and every button is disabled until the next turn message.
                                // Other seats open one blind card with that value.
                                if (playerTurn.Uid == BaseGameController.myPlayer.Uid)
                                {
                                    playerTurn.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView
                                        .GetComponent<OnhandCardController>().OpenCard(_openCard);
                                    DialogManager tempDialog = SelectCard.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>();

                                    tempDialog.CloseAction();
                                    checkMyTurn(0, false);
                                }
                                else
                                {
                                    playerTurn.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView
                                       .GetComponent<OnhandCardController>().OpenBlind(1,_openCard);
                                }
                                if (ToPopUp.activeSelf)
                                {
                                    ToPopUp.SetActive(false);
                                }
                               
                            }); 
                        }
                        else
                        {
                            // tiep tuc game vong moi
                            var isNewRound = short.Parse(response["l"].ToString()) == 1;
                            if (isNewRound)
                            {
                                XiToNewRound(response);
                                // The reveal dialog is closed, on the main thread, when a new round
                                // starts, in case the local player never picked a card.
                                UnityMainThreadDispatcher.Instance().Enqueue(() =>
                                {
                                    // Only an active dialog is hidden, so an already closed one is
                                    // left alone.
                                    if (SelectCard.activeSelf)
                                    {
                                        SelectCard.SetActive(false);
                                    }
                                });
                            }
                            else
                            {
                                // bình thường
                                XitoTurnAction(response);
                            }
                        }
                    }
                },0);
                break;
                case 5:
                    // Match end. The first closure clears thinking marks and the popup on the main
                    // thread, then starts a worker that parses "l", the per-player end results.
                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
                        {
                            _MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>()
                                .PlayerThingking(false);
                        }

                        if (ToPopUp.activeSelf)
                        {
                            ToPopUp.SetActive(false);
                        }

                        // myPlayerFold and numberFold are filled completely before any per-player
                        // closure is queued, so every closure reads the final totals.
                        bool myPlayerFold = false;
                        int numberFold = 0;
                        Task.Run(() => {
                            _MatchManager.IsPlaying = false;
                            IList _listPlayerEnd = (IList) response["l"];

                            List<XiToTurnUser> _listPlayerEndMatch = new List<XiToTurnUser>();
                            for (int i = 0; i < _listPlayerEnd.Count; i++)
                            {
                                XiToTurnUser _turnUser = new XiToTurnUser();
                                _turnUser.PasterDataMatchEnd((IDictionary) _listPlayerEnd[i]);
                                _listPlayerEndMatch.Add(_turnUser);
                                if (_turnUser.IsFold && _turnUser.Uid == BaseGameController.myPlayer.Uid)
                                {
                                    myPlayerFold = true;
                                }

                                if (_turnUser.IsFold)
                                {
                                    numberFold++;
                                }
                            }

                            // Each player's end update is queued as its own closure. _endUserData
                            // is a fresh local on each pass, so each closure keeps its own player.
                            for (int i = 0; i < _listPlayerEnd.Count; i++)
                            {
                                var _endUserData = _listPlayerEndMatch[i];
                                UnityMainThreadDispatcher.Instance().Enqueue(() =>
                                {
                                    var playerData = _MatchManager.GetPlayerByUid(_endUserData.Uid);
                                    playerData.Money = _endUserData.Cash;
                                    playerData.IsOutGame = _endUserData.OutGame;
                                    playerData.PlayerUI.GetComponent<IngamePlayerController>().UpdateData(playerData);
                                    playerData.PlayerUI.GetComponent<IngamePlayerController>().EndgameStatus(_endUserData);
                                    playerData.Ready = false;
                                    StartCoroutine(ShowForcusCardMatchEnd(_endUserData,playerData));
                                    playerData.PlayerUI.GetComponent<IngamePlayerController>().ShowMoney(_endUserData.WinMoney);
                                    // Only the local player's stored money and result sound change
                                    // here: a positive WinMoney plays the win sound, a negative
                                    // one the loss sound, and zero plays nothing.
                                    if (_endUserData.Uid == BaseGameController.myPlayer.Uid)
                                    {
                                        BaseGameController.myPlayer.Money = _endUserData.Cash;
                                        if (_endUserData.WinMoney > 0)
                                        {
                                            MPSoundManager.getInstance().PlaySound("thangroi");
                                        }
                                        else if (_endUserData.WinMoney < 0)
                                        {
                                            MPSoundManager.getInstance().PlaySound("thua");
                                        }
                                    }
                                    // Hands are opened only when at least two players did not
                                    // fold, the local player did not fold, and this player did not
                                    // fold. With 4 players, 3 folds gives 3 < 3, false, while 2
                                    // folds gives 2 < 3, true.
                                    if (numberFold < _listPlayerEnd.Count - 1 && !myPlayerFold&&!_endUserData.IsFold)
                                    {
                                        playerData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView
                                           .GetComponent<OnhandCardController>().OpenCardXitoEndGame(CenterCard,_endUserData.cards);
                                        playerData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView
                                           .GetComponent<OnhandCardController>().UpdateXiToTypeCard(_endUserData.CardType);
                                    }

                                    // The fold flag is reset only after the reveal check has used
                                    // it, ready for the next match.
                                    playerData.IsFold = false;
                                });
                            }

                            // Queued after every per-player closure, so UpdateUI and the reset
                            // coroutines see the final end-of-match data.
                            UnityMainThreadDispatcher.Instance().Enqueue(() =>
                            {
                                UpdateUI();
                                StartCoroutine(ResetMatchUI());
                                StartCoroutine(UpdatePlayerEnd());
                                StartCoroutine(ResetTotalBet());

                            });
                        }, 0);
                    });
                break;
        }
    }

    /// <summary>
    /// Two seconds after the match ends, the pot label is cleared, unless IsPlaying shows that a
    /// new match has started in the meantime.
    /// </summary>
    private IEnumerator ResetTotalBet()
    {
        yield return new WaitForSeconds(2f);
        if (!_MatchManager.IsPlaying)
        {
            TotalBet.text = "0";
        }
    }
    
    /// <summary>
    /// Draws every player's full hand from field "a". In that list, each entry's "3" is a uid and
    /// its "a" a card string. Hands go into the separate FullCards view, not OnHandCardView, and
    /// uids with no matching player are skipped.
    /// </summary>
    private void DrawPlayerCards(IDictionary respone)
    {
        if (respone["a"] != null)
        {
            IList _playerCards = (IList) respone["a"];
            for (int i = 0; i < _playerCards.Count; i++)
            {
                IDictionary _playerData = (IDictionary) _playerCards[i];
                int uid = int.Parse(_playerData["3"].ToString());
                string cards = _playerData["a"].ToString();
                UserModel playerData = _MatchManager.GetPlayerByUid(uid);
                if (playerData != null)
                {
                    var _fullCards = playerData.PlayerUI.GetComponent<IngamePlayerController>().FullCards;
                    _fullCards.GetComponent<OnhandCardController>().DrawXitoCard(CenterCard, cards);
                }
            }
        }
    }

    private IEnumerator GetOtherPlayerCards()
    {
        // The one-second delay comes before the request. Both callers start this right after seats
        // and cards are drawn, so the reply arrives after those views are set up.
        yield return new WaitForSeconds(1);
        UDPConnection.getInstance().sendRequest(RequestDataModel.GetPlayerCard(_MatchManager.Match_id));
    }

}
