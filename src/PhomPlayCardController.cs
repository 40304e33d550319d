/*
 * Lays out rows of small, non-interactive card views under this object and keeps them in ListCard.
 * Cards are either cloned from existing GameObjects, whose sources are destroyed, or built from a
 * template and a "#"-separated value string opened with OpenCard. Each new card is sized to
 * Cardwidth by CardHeight and tweened into its slot. Slots are spaced 0.7 × Cardwidth apart,
 * either from startX or centred on zero. ResortPhomCard and ResortListCard are coroutines that
 * recompute every slot after removals or additions. ResortListCard also reorders by PhomCardByType
 * and stores each slot in _onHandPos.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PhomPlayCardController : MonoBehaviour {
    [SerializeField]
    public List<GameObject> ListCard = new List<GameObject>();

    /// <summary>
    /// With Cardwidth at 70, the slot step 0.7 × Cardwidth is 49, so neighbouring cards overlap by
    /// 21 units; startX is the local x of the first slot in the left-anchored layouts.
    /// </summary>
    float CardHeight = 100;
    float Cardwidth = 70.0f;
    float startX = -90;

    void Start()
    {

    }
 

    /// <summary>
    /// Clones the card at the source's world position, so the new card starts where the source was,
    /// parents it here, and tweens it to the next free slot. The source object is destroyed. The
    /// slot is computed before the add: with 0 cards it is -90, and with 2 cards it is 2 × 49 - 90
    /// = 8.
    /// </summary>
    public GameObject AddPlayerCard(GameObject card)
    {
        var newCard = (GameObject)Instantiate(card, card.transform.position, Quaternion.identity);
        float cardPosx = ListCard.Count * Cardwidth * 0.7f + startX;
        newCard.transform.SetParent(gameObject.transform);
        newCard.transform.localScale = new Vector3(1, 1, 1);
        Vector3 _cardPos = new Vector3(cardPosx, 0, 0);
        RectTransform _rect = newCard.GetComponent<RectTransform>();
        _rect.sizeDelta = new Vector2(Cardwidth, CardHeight);
        // Turning off raycastTarget keeps played cards from catching pointer events.
        newCard.GetComponent<UnityEngine.UI.Image>().raycastTarget = false;
        ListCard.Add(newCard);
        newCard.GetComponent<UnityEngine.UI.Image>().raycastTarget = false;
        TweenPosition _twPos = TweenPosition.Begin(newCard, 0.2f, _cardPos);
        _twPos.onFinished.Clear();
        Destroy(card);
        return newCard;
    }

    /// <summary>
    /// Unlike AddPlayerCard, this builds the card from a template and leaves the template in place.
    /// The clone is activated and shown with OpenCard before it tweens from startPos to the next
    /// slot over 0.3 s.
    /// </summary>
    public GameObject AddOtherPlayerCard(string card, Vector3 startPos, GameObject cardInstance)
    {
        var newCard = (GameObject)Instantiate(cardInstance);
        newCard.SetActive(true);
        newCard.transform.SetParent(gameObject.transform);
        newCard.transform.localScale = new Vector3(1, 1, 1);
        newCard.transform.position = startPos;
        newCard.GetComponent<PhomCardController>().OpenCard(card);
        newCard.GetComponent<UnityEngine.UI.Image>().raycastTarget = false;
        float cardPosx = ListCard.Count * Cardwidth * 0.7f + startX;
        Vector3 _cardPos = new Vector3(cardPosx, 0, 0);
        RectTransform _rect = newCard.GetComponent<RectTransform>();
        _rect.sizeDelta = new Vector2(Cardwidth , CardHeight );
        ListCard.Add(newCard);
        TweenPosition _twPos = TweenPosition.Begin(newCard, 0.3f, _cardPos);
        _twPos.onFinished.Clear();
        return newCard;
    }

    /// <summary>
    /// Linear search that compares each card's _cardValue, as a string, with value; it returns the
    /// first match, or null when no card matches.
    /// </summary>
    public CardController GetCardViewWithValue(string value)
    {
        for (int i = 0; i < ListCard.Count; i++)
        {
            GameObject card = ListCard[i];
            CardController controll = card.GetComponent<CardController>();
            if (controll._cardValue.ToString().Equals(value))
            {
                return controll;
            }
        }
        return null;
    }

    /// <summary>
    /// Removes the matching card from ListCard without destroying it, hands the GameObject to the
    /// caller, and re-spaces the remaining cards. Returns null when no card matches; Unity's bool
    /// conversion also treats a destroyed component as absent.
    /// </summary>
    public GameObject  GetCardEatOrMove(string card)
    {
        CardController cardView = GetCardViewWithValue(card);
        if (cardView)
        {
            ListCard.Remove(cardView.gameObject);
            StartCoroutine(ResortPhomCard());
            return cardView.gameObject;
        }
            
        return null;
    }

    /// <summary>
    /// Every tween is started in the first frame, before the yield. Cards keep list order from
    /// startX outward, and SetAsLastSibling in that order makes later cards draw over earlier ones.
    /// </summary>
    IEnumerator ResortPhomCard()
    {
        for (int i = 0; i < ListCard.Count; i++)
        {
            GameObject _card = ListCard[i];
            float cardPosx = i * Cardwidth * 0.7f + startX;
            Vector3 _localCardNewpos = new Vector3(cardPosx, 0, 0);
            TweenPosition _twPos = TweenPosition.Begin(_card, 0.3f, _localCardNewpos);
            _twPos.onFinished.Clear();
           _card.transform.SetAsLastSibling();
        }
        yield return true;
    }

    /// <summary>
    /// Clears ListCard without destroying its old children, then clones each source card into a
    /// layout centred on zero. With 4 cards _numberCards is 2, so the slots are -98, -49, 0 and 49;
    /// with 3 cards they are -49, 0 and 49.
    /// </summary>
    public void SetPhomCard(List<GameObject> _phomCards)
    {
        ListCard.Clear();
        int _numberCards = _phomCards.Count / 2;
        for (int i = 0; i < _phomCards.Count; i++)
        {
            GameObject card = _phomCards[i];
            var newCard = (GameObject)Instantiate(card, card.transform.position, Quaternion.identity);
            Vector3 _cardPos = new Vector3((i - _numberCards) * 0.7f * Cardwidth, 0, 0);
            newCard.transform.SetParent(gameObject.transform);
            newCard.transform.localScale = new Vector3(1, 1, 1);
            Vector3 _localNewpos = _cardPos;
            RectTransform _rect = newCard.GetComponent<RectTransform>();
            _rect.sizeDelta = new Vector2(Cardwidth , CardHeight );
            newCard.GetComponent<UnityEngine.UI.Image>().raycastTarget = false;
            ListCard.Add(newCard);
            newCard.transform.SetAsLastSibling();
            Outline outline = newCard.GetComponent<Outline>();
            // Disabling the EventTrigger stops the cloned card from receiving drag handling; the
            // red border marks cards placed this way.
            UnityEngine.EventSystems.EventTrigger eventTrigger = newCard.GetComponent<UnityEngine.EventSystems.EventTrigger>();
            if (eventTrigger != null)
                eventTrigger.enabled = false;
            outline.enabled = false;
            newCard.GetComponent<PhomCardController>().BoderRed.SetActive(true);
            newCard.transform.SetAsLastSibling();
            TweenPosition _twPos = TweenPosition.Begin(newCard, 0.2f, _localNewpos);
            _twPos.onFinished.Clear();
            Destroy(card);
        }

        // Re-applies sibling order in final list order after all clones are parented, so the
        // leftmost card draws at the back.
        for (var i = 0; i < ListCard.Count; i++)
        {
            GameObject _card = ListCard[i];
            _card.transform.SetAsLastSibling();
        }
    }

    /// <summary>
    /// Same centred layout as SetPhomCard, but built from a value string. Splitting "5#18#" with
    /// RemoveEmptyEntries gives two values, so a trailing or doubled "#" adds no empty card. Every
    /// card starts at startPos.
    /// </summary>
    public void SetPhomCardOtherPlayer(string cards, GameObject cardInstance, Vector3 startPos)
    {
        ListCard.Clear();
        string[] delimiters = { "#" };
        string[] _cards = cards.Split(delimiters, System.StringSplitOptions.RemoveEmptyEntries);
        int _numberCards = _cards.Length / 2;
        for (var i = 0; i < _cards.Length; i++)
        {
            var newCard = (GameObject)Instantiate(cardInstance, startPos, Quaternion.identity);
            newCard.transform.SetParent(gameObject.transform);
            newCard.SetActive(true);
            newCard.GetComponent<CardController>().OpenCard(_cards[i]);
            newCard.transform.localScale = new Vector3(1, 1, 1);
            RectTransform _rect = newCard.GetComponent<RectTransform>();
            _rect.sizeDelta = new Vector2(Cardwidth, CardHeight);
            newCard.GetComponent<UnityEngine.UI.Image>().raycastTarget = false;
            Vector3 _cardPos = new Vector3((i - _numberCards) * 0.7f * Cardwidth, 0, 0);
            ListCard.Add(newCard);
            newCard.transform.SetAsLastSibling();
            Outline outline = newCard.GetComponent<Outline>();
            outline.enabled = false;
            newCard.GetComponent<PhomCardController>().BoderRed.SetActive(true);
            TweenPosition _twPos = TweenPosition.Begin(newCard, 0.2f, _cardPos);
            UnityEngine.EventSystems.EventTrigger eventTrigger = newCard.GetComponent<UnityEngine.EventSystems.EventTrigger>();
            if (eventTrigger != null)
                eventTrigger.enabled = false;
            _twPos.onFinished.Clear();
      
        }
    }
    
    /// <summary>
    /// Appends cards with yellow borders after the current last card, so ListCard must already hold
    /// at least one card. Slots follow that card's present local x: with a last x of 0, the new
    /// cards go to 49, 98 and so on. ResortListCard then re-lays the whole row.
    /// </summary>
    public void SetPhomGuiCardOtherPlayer(string cards, GameObject cardInstance, Vector3 startPos)
    {
        string[] delimiters = { "#" };
        string[] _cards = cards.Split(delimiters, System.StringSplitOptions.RemoveEmptyEntries);
        var lastCard = ListCard[ListCard.Count - 1];
        var lastCardPos = lastCard.transform.localPosition.x;
        for (var i = 0; i < _cards.Length; i++)
        {
            var newCard = (GameObject)Instantiate(cardInstance, startPos, Quaternion.identity);
            newCard.transform.SetParent(gameObject.transform);
            newCard.SetActive(true);
            newCard.GetComponent<CardController>().OpenCard(_cards[i]);
            newCard.transform.localScale = new Vector3(1, 1, 1);
            RectTransform _rect = newCard.GetComponent<RectTransform>();
            _rect.sizeDelta = new Vector2(Cardwidth, CardHeight);
            newCard.GetComponent<UnityEngine.UI.Image>().raycastTarget = false;
            Vector3 _cardPos = new Vector3((lastCardPos) + (i + 1) * 0.7f * Cardwidth, 0, 0);
            ListCard.Add(newCard);
            newCard.transform.SetAsLastSibling();
            Outline outline = newCard.GetComponent<Outline>();
            outline.enabled = false;
            newCard.GetComponent<PhomCardController>().BoderYellow.SetActive(true);
            TweenPosition _twPos = TweenPosition.Begin(newCard, 0.2f, _cardPos);
            _twPos.onFinished.Clear();
            UnityEngine.EventSystems.EventTrigger eventTrigger = newCard.GetComponent<UnityEngine.EventSystems.EventTrigger>();
            if (eventTrigger != null)
                eventTrigger.enabled = false;
        }
        StartCoroutine(ResortListCard());
    }


    /// <summary>
    /// GameObject counterpart of SetPhomGuiCardOtherPlayer. It uses the same precondition and
    /// placement after the last card, and destroys each source after cloning.
    /// </summary>
    public void AddPhomGuiCard(List<GameObject> _phomCards)
    {
        var lastCard = ListCard[ListCard.Count - 1];
        var lastCardPos = lastCard.transform.localPosition.x;
        for (var i = 0; i < _phomCards.Count; i++)
        {
            GameObject card = _phomCards[i];
            var newCard = (GameObject)Instantiate(card, card.transform.position, Quaternion.identity);
            Vector3 _cardPos = new Vector3((lastCardPos) + (i + 1) * 0.7f * Cardwidth, 0, 0);
            newCard.transform.SetParent(gameObject.transform);
            newCard.transform.localScale = new Vector3(1, 1, 1);
            Vector3 _localNewpos = _cardPos;
            RectTransform _rect = newCard.GetComponent<RectTransform>();
            _rect.sizeDelta = new Vector2(Cardwidth, CardHeight);
            newCard.GetComponent<UnityEngine.UI.Image>().raycastTarget = false;
            ListCard.Add(newCard);
            newCard.transform.SetAsLastSibling();
            Outline outline = newCard.GetComponent<Outline>();
            outline.enabled = false;
            newCard.GetComponent<PhomCardController>().BoderYellow.SetActive(true);
            TweenPosition _twPos = TweenPosition.Begin(newCard, 0.2f, _localNewpos);
            _twPos.onFinished.Clear();
            Destroy(card);
        }
        StartCoroutine(ResortListCard());
    }


    /// <summary>
    /// Destroy is deferred to the end of the frame, so the children are still present for the rest
    /// of the frame even though ListCard is already empty.
    /// </summary>
    public void ResetCards()
    {
        ListCard.Clear();
        foreach (Transform child in gameObject.transform)
        {
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// The 0.3 s wait lets the 0.2 s insertion tweens finish before the cards are moved again.
    /// </summary>
    IEnumerator ResortListCard()
    {
        yield return new WaitForSeconds(0.3f);
        // The ascending sort is walked from the end, so the card with the highest PhomCardByType
        // lands in the first slot. With three cards, the highest goes to -90, the middle one to
        // -41 and the lowest to 8.
        ListCard = ListCard.OrderBy(o => o.GetComponent<PhomCardController>().PhomCardByType()).ToList();
        for (int i = 0; i < ListCard.Count; i++)
        {
            float cardPosx = i * Cardwidth * 0.7f + startX;
            GameObject cardView = ListCard[ListCard.Count - 1 - i];
            Vector3 _cardPos = new Vector3(cardPosx, 0, 0);
            TweenPosition _twPos = TweenPosition.Begin(cardView, 0.15f, _cardPos);
            _twPos.onFinished.Clear();
            cardView.transform.SetAsLastSibling();
            // The slot is stored in _onHandPos, the position that PhomCardController.EndDrag
            // tweens a card back to.
            cardView.GetComponent<CardController>()._onHandPos = _cardPos;
        }

        yield return true;
    }

    /// <summary>
    /// Rebuilds the row from a value string, with every card starting at the local origin. isEat
    /// chooses whether the red border shows, and ResortListCard then spreads the cards out.
    /// </summary>
    public void ShowPlayCard(string cards, GameObject cardInstance, bool isEat)
    {
        ListCard.Clear();
        string[] delimiters = { "#" };
        string[] _cards = cards.Split(delimiters, System.StringSplitOptions.RemoveEmptyEntries);
        for (var i = 0; i < _cards.Length; i++)
        {
            var newCard = (GameObject)Instantiate(cardInstance, new Vector3(0, 0, 0), Quaternion.identity);
            newCard.transform.SetParent(gameObject.transform);
            newCard.SetActive(true);
            newCard.GetComponent<CardController>().OpenCard(_cards[i]);
            newCard.transform.localScale = new Vector3(1, 1, 1);
            RectTransform _rect = newCard.GetComponent<RectTransform>();
            _rect.sizeDelta = new Vector2(Cardwidth, CardHeight);
            newCard.GetComponent<UnityEngine.UI.Image>().raycastTarget = false;
            Vector3 _cardPos = new Vector3(0, 0, 0);
            ListCard.Add(newCard);
            newCard.transform.SetAsLastSibling();
            Outline outline = newCard.GetComponent<Outline>();
            outline.enabled = false;
            newCard.GetComponent<PhomCardController>().BoderRed.SetActive(isEat);
            TweenPosition _twPos = TweenPosition.Begin(newCard, 0.2f, _cardPos);
            _twPos.onFinished.Clear();
        }
        StartCoroutine(ResortListCard());
    }

}
