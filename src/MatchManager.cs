/*
 * Holds the state of one joined table (ids, bets, turn, remaining time, per-game component data
 * and the ordered ListPlayer) and fills it from server dictionaries keyed by short strings.
 * pasterDataMatch branches on GameId, sending 3 to pasterDataPokerMatch, while PasterDataPhomJoin
 * reads a differently keyed layout. Each parser rebuilds ListPlayer from scratch and marks the
 * entry whose Uid equals OwnerID as the ready owner. Lookup helpers scan ListPlayer linearly, and
 * ReSortPlayer and ResortPlayerWithOrder rewrite Seat so the local player sits at 0, then reorder
 * the list by Seat. GameId is read but never assigned by these parsers, so it must be set before
 * they run.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MatchManager {
	[SerializeField]
	public string Match_id;

	[SerializeField]
	public long MinBet;

	[SerializeField]
	public int Capacity;

	[SerializeField]
	public int OwnerID;

	[SerializeField]
	public bool IsPlaying;

	[SerializeField]
	public int MatchNumb;

	[SerializeField]
	public int curTurnId;

	[SerializeField]
	public int GameId;

	[SerializeField]
	public string lastCards;

	[SerializeField]
	public int RemainTime;

	[SerializeField]
	public XocDiaComponent XocdiaComponent;

	[SerializeField]
	public BauCuaComponentData BauCuaComponent;

	[SerializeField]
	public PokerComponent pokerComponent;

	[SerializeField]
	public TienLenComponent TienLenComponent;

	[SerializeField]
	public XiToComponent XitoComponent;

	[SerializeField]
	public PhomComponent phomComponent;

	[SerializeField]
	public long minOnBet;

	[SerializeField]
	public long maxOnbet;

	[SerializeField]
	public String onHandCard;

	[SerializeField]
	public int phomStatus;

	[SerializeField]
	public long potMoney;

	public int matchStatus;

	[SerializeField]
	public List<UserModel> ListPlayer = new List<UserModel>();

	/// <summary>
	/// Creates pokerComponent on first use and overwrites only the dealer and blind ids, read from
	/// keys f, g and h. PokerComponent.pasterDataMatch reads the same three fields from keys z, y
	/// and x instead.
	/// </summary>
	public void updateDataPoker(IDictionary response) {
		if (pokerComponent == null) {
			pokerComponent = new PokerComponent();
		}
		pokerComponent.DealerId = long.Parse(response["f"].ToString());
		pokerComponent.SBId = long.Parse(response["g"].ToString());
		pokerComponent.BBId = long.Parse(response["h"].ToString());
	}

	/// <summary>
	/// GameId must already hold the current game, because it chooses the branch, while the id
	/// parsed from key f is written to appConfig.gameID. The TienLen and XiTo components are
	/// rebuilt only while the match is playing, so otherwise the earlier instances stay in place.
	/// </summary>
	public void pasterDataMatch(IDictionary respone) {
		if (GameId == 3) {
			//TH poker
			pasterDataPokerMatch(respone);
		} else {
			Match_id = respone["8"].ToString();
			MinBet = long.Parse(respone["c"].ToString());
			Capacity = Int16.Parse(respone["d"].ToString());
			IsPlaying = (Int16.Parse(respone["e"].ToString()) == 1);
			BaseGameController.appConfig.gameID = Int16.Parse(respone["f"].ToString());
			MatchNumb = int.Parse(respone["b"].ToString());
			OwnerID = int.Parse(respone["a"].ToString());
			if (GameId == 17) {
				XocdiaComponent = new XocDiaComponent();
				XocdiaComponent.pasterDataMatch(respone);
				if (respone["p"] != null)
					RemainTime = Int16.Parse(respone["p"].ToString());
			}
			if (GameId == 10) {
				BauCuaComponent = new BauCuaComponentData();
				BauCuaComponent.pasterDataMatch(respone);
				// Key q is read here as remaining time and is also read into potMoney further
				// down.
				if (respone["q"] != null)
					RemainTime = Int16.Parse(respone["q"].ToString());
			}
			if (GameId == 8 || GameId == 7 || GameId == 12) {
				//tien len
				if (IsPlaying) {
					TienLenComponent = new TienLenComponent();	
					TienLenComponent.PasterDataMatchJoind(respone);
				}
			}
			if (GameId == 2 || GameId == 1 || GameId == 13) {
				//chine - tla
				if (IsPlaying) {
					XitoComponent = new XiToComponent();
					XitoComponent.PasterDataMatchJoind(respone);
					if (respone["m"] != null)
						matchStatus = short.Parse(respone["m"].ToString());
				}
			}
			// These keys are optional: when one is absent, the previous curTurnId, potMoney,
			// minOnBet or maxOnbet value is kept.
			if (respone["g"] != null) {
				curTurnId = int.Parse(respone["g"].ToString());
			}
			if (respone["q"] != null) {
				potMoney = long.Parse(respone["q"].ToString());
			}
			if (respone["k"] != null) {
				minOnBet = long.Parse(respone["k"].ToString());
			}
			if (respone["l"] != null) {
				maxOnbet = long.Parse(respone["l"].ToString());
			}

			// Both branches rebuild ListPlayer from key t. They differ only in that the else
			// branch zeroes MoneyBet for game 1 when no match is running.
			if (GameId == 10) {
				IList listPlayerRespone = (IList)respone["t"];
				// Clearing first means any player missing from the new response disappears; the
				// owner flags are derived from OwnerID, not parsed.
				ListPlayer.Clear();
				for (int i = 0; i < listPlayerRespone.Count; i++) {
					IDictionary player = (IDictionary)listPlayerRespone[i];
					UserModel USER = new UserModel();
					USER.PasterDataInGame(player);

					if (USER.Uid == OwnerID) {
						USER.Ready = true;
						USER.Owner = true;
					}
					ListPlayer.Add(USER);
				}
			} else {
				IList listPlayerRespone = (IList)respone["t"];
				ListPlayer.Clear();
				for (int i = 0; i < listPlayerRespone.Count; i++) {
					IDictionary player = (IDictionary)listPlayerRespone[i];
					UserModel USER = new UserModel();
					USER.PasterDataInGame(player);

					if (USER.Uid == OwnerID) {
						USER.Ready = true;
						USER.Owner = true;
					}
					// For game 1 outside a running match, every player's bet shows 0 whatever the
					// payload holds.
					if (!IsPlaying && GameId == 1) {
						USER.MoneyBet = 0;
					}
					ListPlayer.Add(USER);
				}
			}
		}
	}

	/// <summary>
	/// Reads the same header keys as pasterDataMatch but always builds a fresh PokerComponent and
	/// parses players with PasterDataInGamePoker. Unlike pasterDataMatch, it does not read the
	/// optional bet and pot keys into this class.
	/// </summary>
	public void pasterDataPokerMatch(IDictionary respone) {
		Match_id = respone["8"].ToString();
		MinBet = long.Parse(respone["c"].ToString());
		Capacity = Int16.Parse(respone["d"].ToString());
		IsPlaying = (Int16.Parse(respone["e"].ToString()) == 1);
		BaseGameController.appConfig.gameID = Int16.Parse(respone["f"].ToString());
		MatchNumb = int.Parse(respone["b"].ToString());
		OwnerID = int.Parse(respone["a"].ToString());
		if (respone["g"] != null) {
			curTurnId = int.Parse(respone["g"].ToString());
		}
		pokerComponent = new PokerComponent();
		pokerComponent.pasterDataMatch(respone);

		IList listPlayerRespone = (IList)respone["t"];
		ListPlayer.Clear();
		for (int i = 0; i < listPlayerRespone.Count; i++) {
			IDictionary player = (IDictionary)listPlayerRespone[i];
			UserModel USER = new UserModel();
			USER.PasterDataInGamePoker(player);

			if (USER.Uid == OwnerID) {
				USER.Ready = true;
				USER.Owner = true;
			}
			ListPlayer.Add(USER);
		}
	}

	/// <summary>
	/// Linear scan returning the first player with that Uid, or null; UpdateMoneyPlayerEnd relies
	/// on the null to skip unknown uids.
	/// </summary>
	public UserModel GetPlayerByUid(int uid) {
		for (int i = 0; i < ListPlayer.Count; i++) {
			UserModel player = ListPlayer[i];
			if (player.Uid == uid) {
				return player;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the first player whose UserName equals name exactly, or null when none does.
	/// </summary>
	public UserModel GetPlayerByName(String name) {
		for (int i = 0; i < ListPlayer.Count; i++) {
			UserModel player = ListPlayer[i];
			if (player.UserName.Equals(name)) {
				return player;
			}
		}
		return null;
	}

	/// <summary>
	/// Removes the model from ListPlayer, then resets and hides its seat UI. The model's PlayerUI
	/// must carry an IngamePlayerController, and for game 4 also a PhomPlayerController.
	/// </summary>
	public void RemovePlayerOut(UserModel _quitPlayer) {
		ListPlayer.Remove(_quitPlayer);
		_quitPlayer.PlayerUI.GetComponent<IngamePlayerController>().ResetUI();
		_quitPlayer.PlayerUI.GetComponent<IngamePlayerController>().UserUI.SetActive(false);
		if (GameId == 4) {
			_quitPlayer.PlayerUI.GetComponent<PhomPlayerController>().ResetPhomPlayer();

		}
	}

	/// <summary>
	/// Returns the list index, not the Seat field, or -1 when the uid is absent.
	/// </summary>
	public int GetPlayerSeat(int uid) {
		for (int i = 0; i < ListPlayer.Count; i++) {
			UserModel player = ListPlayer[i];
			if (player.Uid == uid) {
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Rotates seats so the local player gets 0 and the others follow in list order, wrapping
	/// around. With four players and mySeat 2, indexes 0, 1, 2 and 3 get seats 2, 3, 0 and 1, and
	/// sorting puts the local player first. If the local player is absent, mySeat is -1 and each
	/// player gets index plus 1.
	/// </summary>
	public void ReSortPlayer() {
		int mySeat = GetPlayerSeat(BaseGameController.myPlayer.Uid);
		for (int i = 0; i < ListPlayer.Count; i++) {
			UserModel player = ListPlayer[i];
			if (i < mySeat) {
				player.Seat = ListPlayer.Count + i - mySeat;
			} else {
				player.Seat = i - mySeat;
			}
		}
		ListPlayer = ListPlayer.OrderBy(f => f.Seat).ToList();
	}

	/// <summary>
	/// Each Order entry carries a uid under key 7, and its position becomes that player's seat;
	/// those players are also marked as active. The final ReSortPlayer rotates this server order
	/// around the local player.
	/// </summary>
	public void ResortPlayerWithOrder(IList Order) {
		for (int i = 0; i < ListPlayer.Count; i++) {
			UserModel player = ListPlayer[i];
			// A Seat of -1 marks players not yet found in Order; any still at -1 afterward are
			// removed.
			player.Seat = -1;
		}
		for (int i = 0; i < Order.Count; i++) {
			IDictionary o = (IDictionary)Order[i];
			// get uid
			int uid = 0;
			uid = int.Parse(o["7"].ToString());
			// get user
			UserModel p = GetPlayerByUid(uid);
			// update data
			p.Seat = i;
			p.IsObserve = false;
			p.IsOutGame = false;
		}
		// remove player not sortList or not found
		List<UserModel> t = new List<UserModel>(ListPlayer);
		for (int i = 0; i < t.Count; i++) {
			UserModel p = t[i];
			if (p.Seat == -1) {
				RemovePlayerOut(p);
			}
		}

		t = null;
		// re sort  players list
		ListPlayer = ListPlayer.OrderBy(f => f.Seat).ToList();
		ReSortPlayer();
	}

	public void RemoveAllCardOnHandPlayer(GameObject PlayerUI) {
		PlayerUI.GetComponent<IngamePlayerController>().ResetUI();
	}

	/// <summary>
	/// Applies final cash and out-of-game flags per uid, skipping uids not in ListPlayer. The local
	/// player's values are also copied into BaseGameController.myPlayer so the global balance
	/// matches.
	/// </summary>
	public void UpdateMoneyPlayerEnd(List<EndPlayerModel> _ListEndPlayer) {
		for (int i = 0; i < _ListEndPlayer.Count; i++) {
			EndPlayerModel _endPlayer = _ListEndPlayer[i];
			UserModel ply = GetPlayerByUid((int)_endPlayer.uid);
			if (ply != null) {
				ply.IsOutGame = _endPlayer.outGame;
				ply.Money = (long)_endPlayer.cash;
				if (ply.Uid == BaseGameController.myPlayer.Uid) {
					BaseGameController.myPlayer.Money = ply.Money;
					BaseGameController.myPlayer.IsOutGame = ply.IsOutGame;
				}

			}
		}
	}

	/// <summary>
	/// Picks a sound from the cards string split on #, so "#3#16#29#42" gives four values. One card
	/// plays Heo for 2, 15 or 28, HaiCo for 41, and myturn otherwise. Four cards play tuquy only if
	/// the sorted values step by exactly 13, as in 3, 16, 29, 42. Six or more play BoNay when
	/// turnCount is 0 and ChatNay otherwise, while two, three or five cards play myturn.
	/// </summary>
	public void CheckCardPlaySound(String cards, int turnCount) {
		String[] sp = new String[] { "#" };
		String[] sCard = cards.Split(sp, StringSplitOptions.RemoveEmptyEntries);
		if (sCard.Length == 1) {
			if (Int16.Parse(sCard[0]) == 2 || Int16.Parse(sCard[0]) == 15 || Int16.Parse(sCard[0]) == 28) {
				MPSoundManager.getInstance().PlaySound("Heo");
			} else if (Int16.Parse(sCard[0]) == 41) {
				MPSoundManager.getInstance().PlaySound("HaiCo");
			} else {
				MPSoundManager.getInstance().PlaySound("myturn");
			}
		} else if (sCard.Length == 4) {
			List<int> _tq_Cards = new List<int>();
			for (int i = 0; i < sCard.Length; i++) {
				_tq_Cards.Add(Int16.Parse(sCard[i]));
			}
			_tq_Cards.Sort();
			bool isFourOfAKind = true;
			for (int i = 0; i < _tq_Cards.Count - 1; i++) {
				if (_tq_Cards[i + 1] - _tq_Cards[i] != 13) {
					isFourOfAKind = false;
					break;
				}
			}
			if (isFourOfAKind) {
				MPSoundManager.getInstance().PlaySound("tuquy");
			} else {
				MPSoundManager.getInstance().PlaySound("myturn");
			}

		} else if (sCard.Length >= 6) {
			if (turnCount == 0) {
				MPSoundManager.getInstance().PlaySound("BoNay");
			} else {
				MPSoundManager.getInstance().PlaySound("ChatNay");
			}
		} else {
			MPSoundManager.getInstance().PlaySound("myturn");
		}
	}

	/// <summary>
	/// The Phom join payload uses its own key layout, with players under f and the owner under m,
	/// and requires keys n and h. phomComponent then reads the remaining Phom fields from the same
	/// dictionary.
	/// </summary>
	public void PasterDataPhomJoin(IDictionary respone) {
		Match_id = respone["8"].ToString();
		MinBet = long.Parse(respone["j"].ToString());
		Capacity = Int16.Parse(respone["l"].ToString());
		IsPlaying = (Int16.Parse(respone["g"].ToString()) == 1);
		MatchNumb = Int16.Parse(respone["k"].ToString());
		OwnerID = int.Parse(respone["m"].ToString());
		onHandCard = respone["n"].ToString();
		curTurnId = int.Parse(respone["h"].ToString());
		phomComponent = new PhomComponent();
		phomComponent.pasterDataMatch(respone);
		IList listPlayerRespone = (IList)respone["f"];
		ListPlayer.Clear();
		for (int i = 0; i < listPlayerRespone.Count; i++) {
			IDictionary player = (IDictionary)listPlayerRespone[i];
			UserModel USER = new UserModel();
			USER.PasterDataInGamePhom(player);

			if (USER.Uid == OwnerID) {
				USER.Ready = true;
				USER.Owner = true;
			}
			ListPlayer.Add(USER);
		}
	}
}
