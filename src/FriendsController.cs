/*
 * Drives a panel with friend, message and player-search tabs. Choosing a tab or a page starts a
 * coroutine that shows a loading indicator and sends a JSON request through
 * topController.WaitForHttpRequest. pasterDataResponse matches replies by command id and parses
 * them on a background task. It stores each page in listFriendPage or listMsgPage under the
 * current page number and enqueues the redraw on the main thread. Each redraw destroys the old
 * cells and instantiates one prefab per model. Tapping a friend or search cell asks for that
 * player's profile over UDPConnection, and the reply with command id 67 opens the profile popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using BeardedManStudios.Threading;
using System;

public class FriendsController : MonoBehaviour
{
    #region Khai bao

    [SerializeField]
    private InputField Sender = null;
    [SerializeField]
    private GameObject FriendTab = null;
    [SerializeField]
    private GameObject MsgTab = null;
    [SerializeField]
    private GameObject ChatTab = null;
    [SerializeField]
    private GameObject FindFriendTab = null;

    [SerializeField]
    private GameObject FriendCell = null;

    [SerializeField]
    private GameObject FindFriendCell = null;

    [SerializeField]
    private GameObject MsgCell = null;

    [SerializeField]
    private GameObject ListFriendUI = null;
    [SerializeField]
    private GameObject ListFindFriendUI = null;

    [SerializeField]
    private GameObject ListMsgUI = null;

    [SerializeField]
    private ToggleGroup Group = null;

    [SerializeField]
    private Toggle _swFriends = null;
    [SerializeField]
    private Toggle _swMsg = null;
    [SerializeField]
    private Toggle _swChat = null;
    [SerializeField]
    private Toggle _swFindFriends = null;

    [SerializeField]
    Button btnNextMsg = null;

    [SerializeField]
    Button btnPrevMSg = null;

    [SerializeField]
    private Text lblNumbMsg = null;

    [SerializeField]
    Button btnNextFriend = null;

    [SerializeField]
    Button btnPrevFriend = null;

    [SerializeField]
    private Text lblNumbFriend = null;

    /// <summary>
    /// Page numbers start at 1, and each is sent as field "a" of its request. Prev disables itself
    /// when it reaches page 1.
    /// </summary>
    int msgPage = 1;
    int friendPage = 1;
    /// <summary>
    /// Sent as field "b": the number of entries the server is asked for on each page.
    /// </summary>
    int defaultPageSize = 5;
    private enum FriendsTab
    {
        tabFriend = 1,
        tabgMsg = 2,
        tabFindFriend = 3
    }
     [HideInInspector]
    [SerializeField]
    private List<MsgModel> ListMsg = new List<MsgModel>();
    [HideInInspector]
    [SerializeField]
    Dictionary<int, List<MsgModel>> listMsgPage = new Dictionary<int, List<MsgModel>>();



    [SerializeField]
    [HideInInspector]
    Dictionary<int, List<FriendModel>> listFriendPage = new Dictionary<int, List<FriendModel>>();

    [SerializeField]
    private List<FriendModel> ListFriend = new List<FriendModel>();
    #endregion
    #region cacsinhvien
    /// <summary>
    /// With appConfig.MsgTab set, the message toggle is switched on and page 1 of messages is
    /// requested. Otherwise only the friends toggle is switched on, and no request is made here.
    /// </summary>
    void Start()
    {
        if (BaseGameController.appConfig.MsgTab)
        {
            _swMsg.isOn = true;
            StartCoroutine(LoadListMsg());
        }
        else
        {
            _swFriends.isOn = true;
        }
    }
    /// <summary>
    /// Called before a tab is shown, so that only the chosen panel of the four stays active.
    /// </summary>
    private void HideTabs()
    {
        FriendTab.SetActive(false);
        MsgTab.SetActive(false);
        ChatTab.SetActive(false);
        FindFriendTab.SetActive(false);
    }
    /// <summary>
    /// Requests the current friendPage only while page 1 is not cached. Later visits to the tab
    /// reuse the pages already loaded instead of asking again.
    /// </summary>
    public void SelectTapFriend()
    {
        HideTabs();
        FriendTab.SetActive(true);
        if (!listFriendPage.ContainsKey(1))
        {
            StartCoroutine(LoadListFriend());
        }
    }
    public void SelectTapFindFreind()
    {
        HideTabs();
        FindFriendTab.SetActive(true);

    }
    /// <summary>
    /// An empty name shows a notification dialog and sends nothing. Any other text is sent as the
    /// search term.
    /// </summary>
    public void SubmitSearchFreind()
    {
        string sender = Sender.text;
        if (sender.Length == 0)
        {
            GameUIInstance.InitInstance();
            GameObject _noti = Instantiate(GameUIInstance.GetNotificationOutGame()) as GameObject;
            _noti.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().setNotificationText("Tên không được để trống.");
            _noti.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
            return;
        }
        StartCoroutine(LoadListFindFrend(sender));
    }
    public void SelectTapMsg()
    {
        HideTabs();
        MsgTab.SetActive(true);
        if (!listMsgPage.ContainsKey(1))
        {
            StartCoroutine(LoadListMsg());
        }
    }

    /// <summary>
    /// Clears listFriendUI, then fills it from ListFriend. Type 1 first points ListFriend at
    /// listFriendPage[friendPage], so that page must already be cached. Type 2 draws ListFriend as
    /// the search reply left it. The type is also passed to each cell, and every cell's button is
    /// wired to SelectItemList.
    /// </summary>
    IEnumerator LoadListFriendUI(GameObject friendCell, GameObject listFriendUI, int type)
    {
        foreach (Transform child in listFriendUI.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        if (type == 1)
        {
            ListFriend = listFriendPage[friendPage];
        }
        for (var i = 0; i < ListFriend.Count; ++i)
        {
            GameObject _friendcellUI = Instantiate(friendCell, friendCell.transform.position, Quaternion.identity) as GameObject;
            _friendcellUI.GetComponent<FriendsComponent>().setDataListFrends(ListFriend[i], type);
            _friendcellUI.transform.SetParent(listFriendUI.transform);
            // SetParent keeps the world scale by changing the local scale, so the scale is reset
            // to 1 here to make the cell follow its parent's scale.
            _friendcellUI.transform.localScale = new Vector3(1f, 1f, 1f);
            Button tempButton = _friendcellUI.GetComponent<Button>();
            tempButton.onClick.AddListener(delegate { SelectItemList(); });


        }
        yield return true;
    }
    public void SelectItemList()
    {
        // The selected object is the cell whose Button was just clicked, since the Button sits on
        // the cell root beside its FriendsComponent.
        GameObject _selectGame = EventSystem.current.currentSelectedGameObject;
        FriendsComponent _info = _selectGame.GetComponent<FriendsComponent>();
        // The reply to this request is handled as command 67 in pasterDataResponse.
        UDPConnection.getInstance().sendRequest(RequestDataModel.GetProfile(_info.Id));
    }
    /// <summary>
    /// Reached through the dispatcher from the command 67 handler, so the popup is instantiated on
    /// the main thread. The popup's btnKetBan is hidden after the data is set.
    /// </summary>
    public void ShowProfile(ProfileModel profileModel)
    {
        GameUIInstance.InitInstance();
        GameObject _popup = Instantiate(GameUIInstance.GetPopupUserProfile()) as GameObject;
        _popup.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
        _popup.GetComponent<CanvasManager>().Dialog.GetComponent<ProfileCompoment>().setDataProfile(profileModel);
        _popup.GetComponent<CanvasManager>().Dialog.GetComponent<ProfileCompoment>().btnKetBan.SetActive(false);

    }
    /// <summary>
    /// Uses the same clear-and-refill steps as LoadListFriendUI, but for messages. It reads
    /// listMsgPage[msgPage], so that page must already be stored before this runs.
    /// </summary>
    IEnumerator LoadListMsgUI()
    {
        foreach (Transform child in ListMsgUI.transform)
        {
            GameObject.Destroy(child.gameObject);
        }

        ListMsg = listMsgPage[msgPage];
        for (var i = 0; i < ListMsg.Count; ++i)
        {
            GameObject _msgcellUI = Instantiate(MsgCell, MsgCell.transform.position, Quaternion.identity) as GameObject;
            _msgcellUI.GetComponent<MsgComponet>().setDataListMsg(ListMsg[i]);
            _msgcellUI.transform.SetParent(ListMsgUI.transform);
            _msgcellUI.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        yield return true;
    }

    /// <summary>
    /// Field "3" carries the player's Uid, "a" the page and "b" the page size. For page 2 with size
    /// 5, the object holds 54, the Uid, 2 and 5.
    /// </summary>
    public JSONObject GetListFriend(int friendPage, int defaultPageSize)
    {
        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0", 54); // = cmd id
        msg.AddField("3", BaseGameController.myPlayer.Uid);
        msg.AddField("a", friendPage);
        msg.AddField("b", defaultPageSize);
        return msg;
    }


    /// <summary>
    /// Same layout as GetListFriend, with command 53: the page in "a", the size in "b" and the Uid
    /// in "3".
    /// </summary>
    public JSONObject GetListMessage(int msgPage, int defaultPageSize)
    {
        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0", 53); // = cmd id
        msg.AddField("a", msgPage);
        msg.AddField("b", defaultPageSize);
        msg.AddField("3", BaseGameController.myPlayer.Uid);

        return msg;
    }

    /// <summary>
    /// The search request puts the typed name in field "4" and the Uid in "3". It carries no paging
    /// fields.
    /// </summary>
    public JSONObject SearchFreind(string username)
    {
        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0", 55); // = cmd id
        msg.AddField("4", username);
        msg.AddField("3", BaseGameController.myPlayer.Uid);

        return msg;
    }
    #endregion
    #region ketnoiserver
    IEnumerator LoadListFriend()
    {
        // The indicator goes up and the coroutine waits 0.1 seconds before sending. friendPage is
        // read when the request is built, after that wait.
        BaseGameController.topController.showProgressLoading("Đang tải dữ liệu...");
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(BaseGameController.topController.WaitForHttpRequest(GetListFriend(friendPage, defaultPageSize)));
    }

    IEnumerator LoadListMsg()
    {
        // Same sequence as LoadListFriend, using msgPage.
        BaseGameController.topController.showProgressLoading("Đang tải dữ liệu...");
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(BaseGameController.topController.WaitForHttpRequest(GetListMessage(msgPage, defaultPageSize)));
    }
    IEnumerator LoadListFindFrend(string sender)
    {
        BaseGameController.topController.showProgressLoading("Đang tải dữ liệu...");
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(BaseGameController.topController.WaitForHttpRequest(SearchFreind(sender)));
    }
    #endregion

    public void pasterDataResponse(IDictionary response)
    {
        // Returns at once when field "9" is missing or holds 0, so only replies with a non-zero
        // code are parsed.
        if (response["9"] == null) return;
        string _cmdID = response["0"].ToString();
        int _errorCode = Convert.ToInt32(response["9"].ToString());
        if (_errorCode == 0) return;
        switch (Int32.Parse(_cmdID))
        {
            case 54://CMD_GET_LIST_FRIEND
                // Parsing runs on a background task. Every Unity object change is enqueued on
                // UnityMainThreadDispatcher, because Unity objects may only be touched from the
                // main thread.
                Task.Run(() =>
                {
                    IList _listFriends = (IList)response["d"];
                    List<FriendModel> _data = new List<FriendModel>();
                    for (int i = 0; i < _listFriends.Count; i++)
                    {
                        IDictionary _dicFriend = (IDictionary)_listFriends[i];
                        FriendModel _friend = new FriendModel();
                        _friend.PasterDataInGame(_dicFriend);
                        _data.Add(_friend);
                    }
                    // The page is stored even when empty. That lets NextFriendPageAction find an
                    // empty cached page and request it again.
                    listFriendPage[friendPage] = _data;
                    if (_listFriends.Count == 0)
                    {
                        // An empty page is taken to mean there are no more pages, so Next is
                        // disabled, on the main thread.
                        UnityMainThreadDispatcher.Instance().Enqueue(() => btnNextFriend.interactable = false);
                    }
                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        // Type 1 makes LoadListFriendUI draw the page just stored.
                        StartCoroutine(LoadListFriendUI(FriendCell, ListFriendUI,1));
                    });

                }, 0);
                break;
            case 53://CMD_GET_LIST_MSG
                Task.Run(() =>
                {
                    // Messages arrive in field "g", while friends and search results arrive in
                    // "d".
                    IList _listMsgs = (IList)response["g"];
                    List<MsgModel> _data = new List<MsgModel>();
                    for (int i = 0; i < _listMsgs.Count; i++)
                    {
                        IDictionary _dicFmsgs = (IDictionary)_listMsgs[i];
                        MsgModel _msg = new MsgModel();
                        _msg.PasterDataInGame(_dicFmsgs);
                        _data.Add(_msg);
                    }
                    // As with friends, an empty message page disables Next, on the main thread.
                    if (_listMsgs.Count == 0)
                    {
                        UnityMainThreadDispatcher.Instance().Enqueue(() => btnNextMsg.interactable = false);
                    }
                    listMsgPage[msgPage] = _data;
                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        StartCoroutine(LoadListMsgUI());
                    });

                }, 0);
                break;
            case 55://CMD_FIND_PLAYER
                Task.Run(() =>
                {
                    // Search results replace ListFriend with a list of their own, so the cached
                    // friends page it pointed at stays as it was.
                    ListFriend = new List<FriendModel>();
                    IList _listFriends = (IList)response["d"];
                    for (int i = 0; i < _listFriends.Count; i++)
                    {
                        IDictionary _dicFriend = (IDictionary)_listFriends[i];
                        FriendModel _friend = new FriendModel();
                        _friend.PasterDataInGame(_dicFriend);
                        ListFriend.Add(_friend);
                    }


                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        // Type 2 draws the search results into the search list rather than the
                        // friends list.
                        StartCoroutine(LoadListFriendUI(FindFriendCell, ListFindFriendUI,2));
                    });

                }, 0);
                break;
            case 67:
                Task.Run(() =>
                {
                    // For command 67, the whole response is read as the profile.
                    ProfileModel profileModel = new ProfileModel();
                    profileModel.PasterDataInGame(response);
                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        ShowProfile(profileModel);
                    });

                }, 0);
                break;

        }
    }
    //HÀM MSG
    #region func_msg
    public void NextMsgPageAction()
    {
        // Moves forward, re-enables Prev and updates the label before loading. A missing page is
        // fetched, and an empty cached page is fetched again. For example, page 3 came back empty;
        // Prev to 2 re-enabled Next, and Next to 3 asks the server once more. A cached page with
        // rows is drawn at once.
        msgPage += 1;
        btnPrevMSg.interactable = true;
        lblNumbMsg.text = msgPage.ToString();
        if (!listMsgPage.ContainsKey(msgPage))
        {
            StartCoroutine(LoadListMsg());
        }
        else if (listMsgPage[msgPage].Count == 0)
        {
            StartCoroutine(LoadListMsg());
        }
        else
        {
            StartCoroutine(LoadListMsgUI());
        }

    }
    public void PrevMsgPageAction()
    {
        // Goes back without a request, because LoadListMsgUI reads listMsgPage[msgPage] directly.
        // Reaching page 1 disables Prev, and every step back re-enables Next.
        msgPage -= 1;
        if (msgPage == 1)
        {
            btnPrevMSg.interactable = false;
        }
        btnNextMsg.interactable = true;
        lblNumbMsg.text = msgPage.ToString();
        StartCoroutine(LoadListMsgUI());
    }
    #endregion
    public void NextFriendPageAction()
    {
        // Friend version of NextMsgPageAction, with the same three cases.
        friendPage += 1;
        btnPrevFriend.interactable = true;
        lblNumbFriend.text = friendPage.ToString();
        if (!listFriendPage.ContainsKey(friendPage))
        {
            StartCoroutine(LoadListFriend());
        }
        else if (listFriendPage[friendPage].Count == 0)
        {
            StartCoroutine(LoadListFriend());
        }
        else
        {
            StartCoroutine(LoadListFriendUI(FriendCell, ListFriendUI, 1));
        }

    }
    public void PrevFriendPageAction()
    {
        // Friend version of PrevMsgPageAction: it draws the cached page without sending a request.
        friendPage -= 1;
        if (friendPage == 1)
        {
            btnPrevFriend.interactable = false;
        }
        btnNextFriend.interactable = true;
        lblNumbFriend.text = friendPage.ToString();
        StartCoroutine(LoadListFriendUI(FriendCell, ListFriendUI, 1));
    }
}
