using System;
using UnityEngine;

public class ItemMenhGia : MonoBehaviour
{
    public void setDataShop(ItemShopModel item)
    {
        throw new NotImplementedException();
    }
}
