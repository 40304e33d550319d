using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A toast: shows its text and removes itself after three seconds.
/// </summary>
public class NotificationController : MonoBehaviour
{
    [SerializeField]
    private Text txtContent;

    public void ChangeContent(string content)
    {
        txtContent.text = content;
        Destroy(gameObject, 3f);
    }
}
