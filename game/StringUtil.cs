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
		return Regex.Replace(s, expr, "$1");
	}

    /// <summary>
    /// Hello World!  →  ["Hello", "World!"]
    /// QRCode  →  ["QR", "Code"]
    /// </summary>
    [PureAttribute]
    public static string[] SplitCamelCase(string s)
    {
        s = Regex.Replace(s, @"([a-z](?=[A-Z])|[A-Z](?=[A-Z][a-z]))", "$1 ");
        return s.Split(" ".ToCharArray());
    }

    [PureAttribute]
    public static string MakeJsonPretty(this string jsonData)
    {
        StringBuilder stringBuilder = new StringBuilder();

        JsonReader reader = new JsonReader( jsonData );
        JsonData parsedJson = LitJson.JsonMapper.ToObject( reader );

        JsonWriter jsonWriter = new JsonWriter( stringBuilder );
        jsonWriter.PrettyPrint = true;
        LitJson.JsonMapper.ToJson( parsedJson, jsonWriter );

        return stringBuilder.ToString();
    }

    [PureAttribute]
    public static bool HasValue(this string s)
    {
        return !string.IsNullOrEmpty(s);
    }

    [PureAttribute]
    public static bool IsNullOrEmpty(this string s)
    {
        return string.IsNullOrEmpty(s);
    }

    [PureAttribute]
    public static bool IsNullOrWhitespace(this string s)
    {
        return string.IsNullOrWhiteSpace(s);
    }

    /// <summary>
    /// The term's translation, with {0}, {1}, ... filled from args; an unknown term comes back as itself.
    /// </summary>
    public static string GetLocalizedString(this string term, params string[] args)
    {
        string translation;
        I2.Loc.LocalizationManager.TryGetTermTranslation(term, out translation);
        return args.Length == 0 ? translation : string.Format(translation, args);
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
