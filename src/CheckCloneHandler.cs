/*
 * Closes the app on start when an Android helper plugin reports an emulator, or when the running
 * package name differs from one fixed name while MPHelper.isDebug is false. Both checks reach Java
 * through UnityPlayer's static currentActivity. The plugin path gets an object from the helper
 * class's static "instance" method, hands it the activity through "setContext", and then calls the
 * query method. GetHashKey takes the same plugin path to fetch a string, but nothing in this file
 * calls it.
 */
using UnityEngine;

class CheckCloneHandler : MonoBehaviour
{
        private void Start ()
        {
                // Application.Quit does not end Start, so the package check below still runs after
                // it.
                if (CheckEmulator ()) {
                        Application.Quit ();
                }
                string package = getPackageName ();
                // Trim drops surrounding whitespace before an exact, case-sensitive comparison;
                // with isDebug true, any package name passes.
                if (!package.Trim ().Equals ("tienlenmiennam.talvabex.taixiu") && !MPHelper.isDebug) {
                        Application.Quit ();
                }
        }

        private bool CheckEmulator ()
        {
                bool check = false;
                AndroidJavaObject currentActivity = null;
                AndroidJavaObject custom = null;

                // currentActivity is read inside the using block, so the class wrapper can be
                // released right after while the returned activity object is still used below.
                using (AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
                        currentActivity = activityClass.GetStatic<AndroidJavaObject> ("currentActivity");
                }

                using (AndroidJavaClass mainClass = new AndroidJavaClass("android.plugin.game.talvabex.CommonHelper")) {
                        if (mainClass != null) {

                                custom = mainClass.CallStatic<AndroidJavaObject> ("instance");
                                // setContext is called before the query, giving the helper the
                                // current activity, which is also passed as the query's argument.
                                custom.Call ("setContext", currentActivity);

                                check = custom.Call<bool> ("isRunningOnEmulator", currentActivity);

                        }

                }
                // Printed only when MPHelper.isDebug is true.
                MPHelper.DebugLog ("isRunningOnEmulator :" + check);
                return check;

        }

        public string getPackageName ()
        {
                var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                var currentActivity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
                var packageManager = currentActivity.Call<AndroidJavaObject> ("getPackageManager");
                // The package name comes straight from the activity; the package manager fetched
                // above is not used for it.
                string packageName = currentActivity.Call<string> ("getPackageName");
                return packageName;
        }

        private string GetHashKey ()
        {
                // check starts empty and is returned unchanged if the plugin block below does not
                // assign it.
                string check = string.Empty;
                AndroidJavaObject currentActivity = null;
                AndroidJavaObject custom = null;

                using (AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
                        currentActivity = activityClass.GetStatic<AndroidJavaObject> ("currentActivity");
                }

                using (AndroidJavaClass mainClass = new AndroidJavaClass("android.plugin.game.talvabex.CommonHelper")) {
                        if (mainClass != null) {

                                custom = mainClass.CallStatic<AndroidJavaObject> ("instance");
                                custom.Call ("setContext", currentActivity);

                                check = custom.Call<string> ("getHashKey", currentActivity);
                                MPHelper.DebugLog ("==>GetHashKey :" + check);
                        }

                }

                return check;

        }
}
