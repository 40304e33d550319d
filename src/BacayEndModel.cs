using System;
using System.Collections;

public class BacayEndModel
{
    public int Uid;
    public long WinMoney;
    public long Cash;
    public bool OutGame;
    public string Point;
    public string cards;

    public void PasterDataMatchEnd(IDictionary response)
    {
        throw new NotImplementedException();
    }
}
