/*
 * Builds the request messages the client sends to the game server. Each message is a fresh JSON
 * object whose key "0" holds a numeric command code and whose other short keys hold that command's
 * arguments. Values come from the method arguments and from static state in BaseGameController:
 * appConfig supplies client type, partner, version, device and captcha data, and myPlayer supplies
 * the current user's Uid. Both must be set before any builder that reads them is called. Key
 * meanings are per command, so "b" is the partner ID in a login but the password in a
 * registration. GetStringHttpRequest flattens any such message into a query-style string.
 */
using UnityEngine;
using System;

/// <summary>
/// Wraps one JSON object that addParam fills with string fields. GetParams returns that same object
/// rather than a copy, so later addParam calls show up in anything already holding it.
/// </summary>
public class ParamInfo {
    public JSONObject param = new JSONObject(JSONObject.Type.OBJECT);

    public ParamInfo() {

    }

    public void addParam(string key, string value) {
        param.AddField(key, value);
    }
    public JSONObject GetParams {
        get {
            return param;
        }

    }

}

public class RequestDataModel
{

    public static int VERSION = 1;
    

   

    /// <summary>
    /// Password login is command 1 with "f" = 0. The user name goes under "a" and the password
    /// under "c", with client type, partner ID and version taken from appConfig.
    /// </summary>
    public static JSONObject loginData(string userName, string pass)
    {
        JSONObject msg =new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0", 1);
        msg.AddField("a", userName);
        msg.AddField("c", pass);
        msg.AddField("e",BaseGameController.appConfig.ClientType);
        msg.AddField("b", BaseGameController.appConfig.PartnerID);
        msg.AddField("f",0);
        msg.AddField("d", BaseGameController.appConfig.Version.ToString());
        // Ticks counts 100-nanosecond intervals of the local DateTime.Now. The one string feeds
        // both the hash input and "t", so the two fields always describe the same moment; the
        // other three login and registration builders follow the same pattern.
        string Time = (DateTime.Now.Ticks).ToString();
        // The hash input is the tick string, then a fixed constant, then appConfig.DeviceId,
        // concatenated in that order; changing any part or its order changes "s".
        string Hashstring = SYSAZAClientUtil.HashSHA1(Time + "HASH_SALT_PLACEHOLDER" + BaseGameController.appConfig.DeviceId);
        msg.AddField("s", Hashstring);
        msg.AddField("t", Time);
        return msg;

    }

    /// <summary>
    /// Open-ID login is also command 1, with "f" = 1. It sends the open ID under "g", the display
    /// name under "h" and the device ID in plain form under "i"; the version here is Unity's
    /// Application.version.
    /// </summary>
    public static JSONObject loginWithOpenID(string openID,string name)
    {
        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0", 1);
        msg.AddField("e", BaseGameController.appConfig.ClientType);
        msg.AddField("b", BaseGameController.appConfig.PartnerID);
        msg.AddField("f", 1);
        msg.AddField("d", Application.version);
        msg.AddField("g", openID);
        msg.AddField("h", name);
        msg.AddField("i", BaseGameController.appConfig.DeviceId);
        string Time = (DateTime.Now.Ticks).ToString();
        string Hashstring = SYSAZAClientUtil.HashSHA1(Time + "HASH_SALT_PLACEHOLDER" + BaseGameController.appConfig.DeviceId);
        msg.AddField("s", Hashstring);
        msg.AddField("t", Time);
        return msg;

    }

