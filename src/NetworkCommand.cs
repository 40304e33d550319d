/// <summary>Message types of a Liêng hand: the deal, a turn and the end, as "0":3/4/5 of the other tables.</summary>
public enum NetworkCommand
{
    LIENG_START = 3,
    LIENG_TURN,
    LIENG_END
}
