public enum GameTagAction
{
    TagTop = 1,
    TagSetting,
    TagNotification,
    TagMoney,
    TagMessages,
    TagFriends,
    TagFacebookFanpage,
    TagFreeChip,
    TagEvent,
    TagCashOut,
    TagMyProfile,
    TagMoveMoney,
    TagHelp
}
