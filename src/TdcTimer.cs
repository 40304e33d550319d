using UnityEngine;

/// <summary>
/// Keep-alive: counts timeRemaining down and, when it runs out, sends dataSend (the ping) and
/// starts over. Every server reply sets timeRemaining back, so the ping only goes out after a
/// quiet interval; nothing is sent while dataSend is null (not logged in).
/// </summary>
public class TdcTimer : MonoBehaviour
{
    const float Interval = 15f;
    public JSONObject dataSend;
    public float timeRemaining = Interval;

    void Update()
    {
        timeRemaining -= Time.deltaTime;
        if (timeRemaining > 0)
        {
            return;
        }
        timeRemaining = Interval;
        if (dataSend != null)
        {
            UDPConnection.getInstance().sendRequest(dataSend);
        }
    }
}
