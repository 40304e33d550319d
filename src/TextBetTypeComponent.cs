/*
 * Shows a bet-action label. UpdateStatusBet maps an action code to a sprite name and finds that
 * sprite among everything loaded from "Image/xito". It then sets the sprite on this object's Image
 * and pops the label from half size to full size with a tween.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextBetTypeComponent : MonoBehaviour
{
    private Sprite getSpriteWithName( string nameSprite )
    {
        // Loads the whole folder on every call and returns the first sprite whose name matches. If
        // nothing matches, it returns null.
        Sprite[] sprites = Resources.LoadAll<Sprite>("Image/xito");
        for (int i = 0; i < sprites.Length; i++)
        {
            if (sprites[i].name == nameSprite) {
                return sprites[i];
            }
        }
        return null;
    }

    public void UpdateStatusBet(int betType)
    {
        string nameSprite = string.Empty;
        // Codes outside -1 to 5 leave the name empty, so the search looks for a sprite with an
        // empty name.
        switch (betType)
        {
            case -1:
                nameSprite = "icon_text_upbo";
                break;
            case 1:
                nameSprite = "icon_text_theo";
                break;
            case 2:
                nameSprite = "icon_text_to";
                break;
            case 0:
                nameSprite = "icon_text_xembai";
                break;
            case 3:
                nameSprite = "icon_text_tohet";
                break;
            case 4:
                nameSprite = "icon_text_bao";
                break;
            case 5:
                nameSprite = "icon_text_fold";
                break;
            default:
                break;
        }
        MPHelper.DebugLog("update Status bet" + betType);
        gameObject.GetComponent<Image>().sprite = getSpriteWithName(nameSprite);
        gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        TweenScale scale = TweenScale.Begin(this.gameObject, 0.2f, new Vector3(1f, 1f, 1f));
        scale.onFinished.Clear();
    }
}
