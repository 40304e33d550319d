/*
 * Drives a Tai/Xiu betting popup: it joins the match over UDPConnection, then turns server
 * responses, keyed by the "0" tag in pasterDataResponse, into model updates, countdowns, dice, win
 * markers and history items. Heavy parsing runs in Task.Run, and every touch of Unity objects is
 * queued back through UnityMainThreadDispatcher. _TaiXiuModel holds the shared match state, and
 * its MatchStatus (1 while waiting, 2 while betting is open) gates the bet-entry methods. The
 * player picks a side with SelectBetView, builds an amount with SelectNumber or selectBetAction in
 * the client labels, and sends it with FooterBetAction(2).
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using UIWidgets;
using BeardedManStudios.Threading;

public class TaiXiuPopupController : MonoBehaviour
{
	[SerializeField]
	private Text MatchID;

	[SerializeField]
	private Text NumbTaiPlayer;

	[SerializeField]
	private Text NumbXiuPlayer;

	[SerializeField]
	private Text TotalBetTai;

	[SerializeField]
	private Text TotalBetXiu;

	[SerializeField]
	private Text BetTai;

	[SerializeField]
	private Text BetXiu;

	[SerializeField]
	private Text BetTaiClient;

	[SerializeField]
	private Text BetXiuClient;

	[SerializeField]
	private GameObject Loading;

	[SerializeField]
	private GameObject CounterTimeWaiting;

	[SerializeField]
	private GameObject CounterGameTime;

	[SerializeField]
	private GameObject Dice1, Dice2, Dice3, KetQua;

	[SerializeField]
	private GameObject XiNgau1, XiNgau2, XiNgau3;

	[SerializeField]
	private Sprite [] ListSpriteDice;


	[SerializeField]
	private GameObject PotTai;

	[SerializeField]
	private GameObject PotXiu;

	[SerializeField]
	private GameObject WinTai;

	[SerializeField]
	private GameObject WinXiu;

	[SerializeField]
	private GameObject HistoryList;

	[SerializeField]
	private GameObject ItemHistoryXD;

	[SerializeField]
	private GameObject notification;

	[SerializeField]
	private GameObject _selectBetView;

	[SerializeField]
	private GameObject _WinText;

	[SerializeField]
	private GameObject QuickMoney;

	[SerializeField]
	private GameObject HandMoney;

	[SerializeField]
	private GameObject BtnOtherNumber;

	[SerializeField]
	private GameObject PopupHelp;

	[SerializeField]
	private GameObject PopupTop;

	[SerializeField]
	private GameObject PopupHistory;

	[SerializeField]
	private ScrollRect scrollResultMatch;

	[SerializeField]
	private Image _selectTaiBg;

	[SerializeField]
	private Image _selectXiuBg;

	private GameObject _temdHistory;

	/// <summary>
	/// Result codes compared with the server's result fields in cases 91 and 48; isBet also records
	/// them when a bet is accepted.
	/// </summary>
	int Tai = 1, Xiu = 2;

	/// <summary>
	/// Seconds of the waiting countdown after betting ends; Start replaces the default when
	/// GlobalData supplies a timing.
	/// </summary>
	int time_wait = 10;

	/// <summary>
	/// Seconds of the betting countdown set when a match starts (case 89).
	/// </summary>
	int _GameTime = 60;
	private int isBet;
	/// <summary>
	/// Side picked for the next bet: 0 means none, positive means Tai and negative means Xiu. The
	/// sign is multiplied into the amount sent by FooterBetAction.
	/// </summary>
	private int currentBet;
	/// <summary>
	/// SelectBetView refuses to switch sides while this is positive; every bet reset path sets it
	/// back to 0.
	/// </summary>
	private int curTotalBet;

	[HideInInspector]
	public TaiXiuModel _TaiXiuModel;

	// Use this for initialization
	void Start ()
	{
		// The join request is sent 0.75 s later, so the timing read below is already in place
		// before any response arrives.
		StartCoroutine (JoindGame ());


		if (GlobalData.TaiXiuTime != null)
		{
			// Only a positive GameTime replaces both defaults; otherwise 60 and 10 stay.
			if (GlobalData.TaiXiuTime.GameTime > 0)
			{
				_GameTime = GlobalData.TaiXiuTime.GameTime;
				time_wait = GlobalData.TaiXiuTime.EndTime;
			}

		}
	}

	IEnumerator JoindGame ()
	{

		yield return new WaitForSeconds (0.75f);

		// Game id 18 is the same id PopupAction passes to the top list.
		UDPConnection.getInstance ().sendRequest (RequestDataModel.JoinGameTaiXiu (true, string.Empty, 18, string.Empty));

	}

	public void ShowLoadingInGame (bool show)
	{
		Loading.SetActive (show);
	}


	/// <summary>
	/// Builds the whole view from _TaiXiuModel after a join: the countdown for the current status,
	/// counts and totals, the match number, and the history strip.
	/// </summary>
	void LoadTaiXiuUI ()
	{
		if (_TaiXiuModel.MatchStatus == 1) {
			CounterTimeWaiting.SetActive (true);
			CounterTimeWaiting.GetComponent<CounterLabel> ().CounterToGameStart (_TaiXiuModel.TimeRemain);
			CounterGameTime.GetComponent<CounterLabel> ().CounterTime.text = "--:--";
			ShowNotificatonOnGame ("Chờ ván mới bắt đầu.");
		} else {
			CounterGameTime.SetActive (true);
			CounterTimeWaiting.SetActive (false);
			CounterGameTime.GetComponent<CounterLabel> ().CounterToGameStart (_TaiXiuModel.TimeRemain);
			CounterTimeWaiting.GetComponent<CounterLabel> ().CounterTime.text = "--:--";
			ShowNotificatonOnGame ("Trận đấu đang diễn ra, mời đặt cược.");

			// While betting is running, the current match details are requested so totals can
			// catch up.
			UDPConnection.getInstance ().sendRequest (RequestDataModel.TaiXiuMatchInfo (_TaiXiuModel.MatchID));
		}



		NumbTaiPlayer.text = _TaiXiuModel.NumbTai.ToString ();
		NumbXiuPlayer.text = _TaiXiuModel.NumbXiu.ToString ();

		TotalBetXiu.text = MPHelper.FormatGameMoney (_TaiXiuModel.TotalXiuBet);
		TotalBetTai.text = MPHelper.FormatGameMoney (_TaiXiuModel.TotalTaiBet);
		BetTai.text = MPHelper.FormatGameMoney (_TaiXiuModel.TaiBet);
		BetXiu.text = MPHelper.FormatGameMoney (_TaiXiuModel.XiuBet);

		MatchID.text = "#" + _TaiXiuModel.MatchNumb.ToString ();
		PopupHistory.GetComponent<HistoryTXController> ().MatchID = _TaiXiuModel.MatchID;

		// History is "#"-separated result codes; "1#2#1" adds three items, 1, 2 and 1, each after
		// UpdateHistoryMatch's 3 s wait.
		if (_TaiXiuModel.History.Length > 0) {
			string[] separators = { "#" };
			string[] _resHistory = _TaiXiuModel.History.Split (separators, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < _resHistory.Length; i++) {
				StartCoroutine (UpdateHistoryMatch (short.Parse (_resHistory [i])));
			}
		}

	}

	/// <summary>
	/// Called from the network layer, possibly off the main thread, which is why UI work is queued
	/// through the dispatcher.
	/// </summary>
	public void pasterDataResponse(IDictionary response)
	{
		if (Loading != null)
			UnityMainThreadDispatcher.Instance ().Enqueue (() =>  {

				Loading.SetActive(false);

			});

		string _resTag = response ["0"].ToString ();


		// Only responses whose "9" field is nonzero go on to the tag switch; a zero value stops
		// here, after the loading overlay has been hidden.
		int _resError = Convert.ToInt32(response ["9"].ToString ());
		if (_resError == 0)
			return;

		switch (int.Parse (_resTag)) {

		// Join reply: fills the model on a worker thread, then rebuilds the UI on the main thread.
		case 59:
			//JoinGameXD
			Task.Run (() =>  {

				_TaiXiuModel.MatchID = response["8"].ToString();
				_TaiXiuModel.MatchStatus = short.Parse(response["e"].ToString());
				string _TaiBet = response["a"].ToString();
				string _XiuBet = response["b"].ToString();
				_TaiXiuModel.History = response["d"].ToString();


				// Signed own bet: 200 gives TaiBet 200 and XiuBet 0, and -200 gives XiuBet 200 and
				// TaiBet 0.
				int _YourBet = int.Parse(response["c"].ToString());
				_TaiXiuModel.TimeRemain = short.Parse(response["f"].ToString());
				if(response["h"] != null)_TaiXiuModel.MatchNumb = short.Parse(response["h"].ToString());
				long _EndTime = 10;
				if(response["g"] != null)_EndTime = short.Parse(response["g"].ToString());;
				string[] separators = { "#" };
				if(_YourBet > 0 ){
					_TaiXiuModel.TaiBet = _YourBet;
					_TaiXiuModel.XiuBet = 0;
				}
				else
				{
					_TaiXiuModel.XiuBet = - _YourBet;
					_TaiXiuModel.TaiBet = 0;
				}

				// "a" and "b" hold "count#total"; "3#1500" gives 3 players and 1500. Any other
				// piece count leaves the model values unchanged.
				string[] _TaiResult = _TaiBet.Split (separators, StringSplitOptions.RemoveEmptyEntries);
				if(_TaiResult.Length == 2){
					_TaiXiuModel.NumbTai = int.Parse(_TaiResult[0]);
					_TaiXiuModel.TotalTaiBet = double.Parse(_TaiResult[1]);
				}

				string[] _XiuResult = _XiuBet.Split (separators, StringSplitOptions.RemoveEmptyEntries);
				if(_XiuResult.Length == 2){
					_TaiXiuModel.NumbXiu = int.Parse(_XiuResult[0]);
					_TaiXiuModel.TotalXiuBet = double.Parse(_XiuResult[1]);
				}

				if(response["5"] != null) {
					long playerMoney = long.Parse(response["5"].ToString());
				}
				UnityMainThreadDispatcher.Instance ().Enqueue (() =>  {
					LoadTaiXiuUI ();
					// After LoadTaiXiuUI, the countdown for the current status is started again.
					if (_TaiXiuModel.MatchStatus == 1) {
						CounterTimeWaiting.SetActive (true);
						CounterTimeWaiting.GetComponent<CounterLabel> ().CounterToGameStart (_TaiXiuModel.TimeRemain);
						ShowNotificatonOnGame ("Chờ bắt đầu trận mới.");
					} else {
						CounterTimeWaiting.SetActive (false);
						CounterGameTime.SetActive (true);
						CounterGameTime.GetComponent<CounterLabel> ().CounterToGameStart (_TaiXiuModel.TimeRemain);
						ShowNotificatonOnGame ("Trận đấu đang diễn ra, mời đặt cược.");
					}



				});



			});

			break;
		// Match start: betting opens (status 2), the timer restarts from _GameTime and the client
		// bet labels and player counts are cleared.
		case 89:
			_TaiXiuModel.MatchStatus = 2;
			isBet = 0;
			_TaiXiuModel.TimeRemain = _GameTime;
			UnityMainThreadDispatcher.Instance ().Enqueue (() =>  {
				curTotalBet = 0;
				BetTaiClient.text = "0";
				BetXiuClient.text = "0";
				NumbTaiPlayer.text = "0";
				NumbXiuPlayer.text = "0";
				CounterGameTime.SetActive (true);
				CounterGameTime.GetComponent<CounterLabel> ().CounterToGameStart (_TaiXiuModel.TimeRemain);
				CounterTimeWaiting.GetComponent<CounterLabel> ().CounterTime.text = "--:--";
				CounterTimeWaiting.SetActive (false);
				KetQua.SetActive (false);

				ShowNotificatonOnGame ("Trận đấu bắt đầu, mời đặt cược.");

				// "a" is optional; without it the previous match number stays on screen.
				if (response ["a"] != null) {
					_TaiXiuModel.MatchNumb = short.Parse (response ["a"].ToString ());
					MatchID.text = "#" + _TaiXiuModel.MatchNumb.ToString ();
				}

				// The win markers from the last result are hidden 0.75 s later.
				StartCoroutine( delay(0.75f, () =>  {
					WinTai.GetComponent<Animator>().enabled = false;
					WinXiu.GetComponent<Animator>().enabled = false;
					WinTai.GetComponent<Image>().enabled = false;
					WinXiu.GetComponent<Image>().enabled = false;

				}));

				UDPConnection.getInstance ().sendRequest (RequestDataModel.TaiXiuMatchInfo (_TaiXiuModel.MatchID));
			});


			break;

		// Bet accepted: the sign of "a" picks the side. Only that side's bet is overwritten, and
		// the other keeps its value.
		case 88:
			Task.Run (() =>  {

				int _YourBet = int.Parse(response["a"].ToString());

				if(_YourBet > 0 ){
					isBet = Tai;
					_TaiXiuModel.TaiBet = _YourBet;
				}
				else
				{
					_TaiXiuModel.XiuBet = - _YourBet;
					isBet = Xiu;
				}
				string _TaiBet = response["b"].ToString();
				string _XiuBet = response["c"].ToString();
				string[] separators = { "#" };

				string[] _TaiResult = _TaiBet.Split (separators, StringSplitOptions.RemoveEmptyEntries);
				if(_TaiResult.Length == 2){
					_TaiXiuModel.NumbTai = int.Parse(_TaiResult[0]);
					_TaiXiuModel.TotalTaiBet = double.Parse(_TaiResult[1]);
				}

				string[] _XiuResult = _XiuBet.Split (separators, StringSplitOptions.RemoveEmptyEntries);
				if(_XiuResult.Length == 2){
					_TaiXiuModel.NumbXiu = int.Parse(_XiuResult[0]);
					_TaiXiuModel.TotalXiuBet = double.Parse(_XiuResult[1]);
				}
				UnityMainThreadDispatcher.Instance ().Enqueue (() =>  {
					NumbTaiPlayer.text = _TaiXiuModel.NumbTai.ToString ();
					NumbXiuPlayer.text = _TaiXiuModel.NumbXiu.ToString ();
					TotalBetXiu.text = MPHelper.FormatGameMoney (_TaiXiuModel.TotalXiuBet);
					TotalBetTai.text = MPHelper.FormatGameMoney (_TaiXiuModel.TotalTaiBet);
					BetTai.text = MPHelper.FormatGameMoney (_TaiXiuModel.TaiBet);
					BetXiu.text = MPHelper.FormatGameMoney (_TaiXiuModel.XiuBet);
					// "5" carries the player's new balance, which is pushed to the shared player
					// and the top bar.
					long playerMoney = long.Parse(response["5"].ToString());
					BaseGameController.myPlayer.Money = playerMoney;
					if (BaseGameController.topController.PlayerUI  != null && BaseGameController.myPlayer  != null) {
						BaseGameController.topController.PlayerUI.GetComponent<OutGamePlayerController> ().UpdatePlayerMoney (BaseGameController.myPlayer);
					}

				});

			});
			break;

		// End of betting. Status is set to 1 at once on the calling thread, so bet entry stops
		// before the queued UI update runs.
		case 90:
			_TaiXiuModel.MatchStatus = 1;
			//Over Time

			TaiXiuEndBetModel _endBetModel = new TaiXiuEndBetModel ();
			_endBetModel.PasterData (response);

			UnityMainThreadDispatcher.Instance ().Enqueue (() =>  {
				// A nonzero MoneyReject is money handed back: it shows as a floating amount after
				// 2 s and updates the balance from Cash.
				if(_endBetModel.MoneyReject != 0)
				{
					StartCoroutine(showWinMoney((long)_endBetModel.MoneyReject));
					// A zero MoneyBet means nothing of the player's bet stands, so both sides are
					// cleared before the sign check below.
					if(_endBetModel.MoneyBet == 0)
					{
						_TaiXiuModel.TaiBet = 0;
						_TaiXiuModel.XiuBet = 0;
					}

					BaseGameController.myPlayer.Money = _endBetModel.Cash;
					ShowNotificatonOnGame ("Kết thúc đặt cược, nhà cái trả lại "+MPHelper.FormatGameMoney(_endBetModel.MoneyReject )+ " " + BaseGameController.appConfig.gameConFig.Currency);
					if (BaseGameController.topController.PlayerUI  != null) {
						BaseGameController.topController.PlayerUI.GetComponent<OutGamePlayerController> ().UpdatePlayerMoney (BaseGameController.myPlayer);
					}
				}
				else
				{
					ShowNotificatonOnGame ("Kết thúc đặt cược, nhà cái cân cửa.");
				}

				_TaiXiuModel.NumbTai = _endBetModel.NumbTaiBet;
				_TaiXiuModel.NumbXiu = _endBetModel.NumbXiuBet;
				_TaiXiuModel.TotalTaiBet = _endBetModel.TotalTaiBet;
				_TaiXiuModel.TotalXiuBet = _endBetModel.TotalXiuBet;
				// Signed like the join reply: positive goes to TaiBet, otherwise the negated value
				// goes to XiuBet (0 stays 0).
				if(_endBetModel.MoneyBet > 0)
				{
					_TaiXiuModel.TaiBet = _endBetModel.MoneyBet;
				}
				else
				{
					_TaiXiuModel.XiuBet = -_endBetModel.MoneyBet;
				}
				// The game counter now counts down the waiting time, not the betting time.
				CounterGameTime.GetComponent<CounterLabel> ().CounterToGameStart (time_wait);

				NumbTaiPlayer.text = _TaiXiuModel.NumbTai.ToString ();
				NumbXiuPlayer.text = _TaiXiuModel.NumbXiu.ToString ();
				TotalBetXiu.text = MPHelper.FormatGameMoney (_TaiXiuModel.TotalXiuBet);
				TotalBetTai.text = MPHelper.FormatGameMoney (_TaiXiuModel.TotalTaiBet);
				BetTai.text = MPHelper.FormatGameMoney (_TaiXiuModel.TaiBet);
				BetXiu.text = MPHelper.FormatGameMoney (_TaiXiuModel.XiuBet);
				curTotalBet = 0;
				BetTaiClient.text = "0";
				BetXiuClient.text = "0";

			});
			break;

		// Result: the model is zeroed and status goes back to waiting, while "a" holds three
		// "#"-separated dice values, "b" the result code and "c" the signed winnings.
		case 91:
			Task.Run (() =>  {
				_TaiXiuModel.TotalTaiBet = 0;
				_TaiXiuModel.TotalXiuBet = 0;
				_TaiXiuModel.TaiBet = 0;
				_TaiXiuModel.XiuBet = 0;
				_TaiXiuModel.NumbTai = 0;
				_TaiXiuModel.NumbXiu = 0;
				_TaiXiuModel.MatchStatus = 1;
				long money = long.Parse(response ["5"].ToString ());
				string _result = response["a"].ToString();
				long winMoney = long.Parse(response ["c"].ToString ());
				int result = short.Parse(response["b"].ToString());

				UnityMainThreadDispatcher.Instance ().Enqueue (() =>  {
					curTotalBet = 0;
					BetTaiClient.text = "0";
					BetXiuClient.text = "0";
					CounterTimeWaiting.SetActive(true);
					CounterTimeWaiting.GetComponent<CounterLabel>().CounterToGameStart(time_wait);
					CounterGameTime.SetActive(false);
					KetQua.SetActive(true);



					string[] separators = { "#" };
					string[] _Result = _result.Split (separators, StringSplitOptions.RemoveEmptyEntries);
					// Dice and the win marker are shown only when exactly three values arrive;
					// otherwise only counters, money and history are updated.
					if(_Result.Length == 3){
						ShowXiNgau(XiNgau1,short.Parse(_Result[0]));
						ShowXiNgau(XiNgau2,short.Parse(_Result[1]));
						ShowXiNgau(XiNgau3,short.Parse(_Result[2]));

						if(result == Tai)
						{
							//TAI
							StartCoroutine(delay(2, () =>  {
								WinTai.GetComponent<Animator>().enabled = true;
								WinXiu.GetComponent<Animator>().enabled = false;
								// Checked 2 s later: if a new match has set status 2 in the
								// meantime, the marker is switched off again.
								if(_TaiXiuModel.MatchStatus != 1)
								{
									WinTai.GetComponent<Image>().enabled = false;
									WinTai.GetComponent<Animator>().enabled = false;
								}
							}));

						}
						else if(result  == Xiu)
						{
							StartCoroutine(delay(2, () =>  {
								WinXiu.GetComponent<Animator>().enabled = true;
								WinTai.GetComponent<Animator>().enabled = false;
								if(_TaiXiuModel.MatchStatus != 1)
								{
									WinXiu.GetComponent<Animator>().enabled = false;
									WinXiu.GetComponent<Image>().enabled = false;
								}

							}));
						}
					}

					NumbTaiPlayer.text = _TaiXiuModel.NumbTai.ToString ();
					NumbXiuPlayer.text = _TaiXiuModel.NumbXiu.ToString ();

					BaseGameController.myPlayer.Money = money;

					if (BaseGameController.topController.PlayerUI  != null && BaseGameController.myPlayer  != null) {
						BaseGameController.topController.PlayerUI.GetComponent<OutGamePlayerController> ().UpdatePlayerMoney (BaseGameController.myPlayer);
					}

					StartCoroutine(showWinMoney(winMoney));
					StartCoroutine(UpdateHistoryMatch(result));

					_selectTaiBg.enabled = false;
					_selectXiuBg.enabled = false;
					currentBet = 0;
					// The totals labels keep the finished match's figures for 5 s before showing
					// the zeroed model.
					StartCoroutine( delay (5, () =>  {
						TotalBetXiu.text = MPHelper.FormatGameMoney (_TaiXiuModel.TotalXiuBet);
						TotalBetTai.text = MPHelper.FormatGameMoney (_TaiXiuModel.TotalTaiBet);
						BetTai.text = MPHelper.FormatGameMoney (_TaiXiuModel.TaiBet);
						BetXiu.text = MPHelper.FormatGameMoney (_TaiXiuModel.XiuBet);
					}));
				});

			});
			break;


		// Match end: acts only when "3" matches the local player's Uid, taking the balance from
		// "5" or else "6" before loading HomeScene.
		case 6:
			//EndGame
			Task.Run (() =>  {

				int _Uid = int.Parse(response["3"].ToString());

				if(_Uid == BaseGameController.myPlayer.Uid){

					UnityMainThreadDispatcher.Instance ().Enqueue (() =>  {
						if(response["5"] != null) {
							long playerMoney = long.Parse(response["5"].ToString());
							BaseGameController.myPlayer.Money = playerMoney;
						}
						else if(response["6"] != null) {
							long playerMoney = long.Parse(response["6"].ToString());
							BaseGameController.myPlayer.Money = playerMoney;
						}
						BaseGameController.topController.goToScecen("HomeScene");
					});


				}


			});

			break;

		// Top list and history replies go to their popups, and only while those popups are active;
		// otherwise they are dropped.
		case 93:
			if(PopupTop.activeSelf)
			{
				PopupTop.GetComponent<TopGameController>().pasterDataResponse(response);
			}
			break;
		case 95:
			if(PopupHistory.activeSelf)
			{
				PopupHistory.GetComponent<HistoryTXController>().pasterDataResponse(response);
			}
			break;
		// A lone result code: after 3 s, the matching side's win animation plays and the other
		// stops.
		case 48:
			if(response ["a"] != null){
				int _resultFind = short.Parse(response ["a"].ToString());
				if(_resultFind == Xiu)
				{
					StartCoroutine(delay(3, () =>  {
						WinTai.GetComponent<Animator>().enabled = false;
						WinXiu.GetComponent<Animator>().enabled = true;
					}));
				}
				else if(_resultFind == Tai)
				{
					StartCoroutine(delay(3, () =>  {
						WinTai.GetComponent<Animator>().enabled = true;
						WinXiu.GetComponent<Animator>().enabled = false;
					}));
				}
			}

			break;
		}

	}


	/// <summary>
	/// An empty MatchID means no match was joined, so no quit request is sent; the popup is hidden
	/// and the config flag cleared either way.
	/// </summary>
	public void CloseAction()
	{
		if (_TaiXiuModel.MatchID.Length == 0) {
			
			BaseGameController.PopupTaiXiu.SetActive(false);
		}
		else
		{
			UDPConnection.getInstance ().sendRequest (RequestDataModel.TaiXiuQuitMatch (_TaiXiuModel.MatchID));

			BaseGameController.PopupTaiXiu.SetActive(false);
		}
		BaseGameController.appConfig.TaiXiuPopup = false;


	}

	/// <summary>
	/// Without a MatchID the popup's parent object is destroyed at once; with one, only the quit
	/// request is sent.
	/// </summary>
	void CancelMatch()
	{
		if (_TaiXiuModel.MatchID.Length == 0) {
			Destroy(gameObject.transform.parent.gameObject);
		}
		else
		{
			UDPConnection.getInstance ().sendRequest (RequestDataModel.QuitMatch(_TaiXiuModel.MatchID));
		}

	}



	/// <summary>
	/// Quick amounts: bet == -1000 doubles the current amount, and any other value adds bet*10.
	/// With 50 shown, bet 20 gives 250, then -1000 gives 500.
	/// </summary>
	public void selectBetAction(int bet)
	{

		if(currentBet == 0)
		{
			ShowNotificatonOnGame ("Bạn cần chọn cửa trước khi đặt tiền");
			return;
		}
		if (_TaiXiuModel.MatchStatus == 2) {
			MPSoundManager.getInstance ().PlaySound ("Click");

			if (currentBet > 0) {
				// The label text, as written by MPHelper.FormatGameMoney, has to parse back with
				// double.Parse; the side is taken from the sign of currentBet.
				double _curbet = double.Parse (BetTaiClient.text);
				if (bet == -1000) {
					_curbet = _curbet + _curbet;
				} else {
					_curbet = _curbet + bet*10;
				}
					

				BetTaiClient.text = MPHelper.FormatGameMoney (_curbet);
			} else {
				double _curbet = double.Parse (BetXiuClient.text);
				if (bet == -1000) {
					_curbet = _curbet + _curbet;
				} else {
					_curbet = _curbet + bet*10;
				}
				BetXiuClient.text = MPHelper.FormatGameMoney (_curbet);
			}



		}

	}

	/// <summary>
	/// Picks the side for the next bet. It is refused while waiting or while curTotalBet is
	/// positive, and picking the same side again only reopens the bet view.
	/// </summary>
	public void SelectBetView(int bet)
	{
		
		if (_TaiXiuModel.MatchStatus == 1)
			return;

		if (curTotalBet > 0)
			return;

		_selectBetView.SetActive (true);

		if (currentBet == bet) {
			return;
		}
	
			// Switching sides clears both client amounts, so an amount typed for one side never
			// carries over to the other.
			currentBet = bet;
			if (bet > 0) {
				_selectTaiBg.enabled = true;
				_selectXiuBg.enabled = false;
				BetTaiClient.text = "0";
				BetXiuClient.text = "0";
			}
			else
			{
				_selectTaiBg.enabled = false;
				_selectXiuBg.enabled = true;
				BetXiuClient.text = "0";
				BetTaiClient.text = "0";
			}
		
	}


	/// <summary>
	/// Keypad entry: "-1" deletes the last digit and any other digit is appended. With 12 shown,
	/// "5" gives 125, and "-1" then gives 12.
	/// </summary>
	public void SelectNumber(string number)
	{
		if (currentBet == 0) {
			ShowNotificatonOnGame ("Bạn cần chọn cửa trước khi đặt tiền");
			return;
		}
		if (_TaiXiuModel.MatchStatus == 2) {
			MPSoundManager.getInstance ().PlaySound ("Click");

			if (short.Parse (number) == -1) {
				if(currentBet > 0)
				{
					if(BetTaiClient.text.Length > 0)
					{

						// The parse and ToString round trip drops the formatting, so digits are
						// added or removed on the plain number.
						string _curString = double.Parse(BetTaiClient.text).ToString();
						// Deleting from a single digit gives "0", so the label never becomes
						// empty.
						if(_curString.Length == 1)
						{
							_curString = "0";
						}
						else
						{
							_curString = _curString.Remove(_curString.Length - 1);
						}
						BetTaiClient.text = MPHelper.FormatGameMoney (double.Parse(_curString));
					}

				}else
				{
					if(BetXiuClient.text.Length > 0)
					{
						string _curString = double.Parse(BetXiuClient.text).ToString();
						if(_curString.Length == 1)
						{
							_curString = "0";
						}
						else
						{
							_curString = _curString.Remove(_curString.Length - 1);
						}
						BetXiuClient.text = MPHelper.FormatGameMoney (double.Parse(_curString));
					}

				}
			} 
			else
			{

				if(currentBet > 0)
				{
					string _curString = double.Parse(BetTaiClient.text).ToString();
					_curString = _curString + number;
					BetTaiClient.text = MPHelper.FormatGameMoney (double.Parse(_curString));
				}else
				{
					string _curString = double.Parse(BetXiuClient.text).ToString();
					_curString = _curString + number;
					BetXiuClient.text = MPHelper.FormatGameMoney (double.Parse(_curString));
				}

			}


		}
	}

	//ShowNotificatonOnGame
	public void ShowNotificatonOnGame(string content)
	{
		// Each message is a fresh copy of the notification template at its position under the same
		// parent; the template itself is left unchanged.
		GameObject Toast = (GameObject)Instantiate (notification, notification.transform.position, Quaternion.identity);
		Toast.SetActive (true);
		Toast.transform.SetParent(notification.transform.parent.transform);
		Toast.GetComponent<NotificationController> ().ChangeContent (content);
	}


	/// <summary>
	/// Footer buttons: 1 toggles the typed amount and quick-pick panels, 2 sends the bet, 3 clears
	/// the entered amount.
	/// </summary>
	public void FooterBetAction(int action)
	{
		switch (action) {
		case 1:
			//Open Quick Money
			if (HandMoney.activeSelf) {
				HandMoney.SetActive (false);
				QuickMoney.SetActive (true);
				// The button label names the panel that the next press switches to.
				BtnOtherNumber.GetComponentInChildren<Text> ().text = "SỐ KHÁC";
			} else {
				HandMoney.SetActive (true);
				QuickMoney.SetActive (false);
				BtnOtherNumber.GetComponentInChildren<Text> ().text = "CHỌN NHANH";
			}
			break;

		case 2:
			//send Bet Request
			if (_TaiXiuModel.MatchStatus == 2) {
				double _bet = 0;
				if (currentBet > 0) {
					_bet = double.Parse (BetTaiClient.text);
				} else {
					_bet = double.Parse (BetXiuClient.text);
				}
				if (_bet == 0)
					return;
				// The cast applies to _bet before the multiplication, so fractions are dropped;
				// the sign of currentBet gives the side, making an amount of 500 on Xiu negative.
				UDPConnection.getInstance ().sendRequest (RequestDataModel.TaiXiuBetAction (_TaiXiuModel.MatchID, (long)_bet * currentBet));
				// The inputs are cleared as soon as the request is sent; the accepted amounts come
				// back later in case 88.
				BetTaiClient.text = "0";
				BetXiuClient.text = "0";
				curTotalBet = 0;
				MPSoundManager.getInstance ().PlaySound ("onActAllIn");
			}

			break;

		case 3:
			//cancel Bet 
			if(curTotalBet > 0)
				MPSoundManager.getInstance ().PlaySound ("fold");
			curTotalBet = 0;
			BetTaiClient.text = "0";
			BetXiuClient.text = "0";
			break;
		}
	}


	/// <summary>
	/// After 2 s, a copy of the win text shows "+" or "-" with the absolute amount and is destroyed
	/// 4 s later; 0 shows nothing.
	/// </summary>
	IEnumerator showWinMoney(long _WinMoney)
	{
		yield return new WaitForSeconds (2);
		if (_WinMoney != 0) {
			GameObject winTextTem = (GameObject)Instantiate (_WinText, _WinText.transform.position, Quaternion.identity);
			winTextTem.SetActive (true);
			winTextTem.transform.SetParent (this.gameObject.transform);
			if(_WinMoney > 0) {
				winTextTem.GetComponent<Text> ().text = "+ " + MPHelper.FormatGameMoney (_WinMoney);
			}
			else
			{
				winTextTem.GetComponent<Text> ().text = "- " + MPHelper.FormatGameMoney (_WinMoney*-1);
			}
			Destroy (winTextTem, 4);
		}
	}


	/// <summary>
	/// Adds one history item after 3 s and moves the highlight from the previous newest item to it.
	/// </summary>
	IEnumerator UpdateHistoryMatch(int result)
	{
		yield return new WaitForSeconds (3);
		if (_temdHistory != null) {
			_temdHistory.GetComponent<TaiXiuHistoryItem> ().SetSelect (false);
		}
		GameObject historyItem = (GameObject)Instantiate (ItemHistoryXD, ItemHistoryXD.transform.position, Quaternion.identity);
		historyItem.transform.SetParent (HistoryList.transform);
		historyItem.GetComponent<TaiXiuHistoryItem> ().setHistoryTaiXiu (result);	
		// SetParent keeps the world transform, so the local scale is reset to 1 to match the list.
		historyItem.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		_temdHistory = historyItem;
		_temdHistory.GetComponent<TaiXiuHistoryItem> ().SetSelect (true);

		// The scroll waits 0.1 s after the item is added and is then set to 1, the right end, so
		// the newest result is visible.
		yield return new WaitForSeconds (0.1f);

		scrollResultMatch.horizontalScrollbar.value = 1;
	}

	//popupAction
	public void PopupAction(int type)
	{
		switch (type) {
		case 1:
			this.PopupTop.SetActive (true);
			this.PopupTop.GetComponent<DialogManager> ().showDialog (true);
			this.PopupTop.GetComponent<TopGameController> ().GameID = 18;
			this.PopupTop.GetComponent<TopGameController> ().GetTopPlayer ();
			break;
		case 2:
			this.PopupHistory.SetActive (true);
			this.PopupHistory.GetComponent<DialogManager> ().showDialog (true);
			this.PopupHistory.GetComponent<HistoryTXController>().GetListHistory();

			break;
		case 3:
			this.PopupHelp.SetActive (true);
			this.PopupHelp.GetComponent<DialogManager> ().showDialog (true);
			break;
		}
		this.gameObject.transform.localPosition = new Vector3 (0, 0, 0);
		this.gameObject.GetComponent<Draggable> ().enabled = false;
		if (this.gameObject.GetComponent<DraggableHandle> () != null) {
			this.gameObject.GetComponent<DraggableHandle> ().enabled = false;
		}
	}

		/// <summary>
		/// Turns dragging back on, undoing PopupAction.
		/// </summary>
		public void ClosePopup()
		{
			this.gameObject.GetComponent<Draggable> ().enabled = true;
			if (this.gameObject.GetComponent<DraggableHandle> () != null) {
				this.gameObject.GetComponent<DraggableHandle> ().enabled = true;
			}
		}

	/// <summary>
	/// Runs the callback after duration seconds of WaitForSeconds; it runs only if the coroutine is
	/// still alive then.
	/// </summary>
	IEnumerator delay (float duration, EventDelegate.Callback function) {
		yield return new WaitForSeconds (duration);
		function ();
	}

	/// <summary>
	/// Face values 1 to 6 call the matching drawing method on the XiNgau component; any other value
	/// leaves the die as it was.
	/// </summary>
	public void ShowXiNgau (GameObject xiNgau, int results) {
		XiNgau xingau = xiNgau.GetComponent<XiNgau>();
		switch (results) {
		case 1:
			xingau.ve1();
			break;
		case 2:
			xingau.ve2();
			break;
		case 3:
			xingau.ve3();
			break;
		case 4:
			xingau.ve4();
			break;
		case 5:
			xingau.ve5();
			break;
		case 6:
			xingau.ve6();
			break;
		}
	}


}
