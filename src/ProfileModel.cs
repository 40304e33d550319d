using System;
using System.Collections;

public class ProfileModel
{
    public void PasterDataInGame(IDictionary response)
    {
        throw new NotImplementedException();
    }
}
