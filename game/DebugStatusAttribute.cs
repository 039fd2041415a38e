/*
 * Declares an empty attribute type that carries no data or behavior.
 */
using System;

public class DebugStatusAttribute : Attribute
{

}
