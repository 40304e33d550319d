/// <summary>
/// Message types ("0") that are named in code rather than written as numbers.
/// </summary>
public enum GameBoardServiceType
{
    GET_APP_CONFIG = 50,
    ADD_MONEY = 69
}