    /// <summary>
    /// Quick-play login is command 1 with "f" = 3. It puts Unity's
    /// SystemInfo.deviceUniqueIdentifier under "h", appConfig.DeviceId under "g" and
    /// appConfig.CapCha under "i".
    /// </summary>
    public static JSONObject QuickPlayLogin(string userName, string pass,bool quickPlay)
    {
        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0", 1);
        msg.AddField("e", BaseGameController.appConfig.ClientType);
        msg.AddField("b", BaseGameController.appConfig.PartnerID);
        msg.AddField("f", 3);
        msg.AddField("h", SystemInfo.deviceUniqueIdentifier);
        msg.AddField("d", BaseGameController.appConfig.Version.ToString());
        msg.AddField("g", BaseGameController.appConfig.DeviceId);
        msg.AddField("i", BaseGameController.appConfig.CapCha);
        string Time = (DateTime.Now.Ticks).ToString();
        string Hashstring = SYSAZAClientUtil.HashSHA1(Time + "HASH_SALT_PLACEHOLDER" + BaseGameController.appConfig.DeviceId);
        msg.AddField("s", Hashstring);
        msg.AddField("t", Time);
        return msg;
    }

    /// <summary>
    /// Registration is command 2 and has its own key layout: "a" user, "b" password, "c" client
    /// type, "d" partner, "e" device ID, "f" version and "g" captcha, followed by the same "s"/"t"
    /// pair as the logins.
    /// </summary>
    public static JSONObject RegisterAccount(string userName, string pass)
    {
        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0", 2);
        msg.AddField("a", userName);
        msg.AddField("b", pass);
        msg.AddField("c", BaseGameController.appConfig.ClientType);
        msg.AddField("d", BaseGameController.appConfig.PartnerID);
        msg.AddField("e", BaseGameController.appConfig.DeviceId);
        msg.AddField("f", BaseGameController.appConfig.Version.ToString());
        msg.AddField("g", BaseGameController.appConfig.CapCha);
        string Time = (DateTime.Now.Ticks).ToString();
        string Hashstring = SYSAZAClientUtil.HashSHA1(Time + "HASH_SALT_PLACEHOLDER" + BaseGameController.appConfig.DeviceId);
        msg.AddField("s", Hashstring);
        msg.AddField("t", Time);
        return msg;

    }
     

  


    // action
    public static JSONObject PingToServer()
    {
        // A ping is command 0 with no other fields; PingToServer2 builds an identical message.
        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0", 0);
        return msg;

    }

    public static JSONObject PingToServer2()
    {
        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0", 0);
       
        return msg;
    }

    /// <summary>
    /// The waiting-list request (command 83) uses spelled-out keys and sends every value as a
    /// string. "v" and "page" are fixed at "1".
    /// </summary>
    public static JSONObject GetWaitingList(int type, int gameID)
    {
        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0", 83);
        msg.AddField("zone", gameID.ToString());
        msg.AddField("level", type.ToString());
        msg.AddField("v", "1");
        msg.AddField("page", "1");
        return msg;

    }
    /// <summary>
    /// A join is command 59. quickPlay becomes 1 or 0 under "b", the match ID goes under "8" and
    /// the game ID, as a string, under "a". JoinGame2, PhomJoinGame and the four-argument JoinGame
    /// add a money string under "6"; JoinGameTaiXiu also adds "d" = 1.
    /// </summary>
    public static JSONObject JoinGame(bool quickPlay, string matchID, int gameID)
    {
        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0", 59);
        msg.AddField("b", quickPlay ? 1 : 0);
        msg.AddField("8", matchID);
        msg.AddField("a", gameID.ToString());
      
        return msg;
    }

    public static JSONObject JoinGame2(bool quickPlay, string matchID, int gameID,string money)
    {
        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0", 59);
        msg.AddField("b", quickPlay ? 1 : 0);
        msg.AddField("8", matchID);
        msg.AddField("a", gameID.ToString());
        msg.AddField("6", money);
        return msg;
    }
    /// <summary>
    /// This command-59 variant sends the current Uid under "3" where the other joins send a match
    /// ID. It formats money with double.ToString, which follows the current culture.
    /// </summary>
    public static JSONObject QuickPlayGame(bool quickPlay, string matchID, int gameID,double money)
    {
        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0", 59);
        msg.AddField("b", quickPlay ? 1 : 0);
        msg.AddField("3", BaseGameController.myPlayer.Uid.ToString());
        msg.AddField("a", gameID.ToString());
        msg.AddField("6", money.ToString());
        return msg;
    }

