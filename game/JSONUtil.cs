/*
 * Checks whether a LitJson object has a key, returning false for null or non-object data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

public class JSONUtil
{

	public static bool JsonDataContainsKey(JsonData data, string key)
	{
		bool retval = false;

		if (data == null)
			return retval;

		if (!data.IsObject)
			return retval;

		if (((System.Collections.IDictionary)data).Contains (key))
			retval = true;
		return retval;
	}
}
