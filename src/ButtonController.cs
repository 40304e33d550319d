/*
 * Handles clicks on sprite buttons by branching on the GameObject's name. The sound button flips a
 * "sound" PlayerPrefs flag and swaps its icon. The close button destroys its parent. The spin and
 * wheel buttons play a scale-up tween and then start a spin or load a scene. OnFinishClickButton
 * is hooked to the tween's finish and scales the button back to normal size. Clicks that land on a
 * UI element are ignored.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonController : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnMouseDown()
    {
        // OnMouseDown fires for colliders even under UI elements, so this return keeps clicks on a
        // UI element from also pressing the sprite button behind it.
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
            return;
        if (this.gameObject.name == "sound_button")
        {
            
            Sprite sound = new Sprite();
            
            // The default of 1 treats a missing key as sound on, so the first press turns sound
            // off.
            if (PlayerPrefs.GetInt("sound", 1) == 0)
            {
                PlayerPrefs.SetInt("sound", 1);
                sound = Resources.Load("Image/on_sound", typeof(Sprite)) as Sprite;
            }
            else
            {
                PlayerPrefs.SetInt("sound", 0);
                sound = Resources.Load("Image/off_sound", typeof(Sprite)) as Sprite;
            }
            this.GetComponent<SpriteRenderer>().sprite = sound;
        }
        else if (this.gameObject.name == "close_button")
        {
            GameObject obj = this.transform.parent.gameObject;
            if(obj!=null)
            {
                Destroy(obj);
            }
        }
        else if (this.gameObject.name == "btnspin")
        {
            
            TweenScale scale = TweenScale.Begin(this.gameObject, 0.15f, new Vector3(1.2f, 1.2f, 1f));
            // Clearing before adding leaves exactly one finish callback, even if the tween
            // component is reused from an earlier click.
            scale.onFinished.Clear();
            EventDelegate.Add(scale.onFinished, this.OnFinishClickButton);

            // Expects the object tagged "BG" to carry a LuckySpinController.
            GameObject gm = GameObject.FindGameObjectWithTag("BG");
            LuckySpinController lsc = gm.GetComponent<LuckySpinController>();
            lsc.startSpin();
        }
        else if (this.gameObject.name == "vongquay")
        {
            
            TweenScale scale = TweenScale.Begin(this.gameObject, 0.15f, new Vector3(1.2f, 1.2f, 1f));
            scale.onFinished.Clear();
            EventDelegate.Add(scale.onFinished, this.OnFinishClickButton);
            SceneManager.LoadScene("LuckySpinScene");
        }
    }

    public void OnFinishClickButton()
    {
       
        TweenScale scale = TweenScale.Begin(this.gameObject, 0.15f,new Vector3(1f,1f,1f));
        // Clearing here stops the scale-back tween from calling OnFinishClickButton again when it
        // finishes.
        scale.onFinished.Clear();
    }
}
