/*
 * Singleton store of integers keyed by case-insensitive names, with optional subnames joined by a
 * dot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class VarTable : ScopedSingleton<VarTable>, IScopedSingleton
{
    private Dictionary<string, int> intData = new Dictionary<string, int>();

    public void OnDestroy()
    {
        Destroy();
    }

    /// <summary>
    /// Overwrites any existing value; for example SetInt("Gold", "Max", 5) stores 5 under
    /// "gold.max".
    /// </summary>
    public void SetInt(string name, string subname, int count)
    {
        string key = GetKey(name, subname);
        intData[key] = count;
    }

    public int GetInt(string name, string subname)
    {
        string key = GetKey(name, subname);
        return GetInt(key);
    }

    /// <summary>
    /// Unknown keys read as 0; a dotted name like "Gold.Max" reads the same entry as the two-part
    /// overload.
    /// </summary>
    public int GetInt(string name)
    {
        string key = GetKey(name);
        if (intData.ContainsKey(key))
        {
            return intData[key];
        }
        else
        {
            return 0;
        }
    }

    private string GetKey(string name)
    {
        return name.ToLower();
    }


    private string GetKey(string name, string subname)
    {
        return (name + "." + subname).ToLower();
    }
}
