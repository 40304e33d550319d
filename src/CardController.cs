using System;
using UnityEngine;

public class CardController : MonoBehaviour
{
    public int _cardValue;
    public Vector3 _onHandPos;
    public bool IsSelect;

    public void OpenCard(string card)
    {
        throw new NotImplementedException();
    }

    public void FadeCard()
    {
        throw new NotImplementedException();
    }
}
