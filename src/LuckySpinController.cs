using System.Collections;
using UnityEngine;

/// <summary>
/// The lucky wheel (free chips). Prizes are its segments clockwise from the pointer. A spin takes
/// one of the player's spins from the server (65), turns the wheel onto a random segment, then
/// claims that segment's prize (66); BaseGameController shows the reward and the new balance.
/// </summary>
public class LuckySpinController : MonoBehaviour
{
    [SerializeField]
    public GameObject Wheel;
    public long[] Prizes = { 500, 1000, 2000, 5000, 10000, 20000, 50000, 100000 };
    public float SpinTime = 4f;
    bool spinning;

    public void startSpin()
    {
        if (spinning)
        {
            return;
        }
        spinning = true;
        UDPConnection.getInstance().sendRequest(RequestDataModel.GetNumberSpin());
        StartCoroutine(Spin(Random.Range(0, Prizes.Length)));
    }

    IEnumerator Spin(int segment)
    {
        // Five full turns, slowing down, to stop with the segment under the pointer.
        float angle = 360f * 5 + segment * 360f / Prizes.Length;
        for (float t = 0; t < SpinTime; t += Time.deltaTime)
        {
            float k = 1 - t / SpinTime;
            Wheel.transform.localEulerAngles = new Vector3(0, 0, -angle * (1 - k * k));
            yield return null;
        }
        Wheel.transform.localEulerAngles = new Vector3(0, 0, -angle);
        UDPConnection.getInstance().sendRequest(RequestDataModel.GetFreeCoinSpin(Prizes[segment]));
        spinning = false;
    }
}
