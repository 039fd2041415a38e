/*
 * Holds every live poco in a scene-wide registry, ticks each one per frame, and answers lookups by
 * type, id, shrine function and fermion weather skill. New pocos are started at once but wait in a
 * pending list until the end of the next Update. Queries go through AllPocosSlow, which joins both
 * lists. The serialise methods turn shrines and fermions into storage objects and write them out
 * as JSON with LitJson.
 */
using LitJson;
using System;
using ProceduralToolkit;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PocoManager : MonoBehaviour
{
    private static PocoManager mInstance;
    public PocoManagerDebugger debugger;
    private bool newPocosAdded;
    public static PocoManager Instance()
    {
        // Caches the first PocoManager found in the scene. The search repeats whenever the cached
        // reference is null or its object has been destroyed, because destroyed Unity objects test
        // as false.
        return mInstance ? mInstance : (mInstance = FindObjectOfType<PocoManager>());
    }

    private readonly List<IPoco> pocos = new List<IPoco>();
    private readonly List<IPoco> newPocos = new List<IPoco>();

    private ObjectCounter ObjectCounter { get { return CoreController.Instance().ObjectCounter; } }

    void Start()
    {
        DisableDebuggerInRelease();
    }

    private void DisableDebuggerInRelease()
    {
        // Disables the assigned debugger component at start whenever one is set.
        if (debugger) debugger.enabled = false;
    }

    void Update()
    {
        for (int i = 0; i < pocos.Count; i++)
        {
            pocos[i].Update();
        }


        // Pending pocos are merged only after the update pass. A poco added during frame N is
        // therefore first updated in frame N+1.
        if (newPocosAdded)
        {
            pocos.AddRange(newPocos);
            newPocosAdded = false;
            newPocos.Clear();
        }

    }

    public void AddPoco(IPoco poco)
    {
        // Start runs immediately, before the poco joins either list, so it runs even if the poco
        // is removed before the next Update.
        poco.Start();
        newPocos.Add(poco);
        newPocosAdded = true;
    }

    public void Remove(IPoco poco)
    {
        // Removes from both lists, because the poco may still be pending.
        pocos.Remove(poco);
        newPocos.Remove(poco);
    }

    public struct PocoShrineStorageListWrapper
    {
        public List<PocoShrine.StorageObject> shrineList;
    }

    public struct FermionStorageListWrapper {
        public List<PocoFermion.StorageObject> fermionList;
    }

    /// <summary>
    /// Builds a fresh list on every access, with pending pocos last. Callers may change the result
    /// freely, but each access costs a copy.
    /// </summary>
    public List<IPoco> AllPocosSlow
    {
        get
        {
            var pcs = new List<IPoco>(pocos);
            pcs.AddRange(newPocos);
            return pcs;
        }
    }

    public List<T> GetPocoOfType<T>()
        where T : class, IPoco
    {

        var result = new List<T>();

        foreach (var poco in AllPocosSlow)
        {
            if (poco is T)
            {
               result.Add(poco as T);
            }
        }


        return result;
    }

    public IPoco GetPocoById(Guid id)
    {
        foreach (var poco in AllPocosSlow)
        {
            if (poco.Id == id)
            {
                return poco;
            }
        }

        return null;
    }

    public List<PocoShrine> GetPocoShrinesWithFunction<T>()
        where T : class, IPocoShrineFunction
    {

        var result = new List<PocoShrine>();

        foreach (var poco in AllPocosSlow)
        {
            if (poco is PocoShrine)
            {
                var pShrine = poco as PocoShrine;
                if (pShrine.GetFunction<T>() != null)
                {
                    result.Add(pShrine);
                }

            }
        }


        return result;
    }



    /// <summary>
    /// GetPocoShrinesWithFunction keeps shrines whose GetFunction returns non-null. This method
    /// instead tests each entry of shrineFunctions, so a shrine with two matching functions is
    /// added twice.
    /// </summary>
    public List<PocoShrine> GetPocoShrinesWithProperty<T>()
        where T : IPocoShrineFunction
    {

        var result = new List<PocoShrine>();

        foreach (var poco in AllPocosSlow)
        {
            if (poco is PocoShrine)
            {
                var pShrine = poco as PocoShrine;
                foreach (var shrineFunc in pShrine.shrineFunctions)
                {
                    if (shrineFunc is T)
                    {
                        result.Add(pShrine);
                    }
                }
            }
        }
        return result;
    }


    
    /*  Gets the function of the first shrine that has it
    */
    public T GetPocoShrineFunction<T>()
        where T : class, IPocoShrineFunction
    {
        // Shrines are scanned in registry order, with pending ones last, and the first non-null
        // function wins. Returns null when no shrine has one.
        foreach (var shrine in GetPocoShrinesWithFunction<T>())
        {
            var foundFunction = shrine.GetFunction<T>();
            if (foundFunction != null)
            {
                return foundFunction;
            }
        }

        return null;
    }


    public List<T> GetPocoShrineFunctions<T>()
        where T : class, IPocoShrineFunction
    {
        return (
            from shrine in GetPocoShrinesWithFunction<T>()
            select shrine.GetFunction<T>()
        ).ToList();
    }


    public PocoShrine GetEntanglementShrine()
    {
        var entanglementShrines =
            GetPocoShrinesWithFunction<PocoEntanglementShrineFunction>();


        if (entanglementShrines.Count > 0)
        {
            return entanglementShrines[0];
        }

        return null;
    }


    public List<PocoFermion> GetFermionsOfWeatherType(WeatherManager.Condition weatherCondition)
    {
        var fermions = new List<PocoFermion>();

        foreach (var poco in AllPocosSlow)
        {
            if (poco is PocoFermion)
            {
                var pFermion = poco as PocoFermion;
                if (pFermion.FermionDef.defaultSkill == weatherCondition)
                {
                    fermions.Add(pFermion);
                }
            }
        }

        return fermions;
    }


    public string SerialiseShrinesAsJson()
    {
        // Uses Instance() rather than this, so the pocos read are those of the cached scene
        // manager.
        var pocoShrines = Instance().GetPocoOfType<PocoShrine>();
        return SerialiseShrinesAsJson(pocoShrines);
    }


    public static string SerialiseShrinesAsJson(List<PocoShrine> pocoShrines)
    {
        var pocoShrinesStorage = new List<PocoShrine.StorageObject>();

        foreach (var pocoShrine in pocoShrines)
        {
            pocoShrinesStorage.Add(pocoShrine.ToStorageObject());
        }

        // The list is wrapped in a struct, so the JSON top level is an object with a shrineList
        // field rather than a bare array.
        var listWrapper = new PocoManager.PocoShrineStorageListWrapper()
        {
            shrineList = pocoShrinesStorage
        };


        return JsonMapper.ToJson(listWrapper);
    }

    public string SerialiseFermionsAsJson()
    {
        var pocoFermions = GetPocoOfType<PocoFermion>();
        return SerialiseFermionsAsJson(pocoFermions);
    }


    public static string SerialiseFermionsAsJson(List<PocoFermion> fermions)
    {
        var pocoFermionStorage = new List<PocoFermion.StorageObject>();

        foreach (var fermion in fermions)
        {
            pocoFermionStorage.Add(fermion.ToStorageObject());
        }

        var listWrapper = new PocoManager.FermionStorageListWrapper()
        {
            fermionList = pocoFermionStorage
        };


        return JsonMapper.ToJson(listWrapper);
    }
}
