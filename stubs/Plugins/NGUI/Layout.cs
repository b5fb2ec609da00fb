// Stands in for the NGUI interface library: grid, table and draggable panel.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellHeight = 100f;
    public bool repositionNow;

    // Lays the active children out in order, one cell down the y axis each.
    public void Reposition()
    {
        int index = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            child.localPosition = new Vector3(0f, -index * cellHeight, child.localPosition.z);
            index++;
        }
    }

    protected void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }
}

public class UITable : UIGrid
{
}

public class UIDraggablePanel : MonoBehaviour
{
    // How far the content is scrolled: 0 at the start, 1 when the end is in view.
    public float scrollFraction;

    public void ResetPosition()
    {
        scrollFraction = 0f;
    }
}
