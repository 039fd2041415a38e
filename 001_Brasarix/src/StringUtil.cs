using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using System;
using System.Text;
using LitJson;
using JetBrains.Annotations;

#if UNITY_EDITOR
using UnityEditor;
#endif

internal static class StringUtil
{
    //--------------------------------------------------------------------------------

    public enum UnicodeHandyChars
    {
        CircleL = 'Ⓛ',
        CircleU = 'Ⓤ',
        Del     = '∇', // 0x2207, 8711
    }
    
	[PureAttribute]
	public static string StripColorTags(string s) {
		const string expr = "<color.*?>(.*?)</color>";
		s = Regex.Replace(s, expr, "$1");
		return s;
	}

    /// <summary>
    /// Hello World!  →  ["Hello", "World!"]
    /// QRCode  →  ["QR", "Code"]
    /// </summary>
    [PureAttribute]
    public static string[] SplitCamelCase(string s)
    {
        s = Regex.Replace(s, @"([a-z](?=[A-Z])|[A-Z](?=[A-Z][a-z]))", "$1 ");
        string[] a = s.Split(" ".ToCharArray());
        return a;
    }

    [PureAttribute]
    public static string MakeJsonPretty(string jsonData)
    {
        StringBuilder stringBuilder = new StringBuilder();

        JsonReader reader = new JsonReader( jsonData );
        JsonData jsonData2 = LitJson.JsonMapper.ToObject( reader );

        JsonWriter jsonWriter = new JsonWriter( stringBuilder );
        jsonWriter.PrettyPrint = true;
        LitJson.JsonMapper.ToJson( jsonData2, jsonWriter );

        jsonData = stringBuilder.ToString();
        return jsonData;
    }

    [PureAttribute]
    public static String JoinIfValue( string separator, string[] values )
    {
		List<string> a = ArrayUtil.ToList(values);
		a.RemoveAll(
			s => s.IsNullOrWhitespace()
		);
		return string.Join(separator, a.ToArray());
    }
}
