using System;
using System.Collections;
using UnityEngine;

public class MoveMoneyController : MonoBehaviour
{
    public void pasterDataResponse(IDictionary response)
    {
        throw new NotImplementedException();
    }
}
