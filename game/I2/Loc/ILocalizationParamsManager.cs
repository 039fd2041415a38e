/*
 * Contract for looking up a parameter's string value by name.
 */
using UnityEngine;

namespace I2.Loc
{
	public interface ILocalizationParamsManager
	{
		string		GetParameterValue( string Param );
	}
}
