/*
 * Abstract base for highlight components. Subclasses supply the setters and GetMaterial, and may
 * keep a per-instance material in newMat, which OnDestroy destroys. SelectionPulse sets yellow and
 * raises the pulse flag that subclasses read.
 */
using UnityEngine;

public abstract class ObjectHighlight : MonoBehaviour	{
	
	public bool pulse = false;
	
	public abstract void SetTexture(Texture2D tex);
	public abstract void SetColor(Color c);
	public abstract void SetRadius(float rad);
	public abstract void SetRingAmount(float deltaT);
	public abstract void SetRingColour(Color c);
	public abstract void SetAlphaAmount(float amount);
	protected Material newMat = null;
		
	public abstract Material GetMaterial();
	private void OnDestroy()
	{
		if(newMat)
		{
			Destroy(newMat);
			newMat = null;
		}
	}
	
	public void SelectionPulse()
	{
		SetColor(Color.yellow);
		pulse = true;
	}
	
	public void StopSelectionPulse(){
		pulse = false;
	}
}
