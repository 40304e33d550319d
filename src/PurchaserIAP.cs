/*
 * Sets up Unity IAP when the object starts, buys products once the store is ready, and sends each
 * completed purchase's receipt to the server over HTTP. Start registers every type-3 shop item
 * before calling UnityPurchasing.Initialize, so BaseGameController.ListShop must be filled before
 * this component starts. OnInitialized stores the controller that BuyConsumable needs, and until
 * then every purchase attempt shows the unavailable notice. ProcessPurchase starts SendReceipt and
 * returns Complete at once, so the store finishes the transaction whether or not the HTTP send
 * succeeds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Purchasing;

namespace AssemblyCSharp
{
    /// <summary>
    /// Unity IAP on the shop popup: registers the shop's in-app items (type 3) as consumables by
    /// their ids, buys one, and sends the store receipt of a paid purchase to the server, whose
    /// reply goes to BaseGameController.PasterDataIapMoney.
    /// </summary>
    public class PurchaserIAP : MonoBehaviour, IStoreListener
    {
        const int IAP_RECEIPT = 80;
        /// <summary>
        /// Stays null until OnInitialized runs, and BuyConsumable checks it before looking up a
        /// product.
        /// </summary>
        IStoreController m_StoreController;

        void Start()
        {
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (ShopModel shop in BaseGameController.ListShop)
            {
                // Only in-app groups (type 3) become store products; SMS and card groups are
                // skipped.
                if (shop.Type != 3) continue;
                foreach (ItemShopModel item in shop.ListShopModel)
                {
                    // The item's numeric id, as a string, becomes the store product id, so
                    // BuyConsumable must be given the same string: id 12 is bought as "12".
                    builder.AddProduct(item.Id.ToString(), ProductType.Consumable);
                }
            }
            UnityPurchasing.Initialize(this, builder);
        }

        public void BuyConsumable(string productId)
        {
            Product product = m_StoreController == null ? null : m_StoreController.products.WithID(productId);
            if (product != null && product.availableToPurchase)
            {
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                BaseGameController.topController.showNotificationmsg("Gói nạp không có trên cửa hàng.");
            }
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            m_StoreController = controller;
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            StartCoroutine(SendReceipt(args.purchasedProduct));
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            MPHelper.DebugLog("Purchase failed: " + product.definition.id + " " + failureReason);
            BaseGameController.topController.showNotificationmsg("Giao dịch không thành công.");
        }

        /// <summary>Sent over HTTP: "0" 80, "3" uid, "7" product id, "a" the receipt.</summary>
        IEnumerator SendReceipt(Product product)
        {
            JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
            msg.AddField("0", IAP_RECEIPT);
            msg.AddField("3", BaseGameController.myPlayer.Uid);
            msg.AddField("7", product.definition.id);
            msg.AddField("a", product.receipt);
            WWW request = new WWW("http://game.example:8282/webhandler?" + RequestDataModel.GetStringHttpRequest(msg));
            // Polls once per frame until the download finishes or reports an error; request.text
            // is read only after this loop.
            while (!request.isDone && request.error == null)
            {
                yield return null;
            }
            if (request.error == null)
            {
                BaseGameController.topController.PasterDataIapMoney((IDictionary)MiniJSON.Json.Deserialize(request.text));
            }
            else
            {
                BaseGameController.topController.showNotificationmsg("Không gửi được giao dịch: " + request.error);
            }
        }
    }
}
