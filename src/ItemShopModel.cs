public class ItemShopModel
{
    public int Id;
    public double Money;
    public double VirtualAmt;
    public double percentRate;
    public string Syntax1;
    public string Syntax2;
    public long Number;
}
