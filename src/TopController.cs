/*
 * Drives the leaderboard screen. On start, and when a type button switches between money and level
 * rankings, it shows a loading message and sends command 52 through
 * BaseGameController.topController.WaitForHttpRequest. pasterDataResponse handles the replies: 52
 * refills the user list and rebuilds the cells, 67 opens a profile popup, and 72 shows a server
 * message. Clicking a cell sends a profile request over UDPConnection for that cell's Id.
 * CurrentType both picks the request and is passed to each parsed user.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using BeardedManStudios.Threading;

public class TopController : MonoBehaviour
{
        /// <summary>
        /// Template cloned once per ranked user.
        /// </summary>
        [SerializeField]
        GameObject TopCell;

        [SerializeField]
        GameObject ListTopUserUI;

        /// <summary>
        /// Filled from reply 52 and read by LoadTopUserUI to build the cells.
        /// </summary>
        [SerializeField]
        List<TopUserModel> _ListTopUser = new List<TopUserModel> ();

        /// <summary>
        /// Cleared and reordered by NumberPlayer, highest first, on each reply 52.
        /// </summary>
        [SerializeField]
        List<RoomModel> ListUser = new List<RoomModel> ();

        //MODE TYPE
        [SerializeField]
        TopType CurrentType = TopType.TypeMoney;
        /// <summary>
        /// Buttons compared against the clicked object to set their highlight.
        /// </summary>
        [SerializeField]
        GameObject[] BtnTypes;

        //SCROLLING
        [SerializeField]
        Scrollbar _Scrollbar;

        void Start ()
        {
                StartCoroutine (LoadTopUser ());
        }

        //EVENT SELECT TYPE
        public void SelectType ()
        {
                // The clicked button's name picks the type; any other name falls back to
                // TypeMoney.
                string ItemSelect = EventSystem.current.currentSelectedGameObject.name;
                GameObject _currentSelect = EventSystem.current.currentSelectedGameObject;
                TopType _tempType = TopType.TypeMoney;
                switch (ItemSelect) {
                case "TopDaiGia":
                        _tempType = TopType.TypeMoney;
                        break;
                case "TopLevel":
                        _tempType = TopType.TypeLevel;
                        break;
                }

                //IF SELECTED TYPE IS CURRENT RETURN
                if (CurrentType == _tempType)
                        return;

                // LoadTopUser runs up to its first wait right here, then reads CurrentType 0.1 s
                // later, so the request carries the type set on the next line.
                StartCoroutine (LoadTopUser ());
                CurrentType = _tempType;

                //RELOAD UI EVENT
                for (int i = 0; i < BtnTypes.Length; i++) {
                        GameObject _btnType = BtnTypes [i];

                        // The selected button gets an opaque image and yellow text (244, 248, 0);
                        // the others get a transparent image and cyan text (0, 237, 248).
                        if (_btnType == _currentSelect) {
                                Image _temp = _btnType.GetComponent<Image> ();
                                Color tempSelect = _temp.color;
                                tempSelect.a = 1f;
                                _temp.color = tempSelect;
                                foreach (Text child in _btnType.GetComponentsInChildren<Text> ()) {
                                        child.color = new Color (244 / 255f, 248 / 255f, 0 / 255, 1);
                                }

                        } else {
                                Image _temp = _btnType.GetComponent<Image> ();
                                Color tempSelect = _temp.color;
                                tempSelect.a = 0;
                                _temp.color = tempSelect;
                                foreach (Text child in _btnType.GetComponentsInChildren<Text> ()) {
                                        child.color = new Color (0 / 255f, 237 / 255f, 248 / 255f, 1);
                                }
                        }
                }
        }

        //Load userList Hon thu 
        IEnumerator LoadTopUserUI ()
        {
                //Clear list available
                foreach (Transform child in ListTopUserUI.transform) {
                        // Destroy takes effect at the end of the frame, so old cells are still
                        // children while the new ones are added.
                        Destroy (child.gameObject);
                }

                for (int i = 0; i < _ListTopUser.Count; i++) {
                        GameObject _topcellUI = (GameObject)Instantiate (TopCell, TopCell.transform.position, Quaternion.identity);
                        _topcellUI.GetComponent<TopCellComponent> ().setDataTopUser (_ListTopUser [i]);
                        // SetParent keeps world transform by default, which changes local scale;
                        // it is reset to 1 right after.
                        _topcellUI.transform.SetParent (ListTopUserUI.transform);
                        _topcellUI.transform.localScale = new Vector3 (1, 1, 1);
                        var temButton = _topcellUI.GetComponent<Button> ();
                        // Every cell gets the same handler, which finds the clicked cell through
                        // EventSystem and not through a captured index.
                        temButton.onClick.AddListener (() => {
                                SelectItemList ();
                        });

                }

                yield return new WaitForSeconds (0.2f);
        }

        //EVEVNT SELECT ITEM LiST
        public void SelectItemList ()
        {
                // Relies on the clicked cell being the current selection; its TopCellComponent Id
                // picks the profile to request.
                GameObject _gameObjectSelect = EventSystem.current.currentSelectedGameObject;
                TopCellComponent _temp = _gameObjectSelect.GetComponent<TopCellComponent> ();
                UDPConnection.getInstance ().sendRequest (RequestDataModel.GetProfile (_temp.Id));
        }

        //show profile user 
        public void ShowProfile (ProfileModel profileModel)
        {
                GameUIInstance.InitInstance ();
                GameObject InstanceProfile = Instantiate (GameUIInstance.GetPopupUserProfile ());
                InstanceProfile.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager> ().showDialog (true);
                // Data is set after showDialog; both go through CanvasManager.Dialog of the new
                // popup.
                InstanceProfile.GetComponent<CanvasManager> ().Dialog.GetComponent<ProfileCompoment> ().setDataProfile (profileModel);
        }

        /// <summary>
        /// Request fields: "0" is command 52, "a" is the ranking type as an int, and "3" is the
        /// player's Uid.
        /// </summary>
        public static JSONObject GetTopUserList (int type)
        {
                JSONObject packageJson = new JSONObject (JSONObject.Type.OBJECT);
                packageJson.AddField ("0", 52);
                packageJson.AddField ("a", type);
                packageJson.AddField ("3", BaseGameController.myPlayer.Uid);
                return packageJson;
        }

        IEnumerator LoadTopUser ()
        {
                BaseGameController.topController.showProgressLoading ("Đang tải dữ liệu...");
                yield return new WaitForSeconds (0.1f);

                StartCoroutine (BaseGameController.topController.WaitForHttpRequest (GetTopUserList ((int)CurrentType)));
        }

        //response 
        public void pasterDataResponse (IDictionary response)
        {
                // Replies with no "9" are dropped, and so are those with error code 0; only
                // non-zero codes reach the switch.
                if (response ["9"] == null)
                        return;
                string cmd = response ["0"].ToString ();
                int errorCode = System.Convert.ToInt32 (response ["9"].ToString ());

                if (errorCode == 0) {
                        return;
                }
                switch (int.Parse (cmd)) {
                case 52:
                        // Parsing runs on the main thread through UnityMainThreadDispatcher, so
                        // replies that come close together fill the lists one after the other and
                        // never while LoadTopUserUI reads them.
                        UnityMainThreadDispatcher.Instance ().Enqueue (delegate {
                                // Both lists are cleared inside the queued delegate, just before
                                // refilling, so they are not emptied off the main thread.
                                ListUser.Clear ();
                                _ListTopUser.Clear ();

                                // "d" is the list of user dictionaries, each parsed with the
                                // ranking type that is current when the delegate runs.
                                IList results = (IList)response ["d"];

                                for (int i = 0; i < results.Count; i++) {
                                        IDictionary userInfo = (System.Collections.IDictionary)results [i];
                                        TopUserModel _tempModel = new TopUserModel ();
                                        _tempModel.PasterDataInGame (userInfo, (int) CurrentType);
                                        _ListTopUser.Add (_tempModel);
                                }

                                ListUser = ListUser.OrderByDescending (go => go.NumberPlayer).ToList ();
                                // Building the cells is queued again on the dispatcher once the
                                // lists are filled.
                                UnityMainThreadDispatcher.Instance ().Enqueue (delegate {
                                        StartCoroutine (LoadTopUserUI ());
                                });
                        });
                        break;
                case 67:
                        // Profile parsing runs on a worker task; only ShowProfile, which creates
                        // Unity objects, is sent back to the main thread.
                        Task.Run (delegate() {
                                ProfileModel _tempProfileModel = new ProfileModel ();
                                _tempProfileModel.PasterDataInGame (response);
                                UnityMainThreadDispatcher.Instance ().Enqueue (delegate {
                                        this.ShowProfile (_tempProfileModel);
                                });
                        });
                        break;
                case 72:
                        UnityMainThreadDispatcher.Instance ().Enqueue (delegate {
                                // The message is shown only when "2" is present.
                                if (response ["2"] != null) {
                                        string messageRespon = response ["2"].ToString ();
                                        BaseGameController.topController.showNotificationmsg (messageRespon);
                                }
                        });
                        break;
                }
        }
}
