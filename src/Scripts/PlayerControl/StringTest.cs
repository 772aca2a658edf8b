/*
 * Start strips rich-text tags from a sample string with a regex that removes everything between
 * angle brackets, then prints the result. GetMethod logs each public method of string as its
 * return type, name and parameter types.
 */
using System;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;


[Serializable]
public class StringTest : MonoBehaviour
{
	public virtual void Start()
	{
		string text = "Protect the <color=lime>convoy</color> from enemy <color=red>fighter.</color>";
		string plain = Regex.Replace(text, "<[^>]*>", string.Empty);
		print(plain);
	}


	public virtual void GetMethod()
	{
		Type type = typeof(string);
		MethodInfo[] methods = type.GetMethods();
		for (int i = 0; i < methods.Length; i++)
		{
			string text = string.Format("{0} {1} (", methods[i].ReturnType, methods[i].Name);
			ParameterInfo[] parameters = methods[i].GetParameters();
			for (int j = 0; j < parameters.Length; j++)
			{
				text += string.Format("{0}{1}", parameters[j].ParameterType, (j != parameters.Length - 1) ? ", " : string.Empty);
			}
			text += ")";
			Debug.Log(text);
		}
	}
}
