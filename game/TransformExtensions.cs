/*
 * Transform helpers for hierarchy paths and name lookups. GetPath walks up through parents
 * building a slash-separated path, and the Search overloads walk down depth-first, returning the
 * first match in child order or null.
 */
using System;
using UnityEngine;

public static class TransformExtensions
{
    public static string GetPath( this Transform current, Transform relativeTo )
    {
        if( current == relativeTo )
        {
            // Reaching relativeTo ends the path, so a transform relative to itself gives an empty
            // string.
            return String.Empty;
		}
		else if( current.parent == null )
		{
			// A root reached without meeting relativeTo gives an absolute path starting with a
			// slash.
			return "/" + current.name;
		}
        else
        {
            // Example: with B a child of A and relativeTo A, this gives "" + "/B", so "/B".
            return GetPath( current.parent, relativeTo ) + "/" + current.name;
        }
    }

    public static Transform Search( this Transform target, string name )
    {
        if( target.name == name )
        {
            return target;
        }

        for( int i = 0; i < target.childCount; ++i )
        {
            var result = Search( target.GetChild( i ), name );
            if( result != null )
            {
                return result;
            }
        }

        return null;
    }

	public static TComponent Search<TComponent>( this Transform target, string name ) where TComponent : Component
	{
		if( target.name == name )
		{
			TComponent component = target.GetComponent<TComponent>();
			// A name match lacking the component is passed over and the search continues into its
			// children.
			if( component != null )
			{
				return component;
			}
		}

		for( int i = 0; i < target.childCount; ++i )
		{
			var result = Search<TComponent>( target.GetChild( i ), name );
			if( result != null )
			{
				return result;
			}
		}

		return null;
	}

	public static GameObject AddMenu( this Transform parent, string prefabName )
	{
		return UIUtils.AddMenuItem( parent.gameObject, prefabName );
	}
}
