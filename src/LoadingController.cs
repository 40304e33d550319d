using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The loading popup: a message and its shown or hidden state.
/// </summary>
public class LoadingController : MonoBehaviour
{
    public Text Content;

    public void ShowLoading(bool show)
    {
        gameObject.SetActive(show);
    }
}
