using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop's prefabs: the shop popup (tabs with their background as child 0, the card tab's
/// button, in-app purchases, a dialog with only its close button) and the card form.
/// </summary>
public static partial class Scenes
{
    static partial void RegisterShop()
    {
        Host.RegisterPrefab("Popups/PopUpMoney", () =>
        {
            GameObject root = new GameObject("PopUpMoney");
            GameObject thecao = new GameObject("Thecao");
            thecao.transform.SetParent(root.transform);
            GameObject napThe = new GameObject("BtnNapThe");
            napThe.transform.SetParent(thecao.transform);
            napThe.AddComponent<Button>();
            ShopController shop = root.AddComponent<ShopController>();
            // The denominations are shown inside the card tab's panel.
            Field(shop, "MenhGiaGroup").transform.SetParent(thecao.transform);
            Field(shop, "ListMenhGia").transform.SetParent(Field(shop, "MenhGiaGroup").transform);
            foreach (Toggle tab in new[] { shop.Card, shop.IAP, shop.SMS })
            {
                new GameObject("Background").transform.SetParent(tab.transform);
            }
            root.AddComponent<AssemblyCSharp.PurchaserIAP>();
            DialogManager dialog = root.AddComponent<CanvasManager>().Dialog.AddComponent<DialogManager>();
            dialog.btn1.SetActive(false);
            dialog.btn2.SetActive(false);
            root.AddComponent<ShopWiring>();
            return root;
        });
        Host.RegisterPrefab("Popups/PopUpCard", () =>
        {
            GameObject root = new GameObject("PopUpCard");
            root.AddComponent<CanvasManager>();
            root.AddComponent<MoneyController>();
            return root;
        });
    }

    static GameObject Field(ShopController shop, string name)
    {
        return (GameObject)typeof(ShopController).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(shop);
    }
}

/// <summary>
/// The shop's authored event wiring: the tabs are one toggle group and the one turned on calls
/// SelectType; the card tab's button calls SelectItemList(2), which opens the card form.
/// </summary>
class ShopWiring : MonoBehaviour
{
    void Awake()
    {
        ShopController shop = GetComponent<ShopController>();
        Toggle[] tabs = { shop.Card, shop.IAP, shop.SMS };
        foreach (Toggle tab in tabs)
        {
            tab.onValueChanged.AddListener(on =>
            {
                if (!on) return;
                foreach (Toggle other in tabs)
                {
                    if (other != tab) other.isOn = false;
                }
                shop.SelectType(tab);
            });
        }
        foreach (Button button in GetComponentsInChildren<Button>())
        {
            if (button.name == "BtnNapThe") button.onClick.AddListener(() => shop.SelectItemList(2));
        }
    }
}
