using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The dialog panel of a popup: its message, its buttons and showing or closing it. Every button
/// closes the popup; callers add their own actions to the buttons after that.
/// </summary>
public class DialogManager : MonoBehaviour
{
    public Text TxtContent;
    public GameObject btn1;
    public GameObject btn2;
    public GameObject btnClose;
    /// <summary>Set on a dialog placed in a scene to be shown again (Xì Tố's card choice): closing hides it.</summary>
    public bool HideOnClose;

    void Awake()
    {
        btn1.GetComponent<Button>().onClick.AddListener(CloseAction);
        btn2.GetComponent<Button>().onClick.AddListener(CloseAction);
        btnClose.GetComponent<Button>().onClick.AddListener(CloseAction);
    }

    GameObject PopupRoot()
    {
        return transform.parent != null ? transform.parent.gameObject : gameObject;
    }

    public void setNotificationText(string text)
    {
        TxtContent.text = text;
    }

    public void showDialog(bool show)
    {
        gameObject.SetActive(show);
        PopupRoot().SetActive(show);
    }

    public void CloseAction()
    {
        showDialog(false);
        if (!HideOnClose)
        {
            Destroy(PopupRoot());
        }
    }
}
