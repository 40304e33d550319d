using System;
using UnityEngine;

/// <summary>
/// A group of coins flying from one player to another, then removed.
/// </summary>
public class CoinAnim : MonoBehaviour
{
    public GameObject from;
    public GameObject to;
    float scale = 1f;

    const float FlyTime = 0.6f;

    public void StartInit(float scale)
    {
        this.scale = scale;
        transform.localScale = new Vector3(scale, scale, scale);
    }

    public void ShowCoins_2_()
    {
        transform.position = from.transform.position;
        Vector3 target = to.transform.position - (transform.parent != null ? transform.parent.position : Vector3.zero);
        TweenPosition.Begin(gameObject, FlyTime, target);
        Destroy(gameObject, FlyTime);
    }
}
