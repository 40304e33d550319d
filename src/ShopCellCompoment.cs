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

    public void setDataShop(ItemShopModel userData)
    {
        TxtMoneyVN.text = MPHelper.FormatGameMoney(userData.Money) + " VND";
        // Shows the amount plus its bonus percent. Example: VirtualAmt 100000 at percentRate 20
        // shows 120000. Dividing by 100f keeps fractional percents.
        TxtMoneyGame.text = MPHelper.FormatGameMoney(userData.VirtualAmt + userData.VirtualAmt * userData.percentRate/100f )+" "+BaseGameController.appConfig.gameConFig.Currency ;
        // Syntax fields and Number are only overwritten when a syntax exists, so a reused cell can
        // keep values from an earlier item.
        if (userData.Syntax1 != null || userData.Syntax2 != null)
        {
            this.Syntax1 = userData.Syntax1;
            this.Syntax2 = userData.Syntax2;
            this.Number = userData.Number;
        }
        this.Id = userData.Id;
    }
}
