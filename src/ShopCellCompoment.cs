/*
 * Renders one shop package row: the price in VND and the game currency amount including a
 * percentage bonus. It also keeps the package Id, Syntax1, Syntax2 and Number on the cell's public
 * fields.
 */
using UnityEngine;
using UnityEngine.UI;
using UIWidgetsSamples;

public class ShopCellCompoment : MonoBehaviour
{
    [SerializeField]
    private Text TxtMoneyVN;
    [SerializeField]
    private Text TxtMoneyGame;
    [SerializeField]
    private Text TxtMoneyGameOld;

    [SerializeField]
    private Text TxtSyntax;

    [SerializeField]
    public int Id;
    [SerializeField]
    public string Syntax1;
    [SerializeField]
    public string Syntax2;
    [SerializeField]
    public long Number;
    [SerializeField]
    public Button btnClick;
    [SerializeField]
    private Text TxtRate;
    [SerializeField]
    private GameObject Line;

    void Start()
    {

    }

    void Update()
    {

    }

    public void setDataShop(ItemShopModel item)
    {
        TxtMoneyVN.text = MPHelper.FormatGameMoney(item.Money) + " VND";
        // The shown amount adds percentRate percent as a bonus, so a VirtualAmt of 100000 with a
        // rate of 20 gives 100000 + 20000 = 120000.
        TxtMoneyGame.text = MPHelper.FormatGameMoney(item.VirtualAmt + item.VirtualAmt * item.percentRate/100f )+" "+BaseGameController.appConfig.gameConFig.Currency ;
        // Syntax data is copied only when at least one syntax is set, so otherwise the values from
        // a previous item stay on the cell; Id is always replaced.
        if (item.Syntax1 != null || item.Syntax2 != null)
        {
            this.Syntax1 = item.Syntax1;
            this.Syntax2 = item.Syntax2;
            this.Number = item.Number;
        }
        this.Id = item.Id;
    }
}
