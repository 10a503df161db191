/*
 * In Awake, lays out each listed map element relative to this object's position using one of two
 * presets chosen by screen width, with wider than 961 pixels picking iPad. Each Vector4 holds an
 * x, y, z offset plus a uniform scale in w.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class IOSMapResize : MonoBehaviour {
    [Serializable]
    public class CMapElement
    {
        public string name;
        public Transform element;
        public Vector4 iPhone;
        public Vector4 iPad;
    }

    public List<CMapElement> mapElements;
    
    void Awake()
    {
        if (Screen.width > 961)
        {
            foreach (CMapElement e in mapElements)
            {
                // For example, with this object at (10, 0, 0) and iPad (2, 3, 0, 1.5), the element
                // moves to (12, 3, 0) with scale 1.5 on every axis.
                e.element.transform.position = new Vector3(transform.position.x + e.iPad.x, transform.position.y + e.iPad.y, transform.position.z + e.iPad.z);
                e.element.transform.localScale = new Vector3(e.iPad.w, e.iPad.w, e.iPad.w);
            }
        }
        else
        {
            foreach (CMapElement e in mapElements)
            {
                e.element.transform.position = new Vector3(transform.position.x + e.iPhone.x, transform.position.y + e.iPhone.y, transform.position.z + e.iPhone.z);
                e.element.transform.localScale = new Vector3(e.iPhone.w, e.iPhone.w, e.iPhone.w);
            }
        }
    }
}
