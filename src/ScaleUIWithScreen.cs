/*
 * Scales an object's local x and y by MPHelper.getGameScale and, when isAlign is set, moves it to
 * its starting position times that scale. Start records the original scale and the scaled
 * position. FixedUpdate reapplies both on each physics step, so outside changes to scale, and to
 * position when isAlign is set, are overwritten. The z scale is set to 1 on each write.
 */
using UnityEngine;

public class ScaleUIWithScreen : MonoBehaviour
{
    public bool isAlign = false;
        Vector3 startTranform = new Vector3 ();
        Vector3 currPos = new Vector3 ();
        // Use this for initialization
        void Start ()
        {
                float scale = MPHelper.getGameScale ();
                // Captured before scaling so FixedUpdate multiplies the original scale and does
                // not compound it.
                startTranform = this.gameObject.transform.localScale;
                currPos = this.gameObject.transform.position;
                currPos.x = currPos.x * MPHelper.getGameScale ();
                currPos.y = currPos.y * MPHelper.getGameScale ();

                this.gameObject.transform.localScale = new Vector3 (scale * this.gameObject.transform.localScale.x, scale * this.gameObject.transform.localScale.y, 1);
       if(isAlign){
             this.gameObject.transform.position = currPos;
       }
               
        }

        void FixedUpdate ()
        {
                float scale = MPHelper.getGameScale ();
                //fix lau scale ui neu bi thay doi
                this.gameObject.transform.localScale = new Vector3 (scale * startTranform.x, scale * startTranform.y, 1);
        
         if(isAlign){
         this.gameObject.transform.position = currPos;
         }
        }
}
