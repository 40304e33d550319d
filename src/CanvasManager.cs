using UnityEngine;

/// <summary>
/// Root of a popup canvas; Dialog is the panel that carries the popup's own controller.
/// </summary>
public class CanvasManager : MonoBehaviour
{
    public GameObject Dialog;
}
