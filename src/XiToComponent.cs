/*
 * Copies the "h" entry of a response dictionary into cards as a string. If that entry is null, the
 * previous value is kept.
 */
using System.Collections.Generic;

[System.Serializable]
public class XiToComponent
{
    [UnityEngine.SerializeField]
    public string cards;

    public XiToComponent()
    {
    }

    public void PasterDataMatchJoind(System.Collections.IDictionary respone)
    {
        if (respone["h"] != null)
        {
            this.cards = respone["h"].ToString();
        }
    }
}
