using System;
using System.Reflection;
using UIWidgets;
using UnityEngine;

/// <summary>
/// Tài Xỉu's part of the tables: the popup prefab and the lobby's mini-game menu prefab.
/// </summary>
public static partial class Scenes
{
    static partial void RegisterTaiXiu()
    {
        // The popup: a canvas whose Dialog carries the controller; the templates and the sub-popups start hidden.
        Host.RegisterPrefab("Popups/PopupTaiXiu", () =>
        {
            GameObject root = new GameObject("PopupTaiXiu");
            root.AddComponent<Canvas>();
            GameObject dialog = new GameObject("Dialog");
            dialog.transform.SetParent(root.transform);
            root.AddComponent<CanvasManager>();
            dialog.AddComponent<Draggable>();
            dialog.AddComponent<DialogManager>();
            // The history dot template with its three dot sprites.
            GameObject dot = new GameObject("ItemHistoryXD");
            dot.transform.SetParent(dialog.transform);
            dot.AddComponent<ImageAdvanced>();
            TaiXiuHistoryItem item = dot.AddComponent<TaiXiuHistoryItem>();
            foreach (string sprite in new[] { "Dot_Black", "Dot_White", "Dot_Gray" })
                typeof(TaiXiuHistoryItem).GetField(sprite, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(item, Resources.Load<Sprite>("TaiXiu/" + sprite));
            dialog.AddComponent<TaiXiuPopupController>();
            string[] hidden = { "notification", "_WinText", "KetQua", "PopupTop", "PopupHistory", "PopupHelp", "_selectBetView", "HandMoney" };
            foreach (Transform child in dialog.transform)
                if (Array.IndexOf(hidden, child.gameObject.name) >= 0) child.gameObject.SetActive(false);
            return root;
        });
        // The lobby's mini-game menu is an authored prefab carrying MinigameComponent.
        Host.RegisterPrefab("Prefabs/MiniGame", () =>
        {
            GameObject menu = new GameObject("MiniGame");
            menu.AddComponent<Canvas>();
            menu.AddComponent<MinigameComponent>();
            return menu;
        });
        Host.RegisterScene("HomeScene", () =>
        {
            HomeController home = Root<HomeController>(new GameObject("HomeScene"));
            typeof(HomeController).GetField("MiniGameTemd", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(home, Resources.Load("Prefabs/MiniGame"));
        });
    }
}
