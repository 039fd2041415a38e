using UnityEngine;

/// <summary>
/// Holds the Requirement entries of level and upgrade data.
/// </summary>
public class PowerBuildingManager
{
	/// <summary>
	/// One entry of a requirement list: met when its RequirementSO is met.
	/// </summary>
	[System.Serializable]
	public class Requirement
	{
		public RequirementSO requirement;

		public bool IsMet()
		{
			return requirement.IsMet();
		}

		public string NiceString
		{
			get { return requirement.NiceName; }
		}
	}
}
