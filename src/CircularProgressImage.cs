using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The turn countdown ring round a seat's avatar: its filled image empties over TimeCounter
/// seconds.
/// </summary>
public class CircularProgressImage : MonoBehaviour
{
    public float TimeCounter = 15f;
    Coroutine counter;

    /// <summary>Shows the ring full and starts it again from the top.</summary>
    public void startCounter()
    {
        if (counter != null)
        {
            StopCoroutine(counter);
        }
        gameObject.SetActive(true);
        counter = StartCoroutine(CountDown(GetComponent<Image>()));
    }

    IEnumerator CountDown(Image ring)
    {
        for (float left = TimeCounter; left > 0; left -= Time.deltaTime)
        {
            ring.fillAmount = left / TimeCounter;
            yield return null;
        }
        ring.fillAmount = 0;
        counter = null;
    }
}
