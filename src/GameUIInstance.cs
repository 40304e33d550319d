/*
 * Each Get method passes its fixed path to GetPrefab. GetPrefab creates the shared dictionary on
 * first use and looks the path up there. Resources.Load runs only when the path is missing or its
 * stored prefab reads as null.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The popup and image prefabs, each loaded once from Resources and kept for later Instantiate
/// calls.
/// </summary>
public class GameUIInstance
{
    /// <summary>
    /// Keyed by Resources path. It stays null until InitInstance runs, and GetPrefab calls
    /// InitInstance first.
    /// </summary>
    static Dictionary<string, GameObject> prefabs;

    public static void InitInstance()
    {
        // Creating the dictionary only when it is null keeps the entries from earlier calls, so
        // repeated calls leave the cache alone.
        if (prefabs == null)
        {
            prefabs = new Dictionary<string, GameObject>();
        }
    }

    static GameObject GetPrefab(string path)
    {
        InitInstance();
        // The lock makes the lookup and the load one step for callers that share the dictionary.
        lock (prefabs)
        {
            GameObject prefab;
            // Unity's overloaded == treats a destroyed prefab, or a stored null, as null. Such an
            // entry is loaded again instead of being returned.
            if (!prefabs.TryGetValue(path, out prefab) || prefab == null)
            {
                prefab = Resources.Load<GameObject>(path);
                // The result is stored even when the path loaded nothing, so the next call tries
                // the load again.
                prefabs[path] = prefab;
            }
            return prefab;
        }
    }

    /// <summary>
    /// Each getter only fixes its path. A missing asset returns null here, and Instantiate then
    /// throws.
    /// </summary>
    public static GameObject GetNotificationOutGame() { return GetPrefab("Popups/Notification"); }
    public static GameObject GetPopup() { return GetPrefab("Popups/Popup"); }
    public static GameObject GetPopupTop() { return GetPrefab("Popups/PopupTop"); }
    public static GameObject GetPopupSetting() { return GetPrefab("Popups/PopupSetting"); }
    public static GameObject GetPopupFriends() { return GetPrefab("Popups/PopupFriends"); }
    public static GameObject GetPopupEvent() { return GetPrefab("Popups/PopupEvent"); }
    public static GameObject GetPopupDoiThuong() { return GetPrefab("Popups/PopupDoiThuong"); }
    public static GameObject GetPopupProfile() { return GetPrefab("Popups/PopupProfile"); }
    public static GameObject GetPopupMoveMoney() { return GetPrefab("Popups/PopupMoveMoney"); }
    public static GameObject GetPopUpMoney() { return GetPrefab("Popups/PopUpMoney"); }
    public static GameObject GetPopUpCard() { return GetPrefab("Popups/PopUpCard"); }
    public static GameObject GetPopupUserProfile() { return GetPrefab("Popups/PopupUserProfile"); }
    public static GameObject GetCoinGroup() { return GetPrefab("Prefabs/CoinGroup"); }
    public static GameObject GetImgEndGameWin() { return GetPrefab("Prefabs/ImgEndGameWin"); }
    public static GameObject GetImgEndGameHoa() { return GetPrefab("Prefabs/ImgEndGameHoa"); }
    public static GameObject GetImgEndGameLose() { return GetPrefab("Prefabs/ImgEndGameLose"); }
    public static GameObject GetImgBetType() { return GetPrefab("Prefabs/ImgBetType"); }
}
