/*
 * Loads and shows the history records of the match named by MatchID. GetListHistory sends the
 * request through topController.WaitForHttpRequest. pasterDataResponse takes the command 95 reply
 * and rebuilds ListHistoryTx on the main thread. It then enqueues UpdateUIListHistory, which sorts
 * the rows and redraws them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HistoryTXController : MonoBehaviour
{
    #region Khai bao
    [SerializeField]
    GameObject ListHistoryUI = null;
    [SerializeField]
    GameObject ItemTXHistory = null;
    /// <summary>
    /// Cleared and refilled by each reply, then reordered by UpdateUIListHistory.
    /// </summary>
    private List<HistoryTXModel> ListHistoryTx = new List<HistoryTXModel>();
    /// <summary>
    /// Sent with the request, and copied into every parsed HistoryTXModel.
    /// </summary>
    [SerializeField]
    public string MatchID;
    #endregion

    public void GetListHistory()
    {
        StartCoroutine(BaseGameController.topController.WaitForHttpRequest(RequestDataModel.GetHistoryTaiXiu(MatchID)));
    }
    IEnumerator UpdateUIListHistory()
    {

        // In a Unity coroutine this yield resumes on the next frame, so sorting and drawing happen
        // one frame after the start.
        yield return true;
        // Newest first by MatchNum: rounds numbered 101, 103 and 102 are shown as 103, 102, 101.
        ListHistoryTx = ListHistoryTx.OrderByDescending(o => o.MatchNum).ToList();

        MPHelper.DebugLog("listHisstory Count: " + ListHistoryTx.Count);

        foreach (Transform child in ListHistoryUI.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        for (var i = 0; i < ListHistoryTx.Count; ++i)
        {
            GameObject _historyItem = Instantiate(ItemTXHistory, ItemTXHistory.transform.position, Quaternion.identity) as GameObject;
            _historyItem.transform.SetParent(ListHistoryUI.transform);
            _historyItem.GetComponent<HistoryTxComponent>().SetData(ListHistoryTx[i]);
            _historyItem.transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }
    public void pasterDataResponse(IDictionary response)
    {
        string _cmdID = response["0"].ToString();
        int _errorCode = System.Convert.ToInt32(response["9"].ToString());
        // Returns when field "9" is 0. With any other code, command 95 replaces the whole list.
        if (_errorCode == 0) return;
        switch (int.Parse(_cmdID))
        {
            case 95:
                // On the main thread, so a reply never refills the list while
                // UpdateUIListHistory sorts or reads it.
                UnityMainThreadDispatcher.Instance().Enqueue(() =>
                {
                    IList _resData = (IList)response["f"];
                    ListHistoryTx.Clear();
                    for (int i = 0; i < _resData.Count; i++)
                    {
                        HistoryTXModel _history = new HistoryTXModel();
                        _history.PasterDataRespone((IDictionary)_resData[i]);
                        _history.MatchID = MatchID;
                        ListHistoryTx.Add(_history);
                    }
                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        StartCoroutine(UpdateUIListHistory());
                    });

                });

                break;
            default:
                break;
        }
    }
}