    /// <summary>
    /// The top-user request (command 93) uses the configured appConfig.gameID and sends no user
    /// field. The int overload names the game explicitly and also adds the current Uid, as a
    /// number, under "3".
    /// </summary>
    public static JSONObject GetTopUserInGame()
    {
        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0",93);
        msg.AddField("a", BaseGameController.appConfig.gameID);
        return msg;

    }

    public static JSONObject GetTopUserInGame(int GameID)
    {
        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0", 93);
        msg.AddField("a", GameID);
        msg.AddField("3", BaseGameController.myPlayer.Uid);
        return msg;

    }







    /// <summary>
    /// Another command-59 join, but it carries the Uid under "3" and puts the game ID under "d"
    /// instead of "a".
    /// </summary>
    public static JSONObject NewJoinGame(bool quickPlay, string matchID, int gameID)
    {
        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0", 59);
        msg.AddField("b", quickPlay ? 1 : 0);
        msg.AddField("3", BaseGameController.myPlayer.Uid.ToString());
        msg.AddField("8", matchID);
        msg.AddField("d", gameID.ToString());

        return msg;
    }

    /// <summary>
    /// Ready (command 61) and StartMatchAction (command 62) need only the match ID under "8".
    /// </summary>
    public static JSONObject ReadyAction(string matchID) {
        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0", 61);
        msg.AddField("8", matchID);
        return msg;
    }

    /// <summary>
    /// A profile request is command 67, with the uid sent as a number under "3".
    /// </summary>
    public static JSONObject GetProfile(int uid)
    {
        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0",67);
        msg.AddField("3", uid);
        return msg;
    }

    public static JSONObject StartMatchAction(string matchID) {

        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0", 62);
        msg.AddField("8", matchID);
        return msg;
    }

    /// <summary>
    /// Uses the same quit command 6 as QuitMatch, with "v" = 18 added; GetHistoryTaiXiu also sends
    /// 18, under "a".
    /// </summary>
    public static JSONObject TaiXiuQuitMatch(string matchID) {
        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0", 6);
        msg.AddField("8", matchID);
        msg.AddField("v", 18);
        return msg;
    }

	public static JSONObject QuitMatch(string matchID) {
		JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
		msg.AddField("0", 6);
		msg.AddField("8", matchID);
		return msg;
	}

    /// <summary>
    /// Command 4 is a shared in-match action code, and the other fields set its meaning. Here it is
    /// "d" for a card; elsewhere it is "b"/"6" in XiToCallAction, "a" with a '#' in the bet
    /// actions, "1" in GetPlayerCard and GetOnHandCardPlayer, and "c" in GetBaoSam.
    /// </summary>
    public static JSONObject OpenXiToCard(string card, string matchID)
    {
        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0", 4);
        msg.AddField("8", matchID);
        msg.AddField("d", card);
      
        return msg;
    }

    public static JSONObject XiToCallAction(long money, string matchID, bool fold)
    {
        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0", 4);
        msg.AddField("8", matchID);
        // fold true sends "b" = 1 and false sends 0; the amount always goes as a string under "6".
        if (fold)
        {
            msg.AddField("b", 1);
        }
        else
        {
            msg.AddField("b", 0);
        }
        msg.AddField("6", money.ToString());
        
            return msg;
    }

    public static JSONObject XocDiaBetAction(string matchID, int action) {

        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0",4);
        // The bet payload joins the match ID and the action with '#', so matchID "42" and action 3
        // give "42#3". The match ID is also sent on its own under "8", and BauCuaBetAction builds
        // the same format.
        string data = matchID + "#" + action.ToString();
        msg.AddField("a", data);
        msg.AddField("8", matchID);

        return msg;

    }

