/*
 * Keeps four settings toggles in step with BaseGameController.appConfig. Start loads the stored
 * values into the toggles, and OnToggleChange writes back the one that changed and saves the
 * config. The music toggle also turns the shared music object on or off.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingController : MonoBehaviour
{
	[SerializeField]private
	Toggle _swBgMusic;

	[SerializeField]
	private Toggle
		_swSound;

	[SerializeField]
	private Toggle
		_swVibrate;
	[SerializeField]
	private Toggle
		_swInvited;

	public bool ShowHideBackground = false;
	// Use this for initialization
	void Start ()
	{
		_swBgMusic.isOn = BaseGameController.appConfig.BackGroundSound;
		_swSound.isOn = BaseGameController.appConfig.InGameSound;
		_swVibrate.isOn = BaseGameController.appConfig.Vibrate;
		_swInvited.isOn = BaseGameController.appConfig.Invited;
		// With ShowHideBackground set, each toggle's first child is shown only while the toggle is
		// off.
		if (ShowHideBackground) {
			showHideBackground (_swBgMusic);
			showHideBackground (_swSound);
			showHideBackground (_swVibrate);
			showHideBackground (_swInvited);
		}
	}

	// Update is called once per frame
	void Update ()
	{
	}

	public void OnToggleChange (Toggle toggle)
	{
		if (toggle == _swBgMusic) {
			BaseGameController.appConfig.BackGroundSound = _swBgMusic.isOn;
			if (_swBgMusic.isOn) {
				if (!BaseGameController.MusicBg.activeSelf) {
					BaseGameController.MusicBg.SetActive (true);
				}
			} else {
				if (BaseGameController.MusicBg.activeSelf) {
					BaseGameController.MusicBg.SetActive (false);
				}
			}
		} else if (toggle == _swInvited) {
			BaseGameController.appConfig.Invited = _swInvited.isOn;
		} else if (toggle == _swVibrate) {
			BaseGameController.appConfig.Vibrate = _swVibrate.isOn;
		} else if (toggle == _swSound) {
			BaseGameController.appConfig.InGameSound = _swSound.isOn;
		}
		// The config is saved on every call, including for a toggle that matches none of the four.
		BaseGameController.appConfig.SaveAppConfig ();
		if (ShowHideBackground) {
			showHideBackground (toggle);
		}
	}

	void showHideBackground (Toggle toggle)
	{
		toggle.transform.GetChild (0).gameObject.SetActive (!toggle.isOn);
	}
}
