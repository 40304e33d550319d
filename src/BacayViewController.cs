/*
 * Drives the table view of a card match: it turns server responses into player, bet, card and
 * dealer changes, and turns button presses into bet requests over the UDP connection.
 * pasterDataResponse switches on the command field "0". For most commands it parses on a worker
 * task and then queues UI work on the main-thread dispatcher. The _bacayStatus field holds the
 * phase, and BaCayMatchStatus redraws the status text and the BtnTo button from it.
 * isFinishUpdateEndMatch is cleared when a match starts and set again only 5 s after its end;
 * BackAction and dealer-change handling wait on it. On start, updateUIFirstTime waits for the base
 * load, replays buffered responses, then rebuilds the phase from the match state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BeardedManStudios.Threading;
using System;
using System.Linq;
using UnityEngine.UI;

public class BacayViewController : BaseGamePlayController<BacayPlayControler>
{

	/// <summary>
	/// Lower bound for the bet popup. It is overwritten from field "e" of a match-start response,
	/// and from the match manager when rejoining a running match.
	/// </summary>
	[SerializeField]
	private long MinBet;

	/// <summary>
	/// Upper bound for the bet popup and the amount every all-in request sends, overwritten from
	/// field "f" at match start.
	/// </summary>
	[SerializeField]
	private long MaxBet;

	[SerializeField]
	private  GameObject ToPopUp;


	[SerializeField]
	private  GameObject WinOwner;

	[SerializeField]
	private GameObject TimerPlay;

	[SerializeField]
	private GameObject[] OnHandCardViews;

	[SerializeField]
	public Text[] MoneyWins;

	[SerializeField]
	private Text Message;


	[SerializeField]
	private Text MatchStatus;

	/// <summary>
	/// Set before each bet request. A response clears it, so the delayed loading indicator is
	/// skipped if the reply comes within 0.15 s.
	/// </summary>
	private bool sendData =  false;

	/// <summary>
	/// Card string for the local player, taken from field "b" at match start and cleared at match
	/// end. drawCardGetPokerBacay deals it to the local seat.
	/// </summary>
	private string myCard{ get; set;}

	/// <summary>
	/// Current phase, read by BaCayMatchStatus to choose the status text and button state.
	/// </summary>
	private BacayStatus _bacayStatus = BacayStatus.ChoVanMoi;

	/// <summary>
	/// False from the match-start response until 5 s after the end response. While false,
	/// BackAction does nothing and ProgressChangeDeaker waits.
	/// </summary>
	private bool isFinishUpdateEndMatch = true;


	protected override void Start ()
	{ 
		base.Start ();
		// Runs as a coroutine because it must wait for the base class loading flag before touching
		// match state.
		StartCoroutine (updateUIFirstTime ());
	}

	protected override void Update ()
	{
		base.Update ();
	}

	public override void BackAction ()
	{
		// Leaving is blocked while a match runs or its end results are still showing.
		if (!isFinishUpdateEndMatch) {
				return;
			}
		GameObject popup;
		popup = Instantiate (GameUIInstance.GetPopup ()) as GameObject;
		popup.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager> ().setNotificationText ("Bạn có muốn thoát game không?");
		popup.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager> ().showDialog (true);
		Button btn = popup.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager> ().btn1.GetComponent<Button> ();
		// QuitMatch runs only when the dialog's btn1 is clicked.
		btn.onClick.AddListener (delegate() {
			QuitMatch ();
		});
	}



	/// <summary>
	/// The dealer (Owner) never gets the bet button, and in LatBai no one does.
	/// </summary>
	private void BaCayMatchStatus()
	{

		// Null when the local user is not in the player list, which each branch checks before
		// reading Owner or IsObserve.
		UserModel myPlay = _MatchManager.GetPlayerByUid(BaseGameController.myPlayer.Uid);

		switch (_bacayStatus) {
			
		case BacayStatus.ChoVanMoi:

			{
				BtnTo.SetActive (false);
				this.MatchStatus.text = "Chờ ván mới.";
			}
			break;
		case BacayStatus.DatCuoc:
			
			// A player who watches without a seat (not in the list) is neither dealer nor bettor.
			if (myPlay != null && myPlay.Owner) {

				{
					BtnTo.SetActive (false);
					this.MatchStatus.text = "Chờ người chơi đặt cược.";

				}
			} else {
				{

					{
						this.MatchStatus.text = "Bắt đầu đặt cược.";

						// Observers see the betting text but not the button.
						BtnTo.SetActive (myPlay != null && !myPlay.IsObserve);
						BtnTo.GetComponent<Button> ().interactable = true;
					}
				}
			}
			break;

		case BacayStatus.LatBai:
			
			if (myPlay != null && myPlay.Owner) {
				this.MatchStatus.text = "Chia bài chờ kết quả.";
			} else {
				this.MatchStatus.text = "Chờ so bài với chương.";
			}
			BtnTo.GetComponent<Button> ().interactable = false;
			BtnTo.SetActive(false);
			break;
		}

	}


	/// <summary>
	/// Waits 0.15 s, then shows the indicator only if no response has cleared sendData in the
	/// meantime.
	/// </summary>
	IEnumerator TienLenShowLoading(string msg)
	{
		yield return new WaitForSeconds (.15f);
		if(sendData)
			showProgressLoadingIngame(msg);
	}

	public void ViewCardAction()
	{

		// Each action method returns at once outside a running match.
		if(!_MatchManager.IsPlaying)
			return;
		
		sendData = true;
		StartCoroutine (TienLenShowLoading ("Xem bài..."));
		// Sends a call with amount 0. The same XiToCallAction request carries every bet action in
		// this class; its last argument is true only in UpboAction.
		UDPConnection.getInstance ().sendRequest (RequestDataModel.XiToCallAction (0, _MatchManager.Match_id, false));	
		
	}

	public void ToAction()
	{
		if(!_MatchManager.IsPlaying)
			return;
		
		// Only opens and seeds the popup. The request is sent later by CallPopupAction or
		// CallAllInPopupAction.
		ToPopUp.SetActive(true);

		BetCallController betCallController = ToPopUp.GetComponent<BetCallController> ();
		betCallController.setBetValue (MinBet, MaxBet, _MatchManager.MinBet);



	}
	public void CallPopupAction()
	{

		if (!_MatchManager.IsPlaying)
			return;
		
		BetCallController betCallController = ToPopUp.GetComponent<BetCallController> ();
		ToPopUp.SetActive (false);
		sendData = true;
		StartCoroutine (TienLenShowLoading ("Tố "));
		// Sends whatever amount the popup controller holds in Curbet at the moment of the click.
		UDPConnection.getInstance ().sendRequest (RequestDataModel.XiToCallAction (betCallController.Curbet, _MatchManager.Match_id,false));	

	}

	public void CallAllInPopupAction()
	{
		if(!_MatchManager.IsPlaying)
			return;
		ToPopUp.SetActive(false);

		sendData = true;
		StartCoroutine (TienLenShowLoading ("Tố Hết..."));
		UDPConnection.getInstance ().sendRequest (RequestDataModel.XiToCallAction (MaxBet, _MatchManager.Match_id,false));	
		


	}

	public void ALlInAction()
	{
		if(!_MatchManager.IsPlaying)
			return;
		if (ToPopUp.activeSelf) {
			ToPopUp.SetActive (false);
		}
		sendData = true;
		StartCoroutine (TienLenShowLoading ("Tố Hết..."));
		// Sends the same request as CallAllInPopupAction, but can be used whether or not the popup
		// is open.
		UDPConnection.getInstance ().sendRequest (RequestDataModel.XiToCallAction (MaxBet, _MatchManager.Match_id, false));
	}

	public void UpboAction()
	{
		if (!_MatchManager.IsPlaying)
			return;
		// Sends MinBet without setting sendData, so no loading indicator appears.
		UDPConnection.getInstance ().sendRequest (RequestDataModel.XiToCallAction(MinBet, _MatchManager.Match_id, true));	

	}
	public override void pasterDataResponse (IDictionary response)
	{
		base.pasterDataResponse (response);

		// Responses with no "9" field are left to the base handler; this controller only reacts to
		// actions that carry an error code.
		if (response["9"] == null) {
			return;
		}

		string _CMD = response["0"].ToString ();
		var errorCode = Convert.ToInt32 (response["9"].ToString ());

		// An error code of 0 clears sendData, so a loading coroutine whose 0.15 s delay has not yet
		// expired never shows the indicator.
		if (errorCode == 0) {
			sendData = false;
			return;
		}
		// Past the error-code check the code is non-zero. Every command except 0 also clears
		// sendData here.
		if (int.Parse (_CMD) != 0) {
			sendData = false;
		}
		switch (int.Parse(_CMD))
		{

		// Commands 6 and 63 carry a user id in "3". When it is another player, the dealer moves to
		// "z", or to 0 when "z" is absent, and the UI is refreshed on the main thread.
		case 6:
		case 63:
			var uid = int.Parse (response["3"].ToString ());

			if (uid != myPlayer.Uid) {
				var newOwner = 0;
				if (response["z"] != null) {
					newOwner = int.Parse (response ["z"].ToString ());

				}
				// changeDealer returns early when the id is unchanged, so a repeated dealer id
				// changes nothing.
				changeDealer (_MatchManager.OwnerID, newOwner);

				Task.Run (() => {
					UnityMainThreadDispatcher.Instance ().Enqueue (() => {
						UpdateUI ();
						checkDealer ();
					});

				});
			}
			break;

		// Command 47 enters LatBai. Each non-dealer seat is reset and shown thinking, a 5 s timer
		// starts, then cards are dealt.
		case 47:



			UnityMainThreadDispatcher.Instance().Enqueue(()=>{
				_MatchManager.IsPlaying = true;
				_bacayStatus = BacayStatus.LatBai;
				BaCayMatchStatus();
				BtnStart.SetActive(false);
				BtnReady.SetActive(false);
				MPSoundManager.getInstance().PlaySound("myturn");
				TimerPlay.SetActive(true);
				TimerPlay.GetComponent<CounterLabel>().CounterToGameStart(5);

				for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
				{
					UserModel _userItem = _MatchManager.ListPlayer[i];
					if (!_userItem.Owner)
					{

						_MatchManager.ListPlayer [i].PlayerUI.GetComponent<IngamePlayerController> ().ResetUI ();
						_MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController> ().PlayerThingking (true);
						_userItem.PlayerUI.GetComponent<BacayPlayControler> ().UpdatePlayerBet (_userItem);
					}
				}

				// Dealing runs after the loop, and drawCardGetPokerBacay clears the thinking state
				// the loop just set on each seat.
				drawCardGetPokerBacay();
			});

			break;	


		// Command 3 starts a match. Fields are parsed on a worker task; all UI work is queued to
		// the main thread.
		case 3:

			{
				Task.Run (()=>{
					isFinishUpdateEndMatch = false;

					_MatchManager.MatchNumb = int.Parse(response["a"].ToString());
					myCard = response["b"].ToString();
					IList _listPlayer = (IList)response["d"];
					// Reorders the players before the queued UI work iterates ListPlayer.
					_MatchManager.ResortPlayerWithOrder(_listPlayer);


					_MatchManager.IsPlaying = true;
					MinBet = long.Parse(response["e"].ToString());
					MaxBet = long.Parse(response["f"].ToString());

					// Each entry holds uid "3", money "5" and bet "h", applied by updateBetMoney.
					IList betMoneyList = (IList)response["l"];

					UnityMainThreadDispatcher.Instance().Enqueue(()=>{
						updateBetMoney(betMoneyList);

						UpdateMessage(string.Empty);

						UpdateUI();
						updateMatchDetail();

						_bacayStatus = BacayStatus.DatCuoc;
						BaCayMatchStatus();
						BtnStart.SetActive(false);
						BtnReady.SetActive(false);
						MPSoundManager.getInstance().PlaySound("myturn");
						TimerPlay.SetActive(true);
						// A 15 s betting timer, against 5 s for the card phase.
						TimerPlay.GetComponent<CounterLabel>().CounterToGameStart(15);

						for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
						{
							UserModel _userItem = _MatchManager.ListPlayer[i];
							// Observers are skipped here but not in the command 47 loop.
							if (_userItem.IsObserve)
								continue;
							if (!_userItem.Owner)
							{
								_MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().ResetUI();
								_MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
								_userItem.PlayerUI.GetComponent<BacayPlayControler>().UpdatePlayerBet(_userItem);
							}
						}
					});

				});


				break;
			}
		// Command 4 reports one player's bet: uid "3", action type "a", remaining money "5" and
		// bet "6". The model is updated on the worker and the seat on the main thread.
		case 4:


			Task.Run(()=>{

				var currentUserId = int.Parse(response["3"].ToString());
				var betType = int.Parse(response["a"].ToString());
				MPHelper.DebugLog("Type bet bet: "+betType);
				var money =  long.Parse(response["5"].ToString());
				var bet = long.Parse(response["6"].ToString());

				UserModel Player = _MatchManager.GetPlayerByUid(currentUserId);

				Player.Money = money;
				Player.MoneyBet = bet;
				UnityMainThreadDispatcher.Instance().Enqueue(()=>{
					Player.PlayerUI.GetComponent<BacayPlayControler>().UpdatePlayerBet(Player);
					if (betType == (int)BacayPlayActionType.SukhanCall) {
						Player.PlayerUI.GetComponent<BacayPlayControler>().UpdateBetStatus (betType);
					}

					Player.PlayerUI.GetComponent<BacayPlayControler>().PlayerThingking(false);
					Player.PlayerUI.GetComponent<BacayPlayControler>().UpdatePlayerMoney(Player);
					// Once the local player's own bet is confirmed, the bet button goes away.
					if(currentUserId == BaseGameController.myPlayer.Uid)
					{
						BtnTo.GetComponent<Button>().interactable = false;
						BtnTo.SetActive(false);
					}

				});

			});



			break;
		// Command 5 ends the match. Results are parsed first, then each seat is updated through
		// the dispatcher, then the follow-up coroutines are queued.
		case 5:
			MPHelper.DebugLog("chia bài cho mình end match");
			Task.Run(()=>{

				myCard = string.Empty;
				_MatchManager.IsPlaying = false;
				var newOwner = 0;
				if(response["z"] != null)
				{
					newOwner =int.Parse(response["z"].ToString());

				}
				var msg = response["2"].ToString();
				IList _listPlayer = (IList)response["l"];
				List<BacayEndModel> endMatchData = new List<BacayEndModel>();
				// Counted in a full pass before any UI work, so every seat receives the same
				// totals. For example, 2 positive WinMoney values among 4 entries pass (2, 4) to
				// each EndgameBacayStatus call.
				int countPlayerWIn = 0;
				for (int i = 0; i < _listPlayer.Count;i ++)
				{
					var endUser = new BacayEndModel();
						endUser.PasterDataMatchEnd((IDictionary)_listPlayer[i]);
					endMatchData.Add(endUser);
					if (endUser.WinMoney > 0)
					{
						countPlayerWIn++;
					}
					if (endUser.Uid == myPlayer.Uid)
					{
						myPlayer.Money = endUser.Cash;

					}

				}



				for(int i = 0 ; i < endMatchData.Count; i ++)
				{
					// Copied into a per-iteration local because the queued lambda runs later, when
					// the shared loop variable i would already be past the end.
					var _endUserData = endMatchData[i];
					UnityMainThreadDispatcher.Instance().Enqueue(()=>{
						ToPopUp.SetActive(false);

						UpdateMessage(msg);
						UserModel PlayerEnd = _MatchManager.GetPlayerByUid(_endUserData.Uid);
						PlayerEnd.PlayerUI.GetComponent<BacayPlayControler>().PlayerThingking(false);
						PlayerEnd.Money = _endUserData.Cash;
						PlayerEnd.IsOutGame = _endUserData.OutGame;
						PlayerEnd.MoneyBet = 0;
						PlayerEnd.PlayerUI.GetComponent<BacayPlayControler>().UpdateData(PlayerEnd);
					 	PlayerEnd.PlayerUI.GetComponent<BacayPlayControler> ().EndgameBacayStatus (_endUserData, _MatchManager.OwnerID,countPlayerWIn,endMatchData.Count);

						if( PlayerEnd.Uid == myPlayer.Uid )
						{
							PlayerEnd.PlayerUI.GetComponent<BacayPlayControler>().OnHandCardView.GetComponent<PokerOnhandCardController>().OpenCardBacayEndGame(_endUserData.cards, 0.8f);

							// Shows the win panel with the local player's result; a zero or
							// negative amount hides it.
							updateUIWinMyplayer(_endUserData.WinMoney, -1);
						}
						else
						{
							PlayerEnd.PlayerUI.GetComponent<BacayPlayControler>().OnHandCardView.GetComponent<PokerOnhandCardController>().OpenCardEndGameScale(_endUserData.cards, 1.2f);
						}
						PlayerEnd.Ready = false;
				

						if (_endUserData.Uid ==  myPlayer.Uid){
							myPlayer.Money = _endUserData.Cash;
							if (_endUserData.WinMoney > 0) {
								MPSoundManager.getInstance ().PlaySound ("thangroi");
							} else if (_endUserData.WinMoney < 0) {
								MPSoundManager.getInstance ().PlaySound ("thua");
							}
						}
					});
				}


				// Queued after the per-seat work so the phase is reset only once results are
				// drawn. UpdatePlayerEndMatch fires after 5 s and UpdatePlayerEnd after 4 s.
				UnityMainThreadDispatcher.Instance().Enqueue(()=>{
					StartCoroutine(UpdatePlayerEndMatch (newOwner));

					StartCoroutine(ResetMatchUI ());
					StartCoroutine(UpdatePlayerEnd());

					_bacayStatus = BacayStatus.ChoVanMoi;
					BaCayMatchStatus();

					// Replaces the text BaCayMatchStatus just set for ChoVanMoi.
					this.MatchStatus.text = "Chờ bắt đầu ván mới.";
					TimerPlay.SetActive(false);
				});

			});
			break;	
		// Command 86 hands the dealer change to a coroutine, which first waits out the
		// end-of-match display.
		case 86:
			Task.Run(()=>{

				UnityMainThreadDispatcher.Instance().Enqueue(()=>{
					StartCoroutine(ProgressChangeDeaker(response));
				});
			});
			
			break;
		}
	}
	/// <summary>
	/// Polls every 0.5 s until isFinishUpdateEndMatch is set. It then sets the dealer from "z" on
	/// the match manager, the local player and every seat, and shows the cards listed in "b".
	/// </summary>
	IEnumerator ProgressChangeDeaker(IDictionary response)
	{
	
		while (!isFinishUpdateEndMatch) {
			yield return new WaitForSeconds (.5f);
		}
		var newOwner =int.Parse(response["z"].ToString());
		_MatchManager.OwnerID = newOwner;

		myPlayer.Owner = (myPlayer.Uid == newOwner);

		for (int i = 0; i < _MatchManager.ListPlayer.Count;i ++)
		{
			_MatchManager.ListPlayer [i].Owner = _MatchManager.ListPlayer [i].Uid == newOwner;
		}

		IList _listPlayerCard = (IList)response["b"];

		UnityMainThreadDispatcher.Instance().Enqueue(()=>{
			ChiaBaiTImChuong (_listPlayerCard);
			StartCoroutine(UpdatePlayerChangeDealer());
		});

	}

	/// <summary>
	/// Writes money and bet from each entry onto the player with the matching uid.
	/// </summary>
	private void updateBetMoney(IList betMoneyList)
	{
		for (int i = 0; i < betMoneyList.Count; i++)
		{
			IDictionary _bet = (IDictionary)betMoneyList[i];
			var uid = int.Parse(_bet["3"].ToString());
			_MatchManager.GetPlayerByUid(uid).Money =long.Parse(_bet["5"].ToString());
			_MatchManager.GetPlayerByUid(uid).MoneyBet = long.Parse (_bet ["h"].ToString ());

		}
	}

	/// <summary>
	/// For each listed player, clears Ready, deals one card from CenterCard, and opens that
	/// player's card string from "a".
	/// </summary>
	private void ChiaBaiTImChuong(IList _listPlayerCard)
	{
		BtnReady.SetActive(false);
		BtnStart.SetActive(false);
		for (int i = 0; i < _listPlayerCard.Count; i++)
		{
			IDictionary item = (IDictionary)_listPlayerCard[i];
			var uid = int.Parse(item["3"].ToString());
			var cardString = item["a"].ToString();
			UserModel p = _MatchManager.GetPlayerByUid(uid);
			p.Ready = false;
			p.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<PokerOnhandCardController>().DrawBaCayBlindCard(CenterCard, 1, 1f);
			p.PlayerUI.GetComponent<BacayPlayControler>().OnHandCardView.GetComponent<PokerOnhandCardController>().OpenCardEndGame(cardString);
		}

	}
	/// <summary>
	/// Clears the thinking state on all seats, plays the deal sound, then deals to each seated
	/// non-observer. The local player gets myCard with flag true; others get the string "-1#-1#-1"
	/// with flag false and different timings.
	/// </summary>
	public void drawCardGetPokerBacay()
	{
		for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
		{
			_MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
		}

		// 10 / 100f is float division giving 0.1; integer 10 / 100 would give 0.
		MPSoundManager.getInstance().PlaySound("cardPlace1", 3, 10 / 100f);
		for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
		{
			UserModel p = _MatchManager.ListPlayer[i];
			if (p.IsObserve)
				continue;
			if (p.Uid == myPlayer.Uid) {
				p.PlayerUI.GetComponent<IngamePlayerController> ().OnHandCardView.GetComponent<PokerOnhandCardController> ().DrawCardBacayDealer (CenterCard, myCard, 0.07f, true, 0f);
			} else {
				p.PlayerUI.GetComponent<IngamePlayerController> ().OnHandCardView.GetComponent<PokerOnhandCardController> ().DrawCardBacayDealer (CenterCard, "-1#-1#-1", 0.5f, false, 10f);
			}	
		}

	}


	private void UpdateMessage(string msg)
	{
		
		Message.text = msg;

	}

	/// <summary>
	/// Does nothing when OwnerID matches no seated player.
	/// </summary>
	private void checkDealer()
	{

		UserModel dealer = _MatchManager.GetPlayerByUid(_MatchManager.OwnerID);
		if (dealer == null)
		{
			return;
		}
		dealer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);

	}

	/// <summary>
	/// Waits 2 s so the cards just opened stay visible, then clears the message, resets every seat
	/// and redraws.
	/// </summary>
	public IEnumerator UpdatePlayerChangeDealer()
	{
		yield return new WaitForSeconds(2.0f);
		UpdateMessage(string.Empty);

		for (int i = 0; i < _MatchManager.ListPlayer.Count;i ++)
		{
			_MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().ResetUI();
		}


		UpdateUI();
	}

	/// <summary>
	/// After 5 s, reopens BackAction and pending dealer changes, applies the dealer id from the end
	/// response, clears the message and hides the win panel.
	/// </summary>
	public IEnumerator UpdatePlayerEndMatch(int ownerId)
	{
		yield return new WaitForSeconds(5.0f);
		isFinishUpdateEndMatch = true;
		UnityMainThreadDispatcher.Instance().Enqueue(()=>{
			changeDealer(_MatchManager.OwnerID, ownerId);

			UpdateUI();
			UpdateMessage (string.Empty);
			updateUIWinMyplayer(-1, -1);
		});
	}
	IEnumerator updateUIFirstTime()
	{
		
		// Yields once per frame until the base controller finishes loading.
		while (!isFinishLoad)
		{
			yield return false;
		}
		if (listRespone.Count > 0)
		{

			// Replays, in order, responses that arrived before the view was ready, through the
			// same handler.
			for (int i = 0; i < listRespone.Count; i++)
			{
				pasterDataResponse(listRespone[i]);
			}

		}

		if (_MatchManager.IsPlaying)
		{
			UserModel myPlay = _MatchManager.GetPlayerByUid(myPlayer.Uid);
			MinBet = _MatchManager.MinBet;
			if (myPlay != null && !myPlay.IsObserve)
			{
				if (_MatchManager.XitoComponent != null && _MatchManager.XitoComponent.cards!= null)
				{
					myCard = _MatchManager.XitoComponent.cards;
				}


				// matchStatus 1 restores LatBai and redeals the cards; matchStatus 3 restores
				// betting.
				if (_MatchManager.matchStatus == 1 )
				{

					_bacayStatus = BacayStatus.LatBai;
					BaCayMatchStatus();
					drawCardGetPokerBacay();

				}
				else if (_MatchManager.matchStatus == 3)
				{
					_bacayStatus = BacayStatus.DatCuoc;

					// A bet above MinBet, or being the dealer, shows the phase as LatBai with the
					// button hidden. With MinBet 100, a MoneyBet of 200 gives LatBai, while 100
					// keeps DatCuoc with the button shown.
					if (myPlay.MoneyBet > MinBet || myPlay.Owner)
					{
						myPlay.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
						BtnTo.SetActive(false);
						BtnTo.GetComponent<Button>().interactable = false;
						_bacayStatus = BacayStatus.LatBai;
					}
					else
					{
						
						BtnTo.SetActive(true);
						BtnTo.GetComponent<Button>().interactable = true;

					}
					BaCayMatchStatus();


				}

			}
			else
			{
				if (_MatchManager.matchStatus == 1)
				{

					_bacayStatus = BacayStatus.LatBai;
					BaCayMatchStatus();
					drawCardGetPokerBacay();
				}
				else if (_MatchManager.matchStatus == 3)
				{
					_bacayStatus = BacayStatus.DatCuoc;
				}
				BaCayMatchStatus();
				BtnTo.SetActive(false);
			}


		}else{
			_bacayStatus = BacayStatus.ChoVanMoi;
		}
		// Runs after every branch, so the final _bacayStatus decides the text and button state.
		BaCayMatchStatus();
		updateUIWinMyplayer(-1, -1);
	}

	/// <summary>
	/// Returns if the id is unchanged; otherwise it marks the new dealer on the match manager, the
	/// local player and every seat.
	/// </summary>
	private void changeDealer(int oldId, int newId)
	{
		if (oldId == newId)
		{
			return;
		}
		_MatchManager.OwnerID = newId;

		myPlayer.Owner = (myPlayer.Uid == newId);

		for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
		{
			_MatchManager.ListPlayer[i].Owner = (_MatchManager.ListPlayer[i].Uid == newId);
		}

		// An id of 0 or less means no dealer is set, so the ready and start buttons are hidden.
		if (_MatchManager.OwnerID <= 0)
		{
			UnityMainThreadDispatcher.Instance().Enqueue(()=>{
				UpdateMessage("ĐANG CHỌN CHƯƠNG");
				BtnReady.SetActive(false);
				BtnStart.SetActive(false);
			});

		}
	}


	private void updateUIWinMyplayer(long money, long exp)
	{
		// Only a win shows; a loss or no result (-1) hides the panel.
		WinOwner.SetActive (money > 0);
		WinOwner.GetComponent<OwnerWinComponent> ().updateMoney (money, exp);
	}


	//hủy phòng
	public override void UICancelMatch(int uid)
	{
		base.UICancelMatch(uid);
		UserModel item =  _MatchManager.GetPlayerByUid(uid);
		item.PlayerUI.GetComponent<BacayPlayControler>().ResetUINonLock();
	}
	/// <summary>
	/// After 4 s, clears card and win views, refreshes money, and removes each player flagged
	/// IsOutGame. If the local player is among them, the scene switches to "RoomScene".
	/// </summary>
	public IEnumerator UpdatePlayerEnd()
	{
		yield return new WaitForSeconds(4.0f);
		ResetCardView();
		ResetMoneyWin();
		// Iterates a copy because RemovePlayerOut changes ListPlayer during the loop.
		var newList = new List<UserModel>(_MatchManager.ListPlayer.ToList());

		for (int i = 0; i < newList.Count; i++)
		{
			UserModel _user = newList[i];
			_user.PlayerUI.GetComponent<IngamePlayerController>().UpdatePlayerMoney(_user);
			_user.MoneyBet = 0;
			if (_user.IsOutGame)
			{
				if (_user.Uid == BaseGameController.myPlayer.Uid)
				{
					BaseGameController.myPlayer.IsOutGame = true;
					goToScecen("RoomScene");
				}
				else
				{
					UICancelMatch(_user.Uid);
				}
				_MatchManager.RemovePlayerOut(_user);
			}
		}
		Resources.UnloadUnusedAssets ();
	}

	/// <summary>
	/// Destroys each child card object and empties each controller's list, so the next deal starts
	/// with no cards in the views.
	/// </summary>
	private void ResetCardView()
	{
		for (int i = 0; i < OnHandCardViews.Length; i++)
		{
			foreach (Transform child in OnHandCardViews[i].transform)
			{
				Destroy(child.gameObject);
			}
			OnHandCardViews[i].GetComponent<OnhandCardController>().ListCard.Clear();
			OnHandCardViews[i].GetComponent<OnhandCardController>().SortCardType = 0;
		}
	}
	private void ResetMoneyWin()
	{
		for (int i = 0; i < MoneyWins.Length; i++)
		{
			MoneyWins[i].text = string.Empty;
		}

	}

}
