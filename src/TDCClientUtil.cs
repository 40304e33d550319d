/*
 * Reports the internet as available for every reachability state except NotReachable.
 */
using UnityEngine;

public class TDCClientUtil
{
    public static bool checkInternetAvail()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }
}
