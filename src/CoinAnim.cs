using System;
using UnityEngine;

public class CoinAnim : MonoBehaviour
{
    public GameObject from;
    public GameObject to;

    public void StartInit(float scale)
    {
        throw new NotImplementedException();
    }

    public void ShowCoins_2_()
    {
        throw new NotImplementedException();
    }
}
