/*
 * Mirrors the poco registry as inspector entries and offers inspector toggles that test storage
 * round-trips. OnEnable rebuilds one PocoDebug per registered poco. Update refreshes each entry's
 * summary, chunks and pretty-printed JSON, then acts on any toggle set since the last frame and
 * clears it. A comparison builds a second shrine or fermion from the storage object and logs each
 * public property whose value differs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class PocoManagerDebugger : MonoBehaviour {

    /// <summary>
    /// One inspector row for one poco. Its bools act as one-shot buttons that are reset when their
    /// action runs.
    /// </summary>
    [System.Serializable]
    public class PocoDebug
    {
        public string summary;
        public bool Hide;
        public bool ComparePoco;
        public bool Stobboize;
        public List<TerrainChunk> chunks;
        [TextArea (3, 10)]
        public string details;
        public IPoco poco;
        public PocoDebug(IPoco poco)
        {
            this.poco = poco;
            Update();
        }

        public void Update()
        {
            // Hide is cleared before poco.Hide is called, so ticking the box triggers the action
            // once.
            if (Hide)
            {
                Hide = false;
                poco.Hide();
            }

            summary = poco + " - " + poco.Position;
            chunks = TerrainManager.Instance().DEBUG_GetChunksContainingPoco(poco);
            details = poco.ToStorageString().MakeJsonPretty();
        }
    }

    [TextArea(3, 10)]
    public string Status;
    public bool TestStobbos;
    public List<PocoDebug> pocos = new List<PocoDebug>();
    public void Add(IPoco poco)
    {
        pocos.Add(new PocoDebug(poco));
    }
    public void Remove(IPoco poco)
    {
        pocos.RemoveAll(p => p.poco == poco);
    }

    void OnEnable()
    {
        pocos.Clear();
        // GetPocoOfType with IPoco matches every registered poco, including pending ones.
        foreach (var poco in PocoManager.Instance().GetPocoOfType<IPoco>())
        {
            pocos.Add(new PocoDebug(poco));
        }
    }

    void Update()
    {
        Status = "Count:" + pocos.Count;
        Status += "\n Shrines:" + pocos.Count(p => p.poco is PocoShrine);
        Status += "\n Fermions:" + pocos.Count(p => p.poco is PocoFermion);
        Status += "\n MeteorLoot:" + pocos.Count(p => p.poco is PocoMeteorLoot);
        foreach (var poco in pocos)
        {
            poco.Update();
        }

        // TestStobbos compares every entry at once. TestPoco skips any poco that is neither a
        // shrine nor a fermion.
        if (TestStobbos)
        {
            TestStobbos = false;
            CrazyCompare();
        }

        foreach (var poco in pocos.Clone())
        {
            if (poco.ComparePoco)
            {
                poco.ComparePoco = false;
                TestPoco(poco);
            }

            if (poco.Stobboize)
            {
                poco.Stobboize = false;
                Stobboize(poco);
            }
            
        }
    }

    private void CrazyCompare()
    {
        foreach (var poco in pocos.Clone())
        {
            TestPoco(poco);
        }
    }

    private static void TestPoco(PocoDebug pocoDebug)
    {
        var shrine = pocoDebug.poco as PocoShrine;
        if (shrine != null)
        {
            TestShrine(shrine);
        }

        var fermion = pocoDebug.poco as PocoFermion;
        if (fermion != null)
        {
            TestFermion(fermion);
        }
    }

    /// <summary>
    /// Round-trips a fermion through its storage object. The original is destroyed and a fermion
    /// rebuilt from storage is added to the world.
    /// </summary>
    private static void Stobboize(PocoDebug pocoDebug)
    {
        // Only fermions are handled; for any other poco nothing happens. The rebuilt fermion is
        // registered with both PocoManager and TerrainManager. Because it goes through AddPoco, it
        // is first updated on the next frame.
        var fermion = pocoDebug.poco as PocoFermion;
        if (fermion != null)
        {
            var storage = fermion.ToStorageObject();
            Poco.Factory.DestroyPoco(fermion);
            var newFermion = new PocoFermion(storage);
            PocoManager.Instance().AddPoco(newFermion);
            TerrainManager.Instance().AddPoco(newFermion);
        }
    }

    private static void TestShrine(PocoShrine shrine)
    {
        var storage = shrine.ToStorageObject();
        var compare = new PocoShrine(storage);
        var different = GetDifferences(shrine, compare);
        foreach (var property in different)
        {
            Debug.Log(string.Format("property {0} is different", property));
        }
    }

    private static void TestFermion(PocoFermion fermion)
    {
        var storage = fermion.ToStorageObject();
        var compare = new PocoFermion(storage);
        var different = GetDifferences(fermion, compare);
        foreach (var property in different)
        {
            Debug.Log(string.Format("property {0} is different", property));
        }
    }

    /// <summary>
    /// Reads every public property of test1's runtime type from both objects and compares them with
    /// Equals. Reference types without value equality therefore count as different even when they
    /// hold the same data. Null on both sides counts as equal; for example, 3 and 3 match, while
    /// null and 3 differ.
    /// </summary>
    public static List<PropertyInfo> GetDifferences(object test1, object test2)
    {
        var results = new List<PropertyInfo>();
        foreach (var property in test1.GetType().GetProperties())
        {
            var firstValue = property.GetValue(test1, null);
            var secondValue = property.GetValue(test2, null);

            if (firstValue != null || secondValue != null)
            {
                if ((firstValue != null && secondValue == null) ||
                    (firstValue == null && secondValue != null) ||
                    !firstValue.Equals(secondValue))
                {
                    results.Add(property);
                }
            }
        }
        return results;
    }
}
