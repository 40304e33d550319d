using System;
using System.Collections;

public class NewGameModel
{
    public void pasterData(IDictionary response)
    {
        throw new NotImplementedException();
    }
}
