/*
 * Runs the home screen after login. Start marks the UDP connection as logged in and keeps one
 * background-music object and one mini-game canvas alive across scene loads. It also rejoins a
 * pending match when myPlayer.MatchReJoined is set, and fills the headline and event texts from
 * appConfig. Game buttons either load a scene at once, or play a press animation first through a
 * guarded coroutine. pasterDataResponse lets the base class see each reply before refreshing
 * texts, and BackAction asks for confirmation before logging out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BeardedManStudios.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class HomeController : BaseGameController
{
    

    #region Khai bao
    [SerializeField]
    GameObject BgMusic = null;
    [SerializeField]
    Text TxtEventRate = null;
    [SerializeField]
    Text TxtEventMsg = null;
    [SerializeField]
    GameObject UnReadMsg = null;
    [SerializeField]
    GameObject ThongBao = null;
    [SerializeField]
    Text TxtUnReadMsg = null;
    [SerializeField]
    GameObject BtnCashOut = null;

    [SerializeField]
    ScrollRect ScrollGame = null;
    [SerializeField]
    GameObject ArrowLeft = null;
    [SerializeField]
    GameObject ArrowRight = null;

    [SerializeField]
    GameObject MiniGameTemd = null;
    [SerializeField]
    GameObject GamePhom = null;
    bool isSelectGame = false;
    #endregion

    #region functions
    // Use this for initialization
    protected override void Start()
    {
        // The base class runs first. UDPConnection is told the player is logged in before any join
        // request below is sent.
        base.Start();
        UDPConnection.getInstance().setLogged(true);
        if (myPlayer.UnreadMsg > 0)
        {
            UnReadMsg.SetActive(true);
            TxtUnReadMsg.text = myPlayer.UnreadMsg.ToString();
        }

        // Only the first scene's BgMusic becomes the shared MusicBg and survives scene loads. The
        // copy that a reload of this scene brings is destroyed, so only one track plays.
        if (MusicBg == null)
        {
            MusicBg = BgMusic;
        }
        else
        {
            Destroy(BgMusic);
        }
        DontDestroyOnLoad(MusicBg);
        // The shared object is switched on or off to match appConfig.BackGroundSound each time the
        // home screen starts.
        if (appConfig.BackGroundSound)
        {
            if (!MusicBg.activeSelf)
            {
                MusicBg.SetActive(true);
            }
        }
        else
        {
            if (MusicBg.activeSelf)
            {
                MusicBg.SetActive(false);
            }
        }

        // A positive MatchReJoined sends the player back into that match: channel 18 through
        // TaiXiuAction, channel 4 through NewJoinGame, and any other channel through JoinGame.
        // Setting it to -1 afterwards makes the rejoin happen once.
        if (myPlayer.MatchReJoined > 0)
        {
            if (myPlayer.channel == 18)
            {
                TaiXiuAction();
                myPlayer.MatchReJoined = -1;
            }else if(myPlayer.channel == 4)
            {
                MPHelper.DebugLog("select Match: " + myPlayer.MatchReJoined);
                appConfig.gameID = myPlayer.channel;
                UDPConnection.getInstance().sendRequest(RequestDataModel.NewJoinGame(false, myPlayer.MatchReJoined.ToString(), myPlayer.channel));
                showProgressLoading("Vào bàn...");
                myPlayer.MatchReJoined = -1;
            }
            else
            {
                MPHelper.DebugLog("select Match: " + myPlayer.MatchReJoined);
                appConfig.gameID = myPlayer.channel;
                UDPConnection.getInstance().sendRequest(RequestDataModel.JoinGame(false, myPlayer.MatchReJoined.ToString(), myPlayer.channel));
                showProgressLoading("Vào bàn...");
                myPlayer.MatchReJoined = -1;
            }
        }
        if (!appConfig.gameConFig.CashOut)
        {
            BtnCashOut.SetActive(false);
        }

        ThongBao.GetComponentInChildren<Text>().text = appConfig.gameConFig.HeadLine;
        TxtEventMsg.text = appConfig.gameConFig.msgEventSafe;
        TxtEventRate.text = "+" + appConfig.gameConFig.percentSafe + "%";


        CheckScroll();
        // The mini-game canvas is created once and kept across scenes, and its worldCamera is set
        // only at creation. On later visits it is just shown again.
        if (MiniGame == null)
        {
            MiniGame = Instantiate(MiniGameTemd) as GameObject;
            DontDestroyOnLoad(MiniGame);
            Canvas canvasD = MiniGame.GetComponent<Canvas>();
            canvasD.worldCamera = camera_;
        }
        else
        {
            MiniGame.SetActive(true);
        }
    }

    protected override void Update()
    {
        base.Update();
    }

    public void UpdateUnReadMSg()
    {
        if (myPlayer.UnreadMsg > 0)
        {
            UnReadMsg.SetActive(true);
            TxtUnReadMsg.text = myPlayer.UnreadMsg.ToString();
        }
        else
        {
            UnReadMsg.SetActive(false);
        }
    }
    GameObject _btnGameSelect;
    /// <summary>
    /// Second half of the press animation: it returns the pressed button to scale 1 over 0.1 s and
    /// clears that tween's callbacks.
    /// </summary>
    void ScaleButton1()
    {
        TweenScale _ScaleGame1 = TweenScale.Begin(_btnGameSelect, 0.1f, new Vector3(1f, 1f, 1f));
        _ScaleGame1.onFinished.Clear();
    }

    /// <summary>
    /// Scales the button to 1.2 at once, and onFinished then runs ScaleButton1. An ID rejected by
    /// appConfig.checkGameID shows a notice. ID 18 loads the Tai Xiu scene and any other ID loads
    /// RoomScene, both with LoadScene rather than LoadSceneAsync.
    /// </summary>
    public void SelectGameID(int GameID)
    {
        bool check = appConfig.checkGameID(GameID);
        MPHelper.DebugLog("check Game id" + check + "===" + GameID);
        _btnGameSelect = EventSystem.current.currentSelectedGameObject;
        TweenScale _ScaleGame = TweenScale.Begin(_btnGameSelect, 0f, new Vector3(1.2f, 1.2f, 1.2f));
        _ScaleGame.onFinished.Clear();
        EventDelegate.Add(_ScaleGame.onFinished, ScaleButton1);
        if (!check)
        {
            showNotificationmsg("Game đang được phát triển, bạn vui lòng đợi bản cập nhật sau.");
        }else if (GameID == 18)
        {
            appConfig.gameID = GameID;
            SceneManager.LoadScene("Tai Xiu");
        }
        else
        {
            appConfig.gameID = GameID;
            SceneManager.LoadScene("RoomScene");
        }
    }

    /// <summary>
    /// Grows the button over 0.15 s, and the 0.25 s wait covers that plus the 0.1 s shrink from
    /// ScaleButton1. It then clears isSelectGame and loads the scene asynchronously behind a
    /// loading indicator.
    /// </summary>
    IEnumerator SelectGame2(int GameID)
    {
        bool check = appConfig.checkGameID(GameID);
        MPHelper.DebugLog("check Game id" + check + "===" + GameID);
        TweenScale _ScaleGame1 = TweenScale.Begin(_btnGameSelect, 0.15f, new Vector3(1.2f, 1.2f, 1.2f));
        _ScaleGame1.onFinished.Clear();
        EventDelegate.Add(_ScaleGame1.onFinished, ScaleButton1);
        yield return new WaitForSeconds(0.25f);

        isSelectGame = false;
        if (!check)
        {
            showNotificationmsg("Game đang được phát triển, bạn vui lòng đợi bản cập nhật sau.");
        }
        else if (GameID == 18)
        {
            appConfig.gameID = GameID;
            showProgressLoading("Vào bàn...");
            SceneManager.LoadSceneAsync("Tai Xiu");
        }
        else
        {
            showProgressLoading("Đang tải dữ liệu...");
            appConfig.gameID = GameID;
            SceneManager.LoadSceneAsync("RoomScene");
        }

    }

    public void SelectGameWin52(int GameID)
    {
        // Ignores taps while a selection is in progress. _btnGameSelect is stored before the
        // coroutine starts, because ScaleButton1 animates whatever it points to.
        if (isSelectGame) return;
        isSelectGame = true;
        _btnGameSelect = EventSystem.current.currentSelectedGameObject;
        StartCoroutine(SelectGame2(GameID));
    }

    public void SelectGame()
    {
        // Maps the pressed button's name to a game ID. TLMN and SAM load other scenes and return
        // before appConfig.gameID is set. A name not listed leaves the ID at 0 and still loads
        // RoomScene.
        string _selectGameName = EventSystem.current.currentSelectedGameObject.name;
        int GameID = 0;
        switch (_selectGameName)
        {
            case "TLMN":
                GameID = 8;
                GameID = 12;
                SceneManager.LoadSceneAsync("Profile");
                return;
            case "TLMNDL":
                GameID = 7;
                break;
            case "SAM":
                GameID = 12;
                SceneManager.LoadSceneAsync("TopScene");
                return;
            case "XITO":
                GameID = 2;
                break;
            case "XOCDIA":
                GameID = 17;
                break;
            case "LIENG":
                GameID = 13;
                break;
            case "BAUCUA":
                GameID = 10;
                break;
            case "3CAY":
                GameID = 1;
                break;
            case "POKER":
                GameID = 3;
                break;
            case "PHOM":
                GameID = 4;
                break;

        }

        appConfig.gameID = GameID;

        SceneManager.LoadSceneAsync("RoomScene");
    }

    public override void pasterDataResponse(IDictionary response)
    {

        // The base class sees every reply first, including those this override then drops because
        // field "9" is missing or zero.
        base.pasterDataResponse(response);
        string _cmdID = response["0"].ToString();

        if (response["9"] == null) return;
        int _errorCode = System.Convert.ToInt32(response["9"].ToString());
        if (_errorCode == 0) return;
        switch (Int32.Parse(_cmdID))
        {

            case 51:
                // Command 51 redraws the event texts from appConfig.gameConFig, the same values
                // Start shows.
                TxtEventMsg.text = appConfig.gameConFig.msgEventSafe;
                TxtEventRate.text = "+" + appConfig.gameConFig.percentSafe + "%";
                break;
            case 71:

                break;
            case 0:
                // Command 0 with field "2" replaces the headline. The change goes through the
                // dispatcher so the Text is set on the main thread.
                if (response["2"] != null)
                {
                    string _headMsg = response["2"].ToString();

                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        ThongBao.GetComponentInChildren<Text>().text = _headMsg;
                    });
                }
                break;
        }
    }

    private void LogOutAccount()
    {
        UDPConnection.getInstance().sendRequest(RequestDataModel.LogOutGame());
        goToScecen("LoginScene");
        // After leaving for LoginScene, LastChanelLogin is reset to 0 and the config is saved.
        appConfig.LastChanelLogin = 0;
        appConfig.SaveAppConfig();
    }
   
    public override void BackAction()
    {
        // Asks for confirmation first; the popup's btn1 is wired to LogOutAccount.
        GameObject _noti = Instantiate(GameUIInstance.GetPopup()) as GameObject;
        _noti.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().setNotificationText("Bạn có muốn đăng xuất  game không?");
        _noti.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
        Button _btnYes = (_noti.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().btn1).GetComponent<Button>();
        _btnYes.onClick.AddListener(() =>
        {
          LogOutAccount();
        });
    }
    //-----------------------------

    IEnumerator ScrollToLeft()
    {
        // Moves the scrollbar 0.2 toward 0 every 0.05 s and clamps at 0 after each wait. From 0.5
        // it goes to 0.3, then 0.1, then -0.1; the clamp then writes 0 and ends the loop, about
        // three steps or 0.15 s.
        float _curValue = ScrollGame.horizontalScrollbar.value;
        do
        {
            _curValue -= 0.2f;
            ScrollGame.horizontalScrollbar.value = _curValue;
            yield return new WaitForSeconds(0.05f);
            if (_curValue < 0) _curValue = 0;
            ScrollGame.horizontalScrollbar.value = _curValue;

        } while (_curValue > 0);


    }

    IEnumerator ScrollToRight()
    {

        // Mirror of ScrollToLeft: steps of 0.2 toward 1, clamped at 1 after each wait.
        float _curValue = ScrollGame.horizontalScrollbar.value;
        do
        {
            _curValue += 0.2f;
            ScrollGame.horizontalScrollbar.value = _curValue;
            yield return new WaitForSeconds(0.05f);
            if (_curValue >= 1) _curValue = 1;
            ScrollGame.horizontalScrollbar.value = _curValue;

        } while (_curValue < 1);


    }

    public void LeftBtnScrollAction()
    {
        StartCoroutine(ScrollToLeft());
    }

    public void RightBtnScrollAction()
    {

        StartCoroutine(ScrollToRight());
    }

    public void CheckScroll()
    {

        // The arrows hide near the ends: the left one below 0.1 and the right one above 0.9, so at
        // 0.5 both show. SetActive runs only when an arrow's state has to change.
        if (ScrollGame.horizontalScrollbar.value < 0.1)
        {
            if (ArrowLeft.activeSelf)
            {
                ArrowLeft.SetActive(false);
            }
        }
        else if (!ArrowLeft.activeSelf)
        {
            ArrowLeft.SetActive(true);
        }

        if (ScrollGame.horizontalScrollbar.value > 0.9)
        {
            if (ArrowRight.activeSelf)
            {
                ArrowRight.SetActive(false);
            }
        }
        else if (!ArrowRight.activeSelf)
        {
            ArrowRight.SetActive(true);
        }
    }
    #endregion
}
