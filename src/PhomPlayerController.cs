/*
 * Resets one Phom table player's views between games. Each assigned view has its children
 * destroyed and its controller's card list cleared. The on-hand and full-card controllers also
 * return to SortCardType 0, and the on-hand eaten-card list is emptied. The bet-type and end-game
 * images inherited from IngamePlayerController are destroyed, and PlayerBocBaiTimer starts the
 * circular countdown on CycleProress.
 */
using UnityEngine;

public class PhomPlayerController : IngamePlayerController
{
    [SerializeField]
    public GameObject PhomPlayCardView;

    [SerializeField]
    public GameObject PhomEatCardView;

    [SerializeField]
    public GameObject PhomHaBaiCardView;

    /// <summary>
    /// Only ResetPhomPlayer takes this lock here, so it only keeps two calls of that method from
    /// overlapping.
    /// </summary>
    private readonly object _locker = new object();

    public void ResetPhomPlayer()
    {
        lock (_locker)
        {
            // Each view is checked for null first, so a player prefab without a given view is
            // skipped instead of reset.
            if (OnHandCardView != null)
            {
                foreach (Transform child in OnHandCardView.transform)
                {
                    Destroy(child.gameObject);
                }
                OnHandCardView.GetComponent<OnhandCardController>().ListCard.Clear();
                OnHandCardView.GetComponent<OnhandCardController>().SortCardType = 0;
                OnHandCardView.GetComponent<OnhandCardController>().listCardEat.Clear();
            }
            if (FullCards != null)
            {
                foreach (Transform child in FullCards.transform)
                {
                    Destroy(child.gameObject);
                }
                FullCards.GetComponent<OnhandCardController>().ListCard.Clear();
                FullCards.GetComponent<OnhandCardController>().SortCardType = 0;
            }
            if (PhomEatCardView != null)
            {
                foreach (Transform child in PhomEatCardView.transform)
                {
                    Destroy(child.gameObject);
                }
                PhomEatCardView.GetComponent<PhomPlayCardController>().ListCard.Clear();
            }
            if (PhomHaBaiCardView != null)
            {
                // Each group in ListPhom has its children destroyed; the ListPhom entries
                // themselves are kept.
                EndPhomCardController phomCards = PhomHaBaiCardView.GetComponent<EndPhomCardController>();
                for (var i = 0; i < phomCards.ListPhom.Count; i++) {
                    foreach (Transform child in phomCards.ListPhom[i].transform)
                    {
                        Destroy(child.gameObject);
                    }
                }
            }
            if (PhomPlayCardView != null)
            {
                foreach (Transform child in PhomPlayCardView.transform)
                {
                    Destroy(child.gameObject);
                }
                PhomPlayCardView.GetComponent<PhomPlayCardController>().ListCard.Clear();
            }
            // These inherited images are destroyed as whole objects, not just emptied of children.
            if (ImgBetType != null) 
            {
                Destroy(ImgBetType);
            }
            if (ImgEndGame != null) 
            {
                Destroy(ImgEndGame);
            }
        }
    }

    public void PlayerBocBaiTimer() {

        // CycleProress must carry a CircularProgressImage, whose startCounter begins the countdown
        // display.
        CycleProress.GetComponent<CircularProgressImage>().startCounter();
    }

}
