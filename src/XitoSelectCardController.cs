using System;
using UnityEngine;

public class XitoSelectCardController : MonoBehaviour
{
    public void SetSelectCard(string cards)
    {
        throw new NotImplementedException();
    }
}
