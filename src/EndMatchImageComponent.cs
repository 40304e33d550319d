using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The win or lose icon of a seat at the end of a hand. An empty name hides it.
/// </summary>
public class EndMatchImageComponent : MonoBehaviour
{
    public void updateIcon(string spriteName)
    {
        Image icon = gameObject.GetComponent<Image>();
        icon.enabled = !string.IsNullOrEmpty(spriteName);
        icon.sprite = icon.enabled ? Resources.Load<Sprite>(spriteName) : null;
    }

    /// <summary>A positive amount shows the seat's WIN icon, a negative one its LOSE icon, zero none.</summary>
    public void updateIcon(long winMoney)
    {
        if (winMoney == 0)
        {
            updateIcon(string.Empty);
            return;
        }
        GetComponentInParent<BacayPlayControler>().updateTypeEndMatch(winMoney > 0 ? BacayPlayControler.WIN : BacayPlayControler.LOSE);
    }
}
