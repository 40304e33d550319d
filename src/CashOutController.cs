using System;
using System.Collections;
using UnityEngine;

public class CashOutController : MonoBehaviour
{
    public void pasterDataResponse(IDictionary response)
    {
        throw new NotImplementedException();
    }
}
