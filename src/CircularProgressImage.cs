using System;
using UnityEngine;

public class CircularProgressImage : MonoBehaviour
{
    public void startCounter()
    {
        throw new NotImplementedException();
    }
}
