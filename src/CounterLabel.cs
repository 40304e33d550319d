using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A countdown label: CounterToGameStart shows the seconds in CounterTime as
/// MPHelper.ForMatTimeCounter writes them and counts down to 0:00 while the label is active.
/// Another text written to CounterTime (such as "--:--") stops the count.
/// </summary>
public class CounterLabel : MonoBehaviour
{
    public Text CounterTime;
    float remaining;
    string shown;

    public void CounterToGameStart(int seconds)
    {
        remaining = seconds;
        Show();
    }

    void Update()
    {
        if (shown == null)
        {
            return;
        }
        if (CounterTime.text != shown)
        {
            shown = null;
            return;
        }
        remaining -= Time.deltaTime;
        Show();
    }

    void Show()
    {
        shown = MPHelper.ForMatTimeCounter(Math.Max(0, (int)Math.Ceiling(remaining)));
        CounterTime.text = shown;
        if (remaining <= 0)
        {
            shown = null;
        }
    }
}
