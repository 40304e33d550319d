/// <summary>
/// The out-game menu actions BaseGameController.OutGameAction takes as an int from its buttons;
/// MinigameComponent passes TagFreeChip for the free-chip wheel.
/// </summary>
public enum GameTagAction
{
    TagTop = 1,
    TagSetting,
    TagNotification,
    TagMoney,
    TagMessages,
    TagFriends,
    TagFacebookFanpage,
    TagFreeChip = 8,
    TagEvent,
    TagCashOut,
    TagMyProfile,
    TagMoveMoney,
    TagHelp
}
