using System;
using UnityEngine;

public class HistoryTxComponent : MonoBehaviour
{
    public void SetData(HistoryTXModel data)
    {
        throw new NotImplementedException();
    }
}
