/// <summary>
/// Reply keys of the Liêng messages, with the meanings the other tables give the same keys: "c" the
/// first to act (as Tiến Lên's deal), "q" the pot (as the join), "l" the players' balances or end
/// records, "d" the seat order.
/// </summary>
public static class CONSTANT
{
    public const string ERROR_CODE = "9";
    public const string COMMAND = "0";
    public const string MATCH_NUMB = "a";
    public const string Cards = "b";
    public const string BeginUid = "c";
    public const string PotMoney = "q";
    public const string MinBet = "e";
    public const string MaxBet = "f";
    public const string ListPlayerInBet = "l";
    public const string NUID = "3";
    public const string CASH = "5";
    public const string LISTUID = "d";
    public const string PotMoney1 = "q";
}