    /// <summary>
    /// Command 78; giveUp true sends "a" = 1, false sends 0.
    /// </summary>
    public static JSONObject CallBossAction(string matchID, bool giveUp) {

        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0", 78);
        msg.AddField("8", matchID);
        if (giveUp)
        {
            msg.AddField("a", 1);
        }
        else
        {
            msg.AddField("a", 0);
        }
        return msg;
    }

    /// <summary>
    /// Command 81, with the numeric type under "a" and the action under "1".
    /// </summary>
    public static JSONObject DealerAction(string matchID, int type, int action) {

        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0", 81);
        msg.AddField("8", matchID);
        msg.AddField("a", type);
        msg.AddField("1", action);
        return msg;


    }

    /// <summary>
    /// Command 79 with type under "a" and action under "1"; PlayerBuyPot builds a message of the
    /// same code and shape.
    /// </summary>
    public static JSONObject DealerSellPot(string matchID, int type, int action) {


        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0", 79);
        msg.AddField("8", matchID);
        msg.AddField("a", type);
        msg.AddField("1", action);
        return msg;

    }
    public static JSONObject PlayerBuyPot(string matchID, int type, int action) {


        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0", 79);
        msg.AddField("8", matchID);
        msg.AddField("a", type);
        msg.AddField("1", action);
        return msg;
    }

    public static JSONObject BauCuaBetAction(string matchID, int action) {

        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0", 4);
        string data = matchID + "#" + action.ToString();
        msg.AddField("a", data);
        msg.AddField("8", matchID);
        return msg;

    }

    /// <summary>
    /// The shop-list request (command 51) sends the Uid as a number and the version string under
    /// "c", so myPlayer must already be set.
    /// </summary>
    public static JSONObject GetShopList(){

		JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
		msg.AddField("0", 51);
		msg.AddField("3", BaseGameController.myPlayer.Uid);
		msg.AddField("c", BaseGameController.appConfig.Version.ToString());


		return msg;
	}

    /// <summary>
    /// Logout is command 71 with no other fields.
    /// </summary>
    public static JSONObject LogOutGame()
    {
        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0", 71);

        return msg;
    }

    /// <summary>
    /// The spin-count request (command 65) and the free-coin spin (command 66) both set "1" = 2;
    /// the free-coin request also sends money under "5" as a culture-formatted string.
    /// </summary>
    public static JSONObject GetNumberSpin() {


        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0",65);
        msg.AddField("1", 2);
        return msg;


    }
    public static JSONObject GetFreeCoinSpin(double money) {
        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0", 66);
        msg.AddField("1", 2);
        msg.AddField("5", money.ToString());
        return msg;
    }

    /// <summary>
    /// The cards string is passed unchanged under "a", and isGiveup maps to "b" 1 or 0.
    /// </summary>
    public static JSONObject PlayerPlayCard(string matchID, string cards, bool isGiveup) {

        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0", 4);
        msg.AddField("8", matchID);
        msg.AddField("a", cards);
        if (isGiveup)
        {
            msg.AddField("b", 1);
        }
        else
        {
            msg.AddField("b", 0);
        }
        return msg;

    }

    /// <summary>
    /// Command 4 with "1" = 2; GetOnHandCardPlayer differs only by sending "1" = 1.
    /// </summary>
    public static JSONObject GetPlayerCard(string matchID) {
        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0", 4);
        msg.AddField("8", matchID);
        msg.AddField("1", 2);
        return msg;
    }

    /// <summary>
    /// SamCall maps to "c" 1 or 0, and no "a" or "b" field is sent.
    /// </summary>
    public static JSONObject GetBaoSam(string match_id,bool SamCall) {
        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0", 4);
        msg.AddField("8", match_id);
        if (SamCall) {
            msg.AddField("c", 1);
        } else {
            msg.AddField("c", 0);
        }
        return msg;
    }

