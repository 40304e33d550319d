// Stands in for the game's server: the Ba Cây table (betting, reveal, points, settlement against the dealer, dealer choice).
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
    /// <summary>A Ba Cây hand is dealt from the 36 cards ace to nine (card = rank + 13 * suit).</summary>
    static string BaCayDeal(Random rnd, List<int> deck, int count)
    {
        List<string> cards = new List<string>();
        for (int i = 0; i < count; i++)
        {
            int k = rnd.Next(deck.Count);
            cards.Add(deck[k].ToString());
            deck.RemoveAt(k);
        }
        return string.Join("#", cards);
    }

    static List<int> BaCayDeck()
    {
        return Enumerable.Range(0, 4).SelectMany(s => Enumerable.Range(1, 9).Select(r => r + 13 * s)).ToList();
    }

    /// <summary>Points: the sum of the cards' ranks modulo 10.</summary>
    static int BaCayPoints(string cards)
    {
        return cards.Split('#', StringSplitOptions.RemoveEmptyEntries).Sum(c => (int.Parse(c) - 1) % 13 + 1) % 10;
    }

    /// <summary>Each player wins his bet from the dealer with more points, else loses it to him; the dealer gets the opposite of the sum.</summary>
    static Dictionary<long, long> BaCaySettle(long dealer, Dictionary<long, int> points, Dictionary<long, long> bets)
    {
        Dictionary<long, long> won = new Dictionary<long, long> { { dealer, 0 } };
        foreach (KeyValuePair<long, long> bet in bets)
        {
            if (bet.Key == dealer) continue;
            long w = points[bet.Key] > points[dealer] ? bet.Value : -bet.Value;
            won[bet.Key] = w;
            won[dealer] -= w;
        }
        return won;
    }
}
