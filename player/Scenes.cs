using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity's part for this game: the scene table (scene name -> its root script) and the prefab table.
/// </summary>
public static partial class Scenes
{
    /// <summary>The scenes whose controller is not in this code: BaseGameController still handles their replies (RoomScene and LuckySpinScene, which hold more, are built on their own).</summary>
    static readonly string[] BaseScenes = { "LoginScene", "Tai Xiu" };
    /// <summary>The tables whose controller is not in this code: the table controller they derive from handles their replies.</summary>
    static readonly string[] TableScenes = { "Poker", "Phom", "Bau Cua", "Xoc Dia" };

    public static void Register()
    {
        Host.RegisterScene("SplashScene", () =>
        {
            GameObject root = new GameObject("SplashScene");
            // The authored loading bar runs from 0 to 100.
            GameObject slider = new GameObject("sliderLoading");
            slider.transform.SetParent(root.transform);
            slider.AddComponent<Slider>().maxValue = 100;
            Root<SplashViewController>(root);
        });
        // The message dialog shows only its close button; the question dialog adds btn1 (yes).
        Host.RegisterPrefab("Popups/Notification", () => Dialog("Notification", "btn1", "btn2"));
        Host.RegisterPrefab("Popups/Popup", () => Dialog("Popup", "btn2"));
        foreach (string name in BaseScenes)
        {
            string scene = name;
            Host.RegisterScene(scene, () => Root<BaseGameController>(new GameObject(scene)));
        }
        // The room list holds the out-game header as well.
        Host.RegisterScene("RoomScene", () => Header(Root<BaseGameController>(new GameObject("RoomScene")).gameObject));
        foreach (string name in TableScenes)
        {
            string scene = name;
            Host.RegisterScene(scene, () => Root<BaseGamePlayController<IngamePlayerController>>(new GameObject(scene)));
        }
        RegisterLobby();
        RegisterShop();
        RegisterTaiXiu();
        RegisterTables();
        RegisterBaCay();
        RegisterXiToLieng();
        RegisterSocial();
        RegisterOtherGames();
    }

    // Each part of the game adds its scenes and prefabs in a file of its own.
    static partial void RegisterLobby();
    static partial void RegisterShop();
    static partial void RegisterTaiXiu();
    static partial void RegisterTables();
    static partial void RegisterBaCay();
    static partial void RegisterXiToLieng();
    static partial void RegisterSocial();
    static partial void RegisterOtherGames();

    static GameObject Dialog(string name, params string[] hidden)
    {
        GameObject root = new GameObject(name);
        new GameObject("Dialog").transform.SetParent(root.transform);
        DialogManager dialog = root.AddComponent<CanvasManager>().Dialog.AddComponent<DialogManager>();
        foreach (string button in hidden)
            ((GameObject)typeof(DialogManager).GetField(button).GetValue(dialog)).SetActive(false);
        return root;
    }

    /// <summary>The header of an out-game scene (tag "HeaderOutGame"), its unread count inside the unread badge, hidden until Start finds unread messages.</summary>
    static void Header(GameObject root)
    {
        GameObject header = new GameObject("HeaderOutGame") { tag = "HeaderOutGame" };
        header.transform.SetParent(root.transform);
        HeaderOutGameController controller = header.AddComponent<HeaderOutGameController>();
        Move(controller, Get<GameObject>(controller, "UnReadMsg"), "TxtUnReadMsg");
        Get<GameObject>(controller, "UnReadMsg").SetActive(false);
    }

    internal static T Root<T>(GameObject root) where T : BaseGameController
    {
        T controller = root.AddComponent<T>();
        // The authored scenes leave pingServer empty, so Start adds the keep-alive timer itself.
        FieldInfo ping = typeof(BaseGameController).GetField("pingServer", BindingFlags.Instance | BindingFlags.NonPublic);
        UnityEngine.Object.Destroy(((Component)ping.GetValue(controller)).gameObject);
        ping.SetValue(controller, null);
        // They leave PopupMoney empty too, so MoneyPopupAction loads the shop prefab.
        FieldInfo money = typeof(BaseGameController).GetField("PopupMoney", BindingFlags.Instance | BindingFlags.NonPublic);
        UnityEngine.Object.Destroy((GameObject)money.GetValue(controller));
        money.SetValue(controller, null);
        return controller;
    }
}
