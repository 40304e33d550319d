using System;
using UnityEngine;

public class FriendsComponent : MonoBehaviour
{
    public int Id;

    public void setDataListFrends(FriendModel friend, int type)
    {
        throw new NotImplementedException();
    }
}
