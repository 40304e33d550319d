using System;
using UnityEngine;

public class HeaderOutGameController : MonoBehaviour
{
    public void updateUnReadMsg()
    {
        throw new NotImplementedException();
    }
}
