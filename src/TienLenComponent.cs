using System;
using System.Collections;

/// <summary>
/// The hand in progress when joining a Tiến Lên or Sâm table that is playing.
/// </summary>
public class TienLenComponent
{
    public string cards;
    public string lastCards;
    public int samCallId;

    /// <summary>
    /// Reads "h" this player's cards (empty when watching), "i" the cards on the table and "s" the
    /// uid that declared Sâm (0 for none); all optional.
    /// </summary>
    public void PasterDataMatchJoind(IDictionary response)
    {
        cards = response["h"] != null ? response["h"].ToString() : string.Empty;
        lastCards = response["i"] != null ? response["i"].ToString() : string.Empty;
        samCallId = response["s"] != null ? int.Parse(response["s"].ToString()) : 0;
    }
}
