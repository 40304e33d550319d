using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the card table scenes. It takes the table from GlobalData (a joined table, or one the
/// server created for this player), seats its players on ListPlayerUI (seats carrying T; this
/// player on seat 0), keeps the replies that arrive before it has loaded in listRespone, and
/// handles what every table shares: ready (61), start (62), another player joining (60) or
/// leaving (6), quitting, a kick, the table chat (70), and the seats after a hand.
/// </summary>
public class BaseGamePlayController<T> : BaseGameController where T : IngamePlayerController
{
    public MatchManager _MatchManager;
    public List<IDictionary> listRespone = new List<IDictionary>();
    public GameObject BtnStart;
    public GameObject BtnReady;
    public GameObject BtnTo;
    public GameObject BtnAllIn;
    public GameObject BtnUpBo;
    public GameObject BtnXemBai;
    public GameObject CenterCard;
    public GameObject CenterPlayingCard;
    public GameObject[] ListPlayerUI;

    [SerializeField]
    Text TxtMatchDetail;
    [SerializeField]
    Text TxtNotification;
    [SerializeField]
    InputField InputChat;

    Coroutine notificationRoutine;
    const float NotificationTime = 3f;
    const float EndShowTime = 4f;

    protected override void Start()
    {
        base.Start();
        appConfig.InGame = true;
        if (GlobalData.newGame != null)
        {
            GlobalData.matchManager = TableForMe(GlobalData.newGame);
            GlobalData.newGame = null;
        }
        _MatchManager = GlobalData.matchManager;
        TxtNotification.gameObject.SetActive(false);
        UpdateUI();
        updateMatchDetail();
        StartCoroutine(FinishLoad());
    }

    /// <summary>The table the server created for this player: only this player, its owner, on it.</summary>
    static MatchManager TableForMe(NewGameModel newGame)
    {
        MatchManager table = new MatchManager();
        table.Match_id = newGame.MatchID;
        table.MinBet = newGame.MinBet;
        table.Capacity = newGame.Capacity;
        table.GameId = newGame.GameID;
        table.OwnerID = myPlayer.Uid;
        UserModel me = new UserModel();
        me.Uid = myPlayer.Uid;
        me.UserName = myPlayer.UserName;
        me.Money = myPlayer.Money;
        me.Avatar = myPlayer.Avatar;
        me.Cards = string.Empty;
        me.Owner = true;
        me.Ready = true;
        table.ListPlayer.Add(me);
        return table;
    }

    /// <summary>Replays the replies the scene has not replayed itself, such as those of the frame after its Start.</summary>
    IEnumerator FinishLoad()
    {
        yield return null;
        isFinishLoad = true;
        foreach (IDictionary response in listRespone.ToList())
        {
            pasterDataResponse(response);
        }
        listRespone.Clear();
    }

    /// <summary>Until the table has loaded, replies wait in listRespone; the scene or FinishLoad replays them.</summary>
    protected override void Update()
    {
        if (isFinishLoad)
        {
            base.Update();
            return;
        }
        lock (GlobalData.ListRespone.SyncRoot)
        {
            while (GlobalData.ListRespone.Count > 0 && !onChangeScene)
            {
                listRespone.Add((IDictionary)GlobalData.ListRespone.Dequeue());
            }
        }
    }

    public void showProgressLoadingIngame(string msg)
    {
        showProgressLoading(msg);
    }

    /// <summary>A short message over the table that goes away by itself.</summary>
    public void ShowNotificatonOnGame(string content)
    {
        TxtNotification.text = content;
        TxtNotification.gameObject.SetActive(true);
        if (notificationRoutine != null)
        {
            StopCoroutine(notificationRoutine);
        }
        notificationRoutine = StartCoroutine(HideNotification());
    }

    IEnumerator HideNotification()
    {
        yield return new WaitForSeconds(NotificationTime);
        TxtNotification.gameObject.SetActive(false);
    }

    public void QuitMatch()
    {
        UDPConnection.getInstance().sendRequest(RequestDataModel.QuitMatch(_MatchManager.Match_id));
    }

    /// <summary>Asks first; its first button quits the table.</summary>
    public override void BackAction()
    {
        GameObject popup = Instantiate(GameUIInstance.GetPopup());
        DialogManager dialog = popup.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>();
        dialog.setNotificationText("Bạn có muốn thoát game không?");
        dialog.showDialog(true);
        dialog.btn1.GetComponent<Button>().onClick.AddListener(QuitMatch);
    }

    public void ReadyAction()
    {
        UDPConnection.getInstance().sendRequest(RequestDataModel.ReadyAction(_MatchManager.Match_id));
    }

    public void StartAction()
    {
        UDPConnection.getInstance().sendRequest(RequestDataModel.StartMatchAction(_MatchManager.Match_id));
    }

    /// <summary>Sends the chat box's text to the table.</summary>
    public void SendChatAction()
    {
        if (InputChat.text.Trim().Length == 0)
        {
            return;
        }
        UDPConnection.getInstance().sendRequest(RequestDataModel.UserChat(_MatchManager.Match_id, InputChat.text));
        InputChat.text = string.Empty;
    }

    /// <summary>Seats every player on the seat of its Seat number and shows Start to the owner, Ready to the others.</summary>
    public void UpdateUI()
    {
        bool[] used = new bool[ListPlayerUI.Length];
        foreach (UserModel player in _MatchManager.ListPlayer)
        {
            player.Owner = player.Uid == _MatchManager.OwnerID;
            if (player.Seat < 0 || player.Seat >= ListPlayerUI.Length)
            {
                continue;
            }
            used[player.Seat] = true;
            player.PlayerUI = ListPlayerUI[player.Seat];
            player.PlayerUI.GetComponent<T>().UpdateData(player);
        }
        for (int i = 0; i < ListPlayerUI.Length; i++)
        {
            if (!used[i])
            {
                ListPlayerUI[i].GetComponent<T>().UserUI.SetActive(false);
            }
        }
        UserModel me = _MatchManager.GetPlayerByUid(myPlayer.Uid);
        bool waiting = !_MatchManager.IsPlaying && me != null;
        BtnStart.SetActive(waiting && me.Owner);
        BtnReady.SetActive(waiting && !me.Owner && !me.Ready);
    }

    /// <summary>The table title: game, table id and hand number.</summary>
    public void updateMatchDetail()
    {
        TxtMatchDetail.text = MPHelper.getMatchDetailText(_MatchManager.GameId, _MatchManager.MatchNumb, _MatchManager.Match_id, _MatchManager.MinBet);
    }

    /// <summary>Redraws this player's seat after its hand was sent again.</summary>
    public void UpdateMyPlayerStatus()
    {
        hideProgressLoading();
        UserModel me = _MatchManager.GetPlayerByUid(myPlayer.Uid);
        if (me != null && me.PlayerUI != null)
        {
            me.PlayerUI.GetComponent<T>().UpdateData(me);
        }
    }

    /// <summary>A while after a hand: the seats and the middle are cleared for the next hand.</summary>
    public IEnumerator ResetMatchUI()
    {
        yield return new WaitForSeconds(EndShowTime);
        if (_MatchManager.IsPlaying)
        {
            yield break;
        }
        foreach (GameObject seat in ListPlayerUI)
        {
            seat.GetComponent<T>().ResetUI();
        }
        CenterPlayingCard.GetComponent<CenterCardPlaying>().ResetCardPlay();
        UpdateUI();
    }

    /// <summary>
    /// A while after a hand: balances are shown and the players who left are removed; when this
    /// player is out, back to the room list.
    /// </summary>
    public IEnumerator UpdatePlayerEnd()
    {
        yield return new WaitForSeconds(EndShowTime);
        foreach (UserModel player in _MatchManager.ListPlayer.ToList())
        {
            if (player.PlayerUI != null)
            {
                player.PlayerUI.GetComponent<T>().UpdatePlayerMoney(player);
            }
            if (!player.IsOutGame)
            {
                continue;
            }
            if (player.Uid == myPlayer.Uid)
            {
                myPlayer.IsOutGame = true;
                goToScecen("RoomScene");
                yield break;
            }
            UICancelMatch(player.Uid);
            _MatchManager.RemovePlayerOut(player);
        }
    }

    /// <summary>Empties the seat of a player who leaves.</summary>
    public virtual void UICancelMatch(int uid)
    {
        UserModel player = _MatchManager.GetPlayerByUid(uid);
        if (player != null && player.PlayerUI != null)
        {
            player.PlayerUI.GetComponent<T>().ResetUI();
            player.PlayerUI.GetComponent<T>().UserUI.SetActive(false);
        }
    }

    /// <summary>
    /// Table replies: 60 a player joined (the player's keys as UserModel.PasterDataInGame reads
    /// them); 61 "3" is ready; 62 the hand starts; 6 "3" left, with "a" the owner after that, or
    /// this player is out ("b" 1: kicked); 70 "3" said "2".
    /// </summary>
    public override void pasterDataResponse(IDictionary response)
    {
        base.pasterDataResponse(response);
        if (response["9"] == null || response["9"].ToString() != "1")
        {
            return;
        }
        switch (int.Parse(response["0"].ToString()))
        {
            case 60:
                UserModel joined = new UserModel();
                joined.PasterDataInGame(response);
                if (_MatchManager.GetPlayerByUid(joined.Uid) == null)
                {
                    // The first free seat, so the seated players keep theirs.
                    joined.Seat = 0;
                    while (_MatchManager.ListPlayer.Any(p => p.Seat == joined.Seat))
                    {
                        joined.Seat++;
                    }
                    _MatchManager.ListPlayer.Add(joined);
                    UpdateUI();
                }
                break;
            case 61:
                UserModel ready = _MatchManager.GetPlayerByUid(int.Parse(response["3"].ToString()));
                if (ready != null)
                {
                    ready.Ready = true;
                    UpdateUI();
                }
                break;
            case 62:
                BtnStart.SetActive(false);
                BtnReady.SetActive(false);
                break;
            case 6:
                PlayerLeft(response);
                break;
            case 70:
                UserModel sender = _MatchManager.GetPlayerByUid(int.Parse(response["3"].ToString()));
                if (sender != null && sender.PlayerUI != null)
                {
                    sender.PlayerUI.GetComponent<T>().PlayerChat(response["2"].ToString());
                }
                break;
        }
    }

    void PlayerLeft(IDictionary response)
    {
        if (response["3"] == null)
        {
            return;
        }
        int uid = int.Parse(response["3"].ToString());
        if (uid == myPlayer.Uid)
        {
            appConfig.kickOut = response["b"] != null && response["b"].ToString() == "1";
            goToScecen("RoomScene");
            return;
        }
        UserModel player = _MatchManager.GetPlayerByUid(uid);
        if (player != null)
        {
            UICancelMatch(uid);
            _MatchManager.RemovePlayerOut(player);
        }
        if (response["a"] != null)
        {
            _MatchManager.OwnerID = int.Parse(response["a"].ToString());
            myPlayer.Owner = _MatchManager.OwnerID == myPlayer.Uid;
        }
        UpdateUI();
    }
}
