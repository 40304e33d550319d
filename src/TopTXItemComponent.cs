/*
 * Fills one ranking row with its rank, user name and formatted money.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopTXItemComponent : MonoBehaviour
{

    [SerializeField]
    private GameObject Bg;

    [SerializeField]
    private Text txtRank;

    [SerializeField]
    private Text txtUserName;

    [SerializeField]
    private Text txtWinMoney;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetData(TopTaiXiuModel _data)
    {
        txtRank.text = _data.Rank.ToString();
        txtUserName.text = _data.UserName;
        txtWinMoney.text = MPHelper.FormatGameMoney(_data.Money);
        // Even ranks (2, 4, …) turn the background on. Odd ranks leave it as it was, so a reused
        // row is never switched off here.
        if(_data.Rank%2==0 && Bg!=null)
        {
            Bg.SetActive(true);
        }
    }
}