    /// <summary>
    /// The one-argument chat is command 92 with the text under "a". The two-argument overload is
    /// command 70, tied to a match under "8", with the text under "2". The parameter named msg
    /// holds the text, so the message object is named value.
    /// </summary>
    public static JSONObject UserChat(string msg)
    {
        JSONObject value = new JSONObject(JSONObject.Type.OBJECT);
        value.AddField("0", 92);
        value.AddField("a", msg);
        
        return value;
    }

    public static JSONObject UserChat(string matchID, string msg)
    {
        JSONObject value = new JSONObject(JSONObject.Type.OBJECT);
        value.AddField("0", 70);
        value.AddField("8", matchID);
        value.AddField("2", msg);
        return value;
    }


    /// <summary>
    /// Command 88 sends the bet amount as a string under "a" and the Uid as a string under the
    /// spelled-out key "uid".
    /// </summary>
    public static JSONObject TaiXiuBetAction(string matchID,long money)
     {

         JSONObject baotin = new JSONObject(JSONObject.Type.OBJECT);
         baotin.AddField("0", 88);
        baotin.AddField("8", matchID);
		baotin.AddField("a", money.ToString());
        baotin.AddField("uid", BaseGameController.myPlayer.Uid.ToString());
        return baotin;
    }

    /// <summary>
    /// The match-info request is command 48, with only the match ID.
    /// </summary>
    public static JSONObject TaiXiuMatchInfo(string matchID)
    {
        JSONObject baotin = new JSONObject(JSONObject.Type.OBJECT);
        baotin.AddField("0",48);
        baotin.AddField("8",matchID);
        return baotin;
    }

    /// <summary>
    /// The captcha request is command 98 with no arguments.
    /// </summary>
    public static JSONObject GetCapCha()
    {
        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0", 98);
        return msg;
    
    }



   


    /// <summary>
    /// The history request is command 95, with the Uid sent as a string under "3".
    /// </summary>
    public static JSONObject GetHistoryTaiXiu(string matchID)
    {
        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0",95);
        msg.AddField("a",18);
        msg.AddField("8",matchID);
        msg.AddField("3",BaseGameController.myPlayer.Uid.ToString());
        return msg;
    }

	public static JSONObject GetAppConfig(){
		JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
		// This is the only builder that takes its code from GameBoardServiceType, cast to int, so
		// the number follows that enum's definition; "g" is fixed at 2.
		msg.AddField("0", (int)GameBoardServiceType.GET_APP_CONFIG);
		msg.AddField("a", BaseGameController.appConfig.PartnerID);
		msg.AddField("b", BaseGameController.appConfig.ClientType);
		msg.AddField("c", BaseGameController.appConfig.Version.ToString());
		msg.AddField("g", 2);
		return msg;
	}
    
    


    /// <summary>
    /// Flattens a message's top-level fields into a "key=value&amp;key=value" string, in the order
    /// the fields were added. An empty message gives an empty string; each value is URL-encoded, a
    /// string as its own text, so an ampersand, equals sign or quote in it reaches the server as is.
    /// </summary>
    public static string GetStringHttpRequest(JSONObject jsonData)
    {
        string data = string.Empty;
        // Reads keys and list in parallel by index, so the i-th key pairs with the i-th value.
        // Keys are appended without escaping.
        for (int i = 0; i < jsonData.keys.Count; i++)
        {
            string tmp = string.Empty;
            JSONObject field = jsonData.list[i];
            // A string field contributes its raw str, without JSON quotes, before escaping. Any
            // other field contributes its JSON text: the number 57 gives "57", and a nested object
            // gives its escaped JSON.
            tmp = jsonData.keys[i] + "=" + Uri.EscapeDataString(field.type == JSONObject.Type.STRING ? field.str : field.ToString());
            // The first pair starts the result with no leading '&'. For example, fields "0" = 57
            // and "a" = 3 give "0=57&a=3".
            if (i == 0)
            {
                data = tmp;
            }
            else
            {
                data = data + "&" + tmp;

            }
        }

        return data;

    }

