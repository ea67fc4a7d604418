using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

public class PetDashPowerups
{
	public enum PowerupType
	{
		SPEED_BOOST=1,
		START_BOOST
	};

	public string 	id;
	public string 	description;
	public float 	boost;
	public PowerupType 	type;
	public int		cost;
	public int		racesTotal;
	public string 	name;

	public static readonly Dictionary<string, PetDashPowerups> powerups = new Dictionary<string, PetDashPowerups>();
	
	public static void init()
	{
		powerups.Clear();
	}

	public static void parseCSV()
	{
		string[] lines;
		bool header = true;
		TextAsset b  = (TextAsset)Resources.Load("PetDash_Powerups", typeof(TextAsset));

		StringReader r = new StringReader(b.text);
		if (r==null){
			Debug.Log("PetDash_Powerups.txt not found or not readable");
		}else{
			if(powerups.Count <= 0){
				PetDashPowerups data;
				string line;
				
				while((line = r.ReadLine()) != null){
					if(header){
						//discard header, it just contains the descirption for each field
						header = false;
						continue;
					}

					//read out a line, split it by commas(split at indecies of commas)
					lines = line.Split(","[0]);
					
					data = new PetDashPowerups();
					
					//for each value, cast it to the correct type and put it in the powerups record
					data.id = lines[0];
					data.description = lines[1];
					data.boost = System.Single.Parse(lines[2], CultureInfo.InvariantCulture);
					data.type = (PowerupType)System.Int32.Parse(lines[3]);
					data.cost = System.Int32.Parse(lines[4]);
					data.racesTotal = System.Int32.Parse(lines[5]);
					data.name = lines[6];

					powerups.Add(data.id, data);
				}
			}
		}
	}

	public static PetDashPowerups getPowerup(string id){
		return powerups[id];
	}

	public static void addPowerup(string id)
	{
		PetDashPowerups data = powerups[id];
		
		// Cachear el valor en PlayerPrefs
		string powerKey = "Powerups"+data.type;
		string name = PlayerPrefs.GetString(powerKey);
		name += (name.Length > 0 ? "," : "") + id;
		
		PlayerPrefs.SetString(powerKey, name);
	}
	
	public static void buyPowerup(string id)
	{
		PetDashPowerups powerup = powerups[id];
		
		int powerupsCounter = PlayerPrefs.GetInt(powerup.id);
		
		powerupsCounter += powerup.racesTotal;
		
		PlayerPrefs.SetInt(powerup.id, powerupsCounter);
	}

	public static int getPowerupCount(string id)
	{
		return PlayerPrefs.GetInt(id);
	}
	
	public static void usePowerup(string id)
	{
		// Cachear el valor en PlayerPrefs
		if(PlayerPrefs.GetInt(id) > 0)
		{
			int powerupCounter = PlayerPrefs.GetInt(id);	
			powerupCounter -= 1;	
			PlayerPrefs.SetInt(id, powerupCounter);
		}
	}

	public static void checkPowerups(Rabbit pet)
	{
		checkPowerups(pet, PowerupType.SPEED_BOOST);
		checkPowerups(pet, PowerupType.START_BOOST);

	}

	private static void checkPowerups(Rabbit pet, PowerupType type)
	{
		// Cachear el valor en PlayerPrefs
		string powerupsString = PlayerPrefs.GetString("Powerups"+type);
		
		if(powerupsString.Length > 0)
		{
			int position = powerupsString.IndexOf(",");
			PetDashPowerups powerUpComparation;
			string powerupsNext = string.Empty;
			if(position > 0)
			{
				powerUpComparation = powerups[powerupsString.Substring(0, position)];
				
				powerupsNext = powerupsString.Substring(position + 1);
			}
			else
			{
				powerUpComparation = powerups[powerupsString];
			}
			
			switch(powerUpComparation.type)
			{			
			case PowerupType.SPEED_BOOST:
				pet.speedMultiplier += powerUpComparation.boost;
				break;
			case PowerupType.START_BOOST:
				pet.setStartBoost();
				break;			
			}

			
			//substract 1 from the power ups var, remove them if needed
			int racesCounter = PlayerPrefs.GetInt("PowerupsRaces"+type);
			if(racesCounter + 1 >= powerUpComparation.racesTotal)
			{
				//we just finished the race and used this powerup enough times
				//remove powerUp
				PlayerPrefs.SetString("Powerups"+type, powerupsNext);
				
				// Reset del contador
				PlayerPrefs.SetInt("PowerupsRaces"+type, 0);
			}
			else
			{
				//we just finished the race and there are still races to play with this powerup
				PlayerPrefs.SetInt("PowerupsRaces"+type, racesCounter+1);
			}
		}
	}
	
	public static string getPowerupCounterString(int num)
	{
		//returns the format number so that is looks like this "x 0N" or "x N"
		if(num < 10)
		{
			return "x 0"+num;
		}
		
		return "x "+num;
	}
}
