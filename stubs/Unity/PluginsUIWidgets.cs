// Stands in for the UIWidgets asset and its ListViewImages sample (no image download).
using UnityEngine;
using UnityEngine.UI;

namespace UIWidgets
{
    public class ImageAdvanced : Image
    {
    }

    public class Draggable : MonoBehaviour
    {
    }

    public class DraggableHandle : MonoBehaviour
    {
    }
}

namespace UIWidgetsSamples
{
    public class ListViewImagesItem
    {
        public string Url;
        public float Height;
    }

    public class ListViewImagesComponent : MonoBehaviour
    {
        public Image Image;
        public bool isCycleImage;
        public ListViewImagesItem Item;

        public void SetData(ListViewImagesItem item)
        {
            Item = item;
        }
    }
}
