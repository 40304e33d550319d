using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseGamePlayController<T> : BaseGameController
{
    public MatchManager _MatchManager;
    public List<IDictionary> listRespone;
    public GameObject BtnStart;
    public GameObject BtnReady;
    public GameObject BtnTo;
    public GameObject BtnAllIn;
    public GameObject BtnUpBo;
    public GameObject BtnXemBai;
    public GameObject CenterCard;
    public GameObject CenterPlayingCard;
    public GameObject[] ListPlayerUI;

    public void showProgressLoadingIngame(string msg)
    {
        throw new NotImplementedException();
    }

    public void ShowNotificatonOnGame(string content)
    {
        throw new NotImplementedException();
    }

    public void QuitMatch()
    {
        throw new NotImplementedException();
    }

    public void UpdateUI()
    {
        throw new NotImplementedException();
    }

    public void updateMatchDetail()
    {
        throw new NotImplementedException();
    }

    public void UpdateMyPlayerStatus()
    {
        throw new NotImplementedException();
    }

    public IEnumerator ResetMatchUI()
    {
        throw new NotImplementedException();
    }

    public IEnumerator UpdatePlayerEnd()
    {
        throw new NotImplementedException();
    }

    public virtual void UICancelMatch(int uid)
    {
        throw new NotImplementedException();
    }
}
