using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One group of the shop list (reply 51, "j"): its type (1 SMS, 2 card, 3 in-app purchase) and
/// its items.
/// </summary>
public class ShopModel
{
    public int Type;
    public List<ItemShopModel> ListShopModel = new List<ItemShopModel>();

    /// <summary>
    /// Reads a group: "a" type, "j" items, each "7" id, "6" price in VND, "b" game money, "c" bonus
    /// percent, and for SMS "d" syntax for Viettel, "e" syntax for other carriers, "f" the number.
    /// </summary>
    public void PasterDataInGame(IDictionary response)
    {
        Type = int.Parse(response["a"].ToString());
        foreach (IDictionary data in (IList)response["j"])
        {
            ItemShopModel item = new ItemShopModel();
            item.Id = int.Parse(data["7"].ToString());
            item.Money = double.Parse(data["6"].ToString());
            item.VirtualAmt = double.Parse(data["b"].ToString());
            item.percentRate = double.Parse(data["c"].ToString());
            if (data["d"] != null)
            {
                item.Syntax1 = data["d"].ToString();
                item.Syntax2 = data["e"].ToString();
                item.Number = long.Parse(data["f"].ToString());
            }
            ListShopModel.Add(item);
        }
    }
}
