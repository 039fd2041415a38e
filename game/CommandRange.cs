/*
 * Attribute that stores a Min and Max float bound set when constructed.
 */
using System;

public class CommandRange : Attribute
{
	public float Min;
	public float Max;

	public CommandRange( float min, float max )
	{
		Min = min;
		Max = max;
	}	
}
