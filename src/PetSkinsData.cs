/*
 * Loads pet skin rows from the "PetDash" text resource into lookup tables by id and by species,
 * and tracks the player's owned pets through PlayerPrefs. parseCSV must run before any lookup; it
 * fills pets and petsSpecies only while pets is empty, and it clears petsInUse on every call.
 * Owned ids are saved as one semicolon-joined string, and LoadOwnedPets merges that string back in
 * without duplicates. getPetByProbability picks a CPU opponent by walking cumulative
 * per-difficulty probabilities over one species list, and getPetSkinNotInUse records the pick in
 * petsInUse so later picks in the same race avoid it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Globalization;

public class PetSkinsData {
	
	public enum Animal
	{
		Rabbit=1,
		Cat,
		Dog,
		Bear
	};

	public string	id;
	public string	screenName;
	public Animal 	petSpecies;
	public float	userSpeed;
	public float	minSpeed;
	public float	maxSpeed;
	public float 	probabilityEasy;
	public float 	probabilityMedium;
	public float 	probabilityHard;
	public int		price;
	public int 		wings;

	public static readonly Dictionary <string, PetSkinsData>	pets = new Dictionary <string, PetSkinsData>();
	public static readonly Dictionary <Animal, List <PetSkinsData>>	petsSpecies = new Dictionary <Animal, List <PetSkinsData>>();
	/// <summary>
	/// Ids of skins already handed to CPU racers; both picking methods read and extend it.
	/// </summary>
	public static readonly List <string>					petsInUse = new List<string>(3);

	private static List <string> petOwned = new List <string>();

	public static List<string> PetOwned {
		get { return petOwned;}
	}

	public static void parseCSV()
	{
		petsInUse.Clear();
		string[] lines;
		bool header = true;
		TextAsset b  = (TextAsset)Resources.Load("PetDash", typeof(TextAsset));

		StringReader r = new StringReader(b.text);
		if (r == null){
			Debug.Log("PetDash.txt not found or not readable");
		}else{
			// Repeat calls keep the existing tables rather than re-adding rows, which would throw
			// on duplicate keys.
			if(pets.Count == 0){
				petsSpecies.Add(Animal.Rabbit, new List <PetSkinsData>());
				petsSpecies.Add(Animal.Cat, new List <PetSkinsData>());
				petsSpecies.Add(Animal.Dog, new List <PetSkinsData>());
				petsSpecies.Add(Animal.Bear, new List <PetSkinsData>());
				StringBuilder idSkins = new StringBuilder ();
				PetSkinsData data;
				string line;
				
				while((line = r.ReadLine()) != null){
					if(header){
						//discard header, it just contains the descirption for each field
						header = false;
						continue;
					}

					//read out a line, split it by commas(split at indecies of commas)
					lines = line.Split (","[0]);
					
					data = new PetSkinsData();
					
					//for each value, cast it to the correct type and put it in the active pet skins record
					data.petSpecies = (Animal)System.Int32.Parse (lines[1]);
					data.id 				= lines[2];
					data.screenName 		= lines[3];
					data.userSpeed			= System.Single.Parse(lines[4], CultureInfo.InvariantCulture);
					data.minSpeed   		= System.Single.Parse(lines[5], CultureInfo.InvariantCulture);
					data.maxSpeed 			= System.Single.Parse(lines[6], CultureInfo.InvariantCulture);
					data.probabilityEasy 	= System.Single.Parse(lines[7], CultureInfo.InvariantCulture);
					data.probabilityMedium 	= System.Single.Parse(lines[8], CultureInfo.InvariantCulture);
					data.probabilityHard 	= System.Single.Parse(lines[9], CultureInfo.InvariantCulture);
					data.price 				= System.Int32.Parse (lines[10]);
					data.wings				= System.Int32.Parse(lines[11]);

					// Only Cat and Rabbit rows are stored, so Dog and Bear rows are parsed and
					// then dropped.
					if(data.petSpecies == Animal.Cat || data.petSpecies == Animal.Rabbit)
					{
						pets.Add(data.id, data);
						petsSpecies[data.petSpecies].Add(data);
						idSkins.Append(data.id);
						idSkins.Append(",");
					}
				}
				// idSkins ends with a comma, so Remove trims it, for example "a,b," to "a,b"; an
				// existing value is left untouched.
				if ( PlayerPrefs.GetString ( "RacedAgainst" ).Length == 0 ) {
					PlayerPrefs.SetString ( "RacedAgainst", idSkins.Remove ( idSkins.Length - 1, 1 ).ToString ());
				}
			}
		}
	}

	public static void buyPet(string petBought)
	{
		petOwned.Add(petBought);
		saveOwnedPets();
	}

	public static int  getBoughtPetsCount()
	{
		return petOwned.Count;
	}
	
	public static int  getPetSkinsCount()
	{
		return pets.Count;
	}

	public static void saveOwnedPets()
	{
		//save non default pets
		string ownedPets = string.Empty;
		foreach(string id in petOwned)
		{
			// Each id gets a leading separator, giving ";a;b", so splitting yields an empty first
			// piece that LoadOwnedPets skips.
			ownedPets += ";" + id; 
		}
		
		PlayerPrefs.SetString("petOwned",ownedPets);
	}

	public static void LoadOwnedPets()
	{
		string[] owned = PlayerPrefs.GetString("petOwned").Split(';');
		
		foreach (string id in owned)
		{
			// The duplicate check lets this run after buyPet or more than once without repeating
			// ids.
			if (id.Length > 0 && !petOwned.Contains(id))
			{
				petOwned.Add(id);
			}
		}
	}
	
	public static bool hasUserBought(string petId)
	{
		return petOwned.Contains(petId);
	}

	public static PetSkinsData getUserPet()
	{
		string skin = PlayerPrefs.GetString ( "UserSelectedSkin" );
		if(string.IsNullOrEmpty(skin))
		{
			// With no saved choice, pets must contain "jelly" or the dictionary indexer throws.
			skin = "jelly";
		}
		return pets [skin];
	}

	public static PetSkinsData getPetByProbability()
	{
		// Random entre 0 y 99
		int random = UnityEngine.Random.Range(0, 99);
		int type = 1;

		//Random que comprueba si los gatos pueden correr contra el jugador
		if ( PlayerPrefs.GetInt ( "CanUseCats" ) == 1 ) {
			// This gives 1 or 2, Rabbit or Cat; without the flag only Rabbits are drawn.
			type = UnityEngine.Random.Range(1, 3);
		}
		float acum= 0;
		
		//Segun la dificultad devuelve una mascota por probabilidad y gerarquia
		switch(GameController.RaceTrack.difficulty)
		{
		case GameController.Difficulty.EASY:
			foreach(PetSkinsData pet_sd in petsSpecies[(Animal)type])
			{
				// Probabilities accumulate in list order; with 30, 50 and 20, draws 0 to 29 pick
				// the first, 30 to 79 the second, and 80 to 98 the third. If the sum never exceeds
				// the draw, the loop ends and null is returned.
				if(random < (pet_sd.probabilityEasy+acum))
				{
					return getPetSkinNotInUse(pet_sd);
				}
				acum+=pet_sd.probabilityEasy;
			}	
		break;
		
		case GameController.Difficulty.MEDIUM:
			foreach(PetSkinsData pet_sd in petsSpecies[(Animal)type])
			{
				if(random < (pet_sd.probabilityMedium+acum))
				{
					return getPetSkinNotInUse(pet_sd);
				}
				acum+=pet_sd.probabilityMedium;
			}	
			break;
		case GameController.Difficulty.HARD:
			foreach(PetSkinsData pet_sd in petsSpecies[(Animal)type])
			{
				if(random < (pet_sd.probabilityHard+acum))
				{
					return getPetSkinNotInUse(pet_sd);
				}
				acum+=pet_sd.probabilityHard;
			}	
			break;
		}
		return null;
	}

	private static PetSkinsData getPetSkinNotInUse (PetSkinsData petSd) {
		//comprueba si el id de la mascota no la tiene otro cpu
		//si no esta devuelve la mascota y se añade a skins en uso y si esta en uso vuelve a buscar otra mascota
		if(petsInUse.Contains (petSd.id))
		{
			// A taken skin triggers a whole new draw, including a new species roll.
			return getPetByProbability ();
		}
		
		petsInUse.Add(petSd.id);
		return petSd;
	}

	public static bool isCpuUsingSkinWithId ( string id ){
		return petsInUse.Contains(id);
	}

	public static List<string> getSkinsInUseList ( ){
		return petsInUse;
	}

	public static PetSkinsData getPetSkinDataById ( string id ){
		return pets[id];
	}
}
