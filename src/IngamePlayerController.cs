using System;
using UnityEngine;

public class IngamePlayerController : MonoBehaviour
{
    public GameObject Avatar;
    public GameObject UserUI;
    public GameObject BetView;
    public GameObject OnHandCardView;
    public GameObject FullCards;
    public GameObject CycleProress;
    public GameObject ImgBetType;
    public GameObject ImgEndGame;
    public int mBetType;

    public virtual void UpdateData(UserModel userData)
    {
        throw new NotImplementedException();
    }

    public virtual void ResetUI()
    {
        throw new NotImplementedException();
    }

    public void ResetUINonLock()
    {
        throw new NotImplementedException();
    }

    public void PlayerThingking(bool thinking)
    {
        throw new NotImplementedException();
    }

    public void UpdatePlayerMoney(UserModel userData)
    {
        throw new NotImplementedException();
    }

    public void UpdatePlayerBet(UserModel userData)
    {
        throw new NotImplementedException();
    }

    public void UpdateBetMoney(UserModel userData)
    {
        throw new NotImplementedException();
    }

    public void UpdateBetStatus(int betType)
    {
        throw new NotImplementedException();
    }

    public void RemoveBetStatus()
    {
        throw new NotImplementedException();
    }

    public void resetBetType()
    {
        throw new NotImplementedException();
    }

    public void ShowMoney(long money)
    {
        throw new NotImplementedException();
    }

    public void EndgameStatus(XiToTurnUser endUserData)
    {
        throw new NotImplementedException();
    }

    public void EndgameStatus(long money)
    {
        throw new NotImplementedException();
    }

    public void ShowLiengEndPoint(int cardType)
    {
        throw new NotImplementedException();
    }

    public void TLMNEndRank(int rank)
    {
        throw new NotImplementedException();
    }

    public void PlayerChat(string msg)
    {
        throw new NotImplementedException();
    }
}
