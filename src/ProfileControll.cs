using System;
using System.Collections;
using UnityEngine;

public class ProfileControll : MonoBehaviour
{
    public void pasterDataResponse(IDictionary response)
    {
        throw new NotImplementedException();
    }
}
