// The game's scenes and prefabs, built in code as the engine would load them: every object the
// scripts find by name, with the components and Inspector fields they read, and the buttons wired
// to the scripts' methods. No art: placeholders carry only what the scripts use.
using System.Linq;
using UnityEngine;
using static Build;

/// <summary>
/// Game.Boot calls Prefabs before it loads the first level, and sets Load as Engine.sceneLoader.
/// </summary>
static class Scenes
{
	/// <summary>
	/// The UnityReferences prefab, built on the first Prefabs call and copied into each scene by
	/// References. Until then it is null, which Prefabs uses as its guard against registering
	/// everything twice.
	/// </summary>
	static UnityReferences refs;

	/// <summary>
	/// Only the exact name "race" builds the race scene; "menus" or any other name builds the menu
	/// scene.
	/// </summary>
	public static void Load(string scene)
	{
		// Every object of the scene is created between setting Engine.loading and calling
		// Engine.EndLoad.
		Engine.loading = true;
		if (scene == "race") Race();
		else Menus();
		Engine.EndLoad();
	}

	// Registers the prefabs that the scripts load with Resources.Load, and those of UnityReferences.
	public static void Prefabs()
	{
		// The CSV data is parsed on every call and must come first, because the loops below read
		// the keys of PetSkinsData.pets and PetDashPowerups.powerups.
		PetSkinsData.parseCSV();
		PetDashPowerups.parseCSV();
		// Prefabs are registered only on the first call, since refs is set further down.
		if (refs != null) return;
		// One prefab per pet id, registered as Pets/<id>, with a 3-wide sprite, a NetworkView and
		// a RabbitMultiplayer.
		foreach (string id in PetSkinsData.pets.Keys)
			Prefab("Pets/" + id, go =>
			{
				go.AddComponent<PackedSprite>().width = 3;
				go.AddComponent<NetworkView>();
				go.AddComponent<RabbitMultiplayer>();
			});
		foreach (string id in PetDashPowerups.powerups.Keys) SpritePrefab("Store/snacks/" + id);
		foreach (string path in new[] { "Store/babyMode", "Store/babyModeOff", "Store/kidsMode", "Store/kidsModeOff",
			"Store/coin1", "Store/coin2", "Store/coin3", "Store/wings", "Selection/Wings", "Selection/Lock" })
			SpritePrefab(path);
		// Each path is the sound name plus "AudioSource", so RaceMusic is registered as
		// Sounds/RaceMusicAudioSource; WaitingSong below has no suffix.
		foreach (string sound in new[] { "RaceCrowdBg", "RacePetRunning", "RaceMusic", "RaceCountdown", "CrowdVictory",
			"WrongGesture", "CorrectGesture", "CorrectCombo1", "CorrectCombo2", "CorrectCombo3", "CorrectCombo4",
			"WrongCombo1", "WrongCombo2", "Race1Place", "Race2_3Place", "Race4Place" })
			Prefab("Sounds/" + sound + "AudioSource", go => go.AddComponent<AudioSource>());
		Prefab("Sounds/WaitingSong", go => go.AddComponent<AudioSource>());
		// Registers GameOver/Ballon0 to GameOver/Ballon4, and each object is named by the last
		// segment, for example Ballon0.
		for (int i = 0; i < 5; i++)
			Prefab("GameOver/Ballon" + i, go => { go.AddComponent<PackedSprite>(); go.AddComponent<Ballon>(); });
		Prefab("SimpleText", go => go.AddComponent<SpriteText>());
		// Every text shadow is a child of its text. The buy button's own PetBuyScript receives
		// buyPet, and its label is a child object named GET with empty text.
		Prefab("Store/petItem", go =>
		{
			Text("PetNameShadow", Text("PetName", go.transform));
			Text("itsYoursLabel", Sprite("itsYours", go.transform));
			Text("priceShadow", Text("price", go.transform, "", 20, -30));
			GameObject buy = ScriptButton<PetBuyScript>("buy", go.transform, "buyPet", 30, -30).gameObject;
			buy.GetComponent<UIButton>().spriteText = Text("GET", buy.transform);
			buy.AddComponent<MovingButtonText>().moveAmount = 2;
			// The coin button has a null script and an empty method, so a tap on it calls nothing.
			Button("coin", go.transform, null, "", 10, -30);
		});
		// The snackInfo script and its UIButton both sit on the prefab root.
		Prefab("Store/snacks/info", go => ScriptButton<snackInfo>(go, "showInfo"));
		// With register false this prefab goes only into refs and not into Resources.prefabs, so
		// Resources.Load cannot reach it.
		refs = Prefab("UnityReferences", go => { }, false).AddComponent<UnityReferences>();
		refs.gestureBannerPrefab = SpritePrefab("GestureBanner", false);
		refs.gestureBannerArrowPrefab = SpritePrefab("GestureArrow", false);
		refs.gestureBannerTapPrefab = SpritePrefab("GestureTap", false);
		// Every public field whose name starts with ground gets a sprite prefab named after the
		// field without Prefab, so groundXPrefab would hold groundX. Such a field has to accept a
		// GameObject, or SetValue throws.
		foreach (var f in typeof(UnityReferences).GetFields().Where(f => f.Name.StartsWith("ground")))
			f.SetValue(refs, SpritePrefab(f.Name.Replace("Prefab", ""), false));
		refs.finishLinePrefab = SpritePrefab("FinishLine", false);
		refs.startingLinePrefab = SpritePrefab("StartingLine", false);
		refs.comboTextPrefab = Prefab("ComboText", go =>
		{
			go.AddComponent<SpriteText>();
			Text("ComboTextPrefabShadow", go.transform);
		}, false);
	}

