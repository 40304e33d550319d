using System;
using UnityEngine;

namespace AssemblyCSharp
{
    public class PurchaserIAP : MonoBehaviour
    {
        public void BuyConsumable(string productId)
        {
            throw new NotImplementedException();
        }
    }
}
