/*
 * Flags for language data; DISABLED, equal to 1, is the only value.
 */
using UnityEngine;

namespace I2.Loc
{
	public enum eLanguageDataFlags
	{
		DISABLED = 1
	}
}
