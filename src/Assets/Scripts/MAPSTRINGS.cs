/*
 * Serializable holder for an array of names.
 */
using System;

[Serializable]
public class MAPSTRINGS {
	
	public string[] names;
	
}
