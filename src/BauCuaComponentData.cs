using System;
using System.Collections;

public class BauCuaComponentData
{
    public void pasterDataMatch(IDictionary response)
    {
        throw new NotImplementedException();
    }
}
