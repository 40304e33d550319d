/*
 * Keeps one betting pot's running total and the local player's share, shows both as formatted
 * text, and owns the chip objects in ListChips that ChipMoveController animates. UpdateBetMoney
 * adds deltas and SyncMoney overwrites both values. Cancel and double-bet actions move chips and
 * adjust the player's money and the pot totals together, so the displayed balances stay
 * consistent. At round end showResultMatch either sweeps the chips to the dealer or, after a
 * delay, sends them back, and both paths empty the list.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine;

using UnityEngine.Purchasing;

public class PotBetController  : MonoBehaviour {
	[SerializeField]
	public GameObject PopupSell;
	[SerializeField]
	public GameObject TxtNotifi;
	[SerializeField]
	public Text Playermoney;
	[SerializeField]
	public Text TotalMoney;
	[SerializeField]
	public int PotId;
	[SerializeField]
	public List<GameObject> ListChips = new List<GameObject> ();
	[SerializeField]
	public GameObject BetArea;
	private long TotalBet = 0;
	private long PlayerBet = 0;
	[SerializeField]
	public GameObject ImageResult;
	public string MatchId;


	/// <summary>
	/// Arguments are deltas, so negative values subtract, as the cancel path does.
	/// </summary>
	public void UpdateBetMoney(long _totalMoney,long _playerMoney ){
		TotalBet += _totalMoney;
		PlayerBet += _playerMoney;
		Playermoney.text = MPHelper.FormatMoney (PlayerBet);
		TotalMoney.text =  MPHelper.FormatMoney (TotalBet);
	}

	/// <summary>
	/// Picks a spot inside BetArea with a 14-unit margin on each side, in BetArea's parent space.
	/// For example, a 228×128 area gives integer offsets in [-100,100) on x and [-50,50) on y,
	/// because the integer Range excludes its maximum.
	/// </summary>
	public Vector3 GetRandomChipPos(){
		float widthCenter = BetArea.GetComponent<RectTransform> ().rect.width;
		float heightCenter = BetArea.GetComponent<RectTransform>().rect.height;
		float width = (widthCenter -28) / 2;
		float height = (heightCenter - 28)/ 2;
		Vector3 RandomChipPos = BetArea.transform.localPosition;
		RandomChipPos.x +=UnityEngine.Random.Range (-(int)width, (int)width);
		RandomChipPos.y +=UnityEngine.Random.Range (-(int)height, (int)height);
		return RandomChipPos;
	}

	/// <summary>
	/// Overwrites both totals instead of adding to them. When the player has nothing in this pot,
	/// game 10 and pots 1 through 6 show a literal "0" rather than the formatted value.
	/// </summary>
	public void SyncMoney(long _totalMoney,long _playerMoney ){
		TotalBet = _totalMoney;
		PlayerBet = _playerMoney;
		if (Playermoney != null) {
			Playermoney.text = MPHelper.FormatMoney (PlayerBet);
		}
		if (TotalMoney != null) {
			TotalMoney.text = MPHelper.FormatMoney (TotalBet);
		}
		if (PlayerBet == 0) {
			if (BaseGameController.appConfig.gameID == 10) {
				Playermoney.text = "0";
			}
			else{
				switch (PotId) {
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
					Playermoney.text = "0";
					break;
				}
			}
		}
	}


	/// <summary>
	/// Walks a copy of ListChips because matching chips are removed from the real list during the
	/// loop. The chips' Money is refunded to the player and taken off the pot, and it is also taken
	/// off PlayerBet when the player is the local one. For example, chips of 100 and 50 give a
	/// refund of 150.
	/// </summary>
	public void  userCancelBet(UserModel cancelPlayer){
		long money = 0;
		List<GameObject> bets = new List<GameObject>(ListChips);
		for (int i = 0; i < bets.Count; i++) {
			GameObject subBet = bets [i];
			if (subBet.GetComponent<ChipMoveController> ().uid == cancelPlayer.Uid) {
				subBet.GetComponent<ChipMoveController> ().CancelBet (cancelPlayer);
				money += subBet.GetComponent<ChipMoveController> ().Money;
				ListChips.Remove (subBet);
			}
		}
		cancelPlayer.Money += money;
		cancelPlayer.PlayerUI.GetComponent<PlayerController> ().UpdateMoneyPlayer (cancelPlayer);
		if (cancelPlayer.Uid == BaseGameController.myPlayer.Uid) {
			UpdateBetMoney (-money, -money);
		} else {
			UpdateBetMoney (-money, 0);
		}
	}

	/// <summary>
	/// Cancels every chip, or the first half with integer division (5 chips cancel 2). The pot
	/// totals are left unchanged.
	/// </summary>
	public void TaiXiuCancelBet(bool RemoveAll){
		int num = 0 ;
		if (RemoveAll) {
			num = ListChips.Count;
		} else {
			num = ListChips.Count/2;
		}
		List<GameObject> bets = new List<GameObject>(ListChips);
		for (int i = 0; i < num; i++) {
			GameObject subBet = bets [i];
			subBet.GetComponent<ChipMoveController> ().CancelBet (null);
			ListChips.Remove (subBet);
		}
	}

	/// <summary>
	/// Matching chips are collected first, so the clone added below is not counted.
	/// </summary>
	public void userDoubleBet(UserModel playerDoubleBet){
		List<GameObject> ListchipDoubleByPlayer = new List<GameObject>();
		for (int i = 0; i < ListChips.Count; i++) {
			GameObject chip = ListChips [i];
			if (chip.GetComponent<ChipMoveController> ().uid == playerDoubleBet.Uid) {
				ListchipDoubleByPlayer.Add (chip);
			}
		}
		long MoneyPlayerDobleBet = 0;
		for (int i = 0; i < ListchipDoubleByPlayer.Count; i++) {
			// The first chip is doubled by a flying clone with the same Money. The others double
			// their Money in place. The charge is the sum before doubling, so chips of 100 and 50
			// cost 150 and the pot grows by 150.
			if (i == 0) {
				GameObject chipMove = (GameObject)Instantiate (ListchipDoubleByPlayer [i], ListchipDoubleByPlayer [i].transform.position, Quaternion.identity);
				ListChips.Add (chipMove);
				chipMove.transform.SetParent (ListchipDoubleByPlayer [i].transform.parent);
				ChipMoveController chipCT = ListchipDoubleByPlayer [i].GetComponent<ChipMoveController> ();
				MoneyPlayerDobleBet += chipCT.Money;
				chipMove.GetComponent<ChipMoveController>().moveChipFromPointToPoint(chipCT.startPos,GetRandomChipPos(),chipCT.uid );
				chipMove.GetComponent<ChipMoveController> ().Money = chipCT.Money ;
				chipMove.transform.localScale =ListchipDoubleByPlayer [i].transform.localScale;
			}else{
				ChipMoveController chipCT = ListchipDoubleByPlayer [i].GetComponent<ChipMoveController> ();
				MoneyPlayerDobleBet += chipCT.Money;
				chipCT.Money *= 2;
			}
		}
		playerDoubleBet.Money -= MoneyPlayerDobleBet;
		playerDoubleBet.PlayerUI.GetComponent<PlayerController> ().UpdateMoneyPlayer (playerDoubleBet);
		if (playerDoubleBet.Uid == BaseGameController.myPlayer.Uid) {
			UpdateBetMoney (MoneyPlayerDobleBet, MoneyPlayerDobleBet);
		} else {
			UpdateBetMoney (MoneyPlayerDobleBet,0);
		}
	}


	/// <summary>
	/// With show false, the totals are zeroed and every chip tweens to the dealer over one second
	/// and is destroyed when that second ends. With show true, the chips are returned by the
	/// delayed coroutine instead.
	/// </summary>
	public void showResultMatch(bool show, GameObject Dealder){
		if (ImageResult != null) {
			ImageResult.SetActive (show);
		}
		if (!show) {
			SyncMoney (0, 0);
			MPSoundManager.getInstance ().PlaySound ("onActAllIn");
			for (int i = 0 ;i < ListChips.Count;i++){
				GameObject chipMove = ListChips [i];
				// The dealer's place in the chip's parent space, where the tween moves the chip.
				TweenPosition tween = TweenPosition.Begin (chipMove, 1.0f, chipMove.transform.parent.InverseTransformPoint (Dealder.GetComponent<RectTransform>().position));
				// Drops any finish callbacks, so only the sweep and the timed destroy act on the
				// chip.
				tween.onFinished.Clear();
				Destroy (chipMove, 1.0f);
			}
			ListChips.Clear ();
		}else{

			StartCoroutine (DealerLoseChipAnimation (Dealder));
		}
	}

	/// <summary>
	/// Waits 1.5 seconds, so the result image is visible before the chips go back through
	/// CancelBet.
	/// </summary>
	public IEnumerator DealerLoseChipAnimation(GameObject Dealder){
		yield return new WaitForSeconds(1.5f);
		MPSoundManager.getInstance ().PlaySound ("onActAllIn");
		for (int i = 0 ;i < ListChips.Count;i++){
			GameObject chipMove = ListChips [i];
			chipMove.GetComponent<ChipMoveController> ().CancelBet (null);
		}
		ListChips.Clear ();
		SyncMoney(0, 0);
	}

	public void resetUI(){
		SyncMoney(0, 0);
		ImageResult.SetActive(false) ;
		// The popup and the notice are hidden only when both are assigned.
		if (PopupSell != null && TxtNotifi != null) {
			PopupSell.SetActive (false);
			TxtNotifi.SetActive (false);
		}
		for(int i = 0 ;i < ListChips.Count ; i++){
			GameObject chipMove = ListChips [i];
			Destroy (chipMove);
		}
		ListChips.Clear ();
	}



	/// <summary>
	/// Without a MatchId nothing is sent and the popup stays open.
	/// </summary>
	public void ActionSellPot(){
		if (MatchId == null) {
			return;
		}	
		UDPConnection.getInstance().sendRequest(RequestDataModel.PlayerBuyPot(MatchId,PotId,2));
		PopupSell.SetActive (false);
	}

	public void NotifiSell(string textNotifi){
		if (TxtNotifi == null) {
			return;
		}
		TxtNotifi.SetActive (true);
		TxtNotifi.GetComponentInChildren<Text> ().text = textNotifi;
	}
}
