/// <summary>
/// Two plain fields, WinMoney and IsFold, with no parsing here.
/// </summary>
public class PokerEndModel
{
    public long WinMoney;
    public bool IsFold;
}
