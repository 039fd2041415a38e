/*
 * Holds id/value pairs that can be sorted by value, so that an id's rank is its index. Add, adjust
 * and index lookups are linear scans by Guid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TreeRanker : ScopedSingleton<TreeRanker>, IScopedSingleton
{
    private class IDValuePair
    {
        public Guid id;
        public IComparable value;
    }

    private List<IDValuePair> treeList;

    public TreeRanker()
    {
        treeList = new List<IDValuePair>();
    }

    public void OnDestroy()
    {
        Destroy();
    }

    /// <summary>
    /// Adding an id that already exists is ignored and keeps its old value; use AdjustValue to
    /// change it.
    /// </summary>
    public void AddToList(Guid id, IComparable comparable)
    { 
        // Check for duplicates
        if (treeList.Exists(x => x.id == id))
        {
            return;
        }

        IDValuePair newObject = new IDValuePair();
        newObject.id = id;
        newObject.value = comparable;
        treeList.Add(newObject);
    }

    // Returns true if no errors, False if object not found
    public bool AdjustValue(Guid id, IComparable comparable)
    {
        // The list position does not change here, so ranks reflect the new value only after
        // SortList.
        for (int i = 0; i < treeList.Count; i++)
        {
            if (treeList[i].id == id)
            {
                treeList[i].value = comparable;
                return true;
            }
        }

        return false;        
    }

    // Sorting
    public void SortList(bool descending = false)
    {
        if (descending)
        {
            // The values must be comparable with each other. OrderBy is stable, so equal values
            // keep their previous relative order.
            treeList = treeList.OrderByDescending(i => i.value).ToList();
        }
        else
        {
            treeList = treeList.OrderBy(i => i.value).ToList();
        }
    }

    // Simple search for the id - O(n)
    public int GetIndex(Guid id)
    {
        // The result is a rank only after SortList; entries added since then sit at the end.
        // Returns -1 when the id is absent.
        for (int i = 0; i < treeList.Count; i++)
        {
            if (treeList[i].id == id)
            {
                return i;
            }
        }
        return -1;
    }
}
