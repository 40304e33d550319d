using System;
using UnityEngine;

public class EndMatchImageComponent : MonoBehaviour
{
    public void updateIcon(string spriteName)
    {
        throw new NotImplementedException();
    }

    public void updateIcon(long winMoney)
    {
        throw new NotImplementedException();
    }
}
