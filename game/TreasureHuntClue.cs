using UnityEngine;

/// <summary>
/// Marks a treasure-hunt clue object that a fermion leaves on the ground while it searches; it
/// knows the fermion that left it.
/// </summary>
public class TreasureHuntClue : MonoBehaviour
{
	public PocoFermion myFermion;
}