    public static JSONObject GetOnHandCardPlayer(string MatchID)
    {
        JSONObject baotin = new JSONObject(JSONObject.Type.OBJECT);
        baotin.AddField("0", 4);
        baotin.AddField("8", MatchID);
        baotin.AddField("1",1);
        return baotin;
    }

    /// <summary>
    /// Entering a zone is command 57. "b" = 1 is added only when QuitZone is true; when it is false
    /// the key is absent rather than 0.
    /// </summary>
    public static JSONObject EnterZone(int zoneID, bool QuitZone)
    {
        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0", 57);
        msg.AddField("a", zoneID);
        if (QuitZone) {
            msg.AddField("b", 1);
        }
        return msg;
    }




	/// <summary>
	/// Builds the same command-59 message, with the same keys, as the four-argument JoinGame.
	/// </summary>
	public static JSONObject PhomJoinGame(bool quickPlay, string matchID, int gameID,string money)
	{
		JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
		msg.AddField("0", 59);
		msg.AddField("b", quickPlay ? 1 : 0);
		msg.AddField("8", matchID);
		msg.AddField("a", gameID.ToString());
        msg.AddField("6", money);
		return msg;
	}

	public static JSONObject JoinGame(bool quickPlay, string matchID, int gameID,string money)
	{
		JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
		msg.AddField("0", 59);
		msg.AddField("b", quickPlay ? 1 : 0);
		msg.AddField("8", matchID);
		msg.AddField("a", gameID.ToString());
		msg.AddField("6", money);
		return msg;
	}

    /// <summary>
    /// Same as the four-argument JoinGame, plus "d" = 1.
    /// </summary>
    public static JSONObject JoinGameTaiXiu(bool quickPlay, string matchID, int gameID, string money)
    {
        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0", 59);
        msg.AddField("b", quickPlay ? 1 : 0);
        msg.AddField("8", matchID);
        msg.AddField("a", gameID.ToString());
        msg.AddField("6", money);
        msg.AddField("d", 1);
        return msg;
    }



	/// <summary>
	/// Among these builders, commands 4, 42 and 43 send a cards string under "a", while 40, 41 and
	/// 44 send only the match ID.
	/// </summary>
	public static JSONObject PhomDanhBai(string matchID, string cards) {
		JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
		msg.AddField("0", 4);
		msg.AddField("8", matchID);
		msg.AddField("a", cards);
		return msg;
	}

	public static JSONObject PhomBocBai(string matchID) {
		JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
		msg.AddField("0", 40);
		msg.AddField("8", matchID);
		return msg;
	}

	public static JSONObject PhomAnBai(string matchID) {
		JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
		msg.AddField("0", 41);
		msg.AddField("8", matchID);
		return msg;
	}

	public static JSONObject PhomHaBai(string matchID,string cards) {
		JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
		msg.AddField("0", 42);
		msg.AddField("8", matchID);
		msg.AddField("a", cards);
		return msg;
	}

	public static JSONObject PhomU(string matchID) {
		JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
		msg.AddField("0", 44);
		msg.AddField("8", matchID);
		return msg;
	}
	public static JSONObject PhomGuiBai(string matchID,string cards) {
		JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
		msg.AddField("0", 43);
		msg.AddField("8", matchID);
		msg.AddField("a", cards);
		return msg;
	}

    /// <summary>
    /// Command 75, with the message ID sent as a number under "7".
    /// </summary>
    public static JSONObject ReadMsgBox(int idMsg)
    {
        JSONObject msg = new JSONObject(JSONObject.Type.OBJECT);
        msg.AddField("0", 75);
        msg.AddField("7", idMsg);
        return msg;
    }
   
}
