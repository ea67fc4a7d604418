/*
 * Loads key=value text resources into one static table shared by all instances and looks strings
 * up by key. Awake prefers a resource named "strings-" plus the system language and falls back to
 * "strings". Get returns the key itself when there is no entry, so a missing translation shows its
 * key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Strings : MonoBehaviour {

	private static	Dictionary<string, string>	dictionary = new Dictionary<string, string>();
	
	void	Awake()	{
		string lang = Application.systemLanguage.ToString();
		if (Resources.Load("strings-" + lang, typeof(TextAsset)) != null)
			parseDictionary("strings-" + lang);
		else
			parseDictionary("strings");
	}

	void	parseDictionary(string dicName)	{
		TextAsset binAsset = (TextAsset) Resources.Load(dicName, typeof(TextAsset));
		StringReader reader = new StringReader(binAsset.text);
		if (reader == null)
			Debug.Log("strings.txt not found or not readable");
		else {
			string line;
			while((line = reader.ReadLine()) != null)
			{
				// Lines starting with # and blank lines are skipped. Every other line splits on
				// '=', with the first part as key and the second as value, and a later duplicate
				// key overwrites an earlier one.
				if ((line.StartsWith("#")) || (String.Equals(String.Empty, line)))
					continue;

				string[] keyvalue = line.Split(new char[] {'='});
				dictionary[keyvalue[0]] = keyvalue[1];
			}
	    }
	}
	
	public static string	Get(string keyString)	{
		if (!dictionary.ContainsKey(keyString))
			return (keyString);
	  return (dictionary[keyString]);
	}
}
