/*
 * Builds the shop screen from the shared BaseGameController.ListShop and sends each purchase down
 * the path for its type: 1 is SMS, 2 is card top-up and 3 is in-app purchase. Start scans the list
 * to decide which tabs exist and which one opens first, and SelectType switches tabs later, with
 * CurrentTab tracking the open one. LoadShopUI fills ListShopUI with cells whose click handlers
 * call SelectItemList, which reads the clicked cell from the EventSystem and dispatches it. The
 * card path keeps its popup in popupmoney so that SubmitInfoCard can read it and CardSuccess can
 * destroy it before playing the coin animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShopController : MonoBehaviour
{
    /// <summary>
    /// Holds the one live card popup: ShopCard destroys any old one before replacing it, and
    /// CardSuccess destroys it.
    /// </summary>
    [SerializeField] GameObject popupmoney;
    /// <summary>
    /// Prefab cloned by LoadShopUI for both the SMS and the IAP lists.
    /// </summary>
    [SerializeField] GameObject ShopCell;
    [SerializeField] GameObject ShopCellCardIAP;
    /// <summary>
    /// Parent of the SMS and IAP cells. ClearList destroys every child here before each reload.
    /// </summary>
    [SerializeField] GameObject ListShopUI;
    [SerializeField] GameObject Thecao;

    [SerializeField] GameObject MenhGiaGroup;
    /// <summary>
    /// Type-2 entries from LoadMenhGia are built from ItemMenhGia and parented under ListMenhGia,
    /// apart from ListShopUI.
    /// </summary>
    [SerializeField] GameObject ListMenhGia;
    [SerializeField] GameObject ItemMenhGia;
    /// <summary>
    /// ChuY is shown only while the SMS tab is open.
    /// </summary>
    [SerializeField] GameObject ChuY;

    public ToggleGroup Group;
    public Toggle Card;
    public Toggle IAP;
    public Toggle SMS;
    /// <summary>
    /// Compared in SelectType so that picking the open tab again does nothing. Start sets it to the
    /// first tab chosen by priority.
    /// </summary>
    public Toggle CurrentTab;

    public GameObject Canvas;
    public GameObject From;
    public GameObject To;

    void Start()
    {
        // A flag turns true when at least one ListShop entry has that type. Type values other than
        // 1, 2 and 3 are ignored.
        bool tabSms = false, tabCard = false, tabIAP = false;
        for(int i = 0; i< BaseGameController.ListShop.Count; i++)
        {
            ShopModel shopModel = BaseGameController.ListShop[i];
            if(shopModel.Type == 1)
                tabSms = true;
            else if(shopModel.Type == 2)
                tabCard = true;
            else if(shopModel.Type == 3)
                tabIAP = true;

        }
        // When several types exist, card wins, then IAP, then SMS. If none exist, no tab is
        // switched on and CurrentTab keeps its serialized value.
        if (tabCard)
        {
            CurrentTab = Card;
            Card.isOn = true;
            ChuY.SetActive(false);
            // The card tab shows its items under ListMenhGia, so ListShopUI is only emptied here.
            ClearList();
            StartCoroutine(LoadMenhGia());
        }
        else if (tabIAP)
        {
            CurrentTab = IAP;
            IAP.isOn = true;
            ChuY.SetActive(false);
            Thecao.SetActive(false);
            StartCoroutine(LoadShopUI(3, ShopCell));
        }
        else if (tabSms)
        {
            CurrentTab = SMS;

            SMS.isOn = true;
            ChuY.SetActive(true);
            Thecao.SetActive(false);
            StartCoroutine(LoadShopUI(1, ShopCell));
        }

        // Runs after isOn has been set, so the chosen tab hides its first child and the others
        // keep showing theirs.
        showHideBackground(Card);
        showHideBackground(IAP);
        showHideBackground(SMS);

        // Tabs with no matching entries are hidden. Thecao ends up visible exactly when a card
        // entry exists.
        if (!tabSms)
        {
            SMS.gameObject.SetActive(false);
        }
        if (!tabCard)
        {
            Card.gameObject.SetActive(false);
            Thecao.SetActive(false);
        }
        else
        {
            Thecao.SetActive(true);
        }
        if (!tabIAP)
        {
            IAP.gameObject.SetActive(false);
        }
    }


    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Takes the toggle the player picked. The card branch only empties ListShopUI, while SMS and
    /// IAP rebuild it through LoadShopUI.
    /// </summary>
    public void SelectType(Toggle toggle)
    {
        if (this.CurrentTab == toggle)
            return;

        if (toggle == Card)
        {
            ChuY.SetActive(false);
            Thecao.SetActive(true);
            ClearList();
        }
        else if (toggle == SMS)
        {
            ChuY.SetActive(true);
            Thecao.SetActive(false);
            StartCoroutine(LoadShopUI(1, ShopCell));
        }
        else if (toggle == IAP)
        {
            ChuY.SetActive(false);
            Thecao.SetActive(false);
            StartCoroutine(LoadShopUI(3, ShopCell));
        }
        // Refreshes both the old and the new tab from their isOn values at this moment. CurrentTab
        // changes only afterwards, so the old tab can still be reached here.
        showHideBackground(this.CurrentTab);
        showHideBackground(toggle);

        this.CurrentTab = toggle;
    }

    private void showHideBackground(Toggle toggle)
    {
        // Child 0 of a toggle acts as its off-state background: active while the toggle is off,
        // hidden while it is on.
        toggle.transform.GetChild(0).gameObject.SetActive(!toggle.isOn);
    }

    private void ClearList()
    {
        // Destroy takes effect at the end of the frame, so destroying children while iterating
        // over this transform is fine, and the old cells stay in the hierarchy until then.
        foreach (Transform item in ListShopUI.transform)
        {
            Destroy(item.gameObject);
        }
    }

    public void ShowHideMenhGia()
    {
        MenhGiaGroup.SetActive(!MenhGiaGroup.activeSelf);
    }

    /// <summary>
    /// Creates one cell per ListShopModel entry in every ListShop group whose Type equals type. For
    /// example, two type-3 groups holding 4 and 2 models give 6 cells. All the work happens before
    /// the single yield, so the whole list is built in the coroutine's first step.
    /// </summary>
    IEnumerator LoadShopUI(int type, GameObject _ShopCell)
    {
        ClearList();
        for (int i = 0; i < BaseGameController.ListShop.Count; i++)
        {
            if (BaseGameController.ListShop[i].Type == type)
            {
                for (int j = 0; j < BaseGameController.ListShop[i].ListShopModel.Count; j++)
                {
                    GameObject _shopcellUI = (GameObject)Instantiate(_ShopCell, _ShopCell.transform.position, Quaternion.identity);
                    _shopcellUI.GetComponent<ShopCellCompoment>().setDataShop(BaseGameController.ListShop[i].ListShopModel[j]);
                    _shopcellUI.transform.SetParent(ListShopUI.transform);
                    // SetParent keeps the world scale by changing the local scale, so the local
                    // scale is forced afterwards.
                    _shopcellUI.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);

                    Button tempButton = _shopcellUI.GetComponent<Button>();
                    // The closure captures type, so each cell reports the list it came from. Which
                    // cell was clicked is read later from the EventSystem.
                    tempButton.onClick.AddListener(() => {
                        SelectItemList(type);
                    });
                }
            }
        }
        yield return true;
    }


    /// <summary>
    /// Follows the same pattern as LoadShopUI, but only for type 2 and into ListMenhGia. These
    /// cells start at the origin and get no click listener here.
    /// </summary>
    IEnumerator LoadMenhGia()
    {
        foreach (Transform child in ListMenhGia.transform)
        {
            Destroy(child.gameObject);
        }
        for (int i = 0; i < BaseGameController.ListShop.Count; i++)
        {
            if (BaseGameController.ListShop[i].Type == 2)
            {
                for (int j = 0; j < BaseGameController.ListShop[i].ListShopModel.Count; j++)
                {
                    GameObject _shopcellUI = (GameObject)Instantiate(ItemMenhGia, Vector3.zero, Quaternion.identity);
                    _shopcellUI.GetComponent<ItemMenhGia>().setDataShop(BaseGameController.ListShop[i].ListShopModel[j]);
                    _shopcellUI.transform.SetParent(ListMenhGia.transform);
                    _shopcellUI.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                }
            }
        }
        yield return true;
    }

    // select item in list
    public void SelectItemList(int type)
    {

        // The clicked button is taken from EventSystem.current rather than passed in, so this must
        // run during the click that selected it. Type values other than 1, 2 and 3 do nothing.
        GameObject itemSelect = EventSystem.current.currentSelectedGameObject;

        ShopCellCompoment shopCell = itemSelect.GetComponent<ShopCellCompoment>();

        switch (type)
        {
            case 1:
                CheckViettelSim(type, shopCell);
                break;
            case 2:
                ShopCard();
                break;
            case 3:
                ShopIAP(shopCell);
                break;
        }
    }


    /// <summary>
    /// Shows a two-button dialog before sending. btn1 sends with Syntax1 and btnClose sends with
    /// Syntax2, so closing the dialog still sends an SMS.
    /// </summary>
    private void CheckViettelSim(int type, ShopCellCompoment itemSelect)
    {
        GameObject popup = Instantiate<GameObject>(GameUIInstance.GetPopup());
        popup.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().setNotificationText("SIM bạn có phải mạng Viettel không?");
        popup.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);

        popup.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().btn1.GetComponent<Button>().onClick.AddListener(() =>
        {
            ShopSMS(type, itemSelect, true);
        });

        popup.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().btnClose.GetComponent<Button>().onClick.AddListener(() =>
        {
            ShopSMS(type, itemSelect, false);
        });
    }

    [System.Runtime.InteropServices.DllImport("__Internal")]
    extern public static void initializeSendSMS(string PhoneNumber, string body);


    private void ShopSMS(int type, ShopCellCompoment itemSelect, bool viettel)
    {
        // Prepending string.Empty turns the cell's Number into the destination string.
        if (viettel)
            SendSMS(string.Empty + itemSelect.Number, itemSelect.Syntax1);
        else
            SendSMS(string.Empty + itemSelect.Number, itemSelect.Syntax2);
    }

    private void SendSMS(string phoneNo, string msg)
    {
        // Gets Unity's current Android activity and passes it to the plugin instance through
        // setContext before sendSMS is called.
        AndroidJavaObject currentActivity;
        using (AndroidJavaClass actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            currentActivity = actClass.GetStatic<AndroidJavaObject>("currentActivity");
        }

        using (AndroidJavaClass playerActivityContext = new AndroidJavaClass("android.plugin.game.v68.CommonHelper"))
        {
            if (playerActivityContext != null)
            {
                AndroidJavaObject plugin;
                plugin = playerActivityContext.CallStatic<AndroidJavaObject>("instance");
                plugin.Call("setContext", currentActivity);
                plugin.Call("sendSMS", phoneNo, msg);
            }
        }
    }

    // show popup card
    private void ShopCard()
    {
        // The btn2 listener reads the popupmoney field when clicked, so it always submits the
        // popup that is current at that moment.
        GameUIInstance.InitInstance();
        if (popupmoney != null) Destroy(popupmoney);
        popupmoney = Instantiate<GameObject>(GameUIInstance.GetPopUpCard());
        popupmoney.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);

        popupmoney.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().btn2.GetComponent<Button>().onClick.AddListener(() =>
        {
            SubmitInfoCard(popupmoney);
        });
    }

    // IAP
    private void ShopIAP(ShopCellCompoment itemSelect)
    {
        // The cell's Id, as text, is the product id passed to PurchaserIAP on this same
        // GameObject.
        string productId = itemSelect.Id.ToString();
        MPHelper.DebugLog("Buy productID:" + productId);
        gameObject.GetComponent<AssemblyCSharp.PurchaserIAP>().BuyConsumable(productId);
    }

    // button addMoney

    public void SubmitInfoCard(GameObject popupmoney)
    {
        string serialCode = popupmoney.GetComponent<MoneyController>().TxtSerial.text;
        string cardCode = popupmoney.GetComponent<MoneyController>().TxtPin.text;
        int cardId = popupmoney.GetComponent<MoneyController>().IdCard;

        // The pin is checked before the serial, so when both are empty only the pin message
        // appears. The loading indicator and the request happen only when both are non-empty.
        if (cardCode.Length == 0)
        {
            GameUIInstance.InitInstance();
            GameObject popup1 = Instantiate<GameObject>(GameUIInstance.GetNotificationOutGame());
            popup1.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().setNotificationText("Mã thẻ không hợp lệ");
            popup1.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
        }
        else if (serialCode.Length == 0)
        {
            GameUIInstance.InitInstance();
            GameObject popup1 = Instantiate<GameObject>(GameUIInstance.GetNotificationOutGame());
            popup1.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().setNotificationText("Số serial thẻ không hợp lệ");
            popup1.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
        }
        else
        {
            BaseGameController.topController.showProgressLoading("Nạp thẻ");
            var data = GetAddMoney(serialCode, cardCode, cardId);
            UDPConnection.getInstance().sendRequest(data);
        }
    }

    /// <summary>
    /// Key "0" carries the service code, the same key the splash reads back as the command. cardId
    /// goes under "type".
    /// </summary>
    public static JSONObject GetAddMoney(string serial, string pin, int type)
    {
        JSONObject jobj = new JSONObject(JSONObject.Type.OBJECT);
        jobj.AddField("0", (int)GameBoardServiceType.ADD_MONEY);
        jobj.AddField("serial", serial);
        jobj.AddField("pin", pin);
        jobj.AddField("type", type);
        return jobj;
    }


    public void CardSuccess()
    {
        if (popupmoney != null) Destroy(popupmoney);
        ShowCoin();
    }


    /// <summary>
    /// The context menu entry lets the coin animation be triggered from the Inspector.
    /// </summary>
    [ContextMenu("Show Coin")]
    private void ShowCoin()
    {
        BaseGameController.ShowCoin(Canvas, From, To, new Vector3(30f, 70f, 0));
    }
}
