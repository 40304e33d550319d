using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Ba Cây table: six seats whose hands are Ba Cây hands, the raise button, and the raise popup
/// (amount, plus and minus, slider ticks, bet and all-in buttons), hidden until it is opened.
/// </summary>
public static partial class Scenes
{
    static partial void RegisterBaCay()
    {
        Host.RegisterScene("Ba Cay", () =>
        {
            BacayViewController table = Table<BacayViewController, BacayPlayControler>("Ba Cay", 6, "BtnTo:ToAction");
            foreach (GameObject seat in table.ListPlayerUI)
            {
                seat.GetComponent<BacayPlayControler>().OnHandCardView.AddComponent<PokerOnhandCardController>();
            }
            GameObject popup = (GameObject)Field(table, "ToPopUp");
            BetCallController bet = popup.AddComponent<BetCallController>();
            ((Button)Field(bet, "BtnCall")).onClick.AddListener(table.CallPopupAction);
            ((Button)Field(bet, "BtnAllIn")).onClick.AddListener(table.CallAllInPopupAction);
            PopupButton(popup, "BtnPlus").onClick.AddListener(bet.SelectBtnPlus);
            PopupButton(popup, "BtnMinus").onClick.AddListener(bet.SelectBtnMinus);
            MajorTicks(popup, bet);
            popup.SetActive(false);
            ((GameObject)Field(table, "TimerPlay")).SetActive(false);
        });
    }

    /// <summary>The labels of the raise slider's three major ticks.</summary>
    static void MajorTicks(GameObject popup, BetCallController bet)
    {
        Text[] ticks = new Text[3];
        for (int i = 0; i < ticks.Length; i++)
        {
            GameObject tick = new GameObject("Tick" + i);
            tick.transform.SetParent(popup.transform);
            ticks[i] = tick.AddComponent<Text>();
        }
        typeof(BetCallController).GetField("ListMajorTick", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(bet, ticks);
    }

    static Button PopupButton(GameObject popup, string name)
    {
        GameObject button = new GameObject(name);
        button.transform.SetParent(popup.transform);
        return button.AddComponent<Button>();
    }
}
