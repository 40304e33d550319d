/*
 * Gates the mini game buttons on the server-provided listMiniGame, where each button maps to a
 * fixed game id. checkMiniGame returns the active flag of the first entry with that id, and Start
 * dims the buttons whose game is inactive or missing. MiniGameAction maps an action code to the
 * same ids, shows a notice when the game is unavailable and otherwise opens it through
 * topController or an external URL. The drag handlers toggle a button's enabled state around a
 * drag.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;

public class MinigameComponent : MonoBehaviour
{

	[SerializeField]
	private Button BtnGameTaiXiu;
	[SerializeField]
	private Button BtnGameMiniPoker;
	[SerializeField]
	private Button BtnGameBanCa;
	[SerializeField]
	private Button BtnGameCaoThap;
	[SerializeField]
	private Button BtnVongQuay;

	// kiem tra mini game co duoc cau hinh
	private bool checkMiniGame(int gameId) {
		List<MiniGameObject> listMiniGame = BaseGameController.appConfig.gameConFig.listMiniGame;
		// Without a configured list no mini game is active, as with an empty one.
		if (listMiniGame == null)
			return false;
		// Returns at the first matching IdGame, so a later duplicate entry is ignored; an id
		// absent from the list counts as inactive.
		for (int i = 0; i < listMiniGame.Count; i++) {
			if (gameId == listMiniGame[i].IdGame) {
				return listMiniGame[i].active;
			}
		}
		return false;
	}

	//lay du lieu mini game
	private MiniGameObject GetMiniGameSelect(int gameId) {
		// Uses the same first-match rule as checkMiniGame and returns null when the id is absent.
		List<MiniGameObject> listMiniGame = BaseGameController.appConfig.gameConFig.listMiniGame;
		for (int i = 0; i < listMiniGame.Count; i++) {
			if (gameId == listMiniGame[i].IdGame) {
				return listMiniGame[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Dimming happens only when the list has entries; with a null or empty list every button keeps
	/// full opacity, although checkMiniGame would report each game as inactive.
	/// </summary>
	void Start () {
		// neu cau hinh mini game
		if (BaseGameController.appConfig.gameConFig.listMiniGame != null && BaseGameController.appConfig.gameConFig.listMiniGame.Count > 0) {
			if (!checkMiniGame(18)) {
				// lam mo
				BtnGameTaiXiu.GetComponent<CanvasGroup>().alpha = 0.5f;
			}
			if (!checkMiniGame(25)) {
				BtnVongQuay.GetComponent<CanvasGroup>().alpha = 0.5f;
			}
			if (!checkMiniGame(19)) {
				BtnGameMiniPoker.GetComponent<CanvasGroup>().alpha = 0.5f;
			}
			if (!checkMiniGame(26)) {
				BtnGameBanCa.GetComponent<CanvasGroup>().alpha = 0.5f;
			}
			if (!checkMiniGame(20)) {
				BtnGameCaoThap.GetComponent<CanvasGroup>().alpha = 0.5f;
			}
		}
	}
	// action ingame
	public void MiniGameAction(int action){
		// Action codes map to game ids as follows: 1 to 18, 2 to 19, 4 to 20, 5 to 25 and 3 to 26.
		switch (action) {
            case 1:
                //Game Tài xỉu
                if (!checkMiniGame(18))
                {
                    BaseGameController.topController.showNotificationmsg("Game đang được phát triển");
                    return;
                } else {
                    if (BaseGameController.topController != null)
                        BaseGameController.topController.TaiXiuAction();
                }
			break;
		case 2:
                //game Poker
			if (!checkMiniGame(19)) {
				BaseGameController.topController.showNotificationmsg("Game đang được phát triển");
				return;
			}
			break;
        case 4:
			if (!checkMiniGame(20)) {
				BaseGameController.topController.showNotificationmsg("Game đang được phát triển");
				return;
			}
			break;
		case 5:
                //quay thuong
			if (!checkMiniGame(25)) {
				BaseGameController.topController.showNotificationmsg("Game đang được phát triển");
				return;
			}
			// Refused while InGame; otherwise the free chip screen is opened through
			// OutGameAction.
			if (BaseGameController.appConfig.InGame) {
				BaseGameController.topController.showNotificationmsg("Bạn đang chơi game, vui lòng ra màn hình home để sử dụng tính năng này.");
				return;
			}
			BaseGameController.topController.OutGameAction((int)GameTagAction.TagFreeChip);

			break;
		case 3:
                //Bắn cá
			if (!checkMiniGame(26)) {
				BaseGameController.topController.showNotificationmsg("Game đang được phát triển");
				return;
			}
			// Reached only after checkMiniGame(26) succeeded, so the list is non-null here; the
			// game opens in the system browser at GameUrl.
			MiniGameObject miniGameObject = GetMiniGameSelect(26);
			if (miniGameObject != null) {
				Application.OpenURL(miniGameObject.GameUrl);
			}

			break;

		}
	}

	// drag button
	public void OnDragButtonMiniGame(Button _btn){
		// Disabling the Button during a drag stops the release from firing its click;
		// EndDragButtonMiniGame must run afterward to enable it again.
		_btn.enabled = false;
	}

	public void EndDragButtonMiniGame(Button _btn) {
		_btn.enabled = true;
	}


}
