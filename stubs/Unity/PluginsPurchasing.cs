// Stands in for Unity IAP (UnityEngine.Purchasing); only the product type for now.
namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
}
