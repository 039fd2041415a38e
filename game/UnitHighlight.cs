/*
 * Drives a projector-based highlight on a unit. Static helpers attach or reuse a prefab copy
 * marked autoDestroyOnRemove and later destroy it. SetRadius turns a size into projector size or
 * field of view, and the colour and shader setters write to a per-instance material copy. While
 * pulse is set, Update calls Pulse to swing the field of view.
 */
using UnityEngine;

public class UnitHighlight : ObjectHighlight {
	
	private Color Colour {get; set;}
	
	float MAGIC_NUMBER = 5.7f;
	public bool test = false;
	bool oldTest = false;
	float baseFOV = 57f;
	public float pulseAmp = 4.0f;
	public float pulseFrequency = 10f;
	public float radiusOffsetPercentage = 2.0f;
	public bool FOVZero = false;
	float fovRamp = 0;
	[HideInInspector]
	public bool autoDestroyOnRemove = false;
	
	public float testRadius = 10f;

	public bool toggleColour = true;

	/// <summary>
	/// Returns a dynamic highlight already on the object or its children, the last one found if
	/// there are several. A new one is created only when none is marked autoDestroyOnRemove, so
	/// repeated calls don't stack projectors.
	/// </summary>
	public static UnitHighlight AddToObject(GameObject go)
	{
		UnitHighlight ret = null;
		UnitHighlight[] highlights = go.GetComponentsInSelfOrChildren<UnitHighlight>(false);
		for(int i = 0; i < highlights.Length; i++)
		{
			if(highlights[i].autoDestroyOnRemove)
			{
				ret = highlights[i];
			}
		}
		
		if(ret == null)
		{
		 	ret = UnitHighlight.CreateNewDynamicUnitHighlight(go);
		}
  		return ret;
	}
	
	public static UnitHighlight CreateNewDynamicUnitHighlight(GameObject go)
	{
		GameObject prefab = Instantiate(Resources.Load ("UnitHighlightProjector")) as GameObject;
		UnitHighlight highlight = prefab.GetComponent<UnitHighlight>();
		highlight.gameObject.transform.parent = go.transform;
		// The copy sits 20 units above the parent. The collider's x extent sets its radius;
		// without a collider, the radius set in Awake stays.
		highlight.transform.localPosition = new Vector3(0, 20f, 0);
		highlight.autoDestroyOnRemove = true;
	
		Collider col = go.GetComponentInSelfOrChildren<Collider>(false);
		if(col)
		{
			Vector3 size = col.bounds.extents;
			highlight.SetRadius(size.x);
		}
		
		return highlight;
	}
	
	/// <summary>
	/// Destroys only highlights marked autoDestroyOnRemove; any others are left in place.
	/// </summary>
	public static void RemoveFromObject(GameObject go)
	{
		if(go)
		{
			UnitHighlight[] highlights = go.GetComponentsInSelfOrChildren<UnitHighlight>(false);
			for(int i = 0; i < highlights.Length; i++)
			{
				if(highlights[i].autoDestroyOnRemove)
				{
					Destroy(highlights[i].gameObject);
				}
			}
		}
	}

	// Use this for initialization
	void Awake () {
		SetRadius(testRadius);
	}
	
	// Use this for initialization
	void Start () {
		if(pulse)
		{
			Projector proj = GetComponent<Projector> ();
			if(proj)
			{
	        	proj.fieldOfView = 0f;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(FOVZero)
		{
			FOVZero = false;
			fovRamp = 0;
		}
        fovRamp += Time.deltaTime;
        if(test != oldTest)
        {
                // Copying oldTest back means each inspector toggle of test runs this block once,
                // resizing and switching between red and green.
                test = oldTest;
                SetRadius(testRadius);
                toggleColour = !toggleColour;
				if(toggleColour)
				{
					BadHighlight();
				}
				else
				{
					GoodHighlight();
				}
		}
		
		if(pulse)
		{
			Pulse();
		}
	}
	
	void Pulse()
	{
		float pulse = (float)System.Math.Sin(Time.time*pulseFrequency)*pulseAmp;
		Projector proj = GetComponent<Projector> ();
		if(proj)
		{
        	// For baseFOV 57 and pulseAmp 4, the target swings between 53 and 61. Because fovRamp
        	// restarts at 0 when FOVZero is set, it grows from zero over the first second.
        	float targetFOV = baseFOV + pulse;
        	//transition in to the target FOV
        	targetFOV = Mathf.Min(1.0f,fovRamp)*targetFOV;
        	proj.fieldOfView = targetFOV;
		}

	}
	
	public override void SetRadius(float rad)
	{
		Projector proj = GetComponent<Projector> ();
		if(proj)
		{
			if(proj.orthographic)
			{
				proj.orthographicSize = rad;
			}
			else
			{
	            // For rad 2 with the default offset 2.0, baseFOV is (2 + 4) × 5.7 = 34.2 and
	            // pulseAmp is 3.42.
	            baseFOV = ((rad) + (rad * radiusOffsetPercentage))*MAGIC_NUMBER;
	            pulseAmp =  baseFOV*0.1f;
	            pulseFrequency = MathUtil.ScaleToRange(baseFOV,7f,57f,9f,6f);
				
				proj.fieldOfView = baseFOV;
        	}
		}
	}
	
	public void GoodHighlight()
	{
		SetColor(Color.green);
	}
	public void BadHighlight()
	{
		SetColor(Color.red);
	}
	
	
	public override void SetColor(Color c)
	{
		Colour = c;
		Projector proj = GetComponent<Projector> ();
		if(proj)
		{
		    GetMaterial().SetColor("_Colour", c);
		}
	}
		
	public override Material GetMaterial()
	{
		// The projector's material is copied once and assigned back, so colour and shader changes
		// affect this projector only; the base class destroys the copy.
		if(newMat == null)
		{
			Projector proj = GetComponent<Projector>();
			if(proj)
			{
				newMat = new Material(proj.material);
				proj.material = newMat;
			}
		}
		return newMat;
	}
	
	public override void SetTexture(Texture2D tex)
	{
		Projector proj = GetComponent<Projector> ();
		if(proj)
		{
        	GetMaterial().SetTexture("_SpellTexture", tex);

		}
	}
	
	public override void SetRingAmount(float deltaT)
	{
		GetMaterial().SetFloat("_EffectAmount", deltaT);
	}
	
	public override void SetRingColour(Color c)
	{
		GetMaterial().SetColor("_RingColour", c);
	}
	
	public override void SetAlphaAmount(float amount)
	{
		GetMaterial().SetFloat("_Alpha", amount);
	}
}
