/*
 * Shows the end-of-hand result badge, the latest bet action and the money change for one seat in a
 * poker table, on top of the shared in-game player behaviour in the base class. Badges are
 * instantiated from prefabs that GameUIInstance supplies, placed at the avatar and parented to
 * this player. Only one end-game badge and one bet badge are kept at a time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PokerPlayerControler : IngamePlayerController {
	
	[SerializeField]
	public  GameObject Dealer;


	public override void UpdateData(UserModel userData) {
		base.UpdateData(userData);
	
	}
		
	public override void ResetUI() {
		base.ResetUI ();

	}
	public void DestroyWInImg(){
		if (  ImgEndGame != null )
			Destroy(ImgEndGame);
	}

	public  void updateMoneyWin(long money){
		ShowMoney(money);
	}

	/// <summary>
	/// Clears the bet status, then replaces any earlier badge. WinMoney above zero picks the win
	/// image, exactly zero while still in the hand picks the GetImgEndGameHoa image, and anything
	/// else gets the lose image. For example, WinMoney 0 with IsFold true falls through to lose.
	/// </summary>
	public void  EndgamePokerStatus(PokerEndModel _endUserData){
		RemoveBetStatus();
		if(_endUserData.WinMoney > 0){
			if(ImgEndGame != null )
				Destroy(ImgEndGame);
			ImgEndGame = (GameObject)Instantiate (GameUIInstance.GetImgEndGameWin(), Avatar.gameObject.transform.position, Quaternion.identity);
			ImgEndGame.transform.SetParent (gameObject.transform);
			// SetParent keeps world placement by default, which can change the local scale, so the
			// scale is set back to 1.
			ImgEndGame.transform.localScale = new Vector3 (1, 1, 1);
		} else if(_endUserData.WinMoney == 0 && !_endUserData.IsFold){
			if(ImgEndGame != null )
				Destroy(ImgEndGame);
			ImgEndGame = (GameObject)Instantiate (GameUIInstance.GetImgEndGameHoa(), Avatar.gameObject.transform.position, Quaternion.identity);
			ImgEndGame.transform.SetParent (gameObject.transform);
			ImgEndGame.transform.localScale = new Vector3 (1, 1, 1);
		}else{
			if(ImgEndGame != null )
				Destroy(ImgEndGame);
			ImgEndGame = (GameObject)Instantiate (GameUIInstance.GetImgEndGameLose(), Avatar.gameObject.transform.position, Quaternion.identity);
			ImgEndGame.transform.SetParent (gameObject.transform);
			ImgEndGame.transform.localScale = new Vector3 (1, 1, 1);
		}
		updateMoneyWin (_endUserData.WinMoney);
		if (BetView != null) {
			BetView.SetActive (false);
		}

	}
	/// <summary>
	/// Creates the bet badge only when none exists and reuses it afterwards. Each known action code
	/// maps to a label. Any other code leaves the text empty and removes the badge.
	/// </summary>
	public void UpdateBetStatusText( int betType){
		if (ImgBetType == null && ImgBetType == null) {
			ImgBetType = (GameObject)Instantiate (GameUIInstance.GetImgBetType(), Avatar.gameObject.transform.position, Quaternion.identity);
			ImgBetType.transform.SetParent (gameObject.transform);
		}
		mBetType = betType;
		var txt = string.Empty;
		switch (betType) {
		case -1:
			txt = "Úp Bỏ";
			break;
		case 1:
			txt = "Theo";
			break;
		case 2:
			txt = "Tố";
			break;
		case 0:
			txt = "Xem Bài";
			break;
		case 3:
			txt = "Tất Tay";
			break;
		case 4:
			txt = "Báo";
			break;
		case 5:
			txt = "Bỏ Lượt";
			break;
		}
		if (txt.Length > 0) {
			ImgBetType.GetComponentInChildren<Text> ().text = txt;
			ImgBetType.transform.localScale = new Vector3 (1, 1, 1);
		} else {
			if(ImgBetType != null )
				Destroy(ImgBetType);
		}
	}
}
