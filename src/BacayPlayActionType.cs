/// <summary>
/// The kind of a Ba Cây bet, field "a" of reply 4. The values are the bet-status codes a seat shows
/// (IngamePlayerController.UpdateBetStatus): a bet of the table stake is a call.
/// </summary>
public enum BacayPlayActionType
{
    Fold = -1,
    SukhanCall = 1,
    Raise = 2,
    AllIn = 3
}
