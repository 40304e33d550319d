using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The dialog panel of a popup: its message, its buttons and showing or closing it. btn1 (yes) and
/// btnClose (no, close) close the popup; btn2 is a form's own button (the card form's submit) and
/// leaves it open. Callers add their own actions to the buttons after that.
/// </summary>
public class DialogManager : MonoBehaviour
{
    public Text TxtContent;
    public GameObject btn1;
    public GameObject btn2;
    public GameObject btnClose;

    void Awake()
    {
        btn1.GetComponent<Button>().onClick.AddListener(CloseAction);
        btnClose.GetComponent<Button>().onClick.AddListener(CloseAction);
    }

    /// <summary>
    /// The popup canvas this panel is the Dialog of; a panel inside another popup is its own root.
    /// </summary>
    GameObject PopupRoot()
    {
        Transform parent = transform.parent;
        return parent != null && parent.GetComponent<CanvasManager>() != null ? parent.gameObject : gameObject;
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

    /// <summary>
    /// Hides the popup; one made by Instantiate is thrown away, one that belongs to the scene is
    /// kept for its next use.
    /// </summary>
    public void CloseAction()
    {
        showDialog(false);
        GameObject root = PopupRoot();
        if (root.name.EndsWith("(Clone)"))
        {
            Destroy(root);
        }
    }
}
