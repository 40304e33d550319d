using System;
using System.Collections;

public class FriendModel
{
    public void PasterDataInGame(IDictionary response)
    {
        throw new NotImplementedException();
    }
}
