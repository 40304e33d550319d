using System;
using System.Collections;

public class MsgModel
{
    public int Id;
    public string Avatar;
    public bool Read;
    public string Sender;
    public string Msg;
    public string Date;

    public void PasterDataInGame(IDictionary response)
    {
        throw new NotImplementedException();
    }
}
