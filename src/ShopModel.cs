using System;
using System.Collections;
using System.Collections.Generic;

public class ShopModel
{
    public int Type;
    public List<ItemShopModel> ListShopModel;

    public void PasterDataInGame(IDictionary response)
    {
        throw new NotImplementedException();
    }
}
