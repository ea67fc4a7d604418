using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class PetDashRewards {
	
	public int 		place;
	public int[] 	reward = new int[3];
	
	public static readonly Dictionary <int, PetDashRewards>	rewards = new Dictionary <int, PetDashRewards>();
	
	public static void init()
	{
		rewards.Clear();
	}

	public static void parseCSV()
	{
		string[] lines;
		bool header = true;
		TextAsset b  = (TextAsset)Resources.Load("PetDash_Rewards", typeof(TextAsset));

		StringReader r = new StringReader(b.text);
		if (r==null){
			Debug.Log("PetDash_Rewards.txt not found or not readable");
		}else{
			if(rewards.Count == 0){
				PetDashRewards data;
				string line;
				
				while((line = r.ReadLine()) != null){
					if(header){
						//discard header, it just contains the descirption for each field
						header = false;
						continue;
					}

					//read out a line, split it by commas(split at indecies of commas)
					lines = line.Split(","[0]);
					
					data = new PetDashRewards();
					
					//for each value, cast it to the correct type and put it in the rewards record
					data.place = System.Int32.Parse(lines[0]);
					data.reward[0] = System.Int32.Parse(lines[1]);
					data.reward[1] = System.Int32.Parse(lines[2]);
					data.reward[2] = System.Int32.Parse(lines[3]);
					
					rewards.Add(data.place, data);
				}
			}
		}
	}

	public static int getReward(int place, GameController.Difficulty dif)
	{
		return rewards[place].reward[(int)dif];
	}
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
