using System;
using UnityEngine;

public class ProfileCompoment : MonoBehaviour
{
    public GameObject btnKetBan;

    public void setDataProfile(ProfileModel profile)
    {
        throw new NotImplementedException();
    }
}
