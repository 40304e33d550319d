/*
 * Shows one history dot whose sprite depends on a result code, plus a selection border that can be
 * toggled.
 */
using UnityEngine;
using UIWidgets;

public class TaiXiuHistoryItem : MonoBehaviour
{
    [SerializeField]
    private GameObject boderSelect;

    [SerializeField]
    private Sprite Dot_Black;
    [SerializeField]
    private Sprite Dot_White;
    [SerializeField]
    private Sprite Dot_Gray;

    void Start()
    {
   
    }
    void Update()
    {

    }

    // set select
    public void SetSelect(bool select){
        boderSelect.SetActive(select);
    }

    public void setHistoryTaiXiu(int result)
    {
        // Result 0 gives the gray dot, 1 the black dot, and any other value the white dot; the
        // object must carry an ImageAdvanced.
        if (result == 0)
        {
            this.GetComponent<UIWidgets.ImageAdvanced>().sprite = Dot_Gray;
        }
        else if (result == 1)
        {
            this.GetComponent<UIWidgets.ImageAdvanced>().sprite = Dot_Black;
        }
        else
        {
            this.GetComponent<UIWidgets.ImageAdvanced>().sprite = Dot_White;
        }
     
    }
}
