/*
 * A ScriptableObject asset wrapping one serialized list of currency costs.
 */
using UnityEngine;
using System.Collections.Generic;

public class CurrencyListScriptableObject : ScriptableObject
{
	public List<CurrencyCost> currencies;
}
