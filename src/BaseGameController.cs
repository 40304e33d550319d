/*
 * Acts as the per-scene controller that sets up shared static state (player, config, shop list,
 * loading and popup objects) and turns queued server responses into UI changes and scene loads.
 * Responses wait in GlobalData.ListRespone, which WaitForHttpRequest fills. Update takes them off
 * one at a time and hands them to pasterDataResponse, which branches on the action code in key
 * "0". Most handlers push their UI work onto UnityMainThreadDispatcher, and some first parse on a
 * worker through Task.Run. Static fields outlive scene loads, so each scene's controller inherits
 * them, and Start points topController at itself.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;
using BeardedManStudios.Threading;

public class BaseGameController : MonoBehaviour
{
    /// <summary>
    /// Static, so it survives scene loads. Start fetches it only while it is empty and the player
    /// has a Uid above 0. Action 51 rebuilds it on the main thread, and MoneyPopupAction refuses to
    /// open while it is empty.
    /// </summary>
    public static List<ShopModel> ListShop = new List<ShopModel>();
    /// <summary>
    /// Holds the controller whose Start ran last. The handlers for actions 72, 91 and 97 reach
    /// PlayerUI or notifications through it rather than through this.
    /// </summary>
    public static BaseGameController topController;
    /// <summary>
    /// Action 1 creates it if it is null. The handlers for actions 1, 58, 66, 91, 97 and ADD_MONEY,
    /// and the purchase update, write to it.
    /// </summary>
    public static UserModel myPlayer;
    public static AppConfig appConfig;
    [SerializeField]
    protected TdcTimer pingServer;
    public static GameObject MusicBg;
    [SerializeField]
    public static GameObject popupLoading;
    [SerializeField]
    public GameObject PlayerUI;
	[SerializeField]
	GameObject PopupMoney;
	[SerializeField]
	public Camera camera_;
    /// <summary>
    /// Holds the Dialog child of the last popup opened by OutGameAction. Replies to actions 20-22,
    /// 52-56, 64, 67, 68, 73 and 74 go only to the matching controller component on it.
    /// </summary>
    public GameObject currentPopup;
    /// <summary>
    /// Actions 58 and 59 set it to true, and while it is true Update stops dequeuing, so later
    /// responses stay queued. Start sets it back to false.
    /// </summary>
    public static bool onChangeScene = false;
    public bool isFinishLoad = false;
	public static GameObject PopupTaiXiu;
	public static GameObject MiniGame;
	/// <summary>
	/// Nothing in this class assigns it. When it is set, actions 58 and 59 let it activate instead
	/// of loading the scene synchronously.
	/// </summary>
	public AsyncOperation loadSceneAsync;
    /// <summary>
    /// The 15-second timeout coroutine for the loading popup now shown, or null when there is none.
    /// </summary>
    Coroutine loadingRoutine;

    protected virtual void Start()
    {
        // Keeps the player loop, and with it the response queue, running while the app is
        // unfocused, and stops the screen from sleeping.
        Application.runInBackground = true;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        this.gameObject.AddComponent<PingToServer>();
        Resources.UnloadUnusedAssets();
		// Shows or hides the persistent background music object to match the sound setting in the
		// config.
		if (MusicBg != null)
		{
			if (BaseGameController.appConfig.BackGroundSound) 
			{
				if (!MusicBg.activeSelf) 
				{
					MusicBg.SetActive (true);
				}
			} 
			else 
			{
				if (MusicBg.activeSelf) 
				{
					MusicBg.SetActive (false);
				}
			}
		}
        // Set before the other setup so that handlers running later reach this scene's controller.
        topController = this;
        // Added only if it is missing, so every Enqueue call below has a dispatcher on this
        // object.
        UnityMainThreadDispatcher dispatcher = this.gameObject.GetComponent<UnityMainThreadDispatcher>();
        if (dispatcher == null)
        {
            this.gameObject.AddComponent<UnityMainThreadDispatcher>();
        }
        MPHelper.getGameScale();
        // The config is created and loaded once per app run, and later scenes reuse it. InGame and
        // Version are reset on every Start.
        if (appConfig == null)
        {
            appConfig = new AppConfig();
            appConfig.GetAppConfig();
        }
        BaseGameController.appConfig.InGame = false;
        BaseGameController.appConfig.Version = Application.version;
        // The ping payload is set only once a player with a Uid above 0 exists. Otherwise the
        // timer carries null.
        if (pingServer == null)
        {
            pingServer = this.gameObject.AddComponent<TdcTimer>();
            if (myPlayer != null && myPlayer.Uid > 0)
            {
                pingServer.dataSend = RequestDataModel.PingToServer();
            }
            else
            {
                pingServer.dataSend = null;
            }
        }
        // A pending kickOut flag is cleared first and then shown once as a notice, so the notice
        // does not repeat in the next scene.
        if (BaseGameController.appConfig.kickOut == true)
        {
            BaseGameController.appConfig.kickOut = false;
            showNotificationmsg("Bạn đã bị kick ra khỏi bàn.");
        }
        GameUIInstance.InitInstance();
        if (PlayerUI != null && myPlayer != null)
        {
            PlayerUI.GetComponent<OutGamePlayerController>().LoadPlayerData(myPlayer);
        }
        // Runs as a coroutine. Its parsed reply joins the same response queue and comes back
        // through pasterDataResponse.
        if (myPlayer != null && myPlayer.Uid > 0 && ListShop.Count == 0)
        {
            StartCoroutine(WaitForHttpRequest(RequestDataModel.GetShopList()));
        }
		onChangeScene = false;
		// These popups persist across scenes, so each new scene points their canvases at its own
		// camera.
		if (PopupTaiXiu != null) 
		{
			PopupTaiXiu.GetComponent<Canvas> ().worldCamera = camera_;
		}
		if (MiniGame != null) 
		{
			MiniGame.GetComponent<Canvas> ().worldCamera = camera_;
		}
    }

    /// <summary>
    /// Runs before Start and caps the frame rate at 60.
    /// </summary>
    void Awake()
    {
        Application.targetFrameRate = 60;
    }

    protected virtual void Update()
    {
        // Handles at most one response per frame, taking it from the queue while holding its
        // SyncRoot.
        if (GlobalData.ListRespone.Count > 0 && onChangeScene == false)
        {
            lock (GlobalData.ListRespone.SyncRoot)
            {
                IDictionary __data = (IDictionary)GlobalData.ListRespone.Dequeue();
                pasterDataResponse(__data);
            }
            // Integer division gives whole megabytes. For example, 52,428,800 bytes / 1,048,576
            // logs 50 Mb.
            MPHelper.DebugLog("Total allocated memory : " + GC.GetTotalMemory(false) / 1048576 + " Mb");
        }
    }

    /// <summary>
    /// Loads the named scene synchronously. onChangeScene is not touched here.
    /// </summary>
    public void goToScecen(string scene)
    {
        SceneManager.LoadScene(scene);
    }

    /// <summary>
    /// Each call restarts the 15-second timeout. If a popup already exists, only its text changes;
    /// otherwise one is built from Resources/Popups/PopUpLoading and kept across scenes.
    /// </summary>
    public void showProgressLoading(string msg)
    {
        if (loadingRoutine != null)
        {
            StopCoroutine(loadingRoutine);
        }
        loadingRoutine = StartCoroutine(autoProgressLoading());
        if (popupLoading != null)
        {
            popupLoading.GetComponent<LoadingController>().Content.text = msg;
            return;
        }
        GameObject __prefab = (GameObject)Resources.Load("Popups/PopUpLoading");
        popupLoading = (GameObject)Instantiate(__prefab);
        __prefab.SetActive(true);
        popupLoading.GetComponent<LoadingController>().Content.text = msg;
        popupLoading.GetComponent<LoadingController>().ShowLoading(true);
        DontDestroyOnLoad(popupLoading);
    }

    /// <summary>
    /// If hideProgressLoading has not run within 15 seconds, this hides the popup and destroys it
    /// half a second later.
    /// </summary>
    IEnumerator autoProgressLoading()
    {
        yield return new WaitForSeconds(15);
        if (popupLoading != null)
        {
            popupLoading.GetComponent<LoadingController>().ShowLoading(false);
            Destroy(popupLoading, 0.5f);
            popupLoading = null;
        }
    }

    /// <summary>
    /// Hides the popup, destroys it after 0.5 s and cancels the timeout. When neither a popup nor a
    /// timer exists, both checks are skipped and the call has no effect.
    /// </summary>
    public void hideProgressLoading()
    {
        if (popupLoading != null)
        {
            popupLoading.GetComponent<LoadingController>().ShowLoading(false);
            Destroy(popupLoading, 0.5f);
            // A popup on its way out is not shown again; the next loading makes a new one.
            popupLoading = null;
        }
        if (loadingRoutine != null)
        {
            StopCoroutine(loadingRoutine);
            loadingRoutine = null;
        }
    }

    /// <summary>
    /// Each call builds a new notification dialog, with no check for one already shown. The
    /// instance is returned so callers can attach a coin animation or hand it to ShopController.
    /// </summary>
    public GameObject showNotificationmsg(string msg)
    {
        GameUIInstance.InitInstance();
        GameObject __mesage = (GameObject)Instantiate(GameUIInstance.GetNotificationOutGame());
        __mesage.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().setNotificationText(msg);
        __mesage.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
        return __mesage;
    }

    /// <summary>
    /// The checks run in a fixed order. Action 99 comes first. Next, key "9" decides between early
    /// error returns and falling through to the switch, so every other response must carry key "9".
    /// Then loading is hidden for every action except 0.
    /// </summary>
    public virtual void pasterDataResponse(IDictionary response)
    {
        MPHelper.DebugLog("pasterDataResponse: " + response);
        string __action = response["0"].ToString();
        // Any handled response, of any action, resets the ping timer to 15 seconds.
        pingServer.timeRemaining = 15f;
        if (int.Parse(__action) == 99)
        {
            string __msg = response["2"].ToString();
            // The dialog is kept through the load of LoginScene so the message stays visible after
            // the switch.
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                GameObject __mesage = (GameObject)Instantiate(GameUIInstance.GetNotificationOutGame());
                __mesage.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().setNotificationText(__msg);
                __mesage.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
                DontDestroyOnLoad(__mesage);
                goToScecen("LoginScene");
            });
            return;
        }
        int __isCompleted = Convert.ToInt32(response["9"].ToString());
        // For example, action 5 with "9" = 0 hides loading, shows the text in "2" if it is
        // non-empty and returns before the switch. Action 0 with "9" = 0 falls through to the
        // switch.
        if (__isCompleted == 0 && int.Parse(__action) != 0)
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                hideProgressLoading();
                if (response["2"] != null && response["2"].ToString().Length > 0)
                {
                    showNotificationmsg(response["2"].ToString());
                }
            });
            return;
        }
        else if (__isCompleted == 2)
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                hideProgressLoading();
                if (response["2"] != null)
                {
                    showNotificationmsg(response["2"].ToString());
                }
            });
            return;
        }
        if (int.Parse(__action) != 0)
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                hideProgressLoading();
            });
        }
        switch (int.Parse(__action))
        {
            // Runs right away on Update's thread. The hotMSG counter goes up only when there is
            // text to show.
            case 84:
                if (response["2"] != null)
                {
                    showNotificationmsg(response["2"].ToString());
                    appConfig.gameConFig.hotMSG++;
                }
                break;
            // The player is created now, but login data is parsed on the main thread before UDP is
            // marked as logged in and HomeScene loads.
            case 1:
                if (myPlayer == null)
                {
                    myPlayer = new UserModel();
                }
                UnityMainThreadDispatcher.Instance().Enqueue(() =>
                {
                    myPlayer.PasterDataLogin(response);
                    UDPConnection.getInstance().setLogged(true);
                    SceneManager.LoadScene("HomeScene");
                });
                break;

            // onChangeScene is set on the worker before the scene switch is queued, so Update
            // stops dequeuing and later responses wait for the next scene's controller.
            // GlobalData.newGame is set there too.
            case 58:
                Task.Run(() =>
                {
                    NewGameModel newGame = new NewGameModel();
                    newGame.pasterData(response);
                    GlobalData.newGame = newGame;
                    myPlayer.Owner = true;
                    onChangeScene = true;
                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
						if (loadSceneAsync != null) 
						{
							loadSceneAsync.allowSceneActivation = true;
						} 
						else 
						{
							string __scene = MPHelper.getNameScenePlay(BaseGameController.appConfig.gameID);
							SceneManager.LoadScene (__scene);
						} 
                    });


                }, 0);
                break;
            // When "v" is 18, the response goes only to an existing TaiXiu popup, with no scene
            // change and without setting onChangeScene.
            case 59:
                Task.Run(() =>
                {
                    if (response["v"] != null && short.Parse(response["v"].ToString()) == 18)//taixiu
                    {
                        if (PopupTaiXiu != null)
                        {
                            UnityMainThreadDispatcher.Instance().Enqueue(() =>
                            {
                                PopupTaiXiu.GetComponent<CanvasManager>().Dialog.GetComponent<TaiXiuPopupController>().pasterDataResponse(response);
                            });
                        }
                    }
                    else
                    {
                        // GameId comes from "v" when present, otherwise from the config. For
                        // example, with config gameID 3 and "v" = 4, checkJoind becomes true,
                        // PasterDataPhomJoin parses the response, the config switches to 4 and
                        // that scene loads directly, ignoring loadSceneAsync.
                        MatchManager matchManager = new MatchManager();
                        bool checkJoind = false;
                        if (response["v"] != null)
                        {
                            matchManager.GameId = short.Parse(response["v"].ToString());
                            if (matchManager.GameId != BaseGameController.appConfig.gameID)
                            {
                                checkJoind = true;
                            }
                        }
                        else
                        {
                            matchManager.GameId = BaseGameController.appConfig.gameID;
                        }
                        if (matchManager.GameId == 4)
                        {
                            matchManager.PasterDataPhomJoin(response);
                        }
                        else
                        {
                            matchManager.pasterDataMatch(response);

                        }
                        onChangeScene = true;

                        // Game IDs 10 and 17 keep the player order as parsed. All others are
                        // re-sorted.
                        if (matchManager.GameId != 10 && matchManager.GameId != 17)
                        {
                            matchManager.ReSortPlayer();
                        }

                        GlobalData.matchManager = matchManager;
                        UnityMainThreadDispatcher.Instance().Enqueue(() =>
                        {
                            if (checkJoind == true)
                            {

                                BaseGameController.appConfig.gameID = matchManager.GameId;
                                string __scene = MPHelper.getNameScenePlay(matchManager.GameId);
                                SceneManager.LoadScene(__scene);
                            }
                            else
                            {
								if (loadSceneAsync != null) 
								{
									loadSceneAsync.allowSceneActivation = true;
								} 
								else 
								{
									string __scene = MPHelper.getNameScenePlay (BaseGameController.appConfig.gameID);
									SceneManager.LoadScene (__scene);
								}
                            }
                           
                        });
                    }
                }, 0);

                break;
            // The message and the float in "a" are stored only when "a" is present. The shop list
            // is rebuilt either way.
            case 51:
                    if (response["a"] != null)
                    {
                        string __msg = response["2"].ToString();
                        float percent = float.Parse(response["a"].ToString());
                        appConfig.gameConFig.msgEventSafe = __msg;
                        appConfig.gameConFig.percentSafe = percent;
                    }
                Task.Run(() =>
                {

                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        // Cleared where it is filled and read, on the main thread.
                        ListShop.Clear();
                        // When "j" is missing the list stays cleared, so MoneyPopupAction will
                        // refuse to open the shop.
                        if (response["j"] == null) return;
                        IList __list = (IList)response["j"];
                        for (int i = 0; i < __list.Count; i++)
                        {
                            IDictionary temp = (IDictionary)__list[i];
                            ShopModel shop = new ShopModel();
                            shop.PasterDataInGame(temp);
                            ListShop.Add(shop);
                        }
                    });
                }, 0);


                break;
            // Here "30" holds the new balance. The notification is passed to ShopController as its
            // Canvas before CardSuccess runs.
            case (int)GameBoardServiceType.ADD_MONEY:
                Task.Run(() =>
                {
                    long cash = long.Parse(response["30"].ToString());

                    string msg = response["2"].ToString();

                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        myPlayer.Money = (cash);

                        GameObject __mesage = showNotificationmsg(msg);

                        if (PopupMoney != null)
                        {
                            PopupMoney.GetComponent<ShopController>().Canvas = __mesage;
                            PopupMoney.GetComponent<ShopController>().CardSuccess();
                        }

                        if (PlayerUI != null && myPlayer != null)
                        {
                            PlayerUI.GetComponent<OutGamePlayerController>().LoadPlayerData(myPlayer);
                        }
                    });
                }, 0);

                break;
            // Here "5" holds the new balance. It is parsed on the main thread, and then the text
            // in "2" is shown.
            case 66:
                UnityMainThreadDispatcher.Instance().Enqueue(() =>
                {
                    long cashAfter = long.Parse(response["5"].ToString());
                    myPlayer.Money = cashAfter;
                    string msg = response["2"].ToString();
                    showNotificationmsg(msg);
                    if (PlayerUI != null && myPlayer != null)
                    {
                        PlayerUI.GetComponent<OutGamePlayerController>().LoadPlayerData(myPlayer);
                    }
                });
                break;
            // Here "5" holds the new balance and "6" the amount added, and both are formatted into
            // the notice with the configured currency. Coins then fly from the notice toward
            // PlayerUI, offset by (30, 70, 0).
            case 97:
                Task.Run(() =>
                {
                    long cash = long.Parse(response["5"].ToString());
                    long MoneyAdd = long.Parse(response["6"].ToString());

                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        myPlayer.Money = (cash);
                        if (topController.PlayerUI != null && myPlayer != null)
                        {
                            topController.PlayerUI.GetComponent<OutGamePlayerController>().UpdatePlayerMoney(myPlayer);

                            string __contentMsg = "Bạn đã nhận được " + MPHelper.FormatGameMoney(MoneyAdd) + " " + BaseGameController.appConfig.gameConFig.Currency + ". Số dư hiện tại là " + MPHelper.FormatGameMoney(cash) + " " + BaseGameController.appConfig.gameConFig.Currency;
                            GameObject __mesage = showNotificationmsg(__contentMsg);
                            if (PlayerUI != null)
                            {
                                ShowCoin(__mesage, __mesage, PlayerUI, new Vector3(30, 70, 0));
                            }
                        }
                    });
                }, 0);

                break;
            // Handled only when currentPopup carries a MoveMoneyController; otherwise the response
            // is dropped.
            case 20:
            case 21:
            case 22:
                if (currentPopup != null)
                {
                    MoveMoneyController __controller = currentPopup.GetComponent<MoveMoneyController>();
                    if (__controller != null)
                    {
                        __controller.pasterDataResponse(response);
                    }
                }
                break;
            // The same response is offered to each of the three controllers that the current popup
            // carries.
            case 52:
            case 67:
                if (currentPopup != null)
                {
                    TopController __top = currentPopup.GetComponent<TopController>();
                    if (__top != null)
                    {
                        __top.pasterDataResponse(response);
                    }
                    FriendsController __friends = currentPopup.GetComponent<FriendsController>();
                    if (__friends != null)
                    {
                        __friends.pasterDataResponse(response);
                    }
                    ProfileControll __profile = currentPopup.GetComponent<ProfileControll>();
                    if (__profile != null)
                    {
                        __profile.pasterDataResponse(response);
                    }
                }
                break;
            case 56:
            case 64:
                if (currentPopup != null)
                {
                    CashOutController __controller = currentPopup.GetComponent<CashOutController>();
                    if (__controller == null)
                    {
                        // This break leaves the switch, so a popup without this controller ignores
                        // the response.
                        break;
                    }
                    __controller.pasterDataResponse(response);
                }
                break;
            case 73:
            case 74:
                if (currentPopup != null)
                {
                    EventController __controller = currentPopup.GetComponent<EventController>();
                    if (__controller == null)
                    {
                        break;
                    }
                    __controller.pasterDataResponse(response);
                }
                break;
            case 53:
            case 54:
            case 55:
                if (currentPopup != null)
                {
                    FriendsController __controller = currentPopup.GetComponent<FriendsController>();
                    if (__controller == null)
                    {
                        break;
                    }
                    __controller.pasterDataResponse(response);
                }
                break;
            case 68:
                if (currentPopup != null)
                {
                    ProfileControll __controller = currentPopup.GetComponent<ProfileControll>();
                    if (__controller == null)
                    {
                        break;
                    }
                    __controller.pasterDataResponse(response);
                }
                break;
            case 72:
                UnityMainThreadDispatcher.Instance().Enqueue(() =>
                {
                    if (response["2"] != null)
                    {
                        string msg = response["2"].ToString();
                        topController.showNotificationmsg(msg);
                    }
                });
                break;
            // These actions reach the TaiXiu popup only while it is active; otherwise they are
            // dropped.
            case 48:
            case 88:
            case 89:
            case 90:
			case 93:
			case 95:
			case 6:
                if (PopupTaiXiu != null && PopupTaiXiu.activeSelf)
                {
                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        PopupTaiXiu.GetComponent<CanvasManager>().Dialog.GetComponent<TaiXiuPopupController>().pasterDataResponse(response);
                    });
                }
                break;
            // When the popup is not active, the balance in "5" is still applied to the player and
            // the money display.
            case 91:
                if (PopupTaiXiu != null && PopupTaiXiu.activeSelf)
                {
                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        PopupTaiXiu.GetComponent<CanvasManager>().Dialog.GetComponent<TaiXiuPopupController>().pasterDataResponse(response);
                    });
                }
                else
                {
                    
                    long money = long.Parse(response["5"].ToString());
                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        myPlayer.Money = (money);
                        if (topController.PlayerUI != null && myPlayer != null)
                        {
                            topController.PlayerUI.GetComponent<OutGamePlayerController>().UpdatePlayerMoney(myPlayer);
                        }
                    });
                }
               
                break;
        }
    }

    /// <summary>
    /// Subclasses can override this to change where the back action leads.
    /// </summary>
    public virtual void BackAction()
    {
        goToScecen("HomeScene");
    }

    /// <summary>
    /// Disconnects from the UDP server when the app quits.
    /// </summary>
    void OnApplicationQuit()
    {
        UDPConnection.getInstance().disconnectServer();
    }

    /// <summary>
    /// The int from the UI is cast to GameTagAction. Each popup is newly instantiated per call. The
    /// settings popup does not set currentPopup, so replies keep going to the popup opened before
    /// it.
    /// </summary>
    public void OutGameAction(int _action)
    {
        GameTagAction _actionTag = (GameTagAction)_action;
        MPHelper.DebugLog("_action === " + _action);
        switch (_actionTag)
        {
            case GameTagAction.TagTop:
                {
                    GameObject __tagTop = (GameObject)Instantiate(GameUIInstance.GetPopupTop());
                    __tagTop.SetActive(true);
                    DialogManager dialog = __tagTop.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>();
                    dialog.showDialog(true);
                    this.currentPopup = __tagTop.GetComponent<CanvasManager>().Dialog;
                    break;
                }
            case GameTagAction.TagSetting:
                {
                    GameObject __tagSettings = (GameObject)Instantiate(GameUIInstance.GetPopupSetting());
                    __tagSettings.SetActive(true);
                    DialogManager dialog = __tagSettings.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>();
                    dialog.showDialog(true);
                    break;
                }
            case GameTagAction.TagNotification:
                break;
            case GameTagAction.TagMoney:
                    MoneyPopupAction();
                break;
            case GameTagAction.TagMessages:
                // Messages and Friends use the same prefab. MsgTab is set before instantiation to
                // tell the two apart.
                BaseGameController.appConfig.MsgTab = true;
                GameObject __tagMsg = (GameObject)Instantiate(GameUIInstance.GetPopupFriends());
                __tagMsg.SetActive(true);
                DialogManager __tagMsgDg = __tagMsg.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>();
                __tagMsgDg.showDialog(true);
                this.currentPopup = __tagMsg.GetComponent<CanvasManager>().Dialog;
                break;
            case GameTagAction.TagFriends:
                    BaseGameController.appConfig.MsgTab = false;
                    GameObject __tagUser = (GameObject)Instantiate(GameUIInstance.GetPopupFriends());
                    __tagUser.SetActive(true);
                    DialogManager __tagFriends = __tagUser.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>();
                    __tagFriends.showDialog(true);
                    this.currentPopup = __tagUser.GetComponent<CanvasManager>().Dialog;
                break;
            case GameTagAction.TagFreeChip:
                goToScecen("LuckySpinScene");
                break;
            case GameTagAction.TagFacebookFanpage:
                // The fan page and money-transfer entries are gated on the CashOut flag and show a
                // notice when it is off.
                if (!appConfig.gameConFig.CashOut)
                {
                    showNotificationmsg("Tính năng đang phát triển.");
                    return;
                }
                
                StartCoroutine(OpenFacebookPage());
                break;
            case GameTagAction.TagEvent:
                GameObject __tagEvent = (GameObject)Instantiate(GameUIInstance.GetPopupEvent());
                __tagEvent.SetActive(true);
                DialogManager __dialogMail = __tagEvent.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>();
                __dialogMail.showDialog(true);
                currentPopup = __tagEvent.GetComponent<CanvasManager>().Dialog;
                break;
            case GameTagAction.TagCashOut:
                GameObject __tagCashOut = (GameObject)Instantiate(GameUIInstance.GetPopupDoiThuong());
                __tagCashOut.SetActive(true);
                DialogManager __tagCashOutDg = __tagCashOut.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>();
                __tagCashOutDg.showDialog(true);
                this.currentPopup = __tagCashOut.GetComponent<CanvasManager>().Dialog;
                break;
            case GameTagAction.TagMyProfile:
                GameObject __tagProfile = (GameObject)Instantiate(GameUIInstance.GetPopupProfile());
                __tagProfile.SetActive(true);
                DialogManager __tagProfileDg = __tagProfile.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>();
                __tagProfileDg.showDialog(true);
                this.currentPopup = __tagProfile.GetComponent<CanvasManager>().Dialog;
                break;
            case GameTagAction.TagMoveMoney:
                if (!appConfig.gameConFig.CashOut)
                {
                    showNotificationmsg("Tính năng đang phát triển.");
                    return;
                }

                GameObject __tagMoveMoney = (GameObject)Instantiate(GameUIInstance.GetPopupMoveMoney());
                __tagMoveMoney.SetActive(true);
                DialogManager __tagMoveMoneyDg = __tagMoveMoney.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>();
                __tagMoveMoneyDg.showDialog(true);
                this.currentPopup = __tagMoveMoney.GetComponent<CanvasManager>().Dialog;
                break;
            case GameTagAction.TagHelp:
                // Opens the help address held in the config.
                Application.OpenURL(appConfig.gameConFig.HelpUrl);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Yields one frame, clears leftApp, tries the app link and waits one second. If no pause
    /// arrived in that time, it opens the web page instead.
    /// </summary>
    IEnumerator OpenFacebookPage()
    {
        yield return true;
        // Only a pause after this page was asked for means the app opened it.
        leftApp = false;
        Application.OpenURL("fb://page/000000000000000");
        yield return new WaitForSeconds(1);
        if (leftApp)
        {
            this.leftApp = false;
        }
        else
        {
            Application.OpenURL("https://www.facebook.com/examplegame/");
        }

    }
    bool leftApp = false;
    /// <summary>
    /// Unity calls this on pause; it records that the app was left.
    /// </summary>
    void OnApplicationPause()
    {
        leftApp = true;
    }

    /// <summary>
    /// When key "9" parses to 1, the message is shown and, if "money" is present, the balance and
    /// player panel are updated. Any other value only shows the message.
    /// </summary>
    void UpdateMoneyIap(IDictionary respone)
    {
        int status = Int16.Parse(respone["9"].ToString());
        if (status == 1)
        {
            string msg = respone["2"].ToString();
            showNotificationmsg(msg);
            if (respone["money"] != null)
            {
                long money = long.Parse(respone["money"].ToString());
                myPlayer.Money = money;
                if (PlayerUI != null)
                {
                    PlayerUI.GetComponent<OutGamePlayerController>().LoadPlayerData(myPlayer);
                }
            }
        }
        else
        {
            string msg = respone["2"].ToString();
            showNotificationmsg(msg);
        }

    }
    /// <summary>
    /// Can be called off the main thread, because the update is queued on the dispatcher.
    /// </summary>
    public void PasterDataIapMoney(IDictionary respone)
    {
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            UpdateMoneyIap(respone);
        });
    }

	/// <summary>
	/// PopupMoney is created only once, kept across scenes and reused. To is pointed at PlayerUI so
	/// that coin animations have a target.
	/// </summary>
	public void MoneyPopupAction()
	{
        if(ListShop.Count == 0)
        {
            showNotificationmsg("Không tải được mệnh giá NẠP, vui lòng khởi động lại GAME!");
            return;
        }
		if (PopupMoney == null)
		{
			PopupMoney = (GameObject)GameObject.Instantiate (GameUIInstance.GetPopUpMoney ());
			GameObject.DontDestroyOnLoad (PopupMoney);
		}
		PopupMoney.SetActive (true);
        PopupMoney.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
		if (PlayerUI != null)
		{
            PopupMoney.GetComponent<ShopController>().To = PlayerUI;
		}
	}
    
    /// <summary>
    /// The spawn point is From plus deltaPos scaled by the canvas x scale. For example, scale 0.5
    /// and (30, 70, 0) give an offset of (15, 35, 0). After parenting, local scale is reset to 1.
    /// </summary>
    public static void ShowCoin(GameObject Canvas, GameObject From , GameObject To , Vector3 deltaPos)
    {
        float currentScale = Canvas.GetComponent<RectTransform>().localScale.x;
        GameObject __coinGroup = Instantiate<GameObject>(GameUIInstance.GetCoinGroup(), From.transform.position + deltaPos * currentScale, Quaternion.identity) as GameObject;
        __coinGroup.transform.SetParent(Canvas.transform);
        __coinGroup.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        CoinAnim _coinAnim = __coinGroup.GetComponent<CoinAnim>();
        _coinAnim.StartInit(currentScale);
        _coinAnim.from = From;
        _coinAnim.to = To;
        _coinAnim.ShowCoins_2_();
    }
    
    /// <summary>
    /// Loads the clip from Resources/Sound on each pass and plays it at (0, 0, -10) at full volume.
    /// It waits delay seconds after every play, the last included. A loop of 0 or less plays
    /// nothing.
    /// </summary>
    public IEnumerator PlaySoundWithLoop(string sound , int loop , float delay)
    {
        for (int i = 0; i < loop; i++)
        {
            AudioClip playSound = Resources.Load<AudioClip>("Sound/" + sound);
            
            AudioSource.PlayClipAtPoint(playSound, new Vector3(0, 0, -10), 1);
           
            yield return new WaitForSeconds(delay);
        }

    }
    
    /// <summary>
    /// Opens the configured hotline number through the tel scheme.
    /// </summary>
    public void HotLineAction()
    {
        Application.OpenURL("tel://" + appConfig.gameConFig.HotLine);
    }

    /// <summary>
    /// Sends the form as a query string and polls each frame until the request is done or reports
    /// an error. Loading is hidden either way. A parsed reply joins the response queue for Update,
    /// while errors are only logged.
    /// </summary>
    public IEnumerator WaitForHttpRequest(JSONObject form)
    {

        string _request = RequestDataModel.GetStringHttpRequest(form);

        MPHelper.DebugLog("Http Respones: " + _request);

        WWW postRequest = new WWW("http://game.example:8282/webhandler?" + _request);

        while (!postRequest.isDone && postRequest.error == null)
        {
            yield return null;
        }
        hideProgressLoading();

        if (postRequest.error == null)
        {
            MPHelper.DebugLog("WWW Ok!: " + postRequest.text);
            IDictionary resData = (IDictionary)MiniJSON.Json.Deserialize(postRequest.text);
            lock (GlobalData.ListRespone)
            {
                GlobalData.ListRespone.Enqueue(resData);
            }

        }
        else
        {
            MPHelper.DebugLog("WWW Error: " + postRequest.error);
        }
    }

	/// <summary>
	/// Any existing TaiXiu popup is destroyed first, so at most one exists. The new one is pointed
	/// at this scene's camera and kept across scene loads.
	/// </summary>
	public void TaiXiuAction()
	{
		if (PopupTaiXiu != null) 
		{
			Destroy (PopupTaiXiu);
        }
        appConfig.TaiXiuPopup = true;
		GameObject __prefab = Resources.Load ("Popups/PopupTaiXiu") as GameObject;
		PopupTaiXiu = (GameObject)GameObject.Instantiate (__prefab);
		PopupTaiXiu.SetActive (true);
		PopupTaiXiu.GetComponent<Canvas> ().worldCamera = camera_;
		PopupTaiXiu.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
		GameObject.DontDestroyOnLoad (PopupTaiXiu);
	}
    
}
