using System;
using System.Collections;
using System.Collections.Generic;

public class TienLenMatchEndModel
{
    public long uidWin;
    public int uidTurn;
    public string lastCards;
    public int perfectType;
    public List<EndResultModel> ListPlayerResult;

    public void PasterdataMatchEnd(IDictionary response)
    {
        throw new NotImplementedException();
    }
}