	// A button whose method is on a script of its own object, as the prefab items have it.
	static T ScriptButton<T>(GameObject go, string method) where T : MonoBehaviour
	{
		// The script is returned rather than the button, so callers reach the button with
		// GetComponent<UIButton>, as the buy button above does.
		T script = go.AddComponent<T>();
		UIButton button = go.AddComponent<UIButton>();
		button.width = button.height = 1;
		button.scriptWithMethodToInvoke = script;
		button.methodToInvoke = method;
		return script;
	}

	static T ScriptButton<T>(string name, Component parent, string method, float x = 0, float y = 0) where T : MonoBehaviour
	{
		// Creates a child at (x, y) and wires it as the overload above does.
		return ScriptButton<T>(Obj(name, parent, x, y), method);
	}

	// The popup both scenes share; a child of the camera, out of view (z -1000) until shown.
	static void Popup(Camera camera)
	{
		// The z of -1000 is local to the camera, so the popup moves with the camera and stays out
		// of view.
		GameObject popup = Obj("TwoOptionsPopup", camera, 0, 0, -1000);
		TwoOptionsPopup script = Add<TwoOptionsPopup>("TwoOptionsPopupScript", popup.transform);
		Text("TwoOptionsPopupText", popup.transform);
		Button("yesButton", popup.transform, script, "yesClick", -2, -3);
		Button("noButton", popup.transform, script, "noClick", 2, -3);
	}

	/// <summary>
	/// Game.Show takes orthographicSize as the half-height of the view and scales it by the
	/// screen's aspect for the half-width. For example, size 240 on an 800 by 480 screen gives a
	/// half-width of 400.
	/// </summary>
	static Camera Camera(string name, float size, float x, float y, float z = -10)
	{
		Camera camera = Add<Camera>(name, null, x, y, z);
		camera.orthographicSize = size;
		return camera;
	}

	static UnityReferences References()
	{
		// The copy gets the name UnityReferences again, so scripts that look it up by that name
		// find this scene's copy.
		UnityReferences unityRef = ((GameObject) Object.Instantiate(refs.gameObject)).GetComponent<UnityReferences>();
		unityRef.name = "UnityReferences";
		return unityRef;
	}

