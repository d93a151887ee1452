/*
 * Extension helpers that turn a Vector3 into comma-separated text with four decimals and parse
 * that text back.
 */
using UnityEngine;
public static class Exten
{ 
	public static string MyString(this Vector3 v)
	{
		string result = v.ToString("F4");
		result = result.Replace("(", string.Empty);
		result = result.Replace(")", string.Empty);
		return result;
	}

	/// <summary>
	/// Parses the first three comma-separated parts, so "1.0000, 2.0000, 3.0000" becomes (1, 2, 3).
	/// </summary>
	public static Vector3 MyVector3(this string str)
	{
		string[] s = str.Split (',');
		return new Vector3 (float.Parse (s [0]), float.Parse (s [1]), float.Parse (s [2]));
	}
}
