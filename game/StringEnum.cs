/*
 * Reflection helpers for string-enum types. A type counts as one when it has a public GetValues
 * method, and its static GetValues and FromString are then invoked by name.
 */
using System;

public class StringEnum
{
    #region Static implementation

    public static bool IsStringEnum(Type type) 
    {
        return ( type.GetMethod( "GetValues" ) != null );
    }

    public static string[] GetValues(Type type)
    {
        object[] args = null;
        return (string[])type.GetMethod( "GetValues" ).Invoke( null, args );
    }

    public static StringEnum FromString(Type type, string s)
    {
        object[] args = { s };
        return (StringEnum)type.GetMethod( "FromString" ).Invoke( null, args );
    }

    #endregion
}