	static void Menus()
	{
		// The return value is not needed here; the copy only has to exist in the scene.
		References();
		Add<Strings>("Strings");
		// Far enough back that the shop's info buttons (z -70) are in view.
		Camera camera = Camera("Main Camera", 240, 0, 0, -100);
		Popup(camera);
		Add<PurchaseCoinsManager>("IAPListener");
		Add<adSystem>("adSystem");
		Add<RatingDialog>("RatingDialog");
		Add<AudioSource>("menu_in");
		Add<AudioSource>("play");
		// UIPanelManager.BringIn switches only direct children that carry a UIPanel, so the shop,
		// selection and title panels must be built as its children.
		UIPanelManager panels = Add<UIPanelManager>("PanelManager");

		// Shop
		Transform shop = Add<UIPanel>("PetShopPanel", panels).transform;
		PetShopPanelScripts shopScripts = Add<PetShopPanelScripts>("PetShopPanelScripts", shop);
		shopScripts.userCoins = Text("UserCoins", shop, "", 150, 200);
		shopScripts.userCoinsShadow = Text("UserCoinsShadow", shopScripts.userCoins);
		Add<SpriteManager>("scrollManager", shop);
		Add<SpriteManager>("StoreManager", shop);
		Text("NoAdsWarningShadow", Text("NoAdsWarning", shop, "", 0, -200));
		// The four radio buttons below call their fill methods on this PetList, and ShopList is
		// built as a child of it.
		PetList petList = Add<PetList>("ScrollArea", shop);
		Button<UIRadioBtn>("PetsButton", shop, petList, "fillRabbit", -300, 150);
		Button<UIRadioBtn>("ModsButton", shop, petList, "fillModesList", -300, 50);
		Button<UIRadioBtn>("CoinsButton", shop, petList, "fillCoinsList", -300, -50);
		Button<UIRadioBtn>("SnacksButton", shop, petList, "fillSnacksList", -300, -150);
		Button("OffersButton", shop, shopScripts, "ShowOffers", 300, 200);
		GameObject topMenu = Obj("TopMenu", shop, 0, 180);
		Button<UIRadioBtn>("TabRabitButton", topMenu.transform, petList, "fillRabbit", -50);
		Button<UIRadioBtn>("TabCatButton", topMenu.transform, petList, "fillCats", 50);
		Add<UIScrollList>("ShopList", petList);

		// Selection
		Transform selection = Add<UIPanel>("SelectionPanel", panels).transform;
		SelectionPanelScripts select = Add<SelectionPanelScripts>("SelectionPanelScripts", selection);
		Button<UIRadioBtn>("RabbitButton", selection, select, "BringInRabbitsScroll", -300, 150);
		Button<UIRadioBtn>("CatButton", selection, select, "BringInCatsScroll", -300, 50);
		Button<UIRadioBtn>("PowerupButton", selection, select, "BringInPowerupScroll", -300, -50);
		Button("SinglePlayerButton", selection, select, "SinglePlayer", 300, 100);
		Button("MultiplayerButton", selection, select, "MultiplayerServer", 300, 0);
		Button("FriendButton", selection, select, "MultiplayerClient", 300, -100);
		select.rankText = Text("RankText", selection, "", 0, 200);
		select.rankTextShadow = Text("RankTextShadow", select.rankText);
		Add<SpriteManager>("SelectionSpriteManager", selection);
		Sprite("PetSelectedSprite", selection);
		Sprite("PowerupSelectedSprite", selection);
		// Only the cat list passes a non-zero y, which PetScroll turns into a fixed world
		// position.
		select._scrollRabbit = PetScroll("RabbitScroll", selection, PetSkinsData.Animal.Rabbit, 0);
		select._scrollCat = PetScroll("CatScroll", selection, PetSkinsData.Animal.Cat, 575);
		// Placed at local (145, 575, 1.5) inside the selection panel.
		UIScrollList powerups = Add<UIScrollList>("PowerupScroll", selection, 145, 575, 1.5f);
		select._scrollPowerup = powerups.gameObject;
		// The first item is noPowerup, followed by one item per powerup id, each 60 lower than the
		// one before, so the third sits at y -120. Only the real powerups (i > 0) get a count
		// text.
		powerups.sceneItems = new[] { "noPowerup" }.Concat(PetDashPowerups.powerups.Keys).Select((id, i) =>
		{
			GameObject item = Obj(id, powerups, 0, -60 * i);
			if (i > 0) Text("PowerupCountShadow", Text("PowerupCount", item.transform, "", 30));
			ScriptButton<PowerupItemScript>("PowerupButton", item.transform, "SetPowerup");
			return item;
		}).ToArray();
		// This nested manager's only panel is CourseButtons. Like every panel, it starts with
		// inView false, so Game.Show hides the course buttons until BringIn("CourseButtons") is
		// called on it.
		UIPanelManager course = Add<UIPanelManager>("SelectionPanelManager", selection);
		Transform courses = Add<UIPanel>("CourseButtons", course, 0, -150).transform;
		Button("EasyButton", courses, select, "StartEasyRace", -100);
		Button("MediumButton", courses, select, "StartMediumRace");
		Button("HardButton", courses, select, "StartHardRace", 100);

		// Title
		UIPanel titlePanel = Add<UIPanel>("TitlePanel", panels);
		Transform title = titlePanel.transform;
		TitlePanelScripts titleScripts = Add<TitlePanelScripts>("TitlePanelScripts", title);
		titleScripts.petShop = shopScripts;
		Button("PlayButton", title, titleScripts, "loadSelection", 0, 50);
		Button("StoreButton", title, titleScripts, "loadStore", 0, -50);
		Button("AboutButton", title, titleScripts, "About", -200, -150);
		Button("AchievementsButton", title, titleScripts, "showAchievements", 200, -150);
		// The button is built with no script and then pointed at a SoundMenu on its own object. If
		// nothing has set a state yet, IndexOf gives -1, so the first tap moves to SoundOn before
		// changeSoundState runs.
		UIStateToggleBtn sound = Button<UIStateToggleBtn>("SoundButton", title, null, "changeSoundState", 300, 200);
		sound.states = new[] { "SoundOn", "SoundOFF" };
		sound.scriptWithMethodToInvoke = sound.gameObject.AddComponent<SoundMenu>();
		// CreditsPanel sits at the scene root, outside PanelManager, so the manager's BringIn
		// never shows or dismisses it; only its own BringIn does.
		Transform credits = Add<UIPanel>("CreditsPanel").transform;
		Text("CreditsText", credits, "Thanks for playing!");
		Button("CreditsBackButton", credits, titleScripts, "DismissAbout", 0, -200);
		// Only the title panel is brought in; the others keep inView false, so Game.Show leaves
		// them and their children out.
		titlePanel.BringIn();
	}

