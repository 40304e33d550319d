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
        Destroy(PopupRoot());
    }
}
