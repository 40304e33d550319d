using System;
using UnityEngine;

public class ChipMoveController : MonoBehaviour
{
    public int uid;
    public long Money;
    public Vector3 startPos;

    public void CancelBet(UserModel player)
    {
        throw new NotImplementedException();
    }

    public void moveChipFromPointToPoint(Vector3 from, Vector3 to, int uid)
    {
        throw new NotImplementedException();
    }
}
