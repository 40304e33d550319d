using UnityEngine;

/// <summary>
/// LuckySpinScene: its controller is not in this code, so BaseGameController is the root; the wheel
/// hangs on the background (tag "BG"), where ButtonController's "btnspin" finds it; the out-game header.
/// </summary>
public static partial class Scenes
{
    static partial void RegisterOtherGames()
    {
        Host.RegisterScene("LuckySpinScene", () =>
        {
            GameObject root = new GameObject("LuckySpinScene");
            GameObject bg = new GameObject("BG");
            bg.tag = "BG";
            bg.transform.SetParent(root.transform);
            bg.AddComponent<LuckySpinController>();
            GameObject spin = new GameObject("btnspin");
            spin.transform.SetParent(bg.transform);
            spin.AddComponent<ButtonController>();
            Root<BaseGameController>(root);
            Header(root);
        });
    }
}
