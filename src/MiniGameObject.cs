/// <summary>
/// One mini game of the config reply: its id, whether it is open, and its link (the fish game).
/// </summary>
public class MiniGameObject
{
    public int IdGame;
    public bool active;
    public string GameUrl;
}
