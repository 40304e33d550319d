using System.Collections;

/// <summary>
/// State shared across scenes and threads. ListRespone holds the server replies that the receive
/// thread and the HTTP requests queue for BaseGameController.Update; lock its SyncRoot around use.
/// </summary>
public static class GlobalData
{
    public static Queue ListRespone = new Queue();
    public static NewGameModel newGame;
    public static MatchManager matchManager;
    public static TaiXiuTimeModel TaiXiuTime;
}
