/*
 * Loads per-level difficulty settings from a CSV text resource into a static dictionary keyed by
 * level. parseCSV fills the dictionary only while it is empty, so repeated calls do nothing until
 * init clears it. getDifficulty reads from that dictionary.
 */
using UnityEngine;
using System.IO;

using System;
using System.Collections.Generic;

public class PetDashDifficulty
{
	public int lvl;
	public int numGrounds;
	public double[] groundProbability = new double[5];
	
	public static readonly Dictionary<int, PetDashDifficulty> difficulty = new Dictionary<int, PetDashDifficulty> ();
	
	public static void init ()
	{
		difficulty.Clear ();
	}
	
	public static void parseCSV ()
	{
		TextAsset typesFile = (TextAsset)Resources.Load ("PetDash_Dificuldade", typeof(TextAsset));
		StringReader file = new StringReader (typesFile.text);
		if (file == null) {	
			Debug.Log ("PetDash_Dificuldade.txt not found or not readable");
			return;
		}
		if (difficulty.Count == 0) {	
			string line;
			bool isFirstline = true;
			// The first line is a header and is skipped. Each later line needs at least seven
			// comma-separated fields: level, ground count, then five percentages.
			while ((line = file.ReadLine ()) != null) {
				if (isFirstline) {
					isFirstline = false;
				} else {
					string[] fieldData = line.Split (new Char[] {
						','
					});
					
					PetDashDifficulty diff = new PetDashDifficulty ();
					diff.lvl = Int32.Parse (fieldData [0]);
					diff.numGrounds = Int32.Parse (fieldData [1]);
					// Percentages become fractions, so 25 is stored as 0.25.
					diff.groundProbability [0] = Double.Parse (fieldData [2]) / 100;
					diff.groundProbability [1] = Double.Parse (fieldData [3]) / 100;
					diff.groundProbability [2] = Double.Parse (fieldData [4]) / 100;
					diff.groundProbability [3] = Double.Parse (fieldData [5]) / 100;
					diff.groundProbability [4] = Double.Parse (fieldData [6]) / 100;
					
					// Add throws if two rows share a level number.
					difficulty.Add(diff.lvl, diff);
				}
			}
		}
	}
	
	public static PetDashDifficulty getDifficulty(int lvl){
		// An unknown level throws KeyNotFoundException, so parseCSV must have run first.
		return difficulty[lvl];
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
