// Stands in for the NGUI interface library: the NGUITools helpers.
using UnityEngine;

public static class NGUITools
{
    // An empty child at the parent's origin.
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject("GameObject");
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go;
    }

    // A copy of the prefab under the parent, keeping the prefab's local position and scale.
    public static GameObject AddChild(GameObject parent, GameObject prefab, bool undo = false)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        Vector3 position = prefab.transform.localPosition;
        Vector3 scale = prefab.transform.localScale;
        go.transform.parent = parent.transform;
        go.transform.localPosition = position;
        go.transform.localScale = scale;
        return go;
    }

    public static T AddWidget<T>(GameObject go) where T : UIWidget
    {
        int depth = CalculateNextDepth(go);
        GameObject child = AddChild(go);
        child.name = typeof(T).Name;
        T widget = child.AddComponent<T>();
        widget.depth = depth;
        return widget;
    }

    // The highest widget depth on the object and under it, plus one; 0 when there is none.
    public static int CalculateNextDepth(GameObject go)
    {
        int depth = HighestDepth(go.transform);
        return depth == int.MinValue ? 0 : depth + 1;
    }

    private static int HighestDepth(Transform t)
    {
        int depth = int.MinValue;
        UIWidget widget = t.gameObject.GetComponent<UIWidget>();
        if (widget != null)
        {
            depth = widget.depth;
        }
        foreach (Transform child in t)
        {
            int childDepth = HighestDepth(child);
            if (childDepth > depth)
            {
                depth = childDepth;
            }
        }
        return depth;
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null)
        {
            go.SetActive(state);
        }
    }

    public static void DestroyImmediate(Object obj)
    {
        if (obj != null)
        {
            Object.DestroyImmediate(obj);
        }
    }
}
