using System;
using UnityEngine;

public class BetViewComponent : MonoBehaviour
{
    public void UpdateBetMoney(long money)
    {
        throw new NotImplementedException();
    }
}
