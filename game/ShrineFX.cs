/*
 * Animates a shrine's visuals through shader properties on one shared material instance and
 * through a list of glow objects. ChangeQuanta queues a new count and starts a glyph pulse. Update
 * then runs at most one pillar step at a time, lerping _PillarValue from the old count to the new
 * one over QuantaStepTime and lighting one glow per count when the step ends.
 * TriggerGemCondensation fades _MasterFade to zero and then resets the count. TriggerMaterialise
 * puts the shrine mesh on a materialise shader for MateriliseTime, then restores its shared
 * material.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class ShrineFX : MonoBehaviour
{
    public GameObject Plynth;
    public float QuantaStepTime = 0.7f;
    public float QuantaDelay = 2.0f;
    public float GlyphTime = 2.0f;
    public float QuantaLostTime = 1.0f;

    public MeshRenderer[] ShrineBaseLODs;

    public GameObject CollectionEffect;

    public GameObject Shrine;

    public List<GameObject> Glows;

    public Transform GemMarker;
    public Transform GemAnimatedMarker;

    private int currentCount;
    private int visualCount;
    private int oldCount;
    private float quantaT;
    private float quantaElapsedTime;

    private float glyphT;
    private float glyphElapsedTime;

    private bool glyphUp = true;

    /// <summary>
    /// Used as a counter: each ChangeQuanta adds an entry and each TriggerUpdate removes one. It is
    /// created in Awake, so ChangeQuanta needs Awake to have run.
    /// </summary>
    private List<bool> pendingUpdates;

    private bool quantaBusy;
    private bool quantaLostBusy;
    private bool glyphBusy;

    private bool materialiseBusy;
    private float materialiseElapsedTime;
    public float MateriliseTime = 2.0f;

    [HideInInspector]
    public float materialiseT;

    public Color EffectColour;

    public int TotalQuanta;

    public enum MaterialiseShader
    {
        Materialise,
        MaterialiseCrystal,
        MaterialiseWorldObject
    }

    public MaterialiseShader materialiseShader;

    private Material backupSharedMaterial;
    private Material materialInstance;
    private Material materialiseMaterialInstance;

    public void ChangeQuanta(int quantaCount)
    {
        currentCount = quantaCount;
        // Several calls during one step leave several entries. The next step jumps to the latest
        // count, and the remaining steps animate from that count to itself.
        pendingUpdates.Add(true);

        // A pulse that is already running is not restarted.
        if (!glyphBusy)
        {
            glyphBusy = true;
        }
    }

    public void SetQuanta(int quantaCount)
    {
        currentCount = quantaCount;
        // Jumps straight to the count with no animation. For example, with TotalQuanta 10 and a
        // count of 4, _PillarValue becomes 0.4, the fade returns to 1, and exactly four glows are
        // lit.
        oldCount = visualCount = currentCount;

        float normalised = visualCount / (float)TotalQuanta;
        SetMaterialFloat("_PillarValue", normalised);

        SetMaterialFloat("_MasterFade", 1.0f);
        DisableGlows();

        EnableGlows(visualCount);
    }

    void Awake()
    {
        pendingUpdates = new List<bool>();
        DisableGlows();
    }

	void OnDestroy()
    {
	    // The pillar instance is destroyed here, and so is the materialise instance if its effect
	    // has not ended.
	    if (materialInstance)
	    {
	        Destroy(materialInstance);
	        materialInstance = null;
	    }      
	    if (materialiseMaterialInstance)
	    {
	        Destroy(materialiseMaterialInstance);
	        materialiseMaterialInstance = null;
	    }
	}
	
	// Update is called once per frame
	void Update()
	{
	    // A queued change starts only after the current pillar step has finished.
	    if (!quantaBusy && pendingUpdates.Count > 0)
	    {            
	        TriggerUpdate();
	    }
	    UpdateQuanta();
        UpdateGlyph();
	    UpdateMaterialise();
	}

    private void TriggerUpdate()
    {
        visualCount = currentCount;
        quantaBusy = true;
        pendingUpdates.Remove(true);
    }

    private Material GetMaterialInstance()
    {
        if (materialInstance == null && ShrineBaseLODs.Length > 0 && Plynth)
        {
            MeshRenderer plynthRenderer = Plynth.GetComponent<MeshRenderer>();
            // Reading .material on the first LOD gives a copy owned by that renderer. Assigning
            // the copy to every LOD and to the plynth means each later property write updates all
            // of them together. With no LODs or no Plynth, nothing is created and property writes
            // are skipped.
            materialInstance = (ShrineBaseLODs[0]).material;

            //apply the material to all LODs as well as the base plynth
            for (int i=0;i<ShrineBaseLODs.Length;i++)
            {
                ShrineBaseLODs[i].material = materialInstance;
            }

            plynthRenderer.material = materialInstance;
        }

        return materialInstance;
    }

    private void SetMaterialFloat(string propertyName, float amount)
    {
        if (GetMaterialInstance())
        {
            GetMaterialInstance().SetFloat(propertyName, amount);
            // The glow colour is rewritten with every property write, so a change to EffectColour
            // shows up on the next write.
            GetMaterialInstance().SetColor("_GlowColour",EffectColour);
        }
    }

    private void UpdateQuanta()
    {
        //move from one Value to another slowly..
        if (quantaBusy)
        {
            // The pillar step is held while the gem-loss fade runs, because both use
            // quantaElapsedTime and quantaT.
            if (!quantaLostBusy)
            {
                //oldCount <- reaching -> visualCount
                float from = oldCount / (float)TotalQuanta;
                float to = visualCount / (float)TotalQuanta;

                quantaElapsedTime += Time.deltaTime;
                // For example, QuantaStepTime 0.7 with 0.35 s elapsed gives t = 0.5, so a pillar
                // moving from 0.2 to 0.4 shows 0.3. Mathf.Lerp clamps t, so the last frame lands
                // exactly on the target.
                quantaT = (quantaElapsedTime / QuantaStepTime);

                float lerper = Mathf.Lerp(from, to, quantaT);
                SetMaterialFloat("_PillarValue", lerper);

                if (quantaT >= 1.0f)
                {
                    quantaT = 0.0f;
                    quantaElapsedTime = 0.0f;
                    quantaBusy = false;
                    // Glows are lit up to the new count; none are switched off here.
                    EnableGlows(visualCount);

                    oldCount = visualCount;
                }
            }
        }

        if (quantaLostBusy)
        {
            quantaElapsedTime += Time.deltaTime;
            quantaT = (quantaElapsedTime / QuantaLostTime);

            float lerper = Mathf.Lerp(1.0f, 0.0f, quantaT);
            SetMaterialFloat("_MasterFade", lerper);

            if (quantaT >= 1.0f)
            {
                quantaT = 0.0f;
                quantaElapsedTime = 0.0f;
                quantaLostBusy = false;
                // Resets the pillar to empty, restores _MasterFade to 1, and relights glows for a
                // count of zero.
                SetQuanta(0);
            }
        }
    }

    private void UpdateGlyph()
    {
        if (glyphBusy)
        {
            glyphElapsedTime += Time.deltaTime;

            // Each half of GlyphTime runs in one direction. For example, with GlyphTime 2 the
            // glyph rises from 0 to 1 over 1 s, then falls back over 1 s before the pulse ends.
            glyphT = (glyphElapsedTime / (GlyphTime / 2));
            if (glyphUp)
            {
                float lerper = Mathf.Lerp(0.0f, 1.0f, glyphT);
                SetMaterialFloat("_GlyphValue", lerper);

                if (glyphT >= 1.0f)
                {
                    glyphT = 1.0f;
                    glyphElapsedTime = 0.0f;
                    glyphUp = false;
                }
            }
            else
            {
                float lerper = Mathf.Lerp(1.0f, 0.0f, glyphT);
                SetMaterialFloat("_GlyphValue", lerper);

                if (glyphT >= 1.0f)
                {
                    glyphT = 0.0f;
                    glyphElapsedTime = 0.0f;
                    // Resets glyphUp so the next pulse starts rising.
                    glyphUp = true;
                    glyphBusy = false;
                }
            }
        }
    }

    private void DisableGlows()
    {
        foreach (var t in Glows)
        {
            t.SetActive(false);
        }
    }

    private void EnableGlows(int toCount)
    {
        // A count of the glow objects or more lights them all.
        if (Glows.Count <= toCount)
        {
            toCount = Glows.Count;
        }

        for (int i = 0; i < toCount; i++)
        {
            (Glows[i]).SetActive(true);
        }
    }

    public void TriggerGemCondensation()
    {
        // The glows go dark at once while the fade runs over QuantaLostTime. The Animator trigger
        // fires only if the collection effect has an Animator.
        quantaLostBusy = true;
        DisableGlows();

        if (CollectionEffect)
        {
            Animator gemcollectorAnim = CollectionEffect.GetComponent<Animator>();

            if (gemcollectorAnim)
            {
                gemcollectorAnim.SetTrigger("Condense");
            }
        }
    }

    public void TriggerMaterialise()
    {
        MeshRenderer shrineRenderer = Shrine.GetComponent<MeshRenderer>();
        if (shrineRenderer)
        {
            // The shared material is kept so the renderer can return to it. .material makes a
            // per-renderer copy whose shader is then swapped. Shader.Find looks shaders up by name
            // at runtime, so they must be included in the build.
            backupSharedMaterial                             = shrineRenderer.sharedMaterial;
            materialiseMaterialInstance                      = shrineRenderer.material;

            switch (materialiseShader)
            {
                case MaterialiseShader.Materialise:
                {
                    materialiseMaterialInstance.shader       = Shader.Find("Brasarix/Materialize");
                } break;
                case MaterialiseShader.MaterialiseCrystal:
                {
                    materialiseMaterialInstance.shader       = Shader.Find("Brasarix/MaterializeCrystal");
                } break;
                case MaterialiseShader.MaterialiseWorldObject:
                {
                    materialiseMaterialInstance.shader       = Shader.Find("Brasarix/MaterializeWorldObject");
                } break;
            }
           
            materialiseMaterialInstance.SetFloat("_EffectAmount", 0.0f);

            shrineRenderer.material                          = materialiseMaterialInstance;
            materialiseBusy = true;
        }
    }

    private void UpdateMaterialise()
    {
        if (materialiseBusy)
        {
            MeshRenderer shrineRenderer;
            shrineRenderer                                   = Shrine.GetComponent<MeshRenderer>();

            materialiseElapsedTime                          += Time.deltaTime;
            materialiseT                                     = (materialiseElapsedTime/MateriliseTime);

            // _EffectAmount ramps linearly; for example, MateriliseTime 2 gives 0.5 after 1 s. On
            // the last frame the value may pass 1 before the effect ends.
            materialiseMaterialInstance.SetFloat("_EffectAmount", materialiseT);
        
            if (materialiseT >= 1.0f)
            {
                materialiseBusy = false;
                materialiseElapsedTime                       = 0.0f;
                materialiseT = 0.0f;

                // Restores the backed-up shared material and destroys the copy. If the renderer is
                // gone, the copy is left for OnDestroy to destroy.
                if (shrineRenderer)
                {
                    shrineRenderer.sharedMaterial            = backupSharedMaterial;
                    Destroy(materialiseMaterialInstance);
                    materialiseMaterialInstance              = null;
                }
            }
        }
    }
}
