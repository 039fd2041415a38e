/*
 * A data asset listing tree jobs, each with a duration, a minimum level and a currency cost.
 */
using UnityEngine;

[System.Serializable]
public class TreeJobInfo
{
    [TimeString]
    public float jobTime;
    public int minimumLevel;
    public CurrencyCost jobCost;
}

public class TreeJobs : ScriptableObject 
{
    public TreeJobInfo[] treeJobs;
}
