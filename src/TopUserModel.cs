using System;
using System.Collections;

public class TopUserModel
{
    public int Id;
    public int Rank;
    public int Type;
    public string Avatar;
    public string UserName;
    public int Level;
    public long Money;

    public void PasterDataInGame(IDictionary response, int type)
    {
        throw new NotImplementedException();
    }
}
