using UnityEngine;

/// <summary>
/// A chip on a pot: who bet it (uid), its value (Money) and the spot it flew from (startPos, in its
/// parent's space), which is where a cancelled chip flies back to.
/// </summary>
public class ChipMoveController : MonoBehaviour
{
    public int uid;
    public long Money;
    public Vector3 startPos;

    /// <summary>
    /// Sends the chip back to where it came from, its owner's seat, and removes it there. The owner
    /// is null when a whole pot is handed back.
    /// </summary>
    public void CancelBet(UserModel player)
    {
        TweenPosition tween = TweenPosition.Begin(gameObject, 0.5f, startPos);
        tween.onFinished.Clear();
        Destroy(gameObject, 0.5f);
    }

    public void moveChipFromPointToPoint(Vector3 from, Vector3 to, int uid)
    {
        this.uid = uid;
        startPos = from;
        transform.localPosition = from;
        TweenPosition tween = TweenPosition.Begin(gameObject, 0.5f, to);
        tween.onFinished.Clear();
    }
}
