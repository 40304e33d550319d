using System;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public void UpdateMoneyPlayer(UserModel userData)
    {
        throw new NotImplementedException();
    }
}
