/// <summary>
/// One item of the shop list: its price in VND, the game money it brings and its bonus percent;
/// SMS items also carry their syntax by carrier and the number to send it to.
/// </summary>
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
