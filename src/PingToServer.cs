using UnityEngine;
using System.Collections;

/// <summary>
/// Loops for the object's lifetime. While offline it checks every 2s and keeps one notification
/// popup up. While online it pings the server about once a second and stores the round-trip time.
/// </summary>
public class PingToServer : MonoBehaviour
{
        GameObject NotificationMsg;

        int _ping;

        // Use this for initialization
        void Start ()
        {
                StartCoroutine (PingUpdate ());
        }

        IEnumerator PingUpdate ()
        {
                while (true) {
                        //CHECK INTERNET THEN SHOW INTERNET ERROR
                        if (!TDCClientUtil.checkInternetAvail ())
                        {
                                showNotificationInternet ();
                                yield return new WaitForSeconds (2.0f);
                        }
                        else
                        {
                                Ping ping = new Ping("game-server.example");
                                float timeout = Time.time + 3.0f;

                                // Each ping cycle lasts at least 1s, then keeps waiting until the
                                // ping completes or 3s have passed: a ping the server does not
                                // answer never completes (its time is then -1).
                                yield return new WaitForSeconds (1.0f);
                                while (!ping.isDone && Time.time < timeout)
                                        yield return null;

                                _ping = ping.time;
                        }
                     
             

                }
        }

        IEnumerator CheckInternet ()
        {
                while (true) {
                        //CHECK INTERNET THEN SHOW INTERNET ERROR
                        if (!TDCClientUtil.checkInternetAvail ()) {
                        showNotificationInternet ();
                        yield return new WaitForSeconds (4.0f);
                         
                        }
                        yield return new WaitForSeconds (2.0f);
                }
        }

        private void showNotificationInternet () {
        // Only one popup exists at a time. Once it is destroyed, the Unity null check passes again
        // and the next offline check creates a new one.
        if (NotificationMsg == null) {
                var Notification = Resources.Load ("Popups/Notification") as GameObject;
                NotificationMsg = (GameObject)Instantiate (Notification);
                NotificationMsg.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager> ().setNotificationText ("Không có kết nối internet, vui lòng kiểm tra lại kết nối mạng.");
                NotificationMsg.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager> ().showDialog (true);
                
            }
    
        }
}
