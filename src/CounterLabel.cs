using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A countdown shown in CounterTime, second by second, as MPHelper.ForMatTimeCounter writes it.
/// </summary>
public class CounterLabel : MonoBehaviour
{
    public Text CounterTime;
    Coroutine counting;

    public void CounterToGameStart(int seconds)
    {
        if (counting != null)
        {
            StopCoroutine(counting);
        }
        counting = StartCoroutine(Count(seconds));
    }

    IEnumerator Count(int seconds)
    {
        for (int left = seconds; left >= 0; left--)
        {
            CounterTime.text = MPHelper.ForMatTimeCounter(left);
            yield return new WaitForSeconds(1f);
        }
    }
}
