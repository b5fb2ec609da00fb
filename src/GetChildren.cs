/*
 * Extension methods that collect every component of a given type on an object and on all of its
 * descendants.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GetChildren
{
    /// <summary>
    /// Depth-first and pre-order: an object's component is added before those of its children, and
    /// the starting object itself is included. Only the one component that GetComponent returns is
    /// taken per object.
    /// </summary>
    private static void ProcessChild<T>(Transform aObj, ref List<T> aList) where T : Component
    {
        T component = aObj.GetComponent<T>();
        if(component != null)
            aList.Add(component);

        foreach (Transform child in aObj)
        {
            ProcessChild<T>(child, ref aList);
        }
    }

    public static T[] GetAllChilds<T>(this Transform aObj) where T : Component
    {
        List<T> outList = new List<T>();
        ProcessChild<T>(aObj, ref outList);

        return outList.ToArray();
    }

    /// <summary>
    /// Same search, starting from the GameObject's transform.
    /// </summary>
    public static T[] GetAllChilds<T>(this GameObject aObj) where T : Component
    {
        List<T> outList = new List<T>();
        ProcessChild<T>(aObj.transform, ref outList);

        return outList.ToArray();
    }
}
