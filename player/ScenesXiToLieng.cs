using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Xì Tố and Liêng tables: five seats, the bet buttons, the raise popup (hidden until Tố) and,
/// for Xì Tố, the dialog that offers the dealt cards to open (hidden until the deal).
/// </summary>
public static partial class Scenes
{
    static partial void RegisterXiToLieng()
    {
        Host.RegisterScene("Xi To", () =>
        {
            PlayXiToViewController table = BetTable<PlayXiToViewController>("Xi To");
            GameObject select = (GameObject)Field(table, "SelectCard");
            GameObject dialog = select.GetComponent<CanvasManager>().Dialog;
            XitoSelectCardController choices = dialog.GetComponent<XitoSelectCardController>();
            choices.Card1.GetComponent<Button>().onClick.AddListener(table.SelectCardAction);
            choices.Card2.GetComponent<Button>().onClick.AddListener(table.SelectCardAction);
            select.SetActive(false);
        });
        Host.RegisterScene("Lieng", () => BetTable<PlayLiengController>("Lieng"));
    }

    /// <summary>A table that bets: XEM BÀI (call or check), Tố (the raise popup: plus, minus, slider ticks, call, all-in), Tố Hết, Úp Bỏ.</summary>
    static C BetTable<C>(string name) where C : BaseGamePlayController<IngamePlayerController>
    {
        C table = Table<C, IngamePlayerController>(name, 5, "BtnXemBai:ViewCardAction", "BtnTo:ToAction", "BtnAllIn:AllInAction", "BtnUpBo:UpboAction");
        GameObject popup = (GameObject)Field(table, "ToPopUp");
        BetCallController bet = popup.GetComponent<BetCallController>();
        ((Button)Field(bet, "BtnCall")).onClick.AddListener(() => typeof(C).GetMethod("CallPopupAction").Invoke(table, null));
        ((Button)Field(bet, "BtnAllIn")).onClick.AddListener(() => typeof(C).GetMethod("CallAllInPopupAction").Invoke(table, null));
        foreach (string button in new[] { "BtnPlus:SelectBtnPlus", "BtnMinus:SelectBtnMinus" })
        {
            string[] parts = button.Split(':');
            GameObject child = new GameObject(parts[0]);
            child.transform.SetParent(popup.transform);
            child.AddComponent<Button>().onClick.AddListener(() => typeof(BetCallController).GetMethod(parts[1]).Invoke(bet, null));
        }
        MajorTicks(popup, bet);
        popup.SetActive(false);
        return table;
    }

    static object Field(object owner, string name)
    {
        return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
    }
}
