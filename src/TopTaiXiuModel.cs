/*
 * Serializable data for one top-winners row (name, money won, 1-based rank), plus a wrapper whose
 * field "b" matches the reply key that TopGameController reads. The wrapper's PasterData calls
 * each row's PasterData, which has an empty body.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TopTaiXiuModel
{
        [SerializeField]
        public string UserName;

        [SerializeField]
        public double Money;

        [SerializeField]
        public int Rank;

        public void PasterData ()
        {
        }
   
}



[System.Serializable]
public class TopGameResponse
{
        public List<TopTaiXiuModel> b;


        public void PasterData ()
        {
                // b must be set before this is called; a null list throws here.
                foreach (TopTaiXiuModel temp in b) {
                        temp.PasterData ();
                }
        }
}
