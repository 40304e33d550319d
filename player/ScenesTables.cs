using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The card table scenes: a root controller with its seats (objects carrying the seat script,
/// wired into ListPlayerUI; this player sits on seat 0) and its buttons wired to their actions.
/// </summary>
public static partial class Scenes
{
    static partial void RegisterTables()
    {
        Host.RegisterScene("PlayTienlenScene", () => Table<PlayTienLenController, IngamePlayerController>("PlayTienlenScene", 4,
            "BtnDanh:DanhAction", "BtnBoLuot:BoLuotAction", "BtnBoChon:BoChonAction", "BtnXepBai:ResortCardAction"));
        Host.RegisterScene("SamLocScene", () =>
        {
            GameObject root = Table<SamLocController, IngamePlayerController>("SamLocScene", 5,
                "BtnDanh:DanhAction", "BtnBoLuot:BoLuotAction", "BtnBoChon:BoChonAction", "BtnXepBai:ResortCardAction",
                "BtnBaoSam:BaoSamAction", "BtnHuySam:HuySamAction").gameObject;
            // The declare notice's text lies on its panel.
            Child(root, "TxtBaoSam").transform.SetParent(Child(root, "BaoSamText").transform, false);
        });
    }

    /// <summary>
    /// Builds a table scene: root controller C, `seats` seats carrying T, and buttons "NAME:Method"
    /// (a child NAME of the root, made if the controller has no field of that name) calling
    /// C.Method; BtnStart, BtnReady, BtnBack and BtnChat are always wired.
    /// </summary>
    internal static C Table<C, T>(string name, int seats, params string[] buttons) where C : BaseGamePlayController<T> where T : IngamePlayerController
    {
        GameObject root = new GameObject(name);
        GameObject[] list = new GameObject[seats];
        for (int i = 0; i < seats; i++)
        {
            list[i] = Seat<T>(root, "Player" + i);
        }
        C controller = Root<C>(root);
        controller.ListPlayerUI = list;
        List<string> all = new List<string> { "BtnStart:StartAction", "BtnReady:ReadyAction", "BtnBack:BackAction", "BtnChat:SendChatAction" };
        all.AddRange(buttons);
        foreach (string pair in all)
        {
            string[] parts = pair.Split(':');
            System.Reflection.MethodInfo method = typeof(C).GetMethod(parts[1], Type.EmptyTypes);
            Child(root, parts[0]).GetComponent<Button>().onClick.AddListener(() => method.Invoke(controller, null));
        }
        return controller;
    }

    /// <summary>A seat: its script's content is gathered under UserUI, hidden while nobody sits there.</summary>
    internal static GameObject Seat<T>(GameObject root, string name) where T : IngamePlayerController
    {
        GameObject seat = new GameObject(name);
        seat.transform.SetParent(root.transform);
        T script = seat.AddComponent<T>();
        foreach (Transform child in seat.transform)
        {
            if (child.gameObject != script.UserUI) child.SetParent(script.UserUI.transform, false);
        }
        script.UserUI.SetActive(false);
        return seat;
    }

    static GameObject Child(GameObject root, string name)
    {
        foreach (Transform child in root.transform)
        {
            if (child.name == name) return child.gameObject;
        }
        GameObject made = new GameObject(name);
        made.transform.SetParent(root.transform);
        made.AddComponent<Button>();
        return made;
    }
}
