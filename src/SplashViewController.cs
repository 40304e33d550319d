/*
 * Runs the splash scene: starts the Facebook SDK, keeps _ReceiveThread alive across scenes,
 * animates a loading bar, and makes sure an app config exists before moving to LoginScene. Update
 * moves the bar one step per frame up to MaxSliderValue and loads LoginScene once it equals the
 * slider's maximum. LoadAppconfig either asks the server for the config or, when it is already
 * present, loads LoginScene directly. pasterDataResponse parses the config reply and then blocks
 * on a forced update, offers an optional one, or lifts MaxSliderValue so Update can finish the
 * bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Facebook.Unity;

public class SplashViewController : BaseGameController
{
    [SerializeField]
    Slider sliderLoading;
    [SerializeField]
    Text txtPercentLoading;
    [SerializeField]
    int MaxSliderValue = 90;
    [SerializeField]
    int CurrentValue;

    [SerializeField]
    GameObject _ReceiveThread;
    protected override void Start()
    {
        base.Start();
        // Destroys any background music object carried over from an earlier scene.
        if (BaseGameController.MusicBg != null)
            Destroy(BaseGameController.MusicBg);
        TDCClientUtil.checkInternetAvail();

        DontDestroyOnLoad(_ReceiveThread);
        StartCoroutine(LoadAppconfig());
    }

    private void Awake()
    {
        // Runs in Awake, before Start begins the config coroutine, and the SDK init itself is
        // delayed by 0.5 seconds.
        StartCoroutine(FbInit());
    }
    /// <summary>
    /// Passed to FB.Init as the hide callback: game time freezes while Facebook UI covers the game
    /// and resumes when it returns.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
    IEnumerator FbInit()
    {
        yield return new WaitForSeconds(0.5f);
        // Init happens once per app run. On a later visit to this scene, only the activation event
        // is sent.
        if (!FB.IsInitialized)
        {
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            FB.ActivateApp();
        }
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            MPHelper.DebugLog("Failed to Initialize the Facebook SDK");
        }
    }
    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
        // With no slider, nothing here advances or loads a scene, and the config reply loads
        // LoginScene instead.
        if (sliderLoading != null)
        {
            if (CurrentValue < MaxSliderValue)
            {
                CurrentValue++;
                sliderLoading.value = CurrentValue;
                txtPercentLoading.text = CurrentValue.ToString() + "%";
            }
            // The test uses equality, so the scene loads only when CurrentValue lands exactly on
            // the maximum, which needs MaxSliderValue to have been lifted to it.
            if (CurrentValue == (int)sliderLoading.maxValue)
                SceneManager.LoadScene("LoginScene");
        }
    }

    IEnumerator LoadAppconfig()
    {
        yield return new WaitForSeconds(1.0f);
        // if appconfig is empty
        if (BaseGameController.appConfig.gameConFig == null)
        {
            // Without a config, the splash waits on the server reply. With the one asked for
            // earlier in this run, it goes straight to login.
            StartCoroutine(WaitForHttpRequest(RequestDataModel.GetAppConfig()));
        }
        else
        {
            // Goes through the same main-thread dispatcher that the reply handler uses for scene
            // loads.
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {

                SceneManager.LoadScene("LoginScene");
            });
        }
    }

    public override void pasterDataResponse(System.Collections.IDictionary response)
    {
        base.pasterDataResponse(response);
        // Only replies where key "9" is present and nonzero get past these early returns. Key "0"
        // selects the command, and only GET_APP_CONFIG is acted on.
        if (response["9"] == null)
            return;
        //error code
        string cmd = response["0"].ToString();
        int errorCode = System.Convert.ToInt32(response["9"].ToString());
        if (errorCode == 0)
        {
            return;
        }

        GameObject popup;
        switch (int.Parse(cmd))
        {
            case (int)GameBoardServiceType.GET_APP_CONFIG:

                BaseGameController.appConfig.PasterDataConfig(response);
                // A forced update leaves no way into the game: the close button opens DownUrl and
                // then quits, with listeners running in the order they were added.
                if (BaseGameController.appConfig.gameConFig.ForceUpdate)
                {
                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        GameObject popup1 = Instantiate<GameObject>(GameUIInstance.GetNotificationOutGame());
                        popup1.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().setNotificationText("Đã có phiên bản mới bạn cần update để tiếp tục chơi game.");
                        popup1.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
                        Button closebtn = popup1.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().btnClose.GetComponent<Button>();
                        closebtn.onClick.AddListener(() => { Application.OpenURL(BaseGameController.appConfig.gameConFig.DownUrl); });
                        closebtn.onClick.AddListener(() => { Application.Quit(); });
                        closebtn.GetComponentInChildren<Text>().text = "Cập nhật";
                    });

                }
                else if (BaseGameController.appConfig.gameConFig.HasUpdate)
                {
                    // For an optional update, the yes button opens DownUrl and quits, while the
                    // close button skips ahead to LoginScene.
                    popup = Instantiate<GameObject>(GameUIInstance.GetPopup());
                    popup.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().setNotificationText("Đã có phiên bản mới bạn có muốn update không ?");
                    popup.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
                    Button yesbtn = popup.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().btn1.GetComponent<Button>();
                    yesbtn.onClick.AddListener(() => { Application.OpenURL(BaseGameController.appConfig.gameConFig.DownUrl); });
                    yesbtn.onClick.AddListener(() => { Application.Quit(); });
                    yesbtn.GetComponentInChildren<Text>().text = "Cập nhật";

                    Button closebtn1 = popup.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().btnClose.GetComponent<Button>();
                    closebtn1.onClick.AddListener(() => { goToScecen("LoginScene"); });
                    closebtn1.GetComponentInChildren<Text>().text = "Bỏ qua";

                }
                else
                {
                    // Lifting the cap to the slider's maximum lets Update finish the bar and load
                    // LoginScene.
                    if (sliderLoading != null)
                        MaxSliderValue = (int)sliderLoading.maxValue;
                    else
                    {
                        UnityMainThreadDispatcher.Instance().Enqueue(() =>
                        {

                            SceneManager.LoadScene("LoginScene");
                        });
                    }
                }

                break;
        }
    }
}
