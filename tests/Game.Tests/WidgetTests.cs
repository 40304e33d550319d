using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WidgetTests
{
    [Fact]
    public void BetLabelPicksTheActionSpriteAndPopsIn()
    {
        Harness.Reset();
        foreach (string art in new[] { "icon_text_theo", "icon_text_fold", "icon_text_upbo" }) Resources.Load<Sprite>("Image/xito/" + art);
        GameObject label = new GameObject("label");
        Image image = label.AddComponent<Image>();
        TextBetTypeComponent bet = label.AddComponent<TextBetTypeComponent>();
        bet.UpdateStatusBet(1);
        Assert.Equal("icon_text_theo", image.sprite.name);
        Assert.Equal(0.5f, label.transform.localScale.x);
        Harness.RunFor(0.3f);
        Assert.Equal(Vector3.one, label.transform.localScale);
        bet.UpdateStatusBet(-1);
        Assert.Equal("icon_text_upbo", image.sprite.name);
        bet.UpdateStatusBet(5);
        Assert.Equal("icon_text_fold", image.sprite.name);
        bet.UpdateStatusBet(6);
        Assert.Null(image.sprite);
    }

    [Fact]
    public void OwnerWinShowsTheWinAndExp()
    {
        Harness.Reset();
        BaseGameController.appConfig = new AppConfig { gameConFig = new GameConfigModel { Currency = "Chip" } };
        OwnerWinComponent win = new GameObject("win").AddComponent<OwnerWinComponent>();
        win.updateMoney(1234567, 12);
        Assert.Equal("THẮNG 1,234,567 Chip", win.Money.text);
        Assert.Equal("12", win.Exp.text);
        Assert.True(win.Exp.enabled);
        win.updateMoney(0, 0);
        Assert.Equal("", win.Money.text);
        Assert.False(win.Exp.enabled);
    }

    [Fact]
    public void ScaledUiKeepsItsScaleAndPlace()
    {
        Harness.Reset();
        GameObject ui = new GameObject("ui");
        ui.transform.localScale = new Vector3(2, 3, 5);
        ui.transform.position = new Vector3(10, 20, 0);
        ui.AddComponent<ScaleUIWithScreen>().isAlign = true;
        Host.Frame();
        Assert.Equal(new Vector3(2, 3, 1), ui.transform.localScale);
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
        foreach (float y in new[] { 5f, 0f, 20f }) mesh.AddVert(new UIVertex { position = new Vector3(0, y, 0) });
        gradient.ModifyMesh(mesh);
        Color32[] colours = new Color32[3];
        for (int i = 0; i < 3; i++)
        {
            UIVertex v = new UIVertex();
            mesh.PopulateUIVertex(ref v, i);
            colours[i] = v.color;
        }
        Assert.Equal(new Color32(63, 0, 191, 255), colours[0]);
        Assert.Equal(gradient.bottomColor, colours[1]);
        Assert.Equal(gradient.topColor, colours[2]);
    }

    [Fact]
    public void DieRollsToEachFace()
    {
        Harness.Reset();
        XiNgau die = new GameObject("die").AddComponent<XiNgau>();
        die.deltaTime = 1;
        die.deltaX = die.deltaY = die.deltaH = 1;
        Host.Frame();
        Vector3[] faces = { new Vector3(0, 0, 0), new Vector3(180, 0, 180), new Vector3(0, 90, 90), new Vector3(270, 0, 270), new Vector3(0, 270, 90), new Vector3(0, 90, 0) };
        for (int face = 1; face <= 6; face++)
        {
            typeof(XiNgau).GetMethod("ve" + face).Invoke(die, null);
            Harness.RunFor(0.5f);
            Assert.True(Math.Abs(Dot(die.transform.localRotation, Quaternion.Euler(faces[face - 1]))) < 0.99f, "rolling " + face);
            Harness.RunFor(0.7f);
            Assert.True(Math.Abs(Dot(die.transform.localRotation, Quaternion.Euler(faces[face - 1]))) > 0.999f, "face " + face);
        }
    }

    static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

    [Fact]
    public void SpriteButtonsSoundCloseWheelAndSpin()
    {
        Harness.LogIn();
        Harness.RunFor(1);
        GameObject panel = new GameObject("panel");
        GameObject Button(string name)
        {
            GameObject b = new GameObject(name);
            b.transform.SetParent(panel.transform);
            b.AddComponent<ButtonController>();
            return b;
        }
        SpriteRenderer sound = Button("sound_button").AddComponent<SpriteRenderer>();
        Commands.Run("click sound_button");
        Assert.Equal(0, PlayerPrefs.GetInt("sound", 1));
        Assert.Equal("off_sound", sound.sprite.name);
        Commands.Run("click sound_button");
        Assert.Equal(1, PlayerPrefs.GetInt("sound", 1));
        Assert.Equal("on_sound", sound.sprite.name);
        Button("close_button");
        Commands.Run("click close_button");
        Host.Frame();
        Assert.False(panel);
        panel = new GameObject("panel");
        Button("vongquay");
        Commands.Run("click vongquay");
        Harness.RunUntilScene("LuckySpinScene");
        int spins = Harness.Server.Received(65);
        Commands.Run("click btnspin");
        Harness.RunFor(0.15f);
        Assert.Equal(new Vector3(1.2f, 1.2f, 1f), Host.FindActive("btnspin").transform.localScale);
        Harness.RunUntil(() => Harness.Server.Received(65) == spins + 1, 5f, "spin request");
    }
}
