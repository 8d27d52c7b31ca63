// Stand-in for NGUI: only the members this game calls.
using System.Collections.Generic;
using UnityEngine;

/// Lays its active children out in rows of maxPerLine cells (one row when 0), left to right and
/// top to bottom, when it starts and after repositionNow is set.
public class UIGrid : UIWidgetContainer
{
    public enum Sorting
    {
        None,
        Alphabetic,
    }

    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine;
    public Sorting sorting = Sorting.None;
    public bool repositionNow;

    private void Start()
    {
        Reposition();
    }

    private void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    public void Reposition()
    {
        List<Transform> children = new List<Transform>();
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf) children.Add(child);
        }
        if (sorting == Sorting.Alphabetic)
        {
            children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        }

        for (int i = 0; i < children.Count; i++)
        {
            int column = maxPerLine > 0 ? i % maxPerLine : i;
            int row = maxPerLine > 0 ? i / maxPerLine : 0;
            Vector3 pos = children[i].localPosition;
            children[i].localPosition = new Vector3(column * cellWidth, -row * cellHeight, pos.z);
        }
    }
}
