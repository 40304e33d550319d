/// <summary>
/// Another player's profile, as reply 67 gives it: the same fields and keys as a friends-list entry.
/// </summary>
public class ProfileModel : FriendModel
{
}
