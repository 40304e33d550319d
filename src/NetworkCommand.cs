public enum NetworkCommand
{
    LIENG_START = 3,
    LIENG_TURN,
    LIENG_END
}
