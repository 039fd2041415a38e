/*
 * A component holding log strings in a public list, with a MaxLines setting.
 */
using UnityEngine;
using System.Collections.Generic;

class DebugLog : MonoBehaviour {

    public List<string> log = new List<string>();

    public int MaxLines = 2000;

    public void Add(string s)
    {
    }
}
