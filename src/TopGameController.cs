/*
 * Shows a top-winners panel. GetTopPlayer waits half a second, then sends the request through the
 * shared WaitForHttpRequest, with GameID when it is above 0 and without it otherwise. The reply
 * comes back through either pasterDataResponse overload, and the string one parses JSON first.
 * Parsing refills _listTopuser in server order and destroys the old cells. UpdateUIListTop then
 * clones ItemTopCell once per entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TopGameController : MonoBehaviour
{

        [SerializeField]
        GameObject ItemTopCell;
        [SerializeField]
        GameObject ListTopUser;
        /// <summary>
        /// Rebuilt from scratch on each reply.
        /// </summary>
        List<TopTaiXiuModel> _listTopuser = new List<TopTaiXiuModel> ();
        /// <summary>
        /// At the default of -1, the request is sent without a game ID.
        /// </summary>
        [SerializeField]
        public int GameID = -1;

        // Use this for initialization
        void Start ()
        {
        }


        //this function request get top user
        public void GetTopPlayer ()
        {
                StartCoroutine (GetTopUser ());
        }


        IEnumerator GetTopUser ()
        {

                yield return new WaitForSeconds(0.5f);
                if(GameID > 0){
                    StartCoroutine(BaseGameController.topController.WaitForHttpRequest(RequestDataModel.GetTopUserInGame(GameID)));
                }else{
                    StartCoroutine(BaseGameController.topController.WaitForHttpRequest(RequestDataModel.GetTopUserInGame()));
                }
                
        }




        //update ui like hinh thu
        IEnumerator UpdateUIListTop ()
        {

                // Waits one frame first, so cells destroyed in pasterDataResponse are gone before
                // new ones are added.
                yield return true;

                for (int i = 0; i < _listTopuser.Count; i++) {
                        GameObject _topCellItem = (GameObject)Instantiate (ItemTopCell, ItemTopCell.transform.position, Quaternion.identity);
                        _topCellItem.transform.SetParent (ListTopUser.transform);
                        _topCellItem.GetComponent<TopTXItemComponent> ().SetData (_listTopuser [i]);
                        _topCellItem.transform.localScale = new Vector3 (1, 1, 1);

                }
        }



        //response from server when get data user successfull
        /// <summary>
        /// Reply 93: "b" lists the winners, best first, each {"4": user name, "6": money won}; the
        /// rank is the place in the list. The cells of an earlier reply are replaced.
        /// </summary>
        public void pasterDataResponse (IDictionary response)
        {
                IList rows = (IList)response ["b"];
                _listTopuser.Clear ();
                for (int i = 0; i < rows.Count; i++) {
                        IDictionary row = (IDictionary)rows [i];
                        TopTaiXiuModel top = new TopTaiXiuModel ();
                        top.UserName = row ["4"].ToString ();
                        // Parsed with the device's current culture.
                        top.Money = double.Parse (row ["6"].ToString ());
                        // Rank is the 1-based place in the reply's list.
                        top.Rank = i + 1;
                        _listTopuser.Add (top);
                }
                foreach (Transform child in ListTopUser.transform) {
                        Destroy (child.gameObject);
                }
                StartCoroutine (UpdateUIListTop ());
        }

        public void pasterDataResponse (string response)
        {
                // The JSON text must deserialize to an object for this cast to succeed.
                pasterDataResponse ((IDictionary)MiniJSON.Json.Deserialize (response));
        }
}
