using System;
using System.Collections;

public class TienLenComponent
{
    public string cards;
    public string lastCards;
    public int samCallId;

    public void PasterDataMatchJoind(IDictionary response)
    {
        throw new NotImplementedException();
    }
}
