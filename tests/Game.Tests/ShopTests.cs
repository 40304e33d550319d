/*
 * Drives the shop popup after a login that loads three shop entries. The tests check which tabs
 * show and which opens first, the card top-up form's local checks and server credit, in-app
 * purchases that pay only when approved, and the SMS path that asks for the carrier before
 * sending. The helpers open the popup through HomeController and reach each popup's DialogManager
 * through its CanvasManager. Balances are compared with Harness.Settings.StartMoney, so each test
 * relies on starting from a fresh login.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests
{
    static void LogInWithShopList()
    {
        Harness.LogIn();
        // The other tests remove from or rely on these three entries, so the shop is only opened
        // once all three have loaded.
        Harness.RunUntil(() => BaseGameController.ListShop.Count == 3, 30f, "the shop list");
    }

    static ShopController OpenShop()
    {
        Commands.Run("call HomeController.MoneyPopupAction");
        Harness.RunFor(0.1f);
        return Host.FindActive("PopUpMoney(Clone)").GetComponent<ShopController>();
    }

    static DialogManager Dialog(string popup)
    {
        return Host.FindActive(popup).GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>();
    }

    static void SubmitCard(string serial, string pin)
    {
        // The card form is opened only when it is not already showing, so repeated submissions
        // reuse the same form.
        if (Host.FindActive("PopUpCard(Clone)") == null) Commands.Run("click BtnNapThe");
        MoneyController form = Host.FindActive("PopUpCard(Clone)").GetComponent<MoneyController>();
        form.TxtSerial.text = serial;
        form.TxtPin.text = pin;
        Host.Click(Dialog("PopUpCard(Clone)").btn2);
    }

    [Fact]
    public void OpeningTheShopShowsTheTabsAndTheirItems()
    {
        LogInWithShopList();
        // The list is copied and cleared so that opening the shop hits the empty case and shows
        // its load error; it is put back before the real open.
        List<ShopModel> list = new List<ShopModel>(BaseGameController.ListShop);
        BaseGameController.ListShop.Clear();
        Commands.Run("call HomeController.MoneyPopupAction");
        Harness.RunUntil(() => Harness.Shows("Không tải được mệnh giá NẠP, vui lòng khởi động lại GAME!"));
        BaseGameController.ListShop.AddRange(list);
        ShopController shop = OpenShop();
        // With card items present, the Card tab starts switched on and all three tabs are visible.
        Assert.True(shop.Card.isOn && shop.IAP.gameObject.activeSelf && shop.SMS.gameObject.activeSelf);
        Assert.True(Harness.Shows("10,000 VND") && Harness.Shows("11,000 Chip") && Harness.Shows("110,000 Chip"));
        Commands.Run("click IAP");
        Harness.RunFor(0.1f);
        Assert.True(Harness.Shows("22,000 VND") && Harness.Shows("100,000 Chip"));
        Assert.False(Harness.Shows("11,000 Chip"));
        Commands.Run("click SMS");
        Harness.RunFor(0.1f);
        Assert.True(Harness.Shows("8,000 Chip") && !Harness.Shows("22,000 VND"));
        Assert.True(!shop.Card.isOn && !shop.IAP.isOn && shop.IAP.transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void WithoutCardItemsInAppOpensFirstAndTheCardTabIsHidden()
    {
        LogInWithShopList();
        // Dropping the first entry removes the card items, so IAP must open first and both the
        // Card tab and Thecao must be hidden.
        BaseGameController.ListShop.RemoveAt(0);
        ShopController shop = OpenShop();
        Assert.True(shop.IAP.isOn && shop.SMS.gameObject.activeSelf);
        Assert.False(shop.Card.gameObject.activeSelf || Host.FindActive("Thecao") != null);
        Assert.True(Harness.Shows("109,000 VND"));
    }

    [Fact]
    public void CardTopUpChecksTheFormAndCreditsTheCard()
    {
        LogInWithShopList();
        OpenShop();
        // Empty pin and empty serial must be refused locally: the count of type-69 requests stays
        // the same until a complete form is sent.
        int sent = Harness.Server.Received(69);
        SubmitCard("S50000", "");
        Harness.RunUntil(() => Harness.Shows("Mã thẻ không hợp lệ"));
        SubmitCard("", "P50000");
        Harness.RunUntil(() => Harness.Shows("Số serial thẻ không hợp lệ"));
        Assert.Equal(sent, Harness.Server.Received(69));
        // Pin P1 is rejected by the server with the balance unchanged; P50000 credits StartMoney +
        // 55,000, and the form then closes.
        SubmitCard("S50000", "P1");
        Harness.RunUntil(() => Harness.Shows("Thẻ không hợp lệ."));
        Assert.Equal(Harness.Settings.StartMoney, BaseGameController.myPlayer.Money);
        SubmitCard("S50000", "P50000");
        Harness.RunUntil(() => Harness.Shows("Nạp thẻ thành công, bạn nhận được 55,000 Chip."));
        Assert.Equal(Harness.Settings.StartMoney + 55000, BaseGameController.myPlayer.Money);
        Harness.RunFor(0.1f);
        Assert.True(Harness.Shows(MPHelper.FormatMoney(BaseGameController.myPlayer.Money)));
        Assert.Null(Host.FindActive("PopUpCard(Clone)"));
    }

    [Fact]
    public void InAppPurchaseIsDeclinedUnlessPaid()
    {
        LogInWithShopList();
        OpenShop();
        Commands.Run("click IAP");
        Harness.RunFor(0.1f);
        Commands.Run("click ShopCell(Clone)");
        Harness.RunUntil(() => Harness.Shows("Giao dịch không thành công."));
        Assert.Equal(Harness.Settings.StartMoney, BaseGameController.myPlayer.Money);
        // Without approval the first purchase is declined and pays nothing; once the next purchase
        // is approved, it adds 20,000.
        UnityPurchasing.ApproveNextPurchase();
        Commands.Run("click ShopCell(Clone)");
        Harness.RunUntil(() => Harness.Shows("Mua thành công, bạn nhận được 20,000 Chip."));
        Assert.Equal(Harness.Settings.StartMoney + 20000, BaseGameController.myPlayer.Money);
        Assert.True(Harness.Shows(MPHelper.FormatMoney(BaseGameController.myPlayer.Money)));
    }

    [Theory]
    [InlineData(true, "V NAP 10")]
    [InlineData(false, "NAP 10")]
    public void SmsAsksTheCarrierAndSendsItsSyntax(bool viettel, string syntax)
    {
        LogInWithShopList();
        OpenShop();
        Commands.Run("click SMS");
        Harness.RunFor(0.1f);
        // Calls is read and cleared only under its lock, and clearing it here keeps earlier sends
        // out of the check.
        lock (AndroidJavaObject.Calls) AndroidJavaObject.Calls.Clear();
        Commands.Run("click ShopCell(Clone)");
        Harness.RunUntil(() => Harness.Shows("SIM bạn có phải mạng Viettel không?"));
        DialogManager ask = Dialog("Popup(Clone)");
        // Answering yes (btn1) sends "V NAP 10"; closing the question sends "NAP 10". Both go
        // through sendSMS to 8785.
        Host.Click(viettel ? ask.btn1 : ask.btnClose);
        lock (AndroidJavaObject.Calls) Assert.Contains("android.plugin.game.v68.CommonHelper.sendSMS(8785," + syntax + ")", AndroidJavaObject.Calls);
    }
}
