/*
 * Covers the leaderboard, friends, messages, friend search and settings screens, each opened
 * through topController.OutGameAction with a GameTagAction tag. Rows are found as active clones of
 * a cell prefab, and their labels as direct children looked up by name. Server traffic is checked
 * by counting requests of each message type on Harness.Server, which shows when a screen reuses
 * cached data instead of asking again. The unread-message test also follows the header and lobby
 * badges across RoomScene and HomeScene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SocialTests
{
    static List<GameObject> Rows(string name)
    {
        // Only clones active in the hierarchy count, so cells under an inactive parent are left
        // out.
        return Host.AllObjects().FindAll(g => g.name == name + "(Clone)" && g.activeInHierarchy);
    }

    static GameObject Kid(GameObject g, string name)
    {
        // Only direct children are searched; a missing name returns null, which makes TextOf
        // throw.
        foreach (Transform t in g.transform) if (t.name == name) return t.gameObject;
        return null;
    }

    static string TextOf(GameObject row, string name)
    {
        return Kid(row, name).GetComponent<Text>().text;
    }

    static bool Interactable(string button)
    {
        return Host.FindActive(button).GetComponent<Button>().interactable;
    }

    static void Open(GameTagAction tag)
    {
        BaseGameController.topController.OutGameAction((int)tag);
    }

    [Fact]
    public void LeaderboardRanksTheRichestReloadsByLevelAndOpensAProfile()
    {
        Harness.LogIn();
        // Opening the board and clicking the richest tab together raise the type-52 count by one;
        // switching to the level tab raises it by one more.
        int asked = Harness.Server.Received(52);
        Open(GameTagAction.TagTop);
        Harness.RunUntil(() => Rows("TopCell").Count == 10, 10f, "the top list");
        List<GameObject> rows = Rows("TopCell");
        // Rank styling by row: the first row shows the king image, the second the rank image, the
        // third neither but a non-gray rank, and the fourth a gray rank.
        Assert.Equal(new[] { "1", "DaiGia" }, new[] { TextOf(rows[0], "TxtRank"), TextOf(rows[0], "UserName") });
        Assert.True(Kid(rows[0], "ImgKing").activeSelf);
        Assert.False(Kid(rows[1], "ImgKing").activeSelf);
        Assert.True(Kid(rows[1], "ImgRank").activeSelf);
        Assert.False(Kid(rows[2], "ImgRank").activeSelf);
        Assert.NotEqual(Color.gray, Kid(rows[2], "TxtRank").GetComponent<Text>().color);
        Assert.Equal(Color.gray, Kid(rows[3], "TxtRank").GetComponent<Text>().color);

        Commands.Run("click TopDaiGia");
        Harness.RunFor(0.5f);
        Assert.Equal(asked + 1, Harness.Server.Received(52));
        Commands.Run("click TopLevel");
        Harness.RunUntil(() => Rows("TopCell").Count > 0 && TextOf(Rows("TopCell")[0], "UserName") == "BaChu", 10f, "the level list");
        Assert.Equal("Level 25", TextOf(Rows("TopCell")[0], "Level"));
        Assert.Equal(asked + 2, Harness.Server.Received(52));

        // Clicking a leaderboard row opens that uid's profile, and the add-friend button is
        // present.
        int uid = Rows("TopCell")[1].GetComponent<TopCellComponent>().Id;
        Host.Click(Rows("TopCell")[1]);
        Harness.RunUntil(() => Harness.Shows("ID: " + uid), 10f, "the profile");
        Assert.True(Harness.Shows("CaoThu"));
        Assert.NotNull(Host.FindActive("btnKetBan"));
    }

    [Fact]
    public void FriendsLoadPageOneOnceAndPageThroughTheCache()
    {
        Harness.LogIn();
        int asked = Harness.Server.Received(54);
        Open(GameTagAction.TagFriends);
        // Page 1 holds five friends and has Prev disabled; switching to search and back must not
        // send a second type-54 request.
        Harness.RunUntil(() => Rows("FriendCell").Count == 5, 10f, "page 1");
        Assert.False(Interactable("btnPrevFriend"));
        Commands.Run("click _swFindFriends");
        Commands.Run("click _swFriends");
        Harness.RunFor(0.5f);
        Assert.Equal(asked + 1, Harness.Server.Received(54));

        Commands.Run("click btnNextFriend");
        Harness.RunUntil(() => Rows("FriendCell").Count == 3, 10f, "page 2");
        Assert.True(Interactable("btnPrevFriend"));
        Commands.Run("click btnNextFriend");
        // Page 3 is empty and disables Next, while lblNumbFriend still reads 3.
        Harness.RunUntil(() => !Interactable("btnNextFriend") && Rows("FriendCell").Count == 0, 10f, "the empty page");
        Assert.Equal("3", Host.FindActive("lblNumbFriend").GetComponent<Text>().text);

        Commands.Run("click btnPrevFriend");
        Harness.RunFor(0.2f);
        Assert.Equal(3, Rows("FriendCell").Count);
        Assert.True(Interactable("btnNextFriend"));
        Commands.Run("click btnPrevFriend");
        Harness.RunFor(0.2f);
        Assert.Equal("DaiGia", TextOf(Rows("FriendCell")[0], "UserName"));
        Assert.False(Interactable("btnPrevFriend"));
        // Going back to pages 2 and 1 comes from the cache, so pages 1 to 3 account for three
        // requests in all.
        Assert.Equal(asked + 3, Harness.Server.Received(54));

        // A page cached empty is asked for again.
        Commands.Run("click btnNextFriend");
        // Two clicks forward reach the empty page 3 again, which must send a fourth request.
        Commands.Run("click btnNextFriend");
        Harness.RunUntil(() => Harness.Server.Received(54) == asked + 4, 10f, "the refetch");
    }

    [Fact]
    public void ReadingAMessageSends75AndLowersTheHeaderAndLobbyCounts()
    {
        Harness.LogIn();
        // Three messages start unread, and the room header shows that count.
        Assert.Equal(3, BaseGameController.myPlayer.UnreadMsg);
        Commands.Run("click XITO");
        Harness.RunUntilScene("RoomScene");
        Assert.Equal("3", TextOf(Host.FindActive("UnReadMsg"), "TxtUnReadMsg"));
        Open(GameTagAction.TagMessages);
        Harness.RunUntil(() => Rows("MsgCell").Count == 5, 10f, "the messages");
        List<GameObject> rows = Rows("MsgCell");
        Assert.Equal(new[] { "DaiGia", "Tin nhắn số 1" }, new[] { TextOf(rows[0], "Sender"), TextOf(rows[0], "Msg") });
        // Times read as two digits, two digits and a four-digit year, then hours and minutes.
        Assert.Matches(@"^\d\d/\d\d/\d{4} \d\d:\d\d$", TextOf(rows[0], "TxtTime"));
        // Rows 0 to 2 carry the new marker and row 3 does not, matching the three unread messages.
        Assert.True(Kid(rows[2], "imgNew").activeSelf);
        Assert.False(Kid(rows[3], "imgNew").activeSelf);

        int read = Harness.Server.Received(75);
        Host.Click(rows[0]);
        // The marker, the count and the header change at once on click; the type-75 request is
        // only waited for afterwards.
        Assert.False(Kid(rows[0], "imgNew").activeSelf);
        Assert.Equal(2, BaseGameController.myPlayer.UnreadMsg);
        Assert.Equal("2", TextOf(Host.FindActive("UnReadMsg"), "TxtUnReadMsg"));
        Harness.RunUntil(() => Harness.Server.Received(75) == read + 1, 10f, "the read message");

        // In the lobby the count hides with its badge at 0.
        Commands.Run("call BaseGameController.BackAction");
        Harness.RunUntilScene("HomeScene");
        Open(GameTagAction.TagMessages);
        Harness.RunUntil(() => Rows("MsgCell").Count == 5, 10f, "the messages in the lobby");
        Host.Click(Rows("MsgCell")[1]);
        Assert.Equal("1", TextOf(Host.FindActive("UnReadMsg"), "TxtUnReadMsg"));
        Host.Click(Rows("MsgCell")[2]);
        // At zero unread, both the badge and its text are gone from the lobby.
        Assert.Equal(0, BaseGameController.myPlayer.UnreadMsg);
        Assert.Null(Host.FindActive("UnReadMsg"));
        Assert.Null(Host.FindActive("TxtUnReadMsg"));
        // With none unread, neither badge shows when its scene starts.
        Commands.Run("click XITO");
        Harness.RunUntilScene("RoomScene");
        Assert.Null(Host.FindActive("UnReadMsg"));
        Commands.Run("call BaseGameController.BackAction");
        Harness.RunUntilScene("HomeScene");
        Assert.Null(Host.FindActive("UnReadMsg"));
    }

    [Fact]
    public void SearchRefusesAnEmptyNameListsMatchesAndOpensTheProfileWithoutAddFriend()
    {
        Harness.LogIn();
        // Searching with an empty name is refused on screen without a request, so a single real
        // search raises the type-55 count by exactly one.
        int asked = Harness.Server.Received(55);
        Open(GameTagAction.TagFriends);
        Harness.RunUntil(() => Rows("FriendCell").Count == 5, 10f, "page 1");
        Commands.Run("click _swFindFriends");
        Commands.Run("click btnSearch");
        Harness.RunUntil(() => Harness.Shows("Tên không được để trống."), 5f, "the refusal");

        // "bai" matches ThanBai and VuaBai, listed in that order.
        Commands.Run("type Sender bai");
        Commands.Run("click btnSearch");
        Harness.RunUntil(() => Rows("FindFriendCell").Count == 2, 10f, "the matches");
        Assert.Equal(asked + 1, Harness.Server.Received(55));
        Assert.Equal("ThanBai", TextOf(Rows("FindFriendCell")[0], "UserName"));
        Assert.Equal("VuaBai", TextOf(Rows("FindFriendCell")[1], "UserName"));

        Host.Click(Rows("FindFriendCell")[1]);
        Harness.RunUntil(() => Harness.Shows("ID: " + Rows("FindFriendCell")[1].GetComponent<FriendsComponent>().Id), 10f, "the profile");
        // A profile opened from search has no add-friend button, unlike one opened from the
        // leaderboard.
        Assert.Null(Host.FindActive("btnKetBan"));

        // The search leaves the cached friends page alone.
        Commands.Run("click _swFriends");
        Commands.Run("click btnNextFriend");
        Harness.RunUntil(() => Rows("FriendCell").Count == 3, 10f, "page 2");
        Commands.Run("click btnPrevFriend");
        Harness.RunFor(0.2f);
        Assert.Equal(5, Rows("FriendCell").Count);
        Assert.Equal("DaiGia", TextOf(Rows("FriendCell")[0], "UserName"));

        // A name with an ampersand is searched for whole.
        string odd = "Tom&Jerry" + Environment.ProcessId;
        Commands.Run("send RegisterAccount " + odd + " secret");
        Commands.Run("click _swFindFriends");
        Commands.Run("type Sender &Jerry" + Environment.ProcessId);
        Commands.Run("click btnSearch");
        Harness.RunUntil(() => Rows("FindFriendCell").Count == 1 && TextOf(Rows("FindFriendCell")[0], "UserName") == odd, 10f, "the one match");
    }

    [Fact]
    public void SettingsStartFromTheConfigAndSaveEachChange()
    {
        Harness.LogIn();
        // Vibrate is turned off in the config before opening, so the toggle's starting state can
        // be checked against the config.
        BaseGameController.appConfig.Vibrate = false;
        Open(GameTagAction.TagSetting);
        Harness.RunFor(0.1f);
        Toggle music = Host.FindActive("_swBgMusic").GetComponent<Toggle>();
        Assert.True(music.isOn);
        Assert.False(Host.FindActive("_swVibrate").GetComponent<Toggle>().isOn);
        Assert.True(BaseGameController.MusicBg.activeSelf);

        Commands.Run("click _swBgMusic");
        Assert.False(BaseGameController.appConfig.BackGroundSound);
        Assert.False(BaseGameController.MusicBg.activeSelf);
        // Switching music off updates the config, hides MusicBg, and stores 0 under
        // BackGroundSound.
        Assert.Equal(0, PlayerPrefs.GetInt("BackGroundSound", 1));
        Commands.Run("click _swBgMusic");
        Assert.True(BaseGameController.MusicBg.activeSelf);

        Commands.Run("click _swVibrate");
        Commands.Run("click _swSound");
        Commands.Run("click _swInvited");
        // Each default passed to GetInt is the opposite of the expected value, so a setting that
        // was never saved cannot pass.
        Assert.Equal(new[] { 1, 0, 0 }, new[] { PlayerPrefs.GetInt("Vibrate", 0), PlayerPrefs.GetInt("InGameSound", 1), PlayerPrefs.GetInt("Invited", 1) });
        Assert.True(BaseGameController.appConfig.Vibrate);
        Assert.False(BaseGameController.appConfig.InGameSound || BaseGameController.appConfig.Invited);
    }
}
