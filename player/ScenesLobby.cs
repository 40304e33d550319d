// Stands in for the authored lobby: a button a game, named as HomeController.SelectGame reads them, and the mini-game menu prefab.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static readonly string[] LobbyGames = { "TLMN", "TLMNDL", "SAM", "XITO", "XOCDIA", "LIENG", "BAUCUA", "3CAY", "POKER", "PHOM" };

    static partial void RegisterLobby()
    {
        Host.RegisterScene("HomeScene", () =>
        {
            GameObject root = new GameObject("HomeScene");
            GameObject list = new GameObject("ScrollGame");
            list.transform.SetParent(root.transform);
            HomeController home = Root<HomeController>(root);
            // The unread count is shown inside its badge, hidden until Start finds unread messages.
            Move(home, Get<GameObject>(home, "UnReadMsg"), "TxtUnReadMsg");
            Get<GameObject>(home, "UnReadMsg").SetActive(false);
            typeof(HomeController).GetField("MiniGameTemd", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(home, Resources.Load("Prefabs/MiniGame"));
            foreach (string name in LobbyGames)
            {
                GameObject button = new GameObject(name);
                button.transform.SetParent(list.transform);
                button.AddComponent<Button>().onClick.AddListener(home.SelectGame);
            }
        });
    }
}
