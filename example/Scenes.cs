// The host's part: builds in code what the game's scene files, prefabs and Resources would hold,
// with no art. Scene 0 is the loading screen, scene 1 the menu that plays the levels.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ElectronicRoadSign;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene from code. Register hands the two builders to Host.scenes by index. MenuScene
/// creates the MenuManager and fills its public fields by reflection: each GameObject or UI field
/// gets a new child of the canvas, and the Under table then moves those children beneath their
/// screens. The bike, ghost, level-button and level objects are built the same way and passed to
/// Host.Prefab or Host.AddResource for the menu to use.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// This value is read only when MenuScene builds, so Program must set it before the menu scene
	/// loads.
	/// </summary>
	public static GameName Edition = GameName.ATVBeach;

	// The screens a scene starts with hidden, and the screen each label and button stands on.
	static readonly string[] Hidden = { "_LevelSelect", "_LoadScreen", "_PausedScreen", "_WinScreen", "_CrashedScreen", "_GameScreen1", "_GameScreen2",
		"_CrashedSubScreen", "_SkipLevel", "_LoadingImage", "_LoginPanel", "_BlackListPanel", "_CreditsPanel", "_LogOutButton", "_Overlay" };
	/// <summary>
	/// Each key and value is a MenuManager field name that got an object in MenuScene. Any other
	/// name makes the reparenting loop throw KeyNotFoundException.
	/// </summary>
	static readonly Dictionary<string, string> Under = new Dictionary<string, string> {
		["_MTTitle"] = "_MainMenu", ["_ATVTitle"] = "_MainMenu", ["_TwoImage"] = "_MainMenu", ["_SubTitleText"] = "_MainMenu", ["_TapToStartLabel"] = "_MainMenu",
		["_LevelButtonsContainer"] = "_LevelSelect", ["_PleaseWaitText"] = "_LevelSelect", ["_HighScoresButton"] = "_LevelSelect", ["_ScrollRect"] = "_LevelSelect",
		["_SoundLabel"] = "_LevelSelect", ["_UserText"] = "_LevelSelect", ["_LogOutButton"] = "_LevelSelect", ["_UserText2"] = "_LoginPanel",
		["_LoadingImage"] = "_LoadScreen", ["_LoadingLabel"] = "_LoadScreen", ["_PauseInfoLabel"] = "_PausedScreen", ["_WinLabel"] = "_WinScreen",
		["_CrashedLabel"] = "_CrashedScreen", ["_CrashedSubScreen"] = "_CrashedScreen", ["_SkipLevel"] = "_CrashedScreen",
		["_TimeLabel"] = "_GameScreen2", ["_DistanceLabel"] = "_GameScreen2", ["_LevelLabel"] = "_GameScreen2",
	};

	public static void Register()
	{
		Host.scenes[0] = LoadingScene;
		Host.scenes[1] = MenuScene;
	}

	/// <summary>
	/// Parenting with worldPositionStays false makes x a local offset. For example, Finish at x 130
	/// in Level3 sits 130 along its level.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, float x = 0, string tag = "Untagged")
	{
		var g = new GameObject(name) { tag = tag };
		g.transform.SetParent(parent, false);
		g.transform.localPosition = new Vector3(x, 0, 0);
		return g;
	}

	static void LoadingScene()
	{
		GameObject screen = Make("LoadingScreen");
		screen.AddComponent<LoadingScreen>()._LoadingLabel = Make("LoadingLabel", screen.transform).AddComponent<Text>();
	}

	static void MenuScene()
	{
		// The MainCamera tag is what lets Camera.main find this camera.
		GameObject camera = Make("Main Camera", null, 0, "MainCamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraController>();
		GameObject menu = Make("MenuManager");
		MenuManager mm = menu.AddComponent<MenuManager>();
		menu.AddComponent<PlayButton>();
		mm._CameraShake = camera.AddComponent<CameraShake>();
		mm._SFXSource = menu.AddComponent<AudioSource>();
		mm._MusicAudioSource = menu.AddComponent<AudioSource>();
		mm._MusicAudioSource.volume = 0;

		Transform canvas = Make("Canvas").transform;
		canvas.gameObject.AddComponent<LevelSelectButtonPress>();
		Make("InGameGUI", canvas);
		var made = new Dictionary<string, Transform>();
		// Fields ending in "Prefab" are skipped here because they are assigned after this loop.
		foreach (FieldInfo f in typeof(MenuManager).GetFields().Where(f => !f.Name.EndsWith("Prefab")))
		{
			// The clip is named after the field with underscores trimmed from both ends, so the
			// sound printout shows a readable name.
			if (f.FieldType == typeof(AudioClip)) f.SetValue(mm, new AudioClip { name = f.Name.Trim('_') });
			// Only GameObject fields and fields of a UnityEngine.UI type get an object. Fields of
			// every other type keep their values.
			if (f.FieldType != typeof(GameObject) && f.FieldType.Namespace != "UnityEngine.UI") continue;
			// The object's name drops the leading underscore, while Hidden and Under keep the
			// field name with it.
			GameObject g = Make(f.Name.TrimStart('_'), canvas);
			g.SetActive(!Hidden.Contains(f.Name));
			made[f.Name] = g.transform;
			// A GameObject field takes the new object itself. A UI field takes a new component of
			// the field's own type added to that object.
			f.SetValue(mm, f.FieldType == typeof(GameObject) ? g : g.AddComponent(f.FieldType));
		}
		// Reparenting waits until every field's object exists, because a child can come before its
		// screen in field order.
		foreach (var p in Under) made[p.Key].SetParent(made[p.Value], false);

		mm._GameName = Edition;
		mm._IDNetIds = new[] { "moto-beach", "atv-beach" };
		mm._SubTitles = new[] { "Beach Challenge", "Beach Challenge" };
		mm._NumLevels = new[] { 10, 10 };
		mm._GameVersions = new[] { 1, 2 };

		GameObject button = Make("LevelButton");
		button.AddComponent<LevelButtonScript>();
		Make("Text", button.transform).AddComponent<Text>();
		mm._LevelButtonPrefab = Host.Prefab(button);
		mm._MotoPrefab = Bike("Moto");
		mm._ATVPrefab = Bike("ATV");
		mm._MotoGhostPrefab = Ghost("MotoGhost");
		mm._ATVGhostPrefab = Ghost("ATVGhost");
		// Ten levels are registered, named Level1 to Level10, to match the 10 in _NumLevels.
		for (int n = 1; n <= 10; n++) Host.AddResource("Level" + n, Level(n));
	}

	static GameObject Bike(string name)
	{
		// Both the root and Body carry the Player tag. The Motorcycle object between them does
		// not.
		GameObject root = Make(name, null, 0, "Player");
		GameObject moto = Make("Motorcycle", root.transform);
		GameObject body = Make("Body", moto.transform, 0, "Player");
		body.AddComponent<BoxCollider>();
		body.AddComponent<Rigidbody>();
		GameObject rider = Make("Rider", body.transform);
		rider.AddComponent<BoxCollider>();
		rider.AddComponent<BodyTrigger>();
		Make("Limb", body.transform).AddComponent<LimbStretchHack>();
		Motorcycle_Controller controller = moto.AddComponent<Motorcycle_Controller>();
		controller.body = body;
		controller.frontWheel = Make("FrontWheel", body.transform, 1);
		controller.frontWheel.AddComponent<Rigidbody>();
		// The wheels sit one unit ahead of and behind the body's centre. Play.Roll turns the rear
		// wheel's spin into forward speed.
		controller.rearWheel = Make("RearWheel", body.transform, -1);
		controller.rearWheel.AddComponent<Rigidbody>();
		return Host.Prefab(root);
	}

	static GameObject Ghost(string name)
	{
		// Play.Show lists these as ghosts because their names contain "Ghost".
		GameObject ghost = Make(name);
		ghost.AddComponent<InputVCR>();
		Make("Body", ghost.transform);
		return Host.Prefab(ghost);
	}

	/// <summary>
	/// Adds a collider and one clip of length 2 under the given name. At speed 1 the stub Animation
	/// plays it for 2 seconds, then stops.
	/// </summary>
	static Animation Animated(GameObject g, string clip)
	{
		g.AddComponent<BoxCollider>();
		Animation animation = g.AddComponent<Animation>();
		animation.AddClip(new AnimationClip { length = 2 }, clip);
		return animation;
	}

	/// <summary>
	/// Objects sit along x. For Level n, Finish is at 100 + 10n and the last camera node at 120 +
	/// 10n, so in Level3 the path runs 20 units past the finish at 130.
	/// </summary>
	static GameObject Level(int n)
	{
		Transform level = Make("Level" + n, null, 0, "Level").transform;
		Make("StartPosition", level);
		Make("Finish", level, 100 + 10 * n, "Finish").AddComponent<BoxCollider>();
		Transform spline = Make("CameraSpline", level).transform;
		spline.gameObject.AddComponent<Spline>();
		// Nodes share the name "Node", which Play.Show leaves out of the level listing.
		foreach (float x in new[] { -10f, 60f, 120f + 10 * n }) Make("Node", spline).transform.localPosition = new Vector3(x, 3, -10);
		Make("Ground", level, 0, "Ground").AddComponent<BoxCollider>();

		GameObject checkpoint = Make("CheckPoint", level, 50, "CheckPoint");
		checkpoint.AddComponent<BoxCollider>();
		Make("Sign", checkpoint.transform).AddComponent<ElectronicRoadSignScript>();
		GameObject flame = Make("Flame", checkpoint.transform);
		// The flame starts inactive and is handed to the checkpoint's controller.
		flame.SetActive(false);
		checkpoint.AddComponent<CheckPointController>()._Flame = flame;

		GameObject booster = Make("Booster", level, 20, "Booster");
		booster.AddComponent<BoxCollider>();
		booster.AddComponent<Booster>();
		GameObject fan = Make("Fan", level, 30, "Fan");
		fan.AddComponent<BoxCollider>();
		fan.AddComponent<FanController>()._Strength = 500;
		GameObject bonus = Make("Bonus", level, 40, "Trigger");
		bonus.AddComponent<BoxCollider>();
		bonus.AddComponent<ActivateOnTrigger>();
		Make("BonusRamp", bonus.transform);

		Animated(Make("Flipper", level, 70), "Flip").gameObject.AddComponent<FlipperController>();
		Animated(Make("Swing", level, 75), "Swing").gameObject.AddComponent<AnimationDelay>()._Delay = 1;
		AnimationMod slider = Animated(Make("Slider", level, 80), "Slide").gameObject.AddComponent<AnimationMod>();
		slider._ClipName = "Slide";
		slider._Reverse = true;
		slider._Delay = 1;
		Animated(Make("Crusher", level, 85), "Crush").gameObject.AddComponent<AnimationReverser>()._ClipName = "Crush";
		GameObject emitter = Make("Emitter", level, 90);
		// The emitter starts at the stub ParticleSystem's default rate of 10 per second, which
		// Play.Show prints.
		emitter.AddComponent<ParticleSystem>();
		emitter.AddComponent<ParticleAmountIncreaser>();
		return Host.Prefab(level.gameObject);
	}
}
