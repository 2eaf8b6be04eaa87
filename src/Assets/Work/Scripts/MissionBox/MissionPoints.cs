/*
 * Maps child transforms to keys taken from the digits in their names, for lookup by key with a
 * fallback to this object's own transform.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class MissionPoints : MonoBehaviour {

    [Serializable]
    public class Point
    {
        public string key;
        public Transform t_point;
        public Point(string newKey, Transform new_t_point)
        {
            key = newKey;
            t_point = new_t_point;
        }
    }

    public List<Point> points;
    /// <summary>
    /// Unity does not serialize this dictionary, so InitPoints must run at runtime before the
    /// indexer or Contains is used.
    /// </summary>
    Dictionary<string, Transform> Points;

    [ContextMenu("InitPoints")]
    public void InitPoints()
    {
        if (points == null)
            points = new List<Point>();
        else
            points.Clear();
        Points = new Dictionary<string, Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform tmp = transform.GetChild(i);
            // The key is the first run of digits, so "Point_12" gives "12". Two children with the
            // same digits make Points.Add throw.
            string key = Regex.Match(
                tmp.name, "[0-9]+").Value;
            points.Add(new Point(key, tmp));
            Points.Add(key, tmp);
        }
    }

    public Transform this[string key]
    {
        get
        {
            if (Points.ContainsKey(key))
                return Points[key];
            return transform;
        }
    }

    public bool Contains(string key)
    {
        return Points.ContainsKey(key);
    }
}
