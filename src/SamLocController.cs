/*
 * Runs the client side of one card game table: it restores the table state after loading, sends
 * the player's actions, and turns server replies into seat, button and card updates. Replies reach
 * pasterDataResponse, which reads the method code. Code 3 deals the hand and opens the sâm
 * declaration phase, code 4 carries a turn or a declaration, and code 5 ends the match. Each case
 * parses on a Task.Run thread and queues its Unity work on UnityMainThreadDispatcher. Action
 * buttons set sendData before sending, and a reply clears it, so a short-delayed loading overlay
 * appears only for slow replies. turnCount and _MatchManager.curTurnId carry state from one turn
 * to the next.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using BeardedManStudios.Threading;

public class SamLocController : BaseGamePlayController<IngamePlayerController>
{
	[SerializeField] private GameObject BtnDanh;

	[SerializeField] private GameObject BtnXepBai;

	[SerializeField] private GameObject BtnBoLuot;

	[SerializeField] private GameObject BtnBoChon;

	[SerializeField] private GameObject BtnBaoSam;

	[SerializeField] private GameObject BtnHuySam;

	[SerializeField] private GameObject CounterTime;

	[SerializeField] private GameObject BaoSamText;

	[SerializeField] private Text TxtBaoSam;

	/// <summary>
	/// Turns played since the last new round. It is passed to CheckCardPlaySound before it changes,
	/// set to 0 on isNewRound and raised by one on every other turn.
	/// </summary>
	private int turnCount = 0;

	protected override void Start ()
	{
		base.Start ();
		// Rebuilds buttons, hands and the declaration label from _MatchManager once the scene has
		// finished loading, which covers joining or reconnecting mid-match.
		StartCoroutine (UpdateMatchStatus ());
	}

	protected override void Update ()
	{
		base.Update ();
	}

	//	handle card when reconnect
	//--------------------------------------------------------------------
	private IEnumerator UpdateMatchStatus ()
	{
		// Any non-instruction yield value waits one frame, so this polls each frame. When
		// isFinishLoad is already true, the whole coroutine runs at once inside the StartCoroutine
		// call.
		while (!isFinishLoad) {
			yield return false;
		}
		if (!_MatchManager.IsPlaying) {
			// Block some button
			BtnDanh.SetActive (false);
			BtnBoLuot.SetActive (false);
			BtnXepBai.SetActive (false);
			BtnBoChon.SetActive (false);
			BtnBaoSam.SetActive (false);
			BtnHuySam.SetActive (false);
		} else {
			// The local player is looked up here and used without a null check, so this branch
			// relies on the player being in the match list.
			UserModel _myPlayer = _MatchManager.GetPlayerByUid (BaseGameController.myPlayer.Uid);

			if (_myPlayer.IsObserve) {
				// Show notification
				BtnDanh.SetActive (false);
				BtnBoLuot.SetActive (false);
				BtnXepBai.SetActive (false);
				BtnBoChon.SetActive (false);
				BtnBaoSam.SetActive (false);
				BtnHuySam.SetActive (false);
				ShowNotificatonOnGame ("Bàn đang chơi vui lòng đợi hết ván.");
			} else {
				// Set interact button
				BtnDanh.SetActive (true);
				BtnBoLuot.SetActive (true);
				BtnXepBai.SetActive (true);
				BtnBoChon.SetActive (true);
				// Set room owner
				if (_MatchManager.OwnerID == BaseGameController.myPlayer.Uid) {
					BaseGameController.myPlayer.Owner = true;
				}

				// Only the seat whose uid matches curTurnId gets the thinking indicator, and the
				// play and pass buttons are pressable only when that seat is the local player.
				if (_MatchManager.curTurnId == _myPlayer.Uid) {
					_myPlayer.PlayerUI.GetComponent<IngamePlayerController> ().PlayerThingking (true);
					BtnDanh.GetComponent<Button> ().interactable = true;
					BtnBoLuot.GetComponent<Button> ().interactable = true;
				} else {
					BtnDanh.GetComponent<Button> ().interactable = false;
					BtnBoLuot.GetComponent<Button> ().interactable = false;
					UserModel currentPlayer = _MatchManager.GetPlayerByUid (_MatchManager.curTurnId);
					if (currentPlayer != null) {
						currentPlayer.PlayerUI.GetComponent<IngamePlayerController> ().PlayerThingking (true);
					}
				}
			}
		}
		// Drawcard sam loc
		if (_MatchManager.TienLenComponent != null) {
			// A non-empty cards string means a hand is waiting to be shown. It is emptied
			// afterwards, so the later start of this coroutine from the deal reply does not draw
			// it twice.
			if (_MatchManager.TienLenComponent.cards.Length > 0) {
				MPHelper.DebugLog ("Chia bài: " + _MatchManager.TienLenComponent.cards);
				for (int i = 0; i < _MatchManager.ListPlayer.Count; i++) {
					UserModel player = _MatchManager.ListPlayer [i];
					// sent cards 
					if (player.Uid == BaseGameController.myPlayer.Uid && !player.IsObserve) {
						MPHelper.DebugLog ("chia bài cho mình: " + _MatchManager.TienLenComponent.cards);
						player.PlayerUI.GetComponent<IngamePlayerController> ().OnHandCardView.GetComponent<OnhandCardController> ().DrawCard (CenterCard, _MatchManager.TienLenComponent.cards);
						// Get and show cards of others - only for test
						if (MPHelper.AdminTool) {
							StartCoroutine (GetOtherPlayerCards ());
						}
					} else if (!player.IsObserve) {
						MPHelper.DebugLog ("chia bài cho người chơi khác");
						// Other seated players always get 10 face-down cards, whatever the real
						// hand size is.
						player.PlayerUI.GetComponent<IngamePlayerController> ().OnHandCardView.GetComponent<OnhandCardController> ().DrawBlindCard (CenterCard, 10);
					}
				}
				_MatchManager.TienLenComponent.cards = string.Empty;

				// Check last card because on hand
				if (_MatchManager.TienLenComponent.lastCards.Length > 0) {
					// The last played cards go to the centre with no source card objects and a
					// zero start position, so they appear there directly. They are then cleared so
					// they are not shown again.
					CenterPlayingCard.GetComponent<CenterCardPlaying> ().SetPlayingCard (_MatchManager.TienLenComponent.lastCards, null, new Vector3 (0f, 0f));
					_MatchManager.TienLenComponent.lastCards = string.Empty;
				}
			}

			// A positive samCallId marks a declaration already made. The label names that player
			// only if the player can still be found.
			if (_MatchManager.TienLenComponent.samCallId > 0) {
				UserModel _samCallPlayer = _MatchManager.GetPlayerByUid (_MatchManager.TienLenComponent.samCallId);
				// Shown only while the player who declared is still in the list.
				if (_samCallPlayer != null) {
					BaoSamText.SetActive (true);
					TxtBaoSam.text = "Người chơi " + _samCallPlayer.UserName + " đã báo sâm";
				}
			}
		}

		// Replies held in listRespone are replayed in order through pasterDataResponse. The list
		// is then cleared so none is applied twice.
		if (listRespone.Count > 0) {
			foreach (IDictionary respone in listRespone) {
				pasterDataResponse (respone);
			}
			listRespone.Clear ();
		}
	}

	private IEnumerator TienLenShowLoading (string msg)
	{
		// Waits 0.15 s before showing the overlay. If a reply has reset sendData by then, nothing
		// is shown, so fast replies cause no flicker.
		yield return new WaitForSeconds (0.15f);
		if (sendData) {
			showProgressLoadingIngame (msg);
		}

	}

	public void DanhAction ()
	{
		UserModel _myPlayer = _MatchManager.GetPlayerByUid (BaseGameController.myPlayer.Uid);
		String cards = _myPlayer.PlayerUI.GetComponent<IngamePlayerController> ().OnHandCardView.GetComponent<OnhandCardController> ().GetListCardSelect ();
		// With nothing selected, no request is sent and no overlay starts.
		if (cards.Length == 0) {
			return;
		}
		sendData = true;
		StartCoroutine (TienLenShowLoading ("Đánh bài"));
		UDPConnection.getInstance ().sendRequest (RequestDataModel.PlayerPlayCard (_MatchManager.Match_id, cards, false));
	}

	public void BoLuotAction ()
	{
		sendData = true;
		StartCoroutine (TienLenShowLoading ("Bỏ lượt"));
		// Passing uses the same play request as DanhAction, with an empty card string and the flag
		// set to true.
		UDPConnection.getInstance ().sendRequest (RequestDataModel.PlayerPlayCard (_MatchManager.Match_id, string.Empty, true));
	}

	public void BaoSamAction ()
	{
		sendData = true;
		StartCoroutine (TienLenShowLoading ("Báo Sâm"));
		// Declaring and cancelling a declaration use one request, which differs only in the bool:
		// true here, false in HuySamAction.
		UDPConnection.getInstance ().sendRequest (RequestDataModel.GetBaoSam (_MatchManager.Match_id, true));
	}

	public void HuySamAction ()
	{
		sendData = true;
		StartCoroutine (TienLenShowLoading ("Hủy Sâm"));
		UDPConnection.getInstance ().sendRequest (RequestDataModel.GetBaoSam (_MatchManager.Match_id, false));
	}

	/// <summary>
	/// True from the moment an action request is sent until pasterDataResponse receives a reply
	/// with a status, or a non-zero method code. TienLenShowLoading reads it to decide whether to
	/// show the overlay.
	/// </summary>
	private bool sendData = false;

	/// <summary>
	/// Starts a new deal. Every seat is reset, marked as thinking and cleared of the observe and
	/// out flags, so observers are not skipped here. The local player then gets the face-up hand
	/// and everyone else 10 blind cards.
	/// </summary>
	void drawCardGetPokerTienLen (string Cards)
	{
		for (int i = 0; i < _MatchManager.ListPlayer.Count; i++) {
			_MatchManager.ListPlayer [i].PlayerUI.GetComponent<IngamePlayerController> ().ResetUI ();
			_MatchManager.ListPlayer [i].PlayerUI.GetComponent<IngamePlayerController> ().PlayerThingking (true);
			_MatchManager.ListPlayer [i].IsObserve = false;
			_MatchManager.ListPlayer [i].IsOutGame = false;
		}
		MPHelper.DebugLog ("Chia bài: " + Cards);
		for (int i = 0; i < _MatchManager.ListPlayer.Count; i++) {
			UserModel player = _MatchManager.ListPlayer [i];
			if (player.Uid == BaseGameController.myPlayer.Uid) {
				MPHelper.DebugLog ("chia bài cho mình: " + Cards);
				player.PlayerUI.GetComponent<IngamePlayerController> ().OnHandCardView.GetComponent<OnhandCardController> ().DrawCard (CenterCard, Cards);
			} else {
				MPHelper.DebugLog ("chia bài cho người chơi khác");
				player.PlayerUI.GetComponent<IngamePlayerController> ().OnHandCardView.GetComponent<OnhandCardController> ().DrawBlindCard (CenterCard, 10);
			}
		}
	}

	public override void pasterDataResponse (IDictionary response)
	{
		// The base handler runs first, for every reply. Replies without a status under key "9"
		// stop here. A status of 0 clears sendData and stops before any case runs.
		base.pasterDataResponse (response);
		if (response ["9"] == null) {
			return;
		}
		String method = response ["0"].ToString ();
		int success = Convert.ToInt32 (response ["9"].ToString ());
		if (success == 0) {
			sendData = false;
			return;
		}
		// Any reply with a non-zero method code ends the wait for the local request, even if it
		// was triggered by another player.
		if (int.Parse (method) != 0) {
			sendData = false;
		}
		switch (int.Parse (method)) {
		case 3:
			MPHelper.DebugLog ("GET_POKER: ");
			Task.Run (() => {
			// Key "a" holds the match number, "b" the local hand as a card string, and "d" the
			// seat order used to re-sort players.
			_MatchManager.MatchNumb = int.Parse(response["a"].ToString());
			String cards = response ["b"].ToString ();
			// Handle Order
			IList orderList = (IList)response ["d"];
			UnityMainThreadDispatcher.Instance ().Enqueue (() => {
				MPSoundManager.getInstance().PlaySound("chiabai");
				_MatchManager.ResortPlayerWithOrder(orderList);
				_MatchManager.IsPlaying = true;
				UpdateUI ();
				drawCardGetPokerTienLen (cards);
				// When loading has already finished, this runs to completion at once and enables
				// the play buttons. showUISamGetPoker(true) below then swaps them for the
				// declaration buttons during the 20-second countdown.
				StartCoroutine (UpdateMatchStatus ());
				// Sam
				CounterTime.SetActive(true);
				BaoSamText.SetActive(true);
				CounterTime.GetComponent<CounterLabel> ().CounterToGameStart (20);
				TxtBaoSam.text = "Chờ người chơi báo sâm.";
				showUISamGetPoker (true);
				updateMatchDetail ();
				if (MPHelper.AdminTool) {
					StartCoroutine (GetOtherPlayerCards ());
				}
				});
					});
			break;
		case 4:
			Task.Run (() => {
				int action = 0;
				if(response["1"] != null)
				{
					// Key "1" selects the sub-action. A missing value counts as 0, and 2 means a
					// card list for other seats instead of a turn.
					action = Int16.Parse(response["1"].ToString());
				}
				if(action == 2){
					// update draw cards
					UnityMainThreadDispatcher.Instance().Enqueue(()=>{
						DrawPlayerCards(response);
					});
				}else{
					TienLenTurnModel _turnModel = new TienLenTurnModel ();
					_turnModel.PasterdataMatchTurn (response);
					UnityMainThreadDispatcher.Instance().Enqueue(()=>{
						BaoSam(_turnModel);
					});
				}
					});
			break;
		case 5:
			Task.Run (() => {
				TienLenMatchEndModel _endModel = new TienLenMatchEndModel ();
				_endModel.PasterdataMatchEnd (response);
				UnityMainThreadDispatcher.Instance ().Enqueue (() => {
					// The declaration label is hidden before the end-of-match display starts.
					BaoSamText.SetActive(false);
					StartCoroutine (TienLenMatchEnd (_endModel));
				});
			});
			break;
		}
	}

	public void BaoSam (TienLenTurnModel turnModel)
	{
						// The flags are checked in a fixed priority: a declaration, then a
						// refusal, then an alert, then a plain turn. On a declaration, nextId is
						// both the declaring player named in the label and the seat that takes the
						// turn.
						if(turnModel.callSam){
							UserModel _samCallPlayer = _MatchManager.GetPlayerByUid (turnModel.nextId);
							showUISamCall (false);
							showUISamGetPoker (false);
							CounterTime.SetActive(false);
							BaoSamText.SetActive(true);
							TxtBaoSam.text = "Người chơi " + _samCallPlayer.UserName + " đã báo sâm";
							for(int i = 0; i < _MatchManager.ListPlayer.Count; i++){
								_MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
							}
							if (turnModel.nextId >0) {
								_MatchManager.curTurnId = turnModel.nextId;
								StartCoroutine (TienLenMatchTurn (turnModel));
							}
						}else if(turnModel.samNonCall){
							// Every seat has refused, so the declaration phase closes. The local
							// player announces the refusal only if it was not already marked with
							// isHuySam, which avoids a second chat bubble after an earlier single
							// refusal.
							if(turnModel.samAllNonCall){
								showUISamCall (false);
								CounterTime.SetActive(false);
								BaoSamText.SetActive(false);
								UserModel _myPlayer = _MatchManager.GetPlayerByUid (BaseGameController.myPlayer.Uid);
								for (int i = 0; i < _MatchManager.ListPlayer.Count; i++) {
									_MatchManager.ListPlayer [i].PlayerUI.GetComponent<IngamePlayerController> ().PlayerThingking (false);
								}

								if(_myPlayer != null && !_myPlayer.IsObserve && !_myPlayer.isHuySam){
									_myPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerChat("Hủy sâm");
								}
								showUISamGetPoker(false);
								if (turnModel.nextId >0) {
									_MatchManager.curTurnId = turnModel.nextId;
									StartCoroutine (TienLenMatchTurn (turnModel));
								}
							}else{
								// A single refusal: the refusing seat is marked with isHuySam. The
								// declaration buttons are hidden only when that seat is the local
								// player.
								UserModel currPlayerTurn = _MatchManager.GetPlayerByUid (turnModel.currID);
								if (currPlayerTurn != null) {
									currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController> ().PlayerThingking (false);
									currPlayerTurn.isHuySam = true;
									if (currPlayerTurn.Uid == BaseGameController.myPlayer.Uid) {
										showUISamCall (false);
										showUISamGetPoker (false);
										if (!currPlayerTurn.IsObserve) {
											currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController> ().PlayerChat ("Hủy sâm");
										}
									} else if (!currPlayerTurn.IsObserve) {
										currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController> ().PlayerChat ("Hủy sâm");
									}
								}

								// A positive nextId means play begins, so the countdown and label
								// are hidden and the turn passes on.
								if (turnModel.nextId >0) {
									CounterTime.SetActive(false);
									BaoSamText.SetActive(false);
									_MatchManager.curTurnId = turnModel.nextId;
									StartCoroutine (TienLenMatchTurn (turnModel));
								}
							}
						}
						else if(turnModel.samAlert){
							UserModel currPlayerTurn = _MatchManager.GetPlayerByUid (turnModel.currID);
							if (currPlayerTurn != null) {
								// SamAlert keeps status 4 on this seat. TienLenMatchTurn checks
								// this flag before it shows a pass status or clears statuses on a
								// new round.
								currPlayerTurn.SamAlert = true;
								currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController> ().UpdateBetStatus (4);
							}
							StartCoroutine (TienLenMatchTurn (turnModel));
						}
						else {
							StartCoroutine (TienLenMatchTurn (turnModel));
						}
	}

	public void showUISamCall(bool samCall){
		if(samCall){
			BtnBaoSam.GetComponent<Button> ().interactable = true;
			BtnHuySam.GetComponent<Button> ().interactable = true;
			BtnBaoSam.SetActive (true);
			BtnHuySam.SetActive (true);
		}else{
			BtnBaoSam.SetActive (false);
			BtnHuySam.SetActive (false);
			// Hiding the declaration buttons also re-enables the play button. Callers that then
			// call showUISamGetPoker(false) turn it off again until checkMyturn runs.
			BtnDanh.SetActive(true);
			BtnDanh.GetComponent<Button> ().interactable = true;
		}
	}

	/// <summary>
	/// True shows only the declaration buttons. False shows the play controls, with play and pass
	/// disabled until checkMyturn enables them for the player whose turn it is.
	/// </summary>
	private void showUISamGetPoker(bool isWaitingCall){
		if(isWaitingCall){
			BtnDanh.SetActive(false);
			BtnBoLuot.SetActive(false);
			BtnXepBai.SetActive(false);
			BtnBoChon.SetActive(false);
			BtnBaoSam.SetActive (true);
			BtnHuySam.SetActive (true);
		}else{
			BtnDanh.SetActive(true);
			BtnBoLuot.SetActive(true);
			BtnXepBai.SetActive(true);
			BtnBoChon.SetActive(true);
			BtnBaoSam.SetActive (false);
			BtnHuySam.SetActive (false);
			BtnDanh.GetComponent<Button>().interactable = false;
			BtnBoLuot.GetComponent<Button>().interactable = false;
		}
	}

	private void checkMyturn(){
		if(_MatchManager.curTurnId == BaseGameController.myPlayer.Uid){
			BtnDanh.GetComponent<Button>().interactable = true;
			BtnBoLuot.GetComponent<Button>().interactable = true;
		}else{
			BtnDanh.GetComponent<Button>().interactable = false;
			BtnBoLuot.GetComponent<Button>().interactable = false;
		}
	}

	private IEnumerator TienLenMatchTurn (TienLenTurnModel _turnModel)
	{
		// Waits one frame first, so this turn is applied after the current frame's button changes,
		// and checkMyturn at the end has the final say on the buttons.
		yield return true;
		// Action 1 is a hand resync. Only the local hand is redrawn, and the turn fields,
		// including curTurnId, are left as they are.
		if (_turnModel.action == 1) {
			RedrawLostCard (_turnModel);
			yield break;
		}
		UserModel currPlayerTurn = _MatchManager.GetPlayerByUid (_turnModel.currID);
		// curTurnId moves to the next seat before the played cards are animated.
		_MatchManager.curTurnId = _turnModel.nextId;

		if (currPlayerTurn != null) {
			currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController> ().PlayerThingking (false);
			if (_turnModel.cards.Length > 0) {
				//Bet Sound
				_MatchManager.CheckCardPlaySound(_turnModel.cards, turnCount);

				// For the local player, the real card objects leave the hand. For others, cards
				// are built from the string and fly from their hand position. In admin mode, they
				// are also removed from that seat's open full hand.
				if (_turnModel.currID == BaseGameController.myPlayer.Uid) {
					List<GameObject> _listCardPlaying = currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController> ().OnHandCardView.GetComponent<OnhandCardController> ().GetListCardPlay (_turnModel.cards);
					CenterPlayingCard.GetComponent<CenterCardPlaying> ().SetPlayingCard (_turnModel.cards, _listCardPlaying, currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController> ().OnHandCardView.transform.position);
				} else {
					CenterPlayingCard.GetComponent<CenterCardPlaying> ().SetPlayingCard (_turnModel.cards, null, currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController> ().OnHandCardView.transform.position);
					if (MPHelper.AdminTool) {
						currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController> ().FullCards.GetComponent<OnhandCardController> ().RemoveCardOtherPlayer (_turnModel.cards);
					}
				}
			}
		}

		// Block To Survey the lost card 
		UserModel nextPlayerTurn = _MatchManager.GetPlayerByUid (_turnModel.nextId);
		if (nextPlayerTurn != null) {
			nextPlayerTurn.PlayerUI.GetComponent<IngamePlayerController> ().PlayerThingking (true);
			if (nextPlayerTurn.Uid == BaseGameController.myPlayer.Uid) {
				// nextNumbCard is the server's count of the local hand, compared in ChecklostCard
				// before the local player acts.
				ChecklostCard (_turnModel.nextNumbCard);
			}
		}
		// TIENLEN CODE
		if (_turnModel.isGiveUp == true) {
			MPSoundManager.getInstance().PlaySound("fold");
			// A pass by a player no longer in the list shows on no seat.
			if(currPlayerTurn != null && currPlayerTurn.SamAlert == false){
				currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController>().UpdateBetStatus(5);
			}
		}
		if (_turnModel.isNewRound == true) {
			CenterPlayingCard.GetComponent<CenterCardPlaying> ().ResetCardPlay ();
			// A new round clears the centre pile and every status except a sâm alert, and
			// turnCount restarts at 0.
			turnCount=0;
			for(int i = 0; i < _MatchManager.ListPlayer.Count; i++){
				if(_MatchManager.ListPlayer[i].SamAlert == false){
					_MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().RemoveBetStatus();
				}
			}
		} else {
			turnCount++;
		}


		// A cut moves money between two seats: a money of 5000 shows +5000 over the cutter and
		// -5000 over the player who was cut. Nothing is shown if either player is missing.
		if (_turnModel.isFight) {
			UserModel playerFight = _MatchManager.GetPlayerByUid (_turnModel.fighterID);
			UserModel playerBeFight = _MatchManager.GetPlayerByUid (_turnModel.beFightedId);
			if (playerFight != null && playerBeFight != null) {
				MPHelper.DebugLog ("Bị chặt + " + _turnModel.money + "player chat: " + playerFight.UserName + "  Player bi chat: " + playerBeFight.UserName);
				playerFight.PlayerUI.GetComponent<IngamePlayerController> ().ShowMoney (_turnModel.money);
				playerBeFight.PlayerUI.GetComponent<IngamePlayerController> ().ShowMoney (_turnModel.money * -1);
			}
		}
		checkMyturn ();
	}

	private IEnumerator TienLenMatchEnd (TienLenMatchEndModel _endModel)
	{
		// Before the results are listed, the winner's final cards are played to the centre, using
		// real card objects when the winner is the local player.
		UserModel currPlayerTurn = _MatchManager.GetPlayerByUid ((int)_endModel.uidWin);
		//Update last card
		if (currPlayerTurn != null) {
			currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController> ().PlayerThingking (false);
			if (_endModel.lastCards.Length > 0) {
				if (_endModel.uidWin == BaseGameController.myPlayer.Uid) {
					List<GameObject> _listCardPlaying = currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController> ().OnHandCardView.GetComponent<OnhandCardController> ().GetListCardPlay (_endModel.lastCards);
					CenterPlayingCard.GetComponent<CenterCardPlaying> ().SetPlayingCard (_endModel.lastCards, _listCardPlaying, currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController> ().OnHandCardView.transform.position);
				} else {
					CenterPlayingCard.GetComponent<CenterCardPlaying> ().SetPlayingCard (_endModel.lastCards, null, currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController> ().OnHandCardView.transform.position);
				}
			}
		}

		UserModel winPlayer = _MatchManager.GetPlayerByUid ((int)_endModel.uidWin);
		for (int i = 0; i < _endModel.ListPlayerResult.Count; i++) {
			EndResultModel _endResult = _endModel.ListPlayerResult [i];
			UserModel _userModel = _MatchManager.GetPlayerByUid ((int)_endResult.uid);
			// Each result writes the out flag and cash back into the seat model and clears
			// SamAlert. For the local player, the values are also copied into
			// BaseGameController.myPlayer.
			_userModel.IsOutGame = _endResult.outGame;
			_userModel.Money = _endResult.cash;
			_userModel.SamAlert = false;
			_userModel.PlayerUI.GetComponent<IngamePlayerController> ().PlayerThingking (false);

			if (_userModel.Uid == BaseGameController.myPlayer.Uid) {
				BaseGameController.myPlayer.Money = _userModel.Money;
				BaseGameController.myPlayer.IsOutGame = _userModel.IsOutGame;
			}
			// show animation flying coin
			if(_userModel.Uid != _endModel.uidWin && winPlayer != null){
				// Every loser's coins fly to the winner, when the winner is still in the player list.
				BaseGameController.ShowCoin (_userModel.PlayerUI.transform.root.gameObject, _userModel.PlayerUI, winPlayer.PlayerUI, new Vector3(30, 70, 0));
			}
			MPHelper.DebugLog ("cards: " + _endResult.cards);
			if (_endResult.uid == BaseGameController.myPlayer.Uid) {
				// The sound depends on the sign of the local player's result, and 0 counts as a
				// win.
				if(_endResult.money>=0){
					MPHelper.DebugLog("Winnnnnnnnn");
					MPSoundManager.getInstance().PlaySound("thangroi");
				}else{
					MPHelper.DebugLog("loseeeeeeeee");
					MPSoundManager.getInstance().PlaySound("thua");
				}
			} else {
				// Other players' remaining cards are revealed face up. An empty list clears their
				// hand.
				if (_endResult.cards.Length > 0) {
					_userModel.PlayerUI.GetComponent<IngamePlayerController> ().OnHandCardView.GetComponent<OnhandCardController> ().DrawCardEndGame (_endResult.cards, CenterCard);
				} else {
					_userModel.PlayerUI.GetComponent<IngamePlayerController> ().OnHandCardView.GetComponent<OnhandCardController> ().ClearOnHandCard ();
				}
			}

			_userModel.PlayerUI.GetComponent<IngamePlayerController> ().PlayerChat (_endResult.note);
			_userModel.PlayerUI.GetComponent<IngamePlayerController> ().EndgameStatus( _endResult.money );
			_userModel.PlayerUI.GetComponent<IngamePlayerController> ().ShowMoney (_endResult.money);
		}
		// After a match, every listed player becomes an observer and is not ready, so seats must
		// ready up again before the next deal.
		_MatchManager.IsPlaying = false;
		// So get _MatchManager update status ready and running game
		for (int i = 0; i < _MatchManager.ListPlayer.Count; i++) {
			UserModel _userData = _MatchManager.ListPlayer [i];
			_userData.IsObserve = true;
			_userData.Ready = false;

		}

		UpdateUI ();
		BtnDanh.SetActive (false);
		BtnBoLuot.SetActive (false);
		BtnXepBai.SetActive (false);
		BtnBoChon.SetActive (false);
		StartCoroutine (UpdatePlayerEnd ());
		StartCoroutine (ResetMatchUI ());
		// The yield only makes this a coroutine. All work above runs in the frame it starts.
		yield return true;
	}

	public void BoChonAction ()
	{
		UserModel _myPlayer = _MatchManager.GetPlayerByUid (BaseGameController.myPlayer.Uid);
		_myPlayer.PlayerUI.GetComponent<IngamePlayerController> ().OnHandCardView.GetComponent<OnhandCardController> ().DeSelectListCardSelect ();
	}

	public void ResortCardAction ()
	{
		UserModel _myPlayer = _MatchManager.GetPlayerByUid (BaseGameController.myPlayer.Uid);
		_myPlayer.PlayerUI.GetComponent<IngamePlayerController> ().OnHandCardView.GetComponent<OnhandCardController> ().ResortListCardPlayer ();
	}

	private void ChecklostCard (int numCardOnHand)
	{
		// The check is skipped when the server count is 0 or less, or while the deal animation is
		// still running and the hand is not yet complete.
		if (numCardOnHand <= 0) {
			return;
		}
		UserModel _myPlayer = _MatchManager.GetPlayerByUid (BaseGameController.myPlayer.Uid);
		if (OnhandCardController.IsChiaBai == true) {
			return;
		}
		Int16 onHandCards = (Int16)_myPlayer.PlayerUI.GetComponent<IngamePlayerController> ().OnHandCardView.GetComponent<OnhandCardController> ().ListCard.Count;

		// Any difference, for example 8 cards shown against a server count of 7, hides the start
		// and ready buttons, shows a loading overlay and asks the server for the full hand.
		if (onHandCards != numCardOnHand) {
			showProgressLoading ("Đang tải dữ liệu...");
			UDPConnection.getInstance ().sendRequest (RequestDataModel.GetOnHandCardPlayer (_MatchManager.Match_id));
			BtnStart.SetActive (false);
			BtnReady.SetActive (false);
		}
	}

	// Redraw for TLMN contrast lost cards respone in turn
	private void RedrawLostCard (TienLenTurnModel _turnModel)
	{
		UserModel _myPlayer = _MatchManager.GetPlayerByUid (BaseGameController.myPlayer.Uid);
		Int16 onHandCards = (Int16)_myPlayer.PlayerUI.GetComponent<IngamePlayerController> ().OnHandCardView.GetComponent<OnhandCardController> ().ListCard.Count;
		UpdateMyPlayerStatus ();
		string[] arrSprite;
		// The cards are '#'-separated and empty entries are dropped, so "x#y#" gives 2 tokens.
		arrSprite = _turnModel.cards.Split (new string[] { "#" }, StringSplitOptions.RemoveEmptyEntries);
		// When the hand shows fewer cards than the server list, it is rebuilt from scratch.
		// Otherwise CheckTlmnCard reconciles the hand with the token list.
		if (onHandCards < arrSprite.Length) {
			_myPlayer.PlayerUI.GetComponent<IngamePlayerController> ().OnHandCardView.GetComponent<OnhandCardController> ().ClearOnHandCard();
			_myPlayer.PlayerUI.GetComponent<IngamePlayerController> ().OnHandCardView.GetComponent<OnhandCardController> ().DrawCard (CenterCard, _turnModel.cards);
		} else {
			_myPlayer.PlayerUI.GetComponent<IngamePlayerController> ().OnHandCardView.GetComponent<OnhandCardController> ().CheckTlmnCard (arrSprite);
		}
	}

	private void DrawPlayerCards (IDictionary respone)
	{
		// Key "a" holds one row per player, with the uid under "3" and the cards under "a". The
		// local player's row is skipped, and the cards fill each other seat's FullCards view.
		if (respone ["a"] != null) {
			IList orders = (IList)respone ["a"];
			for (int j = 0; j < orders.Count; j++) {
				IDictionary rowOrder = (IDictionary)orders [j];
				int player_id = int.Parse (rowOrder ["3"].ToString ());
				if (player_id != BaseGameController.myPlayer.Uid) {
					String cards = rowOrder ["a"].ToString ();
					UserModel _player = _MatchManager.GetPlayerByUid (player_id);
					if (_player != null) {
						GameObject _fullCards = _player.PlayerUI.GetComponent<IngamePlayerController> ().FullCards;
						_fullCards.GetComponent<OnhandCardController> ().DrawCardEndGame (cards, CenterCard);
					}
				}
			}
		}
	}

	#region single card functions for testing

	private IEnumerator GetOtherPlayerCards ()
	{
		// Waits one second after the deal or restore before asking for the other seats' cards.
		yield return new WaitForSeconds (1.0f);
		UDPConnection.getInstance ().sendRequest (RequestDataModel.GetPlayerCard (_MatchManager.Match_id));
	}

	#endregion
}
