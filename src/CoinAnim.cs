using System.Collections;
using UnityEngine;

/// <summary>
/// A group of coins that flies in an arc from one player view to another, then removes itself.
/// </summary>
public class CoinAnim : MonoBehaviour
{
    public GameObject from;
    public GameObject to;
    const float FlyTime = 0.8f;
    const float ArcHeight = 60f;
    float scale = 1f;

    // The arc is as high on screen whatever the canvas scale.
    public void StartInit(float scale)
    {
        this.scale = scale;
    }

    public void ShowCoins_2_()
    {
        StartCoroutine(Fly());
    }

    IEnumerator Fly()
    {
        Vector3 start = from.transform.position;
        for (float t = 0f; t < FlyTime; t += Time.deltaTime)
        {
            float k = t / FlyTime;
            transform.position = Vector3.Lerp(start, to.transform.position, k) + new Vector3(0f, ArcHeight * scale * Mathf.Sin(Mathf.PI * k), 0f);
            yield return null;
        }
        transform.position = to.transform.position;
        Destroy(gameObject);
    }
}
