using System;
using UnityEngine;
using UnityEngine.UI;

public class CounterLabel : MonoBehaviour
{
    public Text CounterTime;

    public void CounterToGameStart(int seconds)
    {
        throw new NotImplementedException();
    }
}
