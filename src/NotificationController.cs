using System;
using UnityEngine;

public class NotificationController : MonoBehaviour
{
    public void ChangeContent(string content)
    {
        throw new NotImplementedException();
    }
}
