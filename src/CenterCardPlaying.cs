using System;
using System.Collections.Generic;
using UnityEngine;

public class CenterCardPlaying : MonoBehaviour
{
    public void SetPlayingCard(string cards, List<GameObject> listCardPlaying, Vector3 startPos)
    {
        throw new NotImplementedException();
    }

    public void RemoveCardTLMN()
    {
        throw new NotImplementedException();
    }

    public void ResetCardPlay()
    {
        throw new NotImplementedException();
    }
}
