/*
 * Exercises single widgets in isolation: each test resets the harness, puts the component on a
 * bare GameObject, drives it through its public methods, harness frames or run time, and checks
 * rotation, scale, position, sprite, colour or screen text. The last test instead logs in and
 * clicks buttons by name through Commands.Run, following one click into LuckySpinScene and
 * counting what the server received under 65.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WidgetTests
{
    /// <summary>
    /// Uses the absolute dot product, so q and -q, which are the same rotation, both match; 0.999
    /// allows about 5 degrees, twice acos(0.999).
    /// </summary>
    static bool Near(Quaternion a, Quaternion b) { return Math.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w) > 0.999f; }

    [Fact]
    public void PlayedCardsLieTiltedAndFade()
    {
        Harness.Reset();
        TienLenCardPlaying row = new GameObject("row").AddComponent<TienLenCardPlaying>();
        // Cards are '#'-separated with a trailing '#'; each must come out as an active object
        // named Card plus its value.
        row.setCardPlaying("3#16#29#42#5#");
        Harness.RunFor(0.3f);
        // Tilts follow position, not card value: 10, 0, -10, 0, -10 degrees about Z for positions
        // 0 to 4.
        int[] cards = { 3, 16, 29, 42, 5 }, tilt = { 10, 0, -10, 0, -10 };
        for (int i = 0; i < 5; i++)
            Assert.True(Near(Host.FindActive("Card" + cards[i]).transform.localRotation, Quaternion.Euler(0, 0, tilt[i])), "card " + i);
        row.FadeCard();
        Assert.All(cards, c => Assert.Equal(0.6f, Host.FindActive("Card" + c).GetComponent<Image>().color.r));
    }

    [Fact]
    public void BetLabelPicksTheActionSpriteAndPopsIn()
    {
        Harness.Reset();
        foreach (string art in new[] { "theo", "fold" }) Resources.Load<Sprite>("Image/xito/icon_text_" + art);
        GameObject label = new GameObject("label");
        Image image = label.AddComponent<Image>();
        TextBetTypeComponent bet = label.AddComponent<TextBetTypeComponent>();
        // Status 1 gives the theo sprite at half scale, which must reach one after 0.3 s; status 6
        // has no sprite and clears it.
        bet.UpdateStatusBet(1);
        Assert.Equal("icon_text_theo", image.sprite.name);
        Assert.Equal(0.5f, label.transform.localScale.x);
        Harness.RunFor(0.3f);
        Assert.Equal(Vector3.one, label.transform.localScale);
        bet.UpdateStatusBet(5);
        Assert.Equal("icon_text_fold", image.sprite.name);
        bet.UpdateStatusBet(6);
        Assert.Null(image.sprite);
    }

    [Fact]
    public void OwnerWinShowsTheWinAndExp()
    {
        Harness.Reset();
        // The win text ends with this currency name, so appConfig must be set before updateMoney.
        BaseGameController.appConfig = new AppConfig { gameConFig = new GameConfigModel { Currency = "Chip" } };
        OwnerWinComponent win = new GameObject("win").AddComponent<OwnerWinComponent>();
        win.updateMoney(1234567, 12);
        // 1234567 shows with comma separators after THẮNG, and the exp 12 as a separate text; a
        // zero update leaves one empty text.
        Assert.Equal(new[] { "THẮNG 1,234,567 Chip", "12" }, Host.ScreenTexts());
        win.updateMoney(0, 0);
        Assert.Equal(new[] { "" }, Host.ScreenTexts());
    }

    [Fact]
    public void ScaledUiKeepsItsScaleAndPlace()
    {
        Harness.Reset();
        GameObject ui = new GameObject("ui");
        ui.transform.localScale = new Vector3(2, 3, 5);
        ui.transform.position = new Vector3(10, 20, 0);
        // With isAlign on, scale and position set before the first frame come back on later
        // frames, except that z scale comes back as 1, not 5.
        ui.AddComponent<ScaleUIWithScreen>().isAlign = true;
        Host.Frame();
        ui.transform.localScale = Vector3.one;
        ui.transform.position = Vector3.zero;
        Host.Frame();
        Assert.Equal(new Vector3(2, 3, 1), ui.transform.localScale);
        Assert.Equal(new Vector3(10, 20, 0), ui.transform.position);
    }

    [Fact]
    public void GradientColoursFromBottomToTop()
    {
        Harness.Reset();
        Gradient gradient = new GameObject("title").AddComponent<Gradient>();
        gradient.topColor = new Color32(255, 0, 0, 255);
        gradient.bottomColor = new Color32(0, 0, 255, 255);
        VertexHelper mesh = new VertexHelper();
        // Heights go in out of order, so the gradient must span the lowest and highest y, 0 and
        // 20, not the first and last vertex.
        foreach (float y in new[] { 5f, 0f, 20f }) mesh.AddVert(new UIVertex { position = new Vector3(0, y, 0) });
        gradient.ModifyMesh(mesh);
        UIVertex v = new UIVertex();
        // For y = 5 the blend is 5 / 20 = 0.25 toward top: red 255 × 0.25 = 63.75 and blue 255 ×
        // 0.75 = 191.25, truncated to 63 and 191.
        Color32[] want = { new Color32(63, 0, 191, 255), gradient.bottomColor, gradient.topColor };
        for (int i = 0; i < 3; i++)
        {
            mesh.PopulateUIVertex(ref v, i);
            Assert.Equal(want[i], v.color);
        }
    }

    [Fact]
    public void DieRollsToEachFace()
    {
        Harness.Reset();
        XiNgau die = new GameObject("die").AddComponent<XiNgau>();
        // A fresh die: the X-Z preset ve1 comes first, while the Y target is still zero.
        die.deltaTime = die.deltaH = 1;
        Host.Frame();
        Vector3[] faces = { new Vector3(0, 0, 0), new Vector3(180, 0, 180), new Vector3(0, 90, 90), new Vector3(270, 0, 270), new Vector3(0, 270, 90), new Vector3(0, 90, 0) };
        for (int face = 1; face <= 6; face++)
        {
            // GetMethod with a bare name finds only public methods; ve1 to ve6 are each called by
            // face number.
            typeof(XiNgau).GetMethod("ve" + face).Invoke(die, null);
            Harness.RunFor(0.5f);
            // Each roll must still be under way at 0.5 s and settled by 1.2 s.
            Assert.False(Near(die.transform.localRotation, Quaternion.Euler(faces[face - 1])), "rolling " + face);
            Harness.RunFor(0.7f);
            Assert.True(Near(die.transform.localRotation, Quaternion.Euler(faces[face - 1])), "face " + face);
        }
    }

    [Fact]
    public void SpriteButtonsSoundCloseWheelAndSpin()
    {
        Harness.LogIn();
        Harness.RunFor(1);
        GameObject panel = new GameObject("panel");
        // The local function reads panel when called, so buttons made after panel is reassigned go
        // under the new one.
        GameObject Button(string name)
        {
            GameObject b = new GameObject(name);
            b.transform.SetParent(panel.transform);
            b.AddComponent<ButtonController>();
            return b;
        }
        SpriteRenderer sound = Button("sound_button").AddComponent<SpriteRenderer>();
        // Read with default 1, the pref goes to 0 with off_sound on the first click and back to 1
        // with on_sound on the second.
        foreach (int on in new[] { 0, 1 })
        {
            Commands.Run("click sound_button");
            Assert.Equal(on, PlayerPrefs.GetInt("sound", 1));
            Assert.Equal(on == 1 ? "on_sound" : "off_sound", sound.sprite.name);
        }
        Button("close_button");
        Commands.Run("click close_button");
        Host.Frame();
        // Unity's bool conversion of a destroyed Object is false, so this checks that the close
        // click destroyed the panel after a frame.
        Assert.False(panel);
        panel = new GameObject("panel");
        Button("vongquay");
        Commands.Run("click vongquay");
        Harness.RunUntilScene("LuckySpinScene");
        // Taken before the spin click so the last wait can look for exactly one more.
        int spins = Harness.Server.Received(65);
        Transform button = Host.FindActive("btnspin").transform;
        Commands.Run("click btnspin");
        // The 0.15 s tween ends at 1.2, then another takes the button back.
        Harness.RunUntil(() => Math.Abs(button.localScale.x - 1.2f) < 1e-3f && Math.Abs(button.localScale.y - 1.2f) < 1e-3f, 0.2f, "the end of the tween");
        Harness.RunUntil(() => Harness.Server.Received(65) == spins + 1, 60f, "spin request");
    }
}
