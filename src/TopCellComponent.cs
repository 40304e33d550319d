/*
 * Fills one leaderboard row from a TopUserModel. The rank decides the background, whether the king
 * and rank images stay visible, the icon sprite and the rank text colour. The rest of the data
 * sets the name, rank, level and money texts and stores Id. The avatar is set from a URL only on
 * local-area-network reachability, and the Load coroutine hides it for one second.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UIWidgetsSamples;

public class TopCellComponent : MonoBehaviour
{
    [SerializeField]
    private GameObject ImgRank;

    [SerializeField]
    private GameObject ImgKing;

    [SerializeField]
    private GameObject ImgStar;

    [SerializeField]
    private GameObject Avatar;

    [SerializeField]
    private Text TxtRank;

    [SerializeField]
    private Text UserName;

    [SerializeField]
    private Text Level;

    [SerializeField]
    private Text Money;

    [SerializeField]
    private Sprite imgStar;

    [SerializeField]
    public int Id;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setDataTopUser(TopUserModel userData)
    {
        // Rank 1 leaves ImgKing in whatever state the scene gave it. Every lower rank hides it.
        // Nothing here turns ImgKing or ImgRank back on, so a cell keeps them hidden once a lower
        // rank has been shown in it.
        if (userData.Rank == 1)
        {
            Sprite imgBg = Resources.Load<Sprite>("Image/top/bg_id_top");
            ImgRank.GetComponent<Image>().sprite = imgBg;
            // Only the money and level types pick a sprite; any other type reuses whatever imgStar
            // held before, including the serialized default.
            if (userData.Type == (int)TopType.TypeLevel)
            {
                imgStar = Resources.Load<Sprite>("Image/top/gr_4_star");
            }
            else if (userData.Type == (int)TopType.TypeMoney)
            {
                imgStar = Resources.Load<Sprite>("Image/top/ico_money_1");
            }
            
            ImgStar.GetComponent<Image>().sprite = imgStar;
        }
        else if (userData.Rank == 2)
        {
            Sprite imgBg = Resources.Load<Sprite>("Image/top/bg_id_top");
            ImgRank.GetComponent<Image>().sprite = imgBg;
            if (userData.Type == (int)TopType.TypeLevel)
            {
                imgStar = Resources.Load<Sprite>("Image/top/gr_3_star");
            }
            else if (userData.Type == (int)TopType.TypeMoney)
            {
                imgStar = Resources.Load<Sprite>("Image/top/ico_money_1");
            }
            ImgStar.GetComponent<Image>().sprite = imgStar;
            ImgKing.SetActive(false);
        }
        else if(userData.Rank==3)
        {
            // Rank 3 sets no background sprite and hides ImgRank instead.
            if (userData.Type == (int)TopType.TypeLevel)
            {
                imgStar = Resources.Load<Sprite>("Image/top/ico_star_yellow");
            }
            else if (userData.Type == (int)TopType.TypeMoney)
            {
                imgStar = Resources.Load<Sprite>("Image/top/ico_money_1");
            }
            ImgStar.GetComponent<Image>().sprite = imgStar;
            ImgKing.SetActive(false);
            ImgRank.SetActive(false);
        }
        else
        {
            // Covers every rank other than 1, 2 or 3, including 0 or negative values.
            if (userData.Type == (int)TopType.TypeLevel)
            {
                imgStar = Resources.Load<Sprite>("Image/top/ico_star_black");
            }
            else if (userData.Type == (int)TopType.TypeMoney)
            {
                imgStar = Resources.Load<Sprite>("Image/top/ico_money_2");
            }
            ImgStar.GetComponent<Image>().sprite = imgStar;
            ImgKing.SetActive(false);
            ImgRank.SetActive(false);
            // Only this branch changes the rank colour, and no branch sets it back.
            TxtRank.color = Color.gray;
        }

        ListViewImagesComponent item = Avatar.GetComponent<ListViewImagesComponent>();

        // Any other reachability, including carrier data or no connection, skips the avatar update
        // and leaves the previous image in place.
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            ListViewImagesItem newIm = new ListViewImagesItem();
            newIm.Url = MPHelper.GetAvatarUrl(userData.Avatar);
            newIm.Height = 70f;
            item.SetData(newIm);
            // The coroutine does not wait for the download. It only keeps the image hidden for a
            // fixed second.
            StartCoroutine(Load(item));
        }
        
        UserName.text = userData.UserName;
        TxtRank.text = userData.Rank.ToString();
        Level.text = "Level " + userData.Level;
        Money.text = MPHelper.FormatMoney(userData.Money);
        Id = userData.Id;
    }

    IEnumerator Load(ListViewImagesComponent _image)
    {
        // Hides the image, waits one second of scaled game time, then shows it again.
        _image.Image.enabled = false;
        yield return new WaitForSeconds(1f);
        _image.Image.enabled = true;
    }
}
