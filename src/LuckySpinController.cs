using System;
using UnityEngine;

public class LuckySpinController : MonoBehaviour
{
    public void startSpin()
    {
        throw new NotImplementedException();
    }
}
