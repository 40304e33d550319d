/*
 * Static helpers shared across the client: debug-gated logging, money and time text formatting,
 * avatar URL building, switch tables that map a game ID to a scene or display name, and a check
 * for emoticon chat messages. State sits in static fields (an avatar cache, an en-US culture and a
 * debug flag), so callers share the same values. FormatNumber, FormatPotBet and FormatBetNumber
 * differ only in the threshold at which they switch to "K", and the latter two reuse FormatNumber
 * for the thousands part.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class MPHelper : MonoBehaviour
{
        /// <summary>
        /// Shared texture cache keyed by string; nothing in this file reads or adds to it.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, Texture2D> CacheAvatar = new Dictionary<string, Texture2D> ();
        /// <summary>
        /// Fixed en-US culture used by FormatMoney2, so its grouping does not follow the device
        /// locale.
        /// </summary>
        public static CultureInfo usCul = new CultureInfo ("en-US");
        /// <summary>
        /// Gates DebugLog, and when true, CheckCloneHandler lets any package name through.
        /// </summary>
        public static bool isDebug = false;     
        public static float gameScale = 0f;
        //admin de tam id test
        public static bool AdminTool = true;
                

        //CHECK DEBUG MODE
        public static void DebugLog (string text)
        {
                if (isDebug)
                        Debug.Log (text);
                
        }
        //FORMAT NUMBER 
        private static string FormatNumber (double num)
        {
                // From 100,000 up to just under a million the value is shown in thousands: 250000
                // becomes FormatNumber(250) + "K", that is "250K". Below that it prints grouped,
                // such as "99,999" under en-US.
                if (num >= 100000 && num < 1000000) {
                        return FormatNumber (num / 1000) + "K";
                }
                if (num >= 1000000) {
                        // "0.#" keeps at most one decimal: 2,340,000 gives "2.3M" and 3,000,000
                        // gives "3M", using the current culture's separators.
                        return (num / 1000000D).ToString ("0.#") + "M";
                }

                return num.ToString ("#,0");
        }

        public static string FormatPotBet (double num)
        {
                // Same as FormatNumber but from 10,000: 45000 gives "45K" and 12400 gives "12K",
                // since "#,0" rounds 12.4.
                if (num >= 10000 && num < 1000000) {
                        return FormatNumber (num / 1000) + "K";
                }
                if (num >= 1000000) {
                        return (num / 1000000D).ToString ("0.#") + "M";
                }

                return num.ToString ("#,0");
        }

        private static string FormatBetNumber (double num)
        {
                // Lowest threshold of the three: 1200 gives "1K" and 7800 gives "8K".
                if (num >= 1000 && num < 1000000) {
                        return FormatNumber (num / 1000) + "K";
                }
                if (num >= 1000000) {
                        return (num / 1000000D).ToString ("0.#") + "M";
                }

                return num.ToString ("#,0");
        }


        /// <summary>
        /// Public entry to FormatNumber, so its 100,000 threshold applies.
        /// </summary>
        public static string FormatMoney (double money)
        {
                return FormatNumber (money);
        }

        public static string FormatGameMoney (double num)
        {
                // Full value with group separators and no K/M abbreviation.
                return num.ToString ("#,0");
        }

        //get scale of game
        public static float getGameScale ()
        {
                // Returns a fixed 1, so the multiplications in ScaleUIWithScreen leave scale and
                // position as they were.
                return 1f;
        }

        public static string ForMatTimeCounter (int seconds)
        {
                // TotalMinutes carries everything over a minute, so 125 prints "2:05" and 3725
                // prints "62:05".
                TimeSpan t = new TimeSpan (0, 0, seconds);
                return string.Format ("{0}:{1:00}", (int)t.TotalMinutes, t.Seconds);
        }

        public static string FormatMoney2 (double money)
        {
                // Zero also gets "+". "C0" under en-US gives "$1,234", and removing "$" leaves
                // "1,234", so 1234 becomes "+1,234" and -1234 becomes "-1,234". The negative
                // branch formats the absolute value so the currency pattern adds no sign of its
                // own.
                if (money >= 0) {
                        return "+" + money.ToString ("C0", usCul).Replace ("$", System.String.Empty);
                } else {
                        money = System.Math.Abs (money);
                        return "-" + money.ToString ("C0", usCul).Replace ("$", System.String.Empty);
                }
        }

        public static string GetAvatarUrl (string Avatar)
        {
                string avatarUrl = string.Empty;
                // IDs shorter than 4 characters are built-in avatar names placed on the configured
                // avatar base URL with ".jpg". Longer ones are used as a Facebook user ID for the
                // Graph small picture.
                if (Avatar.Length < 4) {
                        avatarUrl = BaseGameController.appConfig.gameConFig.UrlAvatar + Avatar + ".jpg";
                } else {
                        string face_id = Avatar;
                        avatarUrl = "https://graph.facebook.com/" + face_id + "/picture?type=small";
                }
           
                return avatarUrl;
        }


        //GET NAME OF SCEN BY GAMEID
        public static string getNameScenePlay (int GameID)
        {
                // IDs outside the switch return an empty string; 7 and 8 map to the same scene.
                string Scene = string.Empty;
                switch (GameID) {
                case 12:
                        Scene = "SamLocScene";
                        break;
                case 1:
                        Scene = "Ba Cay";
                        break;
                case 10:
                        Scene = "Bau Cua";
                        break;
                case 13:
                        Scene = "Lieng";
                        break;
                case 14:
                        Scene = "PlayMauBinhScene";
                        break;
                case 4:
                        Scene = "Phom";
                        break;
                case 3:
                        Scene = "Poker";
                        break;
                case 8:
                        Scene = "PlayTienlenScene";
                        break;
                case 7:
                        Scene = "PlayTienlenScene";
                        break;
                case 2:
                        Scene = "Xi To";
                        break;
                case 17:
                        Scene = "Xoc Dia";
                        break;
                }
                return Scene;
        }


        public static string getGameName (int GameID)
        {
                // Covers the same IDs as getNameScenePlay; unknown IDs give "".
                string gameName = string.Empty;
                switch (GameID) {
                case 12:
                        gameName = "Sâm";
                        break;
                case 1:
                        gameName = "Ba Cây";
                        break;
                case 10:
                        gameName = "Bầu Cua";
                        break;
                case 13:
                        gameName = "Liêng";
                        break;
                case 14:
                        gameName = "Mậu Binh";
                        break;
                case 4:
                        gameName = "Phỏm";
                        break;
                case 3:
                        gameName = "Poker";
                        break;
                case 8:
                        gameName = "TLMN";
                        break;
                case 7:
                        gameName = "TLMN Đếm lá ";
                        break;
                case 2:
                        gameName = "Xì Tố";
                        break;
                case 17:
                        gameName = "Xóc Đĩa";
                        break;
                }
                return gameName;
        }



        public static string getMatchDetailText (int GameID, int matchNumb, string MatchID, long minbet)
        {
                string gameName = string.Empty;
                switch (GameID) {
                case 12:
                        gameName = "Sâm";
                        break;
                case 1:
                        gameName = "Ba Cây";
                        break;
                case 10:
                        gameName = "Bầu Cua";
                        break;
                case 13:
                        gameName = "Liêng";
                        break;
                case 14:
                        gameName = "Mậu Binh";
                        break;
                case 4:
                        gameName = "Phỏm";
                        break;
                case 3:
                        gameName = "Poker";
                        break;
                case 8:
                        gameName = "TLMN";
                        break;
                case 7:
                        gameName = "TLMN Đếm lá";
                        break;
                case 2:
                        gameName = "Xì Tố";
                        break;
                case 17:
                        gameName = "Xóc Đĩa";
                        break;
                }

                // For game 3 with MatchID "A1" and matchNumb 3 the text is "Poker - A1 - 3"; with
                // matchNumb 0 or below it is "Poker-A1", with no spaces.
                if (matchNumb > 0) {
                        return gameName + " - " + MatchID + " - " + matchNumb.ToString ();
                }
        
                return gameName + "-" + MatchID;
        }

        public static bool checkEmojiChat (string msg)
        {
                // Only text containing "[emoticon" after lowering goes further. "]" is removed and
                // the rest is split on the tag, so "[emoticon5]" leaves "5" and is true for 1 to
                // 24. "hi [emoticon5]" splits into two pieces and is false.
                if (!msg.ToLower ().Contains ("[emoticon"))
                        return false;
                string temp = msg.Replace ("]", string.Empty);
                string[] strs = {
                        "[emoticon"
                };

                string[] StringData = temp.Split (strs, System.StringSplitOptions.RemoveEmptyEntries);
                if (StringData.Length == 1) {
                       
                        short parsed;
                        // TryParse into short turns non-digits or out-of-range values into false
                        // instead of an exception.
                        if (!short.TryParse (StringData [0], out parsed))
                                return false;
                        int number = parsed;
                        if (number > 0 && number <= 24) {
                                return true;
                        }
                        return false;
                } else {
               
                        return false;
                }
        }

        public void GetImageUrl (string url)
        {
               
        }
}
