/*
 * Drives one draggable card in the player's hand. Awake registers a Drag handler on the card's
 * EventTrigger, and each drag step moves the card by the pointer's movement and asks the parent's
 * OnhandCardController to check for a swap. BeginDrag raises the card in sibling order. EndDrag
 * tweens it back to its stored _onHandPos, and when that tween finishes it has the parent re-sort
 * its list by index. Three border objects and an instantiated effect show the card's highlight
 * state, and two helpers remap _cardValue into other numeric orderings.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PhomCardController : CardController {

	[SerializeField]
    public GameObject BoderBlue;

	[SerializeField]
    public GameObject BoderRed;

	[SerializeField]
    public GameObject BoderYellow;

    /// <summary>
    /// Cached RectTransform of this card, set in Awake and used as the reference rect when
    /// converting pointer positions.
    /// </summary>
    RectTransform drag;
    /// <summary>
    /// Effect instance created by ShowAnimationCanEat, kept so that a later hide call can destroy
    /// it.
    /// </summary>
    GameObject _eatCardAnimation;

    public bool IsPhom = false;

    /// <summary>
    /// Turns off all three borders; the eat effect is left as it is.
    /// </summary>
    public void reset() {
        BoderBlue.SetActive(false);
        BoderRed.SetActive(false);
        BoderYellow.SetActive(false);
    }
    private void Awake()
    {
        AddListener(EventTriggerType.Drag, MoveCard); 
        drag = transform as RectTransform;
    }

    /// <summary>
    /// Appends an entry to the card's existing EventTrigger component, so the card must carry one;
    /// the lambda casts the event to PointerEventData before forwarding it.
    /// </summary>
    private void AddListener(EventTriggerType type, UnityEngine.Events.UnityAction<PointerEventData> call)
    {
        EventTrigger trigger = GetComponent<EventTrigger>();
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = type;
        entry.callback = new EventTrigger.TriggerEvent();
        entry.callback.AddListener((BaseEventData baseEventData) => {
            call(baseEventData as PointerEventData);
        });
        trigger.triggers.Add(entry);
    }

    public void ShowAnimationCanEat(bool show)
    {
        BoderBlue.SetActive(show);
        if (show)
        {
            var prefab = Resources.Load("UI/Phom/EatCard") as GameObject;

            // The effect is placed at the red border's world position; assigning the parent keeps
            // that world position, and scale is then reset to 1.
            _eatCardAnimation = (GameObject)Instantiate(prefab, BoderRed.transform.position, Quaternion.identity);
            _eatCardAnimation.transform.parent = gameObject.transform;
            _eatCardAnimation.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            if(_eatCardAnimation != null)
                Destroy(_eatCardAnimation);
        }
    }
    public void MoveCard(PointerEventData eventData)
    {
        Vector2 position;
        // The current pointer point and the previous one (position minus delta) are both converted
        // into this rect's local space, so their difference is the movement in local units, which
        // is added to localPosition.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(drag, eventData.position, eventData.pressEventCamera, out position);
        Vector2 lastPosition;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(drag, eventData.position - eventData.delta, eventData.pressEventCamera, out lastPosition);
        Vector3 dragPosi = new Vector3(drag.localPosition.x + (position.x - lastPosition.x), drag.localPosition.y + (position.y - lastPosition.y), drag.localPosition.z);
        transform.localPosition = dragPosi;
        //swap item
        MPHelper.DebugLog("move cards pos :" + this.gameObject.transform.position.ToString());
        // The card's parent must carry an OnhandCardController, which decides on each drag step
        // whether this card should swap with a neighbour.
        OnhandCardController onhandCardController = transform.parent.gameObject.GetComponent<OnhandCardController>();
        onhandCardController.CheckSwapCard(this.gameObject);
    }

    public void BeginDrag()
    {
        MPHelper.DebugLog("BeginDrag :");
        // UI draws later siblings over earlier ones, so the dragged card renders above the rest of
        // the hand.
        transform.SetAsLastSibling();
    }
    public void EndDrag()
    {
        MPHelper.DebugLog("EndDrag :");
        TweenPosition _twPos = TweenPosition.Begin(gameObject, 0.1f, gameObject.GetComponent<CardController>()._onHandPos);
        // Clearing first leaves FinishEndDarg as the only callback, so repeated drags do not pile
        // up handlers.
        _twPos.onFinished.Clear();
        EventDelegate.Add(_twPos.onFinished, FinishEndDarg);
        IsSelect = false;
        var outline = gameObject.GetComponent<Outline>();
        outline.enabled = false;
    }

    public void FinishEndDarg() 
    {
        OnhandCardController cardController = transform.parent.gameObject.GetComponent<OnhandCardController>();
        cardController.SortListCardByIndex();
    }

    public Vector2 getLocalPointPosition(RectTransform rectTransform, PointerEventData eventData)
    {
        Vector2 localPointPosition;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, eventData.position, eventData.pressEventCamera, out localPointPosition);
        return localPointPosition;
    }

    public int PhomCardByValue()
    {
        MPHelper.DebugLog("PhomCardByValue");
        // Values 1 to 13 and 14 to 26 trade places: 5 becomes 18 and 20 becomes 7. Anything above
        // 26 stays unchanged, and zero or below returns 0.
        if (_cardValue <= 0)
            return 0;
        int cardValue = 0;
        if (_cardValue >= 1 && _cardValue <= 13)
            cardValue = _cardValue + 13;
        else if (_cardValue >= 14 && _cardValue <= 26)
            cardValue = _cardValue - 13;
        else
            cardValue = _cardValue;
        return cardValue;
    }

    public int PhomCardByType()
    {
         MPHelper.DebugLog("PhomCardByType");
        // The remainder is mapped into 1 to 13 rather than 0 to 12: 14 gives 1, 26 gives 13, and
        // 13 also gives 13.
        int cardType = _cardValue % 13;
        if (cardType == 0)
        {
          
            return cardType + 13;
        }
            
        return cardType;
    }
}
