/*
 * Fills the static pts list with this object's children, in hierarchy order, on Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class WayPoints : MonoBehaviour
{
    public static List<Transform> pts;

    void Awake()
    {
        pts = new List<Transform>();

        for (int i = 0; i < transform.childCount; i++)
        {
			pts.Add(transform.GetChild(i));
        }
    }

}
