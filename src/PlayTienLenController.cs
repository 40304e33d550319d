/*
 * Client-side controller for a Tien Len card table. It restores button and hand state after
 * loading, sends play and pass requests, and turns server responses into seat, card and coin
 * animations. Start runs UpdateMatchStatus, which waits for loading, rebuilds the table from
 * _MatchManager and replays any responses held in listRespone. pasterDataResponse routes deal,
 * turn and match-end messages by the code under key "0". Each message is parsed inside Task.Run,
 * and the work on Unity objects is queued to UnityMainThreadDispatcher. The sendData flag is
 * shared between the request buttons and responses, and turnCount is shared between turns and new
 * rounds.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using BeardedManStudios.Threading;

public class PlayTienLenController : BaseGamePlayController<IngamePlayerController>
{
	/// <summary>
	/// BtnDanh and BtnBoLuot have their Button.interactable set to follow whose turn it is, while
	/// all four buttons are hidden or shown together.
	/// </summary>
	[SerializeField]
	public GameObject BtnDanh;

	[SerializeField]
	public GameObject BtnXepBai;

	[SerializeField]
	public GameObject BtnBoLuot;

	[SerializeField]
	private GameObject BtnBoChon;

	/// <summary>
	/// Set to true when a play or pass request is sent, and set back to false by any response that
	/// reports failure or has a type other than 0, so the delayed loading overlay appears only if
	/// no such reply has arrived yet.
	/// </summary>
	private bool sendData;

	/// <summary>
	/// Number of turns since the last new round: it is passed to CheckCardPlaySound, reset to 0
	/// when isNewRound is set and incremented otherwise.
	/// </summary>
	private int turnCount;

	protected override void Start()
	{
		base.Start();
	    // This coroutine also runs again after every deal (case 3), so it must be harmless to
	    // repeat.
	    StartCoroutine(UpdateMatchStatus());
	}

	protected override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// Yields one frame at a time until isFinishLoad is true, then rebuilds the visible table from
	/// the _MatchManager snapshot: buttons, the turn indicator, held cards and the last cards
	/// played.
	/// </summary>
	private IEnumerator UpdateMatchStatus()
	{
        while (!isFinishLoad)
        {
            yield return false;
        }
            
	    if (!_MatchManager.IsPlaying)
	    {
	        BtnDanh.SetActive(false);
	        BtnBoLuot.SetActive(false);
	        BtnXepBai.SetActive(false);
	        BtnBoChon.SetActive(false);
	    }
	    else
	    {
	        // The local player is expected to be in the match list, because this result is used
	        // with no null check.
	        UserModel _myPlayer = _MatchManager.GetPlayerByUid(myPlayer.Uid);
	        if (_myPlayer.IsObserve)
	        {
	            BtnDanh.SetActive(false);
	            BtnBoLuot.SetActive(false);
	            BtnXepBai.SetActive(false);
	            BtnBoChon.SetActive(false);
	            ShowNotificatonOnGame("Bàn đang chơi vui lòng đợi hết ván.");
	        }
	        else
	        {
	            BtnDanh.SetActive(true);
	            BtnBoLuot.SetActive(true);
	            BtnXepBai.SetActive(true);
	            BtnBoChon.SetActive(true);

	            // Owner is only ever set to true here and is never cleared.
	            if (_MatchManager.OwnerID == myPlayer.Uid)
	            {
	                myPlayer.Owner = true;
	            }

	            // Only the player holding curTurnId gets the thinking indicator, and the play and
	            // pass buttons are enabled only when that player is the local one.
	            if (_MatchManager.curTurnId == _myPlayer.Uid)
	            {
	                _myPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
	                BtnDanh.GetComponent<Button>().interactable = true;
	                BtnBoLuot.GetComponent<Button>().interactable = true;
	            }
	            else
	            {
	                BtnDanh.GetComponent<Button>().interactable = false;
	                BtnBoLuot.GetComponent<Button>().interactable = false;

	                UserModel currentPlayer = _MatchManager.GetPlayerByUid(_MatchManager.curTurnId);
	                // curTurnId may name a player who is not seated, in which case no seat is
	                // highlighted.
	                if (currentPlayer != null)
	                {
	                    currentPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
	                }
	            }
	        }
	    }

	    // cards and lastCards are used once: both are cleared after they are drawn, so running
	    // this coroutine again after a deal does not draw the same cards a second time.
	    if (_MatchManager.TienLenComponent != null)
	    {
	        //Show Play Card
	        if (_MatchManager.TienLenComponent.cards.Length > 0)
	        {
	            MPHelper.DebugLog("Chia bài: " + _MatchManager.TienLenComponent.cards);
	            for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
	            {
	                UserModel player = _MatchManager.ListPlayer[i];
	                // The local player, when not observing, gets face-up cards from the card
	                // string, other active players get 13 face-down cards, and observers get
	                // nothing.
	                if (player.Uid == myPlayer.Uid && !player.IsObserve)
	                {
	                    MPHelper.DebugLog("chia bài cho mình: " + _MatchManager.TienLenComponent.cards);
	                    player.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>()
	                        .DrawCard(CenterCard, _MatchManager.TienLenComponent.cards);

	                }
	                else
	                {
	                    if (!player.IsObserve)
	                    {
	                        MPHelper.DebugLog("chia bài cho người chơi khác");

	                        player.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>()
	                            .DrawBlindCard(CenterCard, 13);
	                    }

	                }
	            }
	        }
	        // Cleared even when nothing was drawn, so an old deal string cannot be shown later.
	        _MatchManager.TienLenComponent.cards = string.Empty;

	        //Show LastCard
	        if (_MatchManager.TienLenComponent.lastCards.Length > 0)
	        {
	            CenterPlayingCard.GetComponent<CenterCardPlaying>().SetPlayingCard(_MatchManager.TienLenComponent.lastCards, null,
	                CenterCard.transform.position);
	            _MatchManager.TienLenComponent.lastCards = string.Empty;
	        }
	    }

	    // Responses held in listRespone are replayed only after the table has been rebuilt, so
	    // each applies to the restored state, and the list is then emptied.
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
	/// Waits 0.15 s and shows the overlay only if sendData is still true, so a reply that arrives
	/// within that time never shows it.
	/// </summary>
	private IEnumerator TienLenShowLoading(string msg)
	{
		yield return new WaitForSeconds(0.15f);
		if(sendData){
			showProgressLoadingIngame (msg);
		}
	}
	/// <summary>
	/// Reads the selected cards as one string; with nothing selected it returns without sending
	/// anything and without setting sendData.
	/// </summary>
	public void DanhAction()
	{
        UserModel _myPlayer = _MatchManager.GetPlayerByUid(myPlayer.Uid);
        string _listCards = _myPlayer.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().GetListCardSelect();
		if(_listCards.Length == 0){
			return;
		}
		sendData = true;
		StartCoroutine(TienLenShowLoading("Đánh bài"));
		// The same request as BoLuotAction, which instead sends an empty card string and true as
		// the last argument.
		UDPConnection.getInstance().sendRequest( RequestDataModel.PlayerPlayCard(_MatchManager.Match_id,  _listCards, false));
	}

	public void BoLuotAction()
	{
		sendData = true;
		StartCoroutine(TienLenShowLoading("Bỏ lượt"));
        UDPConnection.getInstance().sendRequest(RequestDataModel.PlayerPlayCard(_MatchManager.Match_id, string.Empty, true));
    }

    /// <summary>
    /// The first loop resets every seat, clears the thinking indicators and marks everyone as
    /// neither observing nor out; the second deals cards. Since everyone was just un-observed, the
    /// deal has no observer check, unlike UpdateMatchStatus.
    /// </summary>
    void drawCardGetPokerTienLen(string Cards)
    {
        //Clear All Card On Hand
        for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
        {
            _MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().ResetUI();
            _MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
            _MatchManager.ListPlayer[i].IsObserve = false;
            _MatchManager.ListPlayer[i].IsOutGame = false;
        }

        MPHelper.DebugLog("Chia bài: " + Cards);
        for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
        {
            UserModel player = _MatchManager.ListPlayer[i];
            // Only the local seat gets real card faces; every other seat gets 13 face-down cards.
            if (player.Uid == myPlayer.Uid)
            {
                MPHelper.DebugLog("chia bài cho mình: " + Cards);
                player.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>()
                    .DrawCard(CenterCard, Cards);

            }
            else
            {
                MPHelper.DebugLog("chia bài cho người chơi khác");
                player.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>()
                    .DrawBlindCard(CenterCard, 13);

            }
        }
    }

    /// <summary>
    /// The base class handles the response first. Key "0" holds the message type and key "9" the
    /// success code; a response with no "9" value is ignored.
    /// </summary>
    public override void pasterDataResponse(IDictionary response)
	{
		base.pasterDataResponse(response);
		if(response["9"] == null){
			return;
		}

		string _typeReq = response["0"].ToString();
		int success = Convert.ToInt32 (response["9"].ToString ());

		// A failure code of 0 clears sendData and stops here. For example, type "4" with success
		// "0" never reaches the switch.
		if(success == 0){
			sendData = false;
			return;
		}

		// A successful type-0 response leaves sendData as it is; every other successful type
		// clears it before dispatch.
		if(int.Parse(_typeReq) != 0){
			sendData = false;
		}

        // int.Parse throws if the type is not numeric.
        switch (int.Parse(_typeReq))
        {
            // Deal message: "a" is the match number, "b" the local player's cards, "c" the uid
            // that starts and "d" the seating order. Players are re-sorted before UpdateUI and the
            // deal so that the seats follow the new order. UpdateMatchStatus runs last so the
            // buttons reflect the new curTurnId.
            case 3: // get Poker
                MPHelper.DebugLog("GET_POKER: ");
                Task.Run(() =>
                {
                    _MatchManager.MatchNumb = int.Parse(response["a"].ToString());
                    string Cards = response["b"].ToString();
                    int begin_uid = int.Parse(response["c"].ToString());
                    IList orderList = (IList)response["d"];

                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {

                        MPSoundManager.getInstance().PlaySound("chiabai");

                        _MatchManager.ResortPlayerWithOrder(orderList);

                        _MatchManager.IsPlaying = true;
                        _MatchManager.curTurnId = begin_uid;

                        //Update UI
                        UpdateUI();

                        //Draw cards
                        drawCardGetPokerTienLen(Cards);

                        UserModel firstPlayer = _MatchManager.GetPlayerByUid(begin_uid);
                        if (firstPlayer != null)
                        {
                            firstPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
                        }

                        StartCoroutine(UpdateMatchStatus());
                        updateMatchDetail();
                    });
                }, 0);
                break;

            // Turn message: key "1" gives a subtype, which defaults to 0 when missing. Subtype 2
            // is dropped without any action.
            case 4:
                Task.Run(() =>
                {
                    int type = 0;
                    if (response["1"] != null)
                    {
                        type = short.Parse(response["1"].ToString());
                    }
                    if (type != 2)
                    {
                        TienLenTurnModel _turnModel = new TienLenTurnModel();
                        _turnModel.PasterdataMatchTurn(response);
                        UnityMainThreadDispatcher.Instance().Enqueue(() =>
                        {
                            StartCoroutine(TienLenMatchTurn(_turnModel));
                        });
                    }
                }, 0);
                break;
            // Match-end message: the whole result is parsed first, then shown through the
            // TienLenMatchEnd coroutine.
            case 5:
                Task.Run(() =>
                {
                    TienLenMatchEndModel _endModel = new TienLenMatchEndModel();
                    _endModel.PasterdataMatchEnd(response);
                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        StartCoroutine(TienLenMatchEnd(_endModel));
                    });
                }, 0);
                break;
        }
	}


	/// <summary>
	/// Enables play and pass only for the local player's turn; shared by TienLenMatchTurn after
	/// every turn.
	/// </summary>
	private void checkMyturn(){
        if(_MatchManager.curTurnId == myPlayer.Uid){
			BtnDanh.GetComponent<Button>().interactable = true;
			BtnBoLuot.GetComponent<Button>().interactable = true;
        }else{
			BtnDanh.GetComponent<Button>().interactable = false;
			BtnBoLuot.GetComponent<Button>().interactable = false;
		}
	}

	/// <summary>
	/// Yields one frame first. Action 1 only triggers a hand resync through RedrawLostCard. Any
	/// other action moves the turn pointer and shows the played cards. It then marks the next
	/// player, handles a pass, a new round, finished players and a fight, in that order, and
	/// finally updates the buttons.
	/// </summary>
	IEnumerator TienLenMatchTurn(TienLenTurnModel _turnModel){
        yield return true;

		if (_turnModel.action == 1) {
			RedrawLostCard (_turnModel);
		}else{
            UserModel currPlayerTurn = _MatchManager.GetPlayerByUid(_turnModel.currID);
            // curTurnId moves to the next player before any UI work, so checkMyturn at the end
            // reads the new holder.
            _MatchManager.curTurnId = _turnModel.nextId;
			if (currPlayerTurn != null) {
				currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
				if (_turnModel.cards.Length > 0) {
                    // The sound check gets turnCount before this turn adds to it or resets it.
                    _MatchManager.CheckCardPlaySound(_turnModel.cards, turnCount);
                    // For the local player, the actual card objects are taken from the hand so
                    // they move from there; other seats pass null and only a position.
                    if (_turnModel.currID == myPlayer.Uid) {
						List<GameObject> _listCardPlaying = currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController> ().OnHandCardView.GetComponent<OnhandCardController> ().GetListCardPlay(_turnModel.cards);
						CenterPlayingCard.GetComponent<CenterCardPlaying> ().SetPlayingCard (_turnModel.cards, _listCardPlaying, currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController> ().OnHandCardView.transform.position);
					} else {
						CenterPlayingCard.GetComponent<CenterCardPlaying> ().SetPlayingCard (_turnModel.cards, null, currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController> ().OnHandCardView.transform.position);
					} 
				}
			}

            UserModel nextPlayerTurn = _MatchManager.GetPlayerByUid(_turnModel.nextId);
            if (nextPlayerTurn != null) {
				nextPlayerTurn.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
                if (nextPlayerTurn.Uid == myPlayer.Uid) {
                    // Compares the server's count for the local hand with the cards on screen once
                    // the turn reaches this client.
                    ChecklostCard(_turnModel.nextNumbCard);
                }
			}

			if (_turnModel.isGiveUp) {
				MPSoundManager.getInstance().PlaySound ("fold");
				// A pass by a player no longer seated shows on no seat.
				if (currPlayerTurn != null)
					currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController>().UpdateBetStatus(5);
			}

            // A new round clears every seat's status badge. If this turn also carried cards,
            // RemoveCardTLMN is used, otherwise ResetCardPlay.
            if (_turnModel.isNewRound) {
                turnCount = 0;

                for (int i = 0; i < ListPlayerUI.Length; i++) {
					ListPlayerUI [i].GetComponent<IngamePlayerController> ().RemoveBetStatus ();
				}

				if (_turnModel.cards.Length > 0) {
					CenterPlayingCard.GetComponent<CenterCardPlaying> ().RemoveCardTLMN ();
				} else {
					CenterPlayingCard.GetComponent<CenterCardPlaying> ().ResetCardPlay ();
				}
			} else {
                turnCount++;
			}

			// Each player listed as finished has their rank shown and their hand cleared; uids not
			// seated are skipped.
			if (_turnModel.toiList.Count > 0) {
				for (int i = 0; i < _turnModel.toiList.Count; i++) {
					TienLenToiListModel _toiListModel = _turnModel.toiList [i];
					UserModel _userFinish = _MatchManager.GetPlayerByUid (_toiListModel.uid);
					if(_userFinish != null)
					{
						_userFinish.PlayerUI.GetComponent<IngamePlayerController>().TLMNEndRank (_toiListModel.rank);
						_userFinish.PlayerUI.GetComponent<IngamePlayerController> ().OnHandCardView.GetComponent<OnhandCardController>().ClearOnHandCard ();
					}
				}
			}

			// A fight shows the same amount with opposite signs. For example, money 500 shows +500
			// on the fighter and -500 on the player fought, and coins fly from the latter to the
			// former. Nothing is shown unless both players are seated.
			if (_turnModel.isFight) {
				UserModel playerFight = _MatchManager.GetPlayerByUid (_turnModel.fighterID);
				UserModel playerBeFight = _MatchManager.GetPlayerByUid (_turnModel.beFightedId);
				if(playerFight != null && playerBeFight != null) {
					MPHelper.DebugLog("Bị chặt + " + _turnModel.money + "player chat: " + playerFight.UserName + "  Player bi chat: " + playerBeFight.UserName);
					playerFight.PlayerUI.GetComponent<IngamePlayerController>().ShowMoney(_turnModel.money);
					playerBeFight.PlayerUI.GetComponent<IngamePlayerController>().ShowMoney(_turnModel.money * -1);
					BaseGameController.ShowCoin(playerBeFight.PlayerUI.transform.root.gameObject, playerBeFight.PlayerUI, playerFight.PlayerUI, new Vector3(30.0f, 70.0f, 0.0f));
				}
			}

			checkMyturn ();
		}
	}

	/// <summary>
	/// Shows the final cards from the seat of uidTurn when it is positive, otherwise from the
	/// winner's seat. This happens only when the winner is seated and lastCards is not empty.
	/// </summary>
	IEnumerator TienLenMatchEnd(TienLenMatchEndModel _endModel){

		UserModel currPlayerTurn = _MatchManager.GetPlayerByUid ((int)_endModel.uidWin);
		if (currPlayerTurn != null) {
			currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController> ().PlayerThingking (false);
			if (_endModel.lastCards.Length > 0) {
                if (_endModel.uidTurn > 0) {
                    UserModel lastTurnPlayer = _MatchManager.GetPlayerByUid(_endModel.uidTurn);
                    if (_endModel.uidTurn == myPlayer.Uid) {
						List<GameObject> _listCardPlaying = lastTurnPlayer.PlayerUI.GetComponent<IngamePlayerController> ().OnHandCardView.GetComponent<OnhandCardController> ().GetListCardPlay (_endModel.lastCards);
						CenterPlayingCard.GetComponent<CenterCardPlaying> ().SetPlayingCard (_endModel.lastCards, _listCardPlaying, lastTurnPlayer.PlayerUI.GetComponent<IngamePlayerController> ().OnHandCardView.transform.position);
					} else {
						CenterPlayingCard.GetComponent<CenterCardPlaying> ().SetPlayingCard (_endModel.lastCards, null, lastTurnPlayer.PlayerUI.GetComponent<IngamePlayerController> ().OnHandCardView.transform.position);
					}
				} else {
					if (_endModel.uidWin == myPlayer.Uid) {
						List<GameObject> _listCardPlaying = currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController> ().OnHandCardView.GetComponent<OnhandCardController> ().GetListCardPlay (_endModel.lastCards);
						CenterPlayingCard.GetComponent<CenterCardPlaying> ().SetPlayingCard (_endModel.lastCards, _listCardPlaying, currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController> ().OnHandCardView.transform.position);
					} else {
						CenterPlayingCard.GetComponent<CenterCardPlaying> ().SetPlayingCard (_endModel.lastCards, null, currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController> ().OnHandCardView.transform.position);
					}
				}
			}
		}

        UserModel winPlayer = _MatchManager.GetPlayerByUid((int) _endModel.uidWin);
        // perfectType -1 and the other values differ in how hands and ranks are shown. With -1,
        // the local hand is redrawn face up and ranks are fixed at 100 for the winner and 101 for
        // everyone else.
        if (_endModel.perfectType == -1) {
			for (int i = 0; i < _endModel.ListPlayerResult.Count; i++) {
				EndResultModel _endResult = _endModel.ListPlayerResult [i];
                UserModel _userModel = _MatchManager.GetPlayerByUid((int)_endResult.uid);
                _userModel.IsOutGame = _endResult.outGame;

                _userModel.Money = _endResult.cash;

                _userModel.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);

                if (_userModel.Uid == myPlayer.Uid){
                    myPlayer.Money = _userModel.Money;
                    myPlayer.IsOutGame = _userModel.IsOutGame;
                }

                // Coins fly from each loser to the winner, when the winner is still seated; both
                // loops assume every result uid is seated.
                if (_userModel.Uid != _endModel.uidWin && winPlayer != null) {
                    BaseGameController.ShowCoin(_userModel.PlayerUI.transform.root.gameObject, _userModel.PlayerUI, winPlayer.PlayerUI, new Vector3(30.0f, 70.0f, 0.0f));
                }
                
                MPHelper.DebugLog("cards: " + _endResult.cards);
				if(_endResult.uid == myPlayer.Uid){
					// A result of 0 counts as a win for the sound.
					if(_endResult.money >= 0){
						MPHelper.DebugLog("Winnnnnnnnn");
						MPSoundManager.getInstance().PlaySound ("thangroi");
					}else{
						MPHelper.DebugLog("loseeeeeeeee");
						MPSoundManager.getInstance().PlaySound ("thua");
					}
					if (_endResult.cards.Length > 0) {
						_userModel.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawCard(CenterCard, _endResult.cards);
					}
				}else{
					if (_endResult.cards.Length > 0) {
						_userModel.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawCardEndGame(_endResult.cards, CenterCard);
					} 
				}

				_userModel.PlayerUI.GetComponent<IngamePlayerController>().PlayerChat(_endResult.note);
				_userModel.PlayerUI.GetComponent<IngamePlayerController>().ShowMoney(_endResult.money);
				if (_userModel.Uid == _endModel.uidWin) {
					_userModel.PlayerUI.GetComponent<IngamePlayerController>().TLMNEndRank (100);
				}else{
					_userModel.PlayerUI.GetComponent<IngamePlayerController>().TLMNEndRank (101);
				}
			}
		} else {
            // In this branch the local hand is left as it is, and other players with no cards have
            // their hands cleared.
            for (int i = 0; i < _endModel.ListPlayerResult.Count; i++) {
                EndResultModel _endResult = _endModel.ListPlayerResult[i];
                UserModel _userModel = _MatchManager.GetPlayerByUid((int)_endResult.uid);
                _userModel.IsOutGame = _endResult.outGame;

                _userModel.Money = _endResult.cash;

                _userModel.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);

                if (_userModel.Uid == myPlayer.Uid) {
                    myPlayer.Money = _userModel.Money;
                    myPlayer.IsOutGame = _userModel.IsOutGame;
                }

                if (_userModel.Uid != _endModel.uidWin && winPlayer != null) {
                    BaseGameController.ShowCoin(_userModel.PlayerUI.transform.root.gameObject, _userModel.PlayerUI, winPlayer.PlayerUI, new Vector3(30.0f, 70.0f, 0.0f));
                }

                MPHelper.DebugLog("cards: " + _endResult.cards);
				if(_endResult.uid == myPlayer.Uid){
					if(_endResult.money >= 0){
						MPHelper.DebugLog("Winnnnnnnnn");
						MPSoundManager.getInstance().PlaySound ("thangroi");
					}else{
						MPHelper.DebugLog("loseeeeeeeee");
						MPSoundManager.getInstance().PlaySound ("thua");
					}
				}else{
					if (_endResult.cards.Length > 0) {
						_userModel.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawCardEndGame(_endResult.cards, CenterCard);
					} else {
						_userModel.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().ClearOnHandCard();
					}
				}

				_userModel.PlayerUI.GetComponent<IngamePlayerController>().PlayerChat(_endResult.note);
				// The end-of-game status is skipped when GameId is 8.
				if (_MatchManager.GameId != 8) {
					_userModel.PlayerUI.GetComponent<IngamePlayerController> ().EndgameStatus (_endResult.money);
				}
				// A rank of 0 is derived from the money result: money -200 gives rank 4, money 300
				// gives rank 1, and money 0 keeps rank 0, so no rank is shown.
				if (_endResult.rank == 0 && _endResult.money < 0)
					_endResult.rank = 4;
				else if (_endResult.rank == 0 && _endResult.money > 0)
					_endResult.rank = 1;

				if (_endResult.rank > 0) {
					_userModel.PlayerUI.GetComponent<IngamePlayerController> ().TLMNEndRank (_endResult.rank);
				}
				_userModel.PlayerUI.GetComponent<IngamePlayerController>().ShowMoney (_endResult.money);
			}
		}


		// After the results, the match is marked as not playing and every player becomes an
		// observer who is not ready. This way the next UpdateMatchStatus or deal starts from a
		// clean state, and all four action buttons are hidden.
		_MatchManager.IsPlaying = false;
		for (int i=0; i< _MatchManager.ListPlayer.Count; i++){
			UserModel _userData = _MatchManager.ListPlayer[i];
			_userData.IsObserve = true;
			_userData.Ready = false;
		}
		UpdateUI ();

		BtnDanh.SetActive (false);
		BtnBoLuot.SetActive (false);
		BtnXepBai.SetActive (false);
		BtnBoChon.SetActive (false);

        // UpdatePlayerEnd and ResetMatchUI start only after all the result animations above have
        // been started.
        StartCoroutine(UpdatePlayerEnd());

        StartCoroutine(ResetMatchUI());
		yield return true;
	}

	/// <summary>
	/// Clears the local player's card selection without contacting the server.
	/// </summary>
	public void BoChonAction(){
        UserModel _myPlayer = _MatchManager.GetPlayerByUid(myPlayer.Uid);
        _myPlayer.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DeSelectListCardSelect();
    }

    /// <summary>
    /// Re-sorts the local player's hand on screen only; no request is sent.
    /// </summary>
    public void ResortCardAction()
    {
        UserModel _myPlayer = _MatchManager.GetPlayerByUid(myPlayer.Uid);
        _myPlayer.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().ResortListCardPlayer();
    }

    /// <summary>
    /// Does nothing while OnhandCardController.IsChiaBai is set. Otherwise, a count mismatch shows
    /// a loading overlay, requests the held cards from the server and hides the start and ready
    /// buttons.
    /// </summary>
    private void ChecklostCard(int numCardOnHand)
    {
        if (OnhandCardController.IsChiaBai)
        {
            return;
        }
        UserModel _myPlayer = _MatchManager.GetPlayerByUid(myPlayer.Uid);
        int numCardInOnHand = _myPlayer.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().ListCard.Count;
        if (numCardInOnHand != numCardOnHand)
        {
            showProgressLoading("Đang tải dữ liệu...");
			UDPConnection.getInstance().sendRequest( RequestDataModel.GetOnHandCardPlayer(_MatchManager.Match_id));
            BtnStart.SetActive(false);
            BtnReady.SetActive(false);
        }
    }

    /// <summary>
    /// Counts the cards on screen before UpdateMyPlayerStatus runs. It splits the server list on
    /// "#" and drops empty entries, so "a#b#c#" gives 3. If fewer cards are on screen, the hand is
    /// cleared and redrawn in full; otherwise the server list goes to CheckTlmnCard.
    /// </summary>
    private void RedrawLostCard(TienLenTurnModel _turnModel)
    {
        UserModel _myPlayer = _MatchManager.GetPlayerByUid(myPlayer.Uid);
        int numCardInOnHand = _myPlayer.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().ListCard.Count;

        UpdateMyPlayerStatus();
        string[] results = _turnModel.cards.Split(new string[] { "#" }, StringSplitOptions.RemoveEmptyEntries);
        if (numCardInOnHand < results.Length)
        {
            _myPlayer.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().ClearOnHandCard();
            _myPlayer.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawCard(CenterCard, _turnModel.cards);
        }
        else
        {
            _myPlayer.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().CheckTlmnCard(results);
        }
    }
}
