// Unity's part for the leaderboard, friends/messages, settings, event, cash-out, profile and move-money popups: their prefabs and the links their authored objects hold.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Each registration gives Popup an author step, run once on the prefab as it is built, and a
    /// link step, run through Links.Awake on the object carrying the script, where UI events are
    /// wired.
    /// </summary>
    static partial void RegisterSocial()
    {
        Host.RegisterPrefab("Popups/PopupTop", () => Popup<TopController>("PopupTop", top =>
        {
            // TopCell leaves the popup so only rows made from it appear; BtnTypes is then replaced
            // by two labelled buttons made here.
            Detach(top, "TopCell");
            Set(top, "BtnTypes", new[] { Labelled(top.gameObject, "TopDaiGia", "TOP ĐẠI GIA"), Labelled(top.gameObject, "TopLevel", "TOP LEVEL") });
        }, top =>
        {
            // BtnTypes is read from the top passed in, so the listeners go to that object's own
            // buttons.
            foreach (GameObject type in Get<GameObject[]>(top, "BtnTypes")) type.GetComponent<Button>().onClick.AddListener(top.SelectType);
        }));

        Host.RegisterPrefab("Popups/PopupFriends", () => Popup<FriendsController>("PopupFriends", friends =>
        {
            GameObject friendTab = Get<GameObject>(friends, "FriendTab"), msgTab = Get<GameObject>(friends, "MsgTab"), findTab = Get<GameObject>(friends, "FindFriendTab");
            // Each tab gathers its list, paging buttons and page label; Move accepts fields
            // holding either a GameObject or a Component.
            Move(friends, friendTab, "ListFriendUI", "btnNextFriend", "btnPrevFriend", "lblNumbFriend");
            Move(friends, msgTab, "ListMsgUI", "btnNextMsg", "btnPrevMSg", "lblNumbMsg");
            Move(friends, findTab, "Sender", "ListFindFriendUI");
            // No field keeps the search button; the link step finds it again by its name among
            // FindFriendTab's children.
            Labelled(findTab, "btnSearch", "TÌM");
            Detach(friends, "FriendCell");
            Detach(friends, "FindFriendCell");
            // A message row is read by tapping it.
            Detach(friends, "MsgCell").AddComponent<Links>().Link = cell => cell.GetComponent<Button>().onClick.AddListener(cell.GetComponent<MsgComponet>().deleteItem);
            // The popup opens on page 1 of each list, where there is no previous page.
            Get<Button>(friends, "btnPrevFriend").interactable = false;
            Get<Button>(friends, "btnPrevMSg").interactable = false;
            Get<Text>(friends, "lblNumbFriend").text = "1";
            Get<Text>(friends, "lblNumbMsg").text = "1";
            // Authored on the messages tab.
            Get<Toggle>(friends, "_swMsg").isOn = true;
            // Only the messages tab stays visible, matching _swMsg being on.
            friendTab.SetActive(false);
            findTab.SetActive(false);
            Get<GameObject>(friends, "ChatTab").SetActive(false);
        }, friends =>
        {
            // The tab toggles form a group: the one switched on turns the others off and selects its tab.
            Toggle[] tabs = { Get<Toggle>(friends, "_swFriends"), Get<Toggle>(friends, "_swMsg"), Get<Toggle>(friends, "_swFindFriends") };
            // selects[i] belongs to tabs[i], so the two arrays must keep the same order.
            Action[] selects = { friends.SelectTapFriend, friends.SelectTapMsg, friends.SelectTapFindFreind };
            for (int i = 0; i < tabs.Length; i++)
            {
                // k is a fresh variable on each pass, so each listener keeps its own index;
                // capturing i would give every listener 3 once the loop ends.
                int k = i;
                tabs[k].onValueChanged.AddListener(on =>
                {
                    // Switching the other toggles off below raises their listeners with on false,
                    // and those return here, so the group doesn't loop.
                    if (!on) return;
                    foreach (Toggle other in tabs) if (other != tabs[k]) other.isOn = false;
                    selects[k]();
                });
            }
            Get<Button>(friends, "btnNextFriend").onClick.AddListener(friends.NextFriendPageAction);
            Get<Button>(friends, "btnPrevFriend").onClick.AddListener(friends.PrevFriendPageAction);
            Get<Button>(friends, "btnNextMsg").onClick.AddListener(friends.NextMsgPageAction);
            Get<Button>(friends, "btnPrevMSg").onClick.AddListener(friends.PrevMsgPageAction);
            foreach (Transform kid in Get<GameObject>(friends, "FindFriendTab").transform)
                if (kid.name == "btnSearch") kid.GetComponent<Button>().onClick.AddListener(friends.SubmitSearchFreind);
        }));

        Host.RegisterPrefab("Popups/PopupSetting", () => Popup<SettingController>("PopupSetting", settings => { }, settings =>
        {
            foreach (string name in new[] { "_swBgMusic", "_swSound", "_swVibrate", "_swInvited" })
            {
                Toggle toggle = Get<Toggle>(settings, name);
                // toggle is declared inside the loop, so each listener passes the toggle whose
                // value changed.
                toggle.onValueChanged.AddListener(on => settings.OnToggleChange(toggle));
            }
        }));

        // Their forms are not in this code: each shows the message of its replies.
        Host.RegisterPrefab("Popups/PopupEvent", () => Popup<EventController>("PopupEvent", popup => { }, popup => { }));
        Host.RegisterPrefab("Popups/PopupDoiThuong", () => Popup<CashOutController>("PopupDoiThuong", popup => { }, popup => { }));
        Host.RegisterPrefab("Popups/PopupProfile", () => Popup<ProfileControll>("PopupProfile", popup => { }, popup => { }));
        Host.RegisterPrefab("Popups/PopupMoveMoney", () => Popup<MoveMoneyController>("PopupMoveMoney", popup => { }, popup => { }));
    }

    /// <summary>A popup root with its CanvasManager and a Dialog carrying DialogManager and the popup's script.</summary>
    static GameObject Popup<T>(string name, Action<T> author, Action<T> link) where T : MonoBehaviour
    {
        // Builds a root carrying CanvasManager, with a Dialog child that carries DialogManager and
        // T.
        GameObject root = new GameObject(name);
        GameObject dialog = new GameObject("Dialog");
        dialog.transform.SetParent(root.transform);
        root.AddComponent<CanvasManager>();
        dialog.AddComponent<DialogManager>();
        author(dialog.AddComponent<T>());
        // The link step looks T up on whatever object Links.Awake runs on, not on the script that
        // author received.
        dialog.AddComponent<Links>().Link = copy => link(copy.GetComponent<T>());
        return root;
    }

    /// <summary>
    /// Returns the button object; its label is a Text on a child named Text.
    /// </summary>
    static GameObject Labelled(GameObject parent, string name, string label)
    {
        GameObject button = new GameObject(name);
        button.transform.SetParent(parent.transform);
        button.AddComponent<Image>();
        button.AddComponent<Button>();
        GameObject text = new GameObject("Text");
        text.transform.SetParent(button.transform);
        text.AddComponent<Text>().text = label;
        return button;
    }

    /// <summary>A row template is a prefab of its own in the authored popup, not a child shown in it.</summary>
    static GameObject Detach(object script, string field)
    {
        GameObject template = Get<GameObject>(script, field);
        // With a null parent the template moves to the top of the hierarchy, out of the popup,
        // while the script's field still points at it.
        template.transform.SetParent(null);
        return template;
    }

    static void Move(object script, GameObject parent, params string[] fields)
    {
        foreach (string field in fields)
        {
            object value = Get<object>(script, field);
            (value as GameObject ?? ((Component)value).gameObject).transform.SetParent(parent.transform);
        }
    }

    /// <summary>
    /// The field is looked up on the script's runtime type, public or not; reflection doesn't
    /// return private fields declared on a base class, so such a field must be declared on the
    /// script's own class.
    /// </summary>
    static T Get<T>(object script, string field)
    {
        return (T)script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(script);
    }

    static void Set(object script, string field, object value)
    {
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, value);
    }
}

/// <summary>The OnClick/OnValueChanged links an authored prefab keeps: Unity copies them with each instance, here Awake makes them on it.</summary>
public class Links : MonoBehaviour
{
    /// <summary>
    /// Must be set before Awake runs; it receives the GameObject carrying this component.
    /// </summary>
    public Action<GameObject> Link;

    void Awake()
    {
        Link(gameObject);
    }
}