	// A selection list: one item per pet of the species, named by its id, with its PetButton.
	static GameObject PetScroll(string name, Transform parent, PetSkinsData.Animal species, float y)
	{
		UIScrollList list = Add<UIScrollList>(name, parent, 0, y, 1.5f);
		// Any non-zero y replaces the local placement with the world position (145, 575, 1.5).
		if (y != 0) list.transform.position = new Vector3(145, 575, 1.5f);
		// A species that is missing from petsSpecies throws. Items step 100 along x from -200, so
		// the third pet sits at x 0. Because sceneItems is set directly and not through AddItem,
		// the list's Count stays 0 for these items.
		list.sceneItems = PetSkinsData.petsSpecies[species].Select((pet, i) =>
		{
			UIListItemContainer item = Add<UIListItemContainer>(pet.id, list, -200 + 100 * i);
			item.Index = i;
			ScriptButton<PetItemScript>("PetButton", item, "SetPetSkin");
			return item.gameObject;
		}).ToArray();
		return list.gameObject;
	}

	static void Race()
	{
		Add<SpriteManager>("SpriteManager");
		Add<SpriteManager>("SpriteManagerGround");
		Add<SpriteManager>("BallonSpriteManager");
		Add<SoundManager>("SoundManager");
		Add<InputManager>("InputManager");
		Add<RatingDialog>("RatingDialog");
		Camera main = Camera("Main Camera", 16, 0, 0);
		main.gameObject.AddComponent<CameraController>();
		// The minimap camera sits at y 200 with size 40, apart from the main camera's size-16 view
		// at the origin.
		Camera("MiniMapCamera", 40, 0, 200).gameObject.AddComponent<MiniMapCameraController>();
		Popup(main);
		// GameController gets this scene's copy through _unityRef.
		UnityReferences unityRef = References();
		GameController game = Add<GameController>("GameController");
		game._unityRef = unityRef;

		Tutorial tutorial = Add<Tutorial>("Tutorial");
		// Each tutorial sprite gets a MoveObject and is deactivated at once, so Game.Show skips it
		// until the scripts turn it on.
		foreach (string child in new[] { "TutorialArrow", "TutorialGesturesArrow", "TutorialWaitArrow", "TutorialMinimapArrow", "TutorialFinger" })
			Sprite(child, tutorial).gameObject.AddComponent<MoveObject>().gameObject.SetActiveRecursively(false);
		Text("TutorialFinishedText", tutorial, "Well done! Now race for real!").gameObject.SetActiveRecursively(false);

		// HUD, on the camera so that it follows it
		Button("PauseButton", main, game, "PauseGame");
		Sprite("HudBg", main, 0, 0, 10).gameObject.AddComponent<HudBg>();
		PackedSprite clock = Sprite("RaceClock", main);
		clock.gameObject.AddComponent<RaceClock>();
		Text("RaceClockTime", clock);
		// Placed at y 300, far outside the main camera's starting half-height of 16.
		Transform pause = Obj("PauseScreen", null, 0, 300).transform;
		Button("ResumeButton", pause, game, "PauseGame", 0, 3);
		Button("MainMenuButton", pause, game, "MainMenu");
		Button("RetryButton", pause, game, "RetryRace", 0, -3);

		// Results, out of view below the finish until GameOverScreen raises them
		GameOverScreen results = Add<GameOverScreen>("GameOverScreen");
		GameOverScripts buttons = results.gameObject.AddComponent<GameOverScripts>();
		Transform board = results.transform;
		// Rows step 3 down from -33 for i = 1 to -42 for i = 4. Prizes sit at x -50, and only the
		// first two rows get a points text, at x -45.
		for (int i = 1; i <= 4; i++)
		{
			Text("Competitor" + i, board, "", -60, -30 - 3 * i);
			Text("Competitor" + i + "Prize", board, "", -50, -30 - 3 * i);
			if (i <= 2) Text("Competitor" + i + "Points", board, "", -45, -30 - 3 * i);
		}
		Add<UITextField>("UserName", board);
		Text("UserPrize", board, "", -55, -25);
		Text("UserPoints", board, "", -50, -25);
		Button("RaceAgainButton", board, buttons, "Retry", -60, -48);
		Text("RaceAgainLabel", board, "", -60, -48);
		Button("SelectionButton", board, buttons, "SelectionScreen", -55, -48);
		Button("MenuButton", board, buttons, "MainMenu", -50, -48);
		Button("LeaderboardButton", board, buttons, "ShowLeaderboard", -45, -48);
		results.rankPopup = Add<RankPopup>("RankPopup", board);
		// This sets the popup's local position to (0, 25, 1) instead of the origin it was built
		// at.
		results.rankPopup.transform.localPosition = new Vector3(0, 25, 1);
		results.rankPopup.rankText = Text("RankText", results.rankPopup);
		results.rankPopup.rankTextShadow = Text("RankTextShadow", results.rankPopup);
	}
}
