/*
 * Drives the client side of a Liêng card table: it deals hands, updates the pot and the four
 * action buttons, and sends the player's bets over UDP. Start runs a coroutine that waits for
 * loading to finish, restores the view of any match already in progress, then replays the server
 * responses buffered in listRespone. Server replies arrive through pasterDataResponse, which
 * routes start, turn and end commands. Those handlers parse the payload inside Task.Run, and every
 * change to Unity objects is queued to UnityMainThreadDispatcher. The sendData flag is shared by
 * the bet actions and pasterDataResponse, so the loading overlay appears only when a reply is
 * slow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BeardedManStudios.Threading;
using UnityEngine;
using UnityEngine.UI;

public class PlayLiengController : BaseGamePlayController<IngamePlayerController>
{
	[SerializeField] private GameObject TotalBet;
	/// <summary>
	/// Inspector values only until a server message arrives; match data, LIENG_START and every turn
	/// overwrite MinBet and MaxBet, and they are the amounts sent by the call and all-in actions.
	/// </summary>
	[SerializeField] private long MinBet;
	[SerializeField] private long MaxBet;
	[SerializeField] private GameObject ToPopUp;
	/// <summary>
	/// Set when a request goes out and cleared by pasterDataResponse, so TienLenShowLoading can
	/// tell whether a reply has already come back.
	/// </summary>
	bool sendData = false;
	protected override void Start()
	{
		base.Start();
		StartCoroutine(UpdateMatchStatus());
	}
	protected override void Update()
	{
		base.Update();
	}
	/// <summary>
	/// Rebuilds the table state for a client that joins or reloads mid-match, then drains
	/// listRespone so that messages received during loading are applied afterwards, in the order
	/// they came.
	/// </summary>
	IEnumerator UpdateMatchStatus()
	{

		// In a Unity coroutine, yielding a value that is not a yield instruction waits one frame,
		// so this polls isFinishLoad once per frame.
		while (!isFinishLoad)
		{
			yield return false;
		}
		updateTotalBet(0, false);
		if (!_MatchManager.IsPlaying)
		{
			BtnAllIn.SetActive(false);
			BtnUpBo.SetActive(false);
			BtnTo.SetActive(false);
			BtnXemBai.SetActive(false);
		}
		else
		{
			UserModel _myPlayer = _MatchManager.GetPlayerByUid(myPlayer.Uid);
			// A spectator who joined mid-hand sees no action buttons until the hand ends.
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
				BtnAllIn.SetActive(true);
				BtnUpBo.SetActive(true);
				BtnTo.SetActive(true);
				BtnXemBai.SetActive(true);
				//Set Owner
				if (_MatchManager.OwnerID == myPlayer.Uid)
				{
					myPlayer.Owner = true;
				}
				// nếu là đến (trước check máy đến)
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
					UserModel currentPlayer = _MatchManager.GetPlayerByUid(_MatchManager.curTurnId);
					if (currentPlayer != null)
					{
						currentPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
					}
				}
			}
			// A non-empty cards string means the match data carried this player's hand: it is
			// drawn face up, and every other seated, non-observing player gets three face-down
			// cards.
			if (_MatchManager.XitoComponent.cards.Length > 0)
			{
				MPHelper.DebugLog("Chia bài: " + _MatchManager.XitoComponent.cards);
				for (int index = 0; index < _MatchManager.ListPlayer.Count; index++)
				{
					UserModel _player = _MatchManager.ListPlayer[index];
					if (!_player.IsObserve)
					{
						if (_player.Uid == myPlayer.Uid && !_player.IsObserve)
						{
							_player.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawLiengCard(CenterCard, _MatchManager.XitoComponent.cards);
							
							if (MPHelper.AdminTool)
							{
								StartCoroutine(GetOtherPlayerCards());
							}
						}
						else if (!_player.IsObserve)
						{
							MPHelper.DebugLog("chia bài cho người chơi khác");
							_player.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawLiengBlindCard(CenterCard, 3);
						}

					}
				}
			}
			// Cleared after drawing so the same hand is not dealt a second time from stale match
			// data.
			_MatchManager.XitoComponent.cards = string.Empty;
			if (_MatchManager.minOnBet > 0)
			{
				MinBet = _MatchManager.minOnBet;
			}
			if (_MatchManager.maxOnbet > 0)
			{
				MaxBet = _MatchManager.maxOnbet;
			}
			// With a positive amount to match, the check button becomes a call labelled with that
			// amount. For example, MinBet 500 shows "THEO" followed by the formatted 500; zero
			// shows "XEM BÀI".
			if (MinBet > 0)
			{
				BtnXemBai.GetComponentInChildren<Text>().text = "THEO " + MPHelper.FormatMoney(MinBet);
			}
			else
			{
				BtnXemBai.GetComponentInChildren<Text>().text = "XEM BÀI";
			}
		}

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
	/// Waits 0.15 s and shows the loading overlay only if sendData is still true, meaning no
	/// response has cleared it in the meantime. A reply within 0.15 s therefore never flashes the
	/// overlay.
	/// </summary>
	IEnumerator TienLenShowLoading(string msg)
	{
		yield return new WaitForSeconds(0.15f);
		if (sendData){
			showProgressLoadingIngame(msg);
		}
	}
	public void ViewCardAction()
	{
		sendData = true;
		StartCoroutine(TienLenShowLoading("Xem bài..."));
		// Sends MinBet with the last argument false, so the request is a check when MinBet is 0
		// and a call of MinBet otherwise.
		UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(MinBet, _MatchManager.Match_id, false));
	}
	public void ToAction()
	{
		ToPopUp.SetActive(true);
		BetCallController _betPopup = ToPopUp.GetComponent<BetCallController>();
		// The popup receives the current minimum and maximum and the match's base bet; the amount
		// chosen there is sent later by CallPopupAction.
		_betPopup.setBetValue(MinBet, MaxBet, _MatchManager.MinBet);
	}
	public void UpboAction()
	{
		
		// Same request as the check or call, but with the last argument true; unlike the other
		// actions, it neither sets sendData nor starts the loading overlay.
		UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(MinBet, _MatchManager.Match_id, true));
	}
	/// <summary>
	/// Reads Curbet from the popup before sending, so the bet is whatever value the popup holds
	/// when it is confirmed.
	/// </summary>
	public void CallPopupAction()
	{
		BetCallController _betPopup = ToPopUp.GetComponent<BetCallController>();
		ToPopUp.SetActive(false);
		sendData = true;
		StartCoroutine(TienLenShowLoading("Tố ..."));
		UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(_betPopup.Curbet, _MatchManager.Match_id, false));
	}
	public void CallAllInPopupAction()
	{
		ToPopUp.SetActive(false);
		sendData = true;
		StartCoroutine(TienLenShowLoading("Tố Hết..."));
		// Tố Hết sends MaxBet, the largest bet the server allowed on the last turn.
		UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(MaxBet, _MatchManager.Match_id, false));
	}
	public void AllInAction()
	{
		if (ToPopUp.activeSelf)
		{
			ToPopUp.SetActive(false);
		}
		sendData = true;
		StartCoroutine(TienLenShowLoading("Tố Hết..."));
		UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(MaxBet, _MatchManager.Match_id, false));
	}
	/// <summary>
	/// Resets every player's UI before dealing, so cards and status from the previous hand are
	/// cleared first. Then it draws this player's cards face up from the Cards string and three
	/// face-down cards for each other player.
	/// </summary>
	public void drawCardGetPokerLieng(string Cards)
	{
		//set default
		for (int index = 0; index < _MatchManager.ListPlayer.Count; index++)
		{
			_MatchManager.ListPlayer[index].PlayerUI.GetComponent<IngamePlayerController>().ResetUI();
		}
		MPHelper.DebugLog("Chia bài: " + Cards);
		MPSoundManager.getInstance().PlaySound("cardPlace1", 3, 0.1f);
		for (int index = 0; index < _MatchManager.ListPlayer.Count; index++)
		{
			UserModel _player = _MatchManager.ListPlayer[index];
			if (_player.Uid == myPlayer.Uid)
			{
				MPHelper.DebugLog("chia bài cho mình: " + Cards);
				_player.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawLiengCard(CenterCard, Cards);
			}
			else
			{
				MPHelper.DebugLog("chia bài cho người chơi khác");
				_player.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawLiengBlindCard(CenterCard, 3);
			}
		}
	}
	/// <summary>
	/// Handles one turn update. Player data and bet limits are written immediately on the calling
	/// thread, while all UI work is queued to the main thread.
	/// </summary>
	void LiengTurnAction(IDictionary response)
	{
		XiToTurnModel _turnModel = new XiToTurnModel();
		_turnModel.PasterData(response);
		// Action 1 only redraws this player's own cards from the turn data, on the main thread;
		// pot, turn and buttons stay as they were.
		if(_turnModel.action == 1){
			UnityMainThreadDispatcher.Instance().Enqueue(() => RedrawLostCard(_turnModel));
			return;
		}
		UserModel _curPlayer = _MatchManager.GetPlayerByUid(_turnModel.CurID);
		UserModel _nextPlayer = _MatchManager.GetPlayerByUid(_turnModel.NextID);
		// curTurnId and the bet limits change before the queued UI block runs, so checkMyTurn
		// inside it sees the new MinBet and MaxBet.
		_MatchManager.curTurnId = _turnModel.NextID;
		MinBet = _turnModel.MinBet;
		MaxBet = _turnModel.MaxBet;
		// _curPlayer is used without a null check, so CurID must name a seated player; _nextPlayer
		// may be null, for example when no one acts next.
		UnityMainThreadDispatcher.Instance().Enqueue(() =>
		{
			updateTotalBet(_turnModel.TotalBet, true);
			//show now player
			_curPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
			_curPlayer.MoneyBet = _turnModel.CurBet;
			_curPlayer.Money = _turnModel.Cash;
			_curPlayer.IsFold = _turnModel.IsFold;
			_curPlayer.PlayerUI.GetComponent<IngamePlayerController>().UpdatePlayerMoney(_curPlayer);
			_curPlayer.PlayerUI.GetComponent<IngamePlayerController>().UpdatePlayerBet(_curPlayer);
			_curPlayer.PlayerUI.GetComponent<IngamePlayerController>().UpdateBetStatus(_turnModel.BetType);
			//check my turn
			checkMyTurn(_turnModel.NextID, (MaxBet > MinBet));
			//show next player
			if (_nextPlayer != null)
			{
				_nextPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
			}
			switch (_turnModel.BetType)
			{
				case -1: //Fold
					MPSoundManager.getInstance().PlaySound("fold");
					break;
				case 1: //Call
					MPSoundManager.getInstance().PlaySound("onActCall");
					break;
				case 2: //Raise
					MPSoundManager.getInstance().PlaySound("Click");
					break;
				case 0: //None
					MPSoundManager.getInstance().PlaySound("onActCall");
					break;
				case 3: //All in
					MPSoundManager.getInstance().PlaySound("onActAllIn");
					break;
			}
		});
	}
	/// <summary>
	/// Only responses with a non-zero error code get past the early returns into the command
	/// switch; a zero code just clears sendData. Any command other than 0 clears sendData, which
	/// suppresses a pending loading overlay.
	/// </summary>
	public override void pasterDataResponse(IDictionary response)
	{
		base.pasterDataResponse(response);
		if (response[CONSTANT.ERROR_CODE] == null)
		{
			return;
		}
		string _command = response[CONSTANT.COMMAND].ToString();
		int _errCode = Convert.ToInt32(response[CONSTANT.ERROR_CODE].ToString());
		if (_errCode==0){
			sendData = false;
			return;
		}
		if(int.Parse(_command)!=0){
			sendData = false;
		}
		switch (int.Parse(_command))
		{
			case (int)NetworkCommand.LIENG_START:
				// Parses the start payload, then updates money and flags for every listed player,
				// reorders seats from LISTUID and marks the match as playing. All drawing is
				// queued at the end so the UI reads the updated model.
				Task.Run(() =>
				{
					_MatchManager.MatchNumb = int.Parse(response[CONSTANT.MATCH_NUMB].ToString());
					long potMoney = long.Parse(response[CONSTANT.PotMoney].ToString());
					string cards = response[CONSTANT.Cards].ToString();
					int beginUid = int.Parse(response[CONSTANT.BeginUid].ToString());
					MinBet= long.Parse(response[CONSTANT.MinBet].ToString());
					MaxBet= long.Parse(response[CONSTANT.MaxBet].ToString());
					//Update player money
					IList _playerInBets = (IList)response[CONSTANT.ListPlayerInBet];
					for (int index = 0; index < _playerInBets.Count; index++)
					{
						IDictionary _playerInBet = (IDictionary)_playerInBets[index];
						int _uid = int.Parse(_playerInBet[CONSTANT.NUID].ToString());
						long _cash = long.Parse(_playerInBet[CONSTANT.CASH].ToString());
						UserModel _player = _MatchManager.GetPlayerByUid(_uid);
						if (_player != null)
						{
							_player.Money = _cash;
							_player.IsObserve = false;
							_player.IsFold = false;
							_player.IsOutGame = false;
						}
					}
					//Resort player in there position
					IList _listUserInBet = (IList)response[CONSTANT.LISTUID];
					_MatchManager.ResortPlayerWithOrder(_listUserInBet);

					_MatchManager.IsPlaying = true;
					_MatchManager.curTurnId = beginUid;
					UnityMainThreadDispatcher.Instance().Enqueue(() =>
					{
						//Update pot money
						updateTotalBet(potMoney, true);
						//Update draw card to view
						BtnXemBai.GetComponentInChildren<Text>().text = "XEM BÀI";
						BtnAllIn.SetActive(true);
						BtnUpBo.SetActive(true);
						BtnTo.SetActive(true);
						BtnXemBai.SetActive(true);
						UpdateUI();
						updateMatchDetail();
						drawCardGetPokerLieng(cards);
						// Passing true enables raising for the first player regardless of the bet
						// limits just parsed.
						checkMyTurn(beginUid, true);
						UserModel _player = _MatchManager.GetPlayerByUid(_MatchManager.curTurnId);
						//Show thinking
						if (_player != null)
						{
							_player.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
						}

					});
				},0);
				// With the admin tool enabled, the other players' cards are requested one second
				// after the start, through GetOtherPlayerCards.
				if (MPHelper.AdminTool)
				{
					StartCoroutine(GetOtherPlayerCards());
				}
				break;
			case (int)NetworkCommand.LIENG_TURN:
				Task.Run(() =>
				{
					int _game_end = 0;
					// Key "1" marks a special turn: the value 2 reveals the other players' cards
					// through DrawPlayerCards and skips normal turn handling, so the pot, buttons
					// and turn stay unchanged.
					if (response["1"] != null)
					{
						_game_end = short.Parse(response["1"].ToString());
					}
					if (_game_end == 2)
					{
						UnityMainThreadDispatcher.Instance().Enqueue(() =>
						{
							DrawPlayerCards(response);
						});
					}
					else
					{
						LiengTurnAction(response);
						UnityMainThreadDispatcher.Instance().Enqueue(() =>
						{
							//Hide pop up bối
							if (ToPopUp.activeSelf)
							{
								ToPopUp.SetActive(false);
							}
						});
					}
				},0);
				break;
			case (int)NetworkCommand.LIENG_END:
				// Queued before the parsing task, so thinking indicators and the raise popup are
				// cleared before any end-of-hand results are shown.
				UnityMainThreadDispatcher.Instance().Enqueue(() =>
				{
					for (int index = 0; index < _MatchManager.ListPlayer.Count; index++)
					{
						_MatchManager.ListPlayer[index].PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
					}
					//Hide pop up bối
					if (ToPopUp.activeSelf)
					{
						ToPopUp.SetActive(false);
					}
				});
				Task.Run(() =>
				{
					// Both values are computed over all players before any reveal is queued,
					// because the per-player reveal rule depends on the totals.
					bool myPlayerFold = false;
					int numberFold = 0;
					_MatchManager.IsPlaying = false;
					long potMoney = long.Parse(response[CONSTANT.PotMoney1].ToString());
					IList _listPlayerEnd = (IList)response[CONSTANT.ListPlayerInBet];
					List<XiToTurnUser> _endUsers=new List<XiToTurnUser>();
					for (int index = 0; index < _listPlayerEnd.Count; index++)
					{
						XiToTurnUser _endUser = new XiToTurnUser();
						_endUser.PasterDataMatchEnd((IDictionary)_listPlayerEnd[index]);
						_endUsers.Add(_endUser);

						//Check fold
						if (_endUser.IsFold && _endUser.Uid == myPlayer.Uid)
						{
							myPlayerFold = true;
						}
						if(_endUser.IsFold){
							numberFold ++;
						}
					}

					for (int index = 0; index < _listPlayerEnd.Count; index++)
					{
						XiToTurnUser _endUserData = _endUsers[index];
						// One queued block per player. Each captures its own _endUserData, and
						// each block sets the same pot value again.
						UnityMainThreadDispatcher.Instance().Enqueue(() =>
						{
							updateTotalBet(potMoney, true);
							UserModel _endUser = _MatchManager.GetPlayerByUid(_endUserData.Uid);
							_endUser.Money = _endUserData.Cash;
							_endUser.IsOutGame = _endUserData.OutGame;
							_endUser.PlayerUI.GetComponent<IngamePlayerController>().UpdateData(_endUser);
							_endUser.PlayerUI.GetComponent<IngamePlayerController>().EndgameStatus(_endUserData);
							//Show cards on your hand
							
							if(numberFold < _listPlayerEnd.Count - 1){ 
								if (!myPlayerFold)
									{ 
										if(!_endUserData.IsFold){
											if (_endUser.Uid != myPlayer.Uid)
											{
												_endUser.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().OpenCardEndGame(_endUserData.cards); 
											}
										}
									}
							}
							// Clearing Ready makes every player signal readiness again before the
							// next hand.
							_endUser.Ready = false;

							//End Game
							_endUser.PlayerUI.GetComponent<IngamePlayerController>().ShowMoney(_endUserData.WinMoney);
							if (_endUserData.Uid == myPlayer.Uid)
							{
								myPlayer.Money = _endUserData.Cash;
								if (_endUserData.WinMoney > 0)
								{
									MPSoundManager.getInstance().PlaySound("thangroi");
								}
								else if (_endUserData.WinMoney < 0)
								{
									MPSoundManager.getInstance().PlaySound("thua");
								}
							}
							// The hand-type label is shown only for a non-negative CardType on a
							// player who stayed in, and only if this player also stayed in.
							if (_endUserData.CardType >= 0 && !_endUserData.IsFold && !myPlayerFold)
							{
								_endUser.PlayerUI.GetComponent<IngamePlayerController>().ShowLiengEndPoint(_endUserData.CardType);
							}
						});
					}
					// Queued after the per-player blocks, so the UI refresh and the reset
					// coroutines start once all results have been applied.
					UnityMainThreadDispatcher.Instance().Enqueue(() =>
					{
						UpdateUI();
						StartCoroutine(ResetMatchUI());
						StartCoroutine(UpdatePlayerEnd());
						StartCoroutine(ResetTotalBet());
					});
				},0);
				break;
		}
	}
	#region CoroutineUpdate

	/// <summary>
	/// Hides and zeroes the pot two seconds after a hand ends, unless a new match has already set
	/// IsPlaying in that time.
	/// </summary>
	IEnumerator ResetTotalBet()
	{
		yield return new WaitForSeconds(2f);
		if (!_MatchManager.IsPlaying)
			updateTotalBet(0, false);
	}
	#endregion CoroutineUpdate
	void updateTotalBet(long potMoney, bool show)
	{
		TotalBet.SetActive(show);
		TotalBet.GetComponentInChildren<Text>().text = "Tổng: " + MPHelper.FormatMoney(potMoney);
	}
	/// <summary>
	/// Enables the four buttons only for the player whose turn it is; isTo controls just the raise
	/// button. On this player's turn it also checks whether their hand is empty.
	/// </summary>
	void checkMyTurn(int uid, bool isTo)
	{
		MPHelper.DebugLog("check myturn: " + uid + "=====" + myPlayer.Uid);
		if (uid == myPlayer.Uid)
		{
			BtnXemBai.GetComponent<Button>().interactable = true;
			BtnTo.GetComponent<Button>().interactable = isTo;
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
			ChecklostCard();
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
	/// Reads a list under key "a" whose entries hold a uid and a card string, also under "a". It
	/// draws each opponent's full hand into their FullCards view and skips this player and unknown
	/// uids.
	/// </summary>
	void DrawPlayerCards(IDictionary respone){
		if(respone["a"]!=null){
			IList _endPlayers = (IList)respone["a"];
			for (int index = 0; index < _endPlayers.Count; index++)
			{
				IDictionary _endPlayer = (IDictionary)_endPlayers[index];
				int _uid = int.Parse(_endPlayer[CONSTANT.NUID].ToString());
				if(_uid != myPlayer.Uid){
					string _endUserCards = _endPlayer["a"].ToString();
					UserModel _endUser = _MatchManager.GetPlayerByUid(_uid);
					if(_endUser!= null){
						GameObject _fullCardsView = _endUser.PlayerUI.GetComponent<IngamePlayerController>().FullCards;
						_fullCardsView.GetComponent<OnhandCardController>().DrawCardEndGame(_endUserCards, CenterCard);
					}
				}
			}
		}
	}
	/// <summary>
	/// Waits one second before asking the server for every player's cards in this match.
	/// </summary>
	IEnumerator GetOtherPlayerCards(){
		yield return new WaitForSeconds(1f);
		UDPConnection.getInstance().sendRequest(RequestDataModel.GetPlayerCard(_MatchManager.Match_id));
	}
	/// <summary>
	/// An empty hand on this player's own turn means the cards were never drawn. The code then
	/// shows a loading message, asks the server for the hand again and hides the start and ready
	/// buttons.
	/// </summary>
	void ChecklostCard()
	{
		UserModel _myPlayer = _MatchManager.GetPlayerByUid(myPlayer.Uid);
		int _totalcard = _myPlayer.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().ListCard.Count;
		if (_totalcard == 0)
		{
			showProgressLoading("Đang tải dữ liệu...");
			UDPConnection.getInstance().sendRequest(RequestDataModel.GetOnHandCardPlayer(_MatchManager.Match_id));
			BtnStart.SetActive(false);
			BtnReady.SetActive(false);
		}
	}

	/// <summary>
	/// Used for turn data with action 1: it redraws this player's hand face up from the cards
	/// carried in that turn.
	/// </summary>
	void RedrawLostCard(XiToTurnModel _turnModel){
		UserModel _myPlayer = _MatchManager.GetPlayerByUid(myPlayer.Uid);
		_myPlayer.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawLiengCard(CenterCard,_turnModel.cards);
	}
}
