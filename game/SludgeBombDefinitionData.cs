/*
 * Sludge bomb item definition whose cost depends on stock and position. CanAfford measures the
 * distance from the origin with MathUtil.DistanceXZ, rounds it up and stores the BombData tier
 * whose range covers it. It then tests GetCost, which charges one of this bomb when its item count
 * is above zero and otherwise charges that tier's cost. UpdateCostIfCanAfford passes the result to
 * SetCost, which builds the cost menu once and colors the amount white or red; Cleanup closes the
 * menu.
 */
using UnityEngine;

using System.Collections.Generic;

[System.Serializable]
public class SludgeBombDefinitionData : ItemBaseInfo {

	public ShrineData shrineData;
	public GameObject bombPrefab;
	public float Radius = 1f;
	[UnityEngine.Serialization.FormerlySerializedAs("Cost")]
	public List<BombData> BombData;
	[System.NonSerialized]
	private BombData bombData;
	public float growTime = 2;
	
	private DynamicItemCostUIObjectList objList;
	
	private GameObject mnu;

	/// <summary>
	/// Is it able to be dragged and dropped on the ground?
	/// Should not be able to drop decoration pieces of shrines other than
	/// the function pieces
	/// </summary>    
	public override bool GroundPlacable{
		get {return false;}
	}
	
	public BombData GetBombData()
	{
		return bombData;
	}
	
	public bool CanAfford(Vector3 pos)
	{
		Vector3 sludgePos = Vector3.zero;
		float distance = MathUtil.DistanceXZ(sludgePos,pos);
		// E.g. a distance of 3.2 rounds up to 4, so the tier covering 4 applies.
		int distanceCeiling = (int)System.Math.Ceiling(distance);		
		SetBombData(distanceCeiling);
		
		return CurrencyCost.CanAfford(GetCost ());
	}

	public override List<CurrencyCost> GetCost()
	{
		int bombCount = StorageRuntimeManager.Instance().GetItemCount(this);
		
		// If there are bombs in the fermit, use those
		if(bombCount > 0){
			List<CurrencyCost> cost = new List<CurrencyCost>();
			cost.Add(new CurrencyCost(this, 1));
			return cost;
		}
		// If not, use the distance-based cost
		else if (bombData != null ) {
			return bombData.Cost;
		}
		
		return new List<CurrencyCost>();
	}
	
	public void ClearBombData() {
		bombData = null;
	}
	
	private void SetBombData(int distance)
	{
		this.bombData = GetBombData(distance);
	}
	
	private BombData GetBombData(int distance)
	{
		// The first tier whose inclusive range holds the distance wins; with tiers 0-5 and 5-10,
		// distance 5 takes the first.
		for(int i = 0; i < BombData.Count; i++)
		{
			if(distance >= BombData[i].startRange && distance <= BombData[i].endRange)
			{
				return BombData[i];
			}
		}
		// Distances that no range holds use the last tier; only an empty list yields null.
		if (BombData.Count > 0) {
			return BombData[BombData.Count-1];
		}
		
		return null;
	}

    public override void Cleanup()
    {
        if (mnu)
        {
            SingletonBehaviour<SystemUIManager>.Instance.CloseMenu(mnu);
            mnu = null;
            // Clearing both makes the next ShowCostMenu build a fresh menu.
            objList = null;
        }
    }
	
	public bool UpdateCostIfCanAfford(Vector3 pos)
	{
		bool hasAfford = CanAfford(pos);
		// The cost is shown even when it is unaffordable, just in red.
		SetCost(GetCost(), hasAfford);
		return hasAfford;
	}
	
	public void SetCost(List<CurrencyCost> costAmt, bool canAfford = true)
	{
		ShowCostMenu (costAmt);
		if (objList != null)
		{
			UnityEngine.UI.Text txt_CostAmount = objList.txt_Cost;
			SetCostInMenu(costAmt);
			
			if (canAfford == true) {
				txt_CostAmount.color = Color.white;
			}
			else {
				txt_CostAmount.color = Color.red;
			}
		}
    }
    public void ShowCostMenu(List<CurrencyCost> costAmt)
	{
		// Don't show if null or not ready to show yet
		if (costAmt == null) {
			return;
		}
		

		if(mnu == null)
		{
			// SetParent with false keeps the prefab's local layout under the MainCanvas.
			mnu = (GameObject)Instantiate(Resources.Load("PFB_ClearingCost"));
			mnu.transform.SetParent(GameObject.FindObjectOfType<MainCanvas>().transform, false);
			mnu.SetTextOnComponent("txt_Title", "Clear Overgrowth");
			objList = mnu.EnsureComponent<DynamicItemCostUIObjectList>();
			objList.ico_Cost = mnu.Search<UnityEngine.UI.Image>("ico_CostIcon");
			objList.txt_Cost = mnu.Search<UnityEngine.UI.Text>("txt_CostAmount");

			SetCostInMenu(costAmt);
			SingletonBehaviour<SystemUIManager>.Instance.ShowMenu(mnu, false);
		}
	}
	
	void SetCostInMenu(List<CurrencyCost> costAmt)
	{
		UnityEngine.UI.Text txt_CostAmount = objList.txt_Cost;
		if(costAmt[0].item == this){
			txt_CostAmount.text = "0";
		}
		else {
			txt_CostAmount.text = costAmt[0].amount.ToString();
		}
		
		objList.ico_Cost.sprite = costAmt[0].item.normalIcon;
	}
}

/// <summary>
/// One distance tier: startRange to endRange inclusive, in rounded-up units from the origin, with
/// cost and reward lists.
/// </summary>
[System.Serializable]
public class BombData{
	public int startRange;
	public int endRange;
	public List<CurrencyCost> Cost;
	public List<CurrencyCost> Reward;
}
