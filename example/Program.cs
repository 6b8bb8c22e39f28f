// The start: it does the engine's part for the game's scripts and holds, built in code, what the scene
// and prefab files would hold (art is blank placeholders). It starts a level, then runs the commands
// typed on standard input, one a line, until the input ends.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Start registers one car prefab per name, each built by Car with that name as the body
	/// object's name.
	/// </summary>
	static readonly string[] CarNames = { "HelloKitty", "Chokocat", "Pompompurin", "Keroppi", "Gudetama", "LittleTwinStars", "Cinnamoroll", "Kuromi", "Tuxedosam", "BadBatz", "MyMelody" };

	/// <summary>
	/// Start runs once before any command, so the chosen level is loaded first; it sits outside the
	/// try, so its errors end the program. Each later line runs on its own: an exception prints
	/// only its message, so "frames x" shows the FormatException's message. The loop keeps reading
	/// until ReadLine returns null at the end of input.
	/// </summary>
	public static void Main (string[] args)
	{
		Start (args);
		for (string line; (line = Console.ReadLine ()) != null;) {
			try {
				Run (line);
			} catch (Exception e) {
				Console.WriteLine ("Error: " + e.Message);
			}
		}
	}

	// Options: --level LevelN, --car N, --old-car NAME, --theme NAME. They set the prefs that the menus
	// would; none sets "PurchaseMade".
	public static void Start (params string[] args)
	{
		// Options are read as flag and value pairs. The i + 1 test drops a flag with no value
		// after it, and an unknown flag is skipped. For example, "--car 3 --level Level4" sets
		// SelectedCar to 3 and loads Level4; if a flag is repeated, the later value wins.
		string level = "Level1";
		for (int i = 0; i + 1 < args.Length; i += 2) {
			string value = args [i + 1];
			switch (args [i]) {
			case "--level":
				level = value;
				break;
			case "--car":
				// int.Parse throws on a non-number, and because Start runs outside the try in
				// Main, that ends the run.
				PlayerPrefs.SetInt ("SelectedCar", int.Parse (value));
				break;
			case "--old-car":
				PlayerPrefs.SetInt ("SpinWheelUsed", 1);
				PlayerPrefs.SetString ("OldCarSelected", value);
				// Registers the old car under OldCars/NAMECar with a body named NAMECar, so
				// --old-car Red gives OldCars/RedCar. Because value is declared inside the loop,
				// the factory keeps this iteration's name.
				Host.Prefab ("OldCars/" + value + "Car", () => Car (value + "Car"));
				break;
			case "--theme":
				PlayerPrefs.SetString ("SelectedTheme", value);
				break;
			}
		}
		// The managers object is built inside Host.Build. Reflection gives every public
		// AudioSource field of SoundManager its own child object with a source, named after the
		// field with its first letter upper-cased: coinSound gets a child CoinSound. A new
		// AudioSource field therefore needs no code here.
		Host.Build (() => {
			GameObject managers = new GameObject ("Managers");
			SoundManager sounds = managers.AddComponent<SoundManager> ();
			foreach (FieldInfo field in typeof (SoundManager).GetFields ().Where (f => f.FieldType == typeof (AudioSource))) {
				field.SetValue (sounds, Obj (char.ToUpper (field.Name [0]) + field.Name.Substring (1), managers).AddComponent<AudioSource> ());
			}
			managers.AddComponent<Ads> ();
		});
		// Runs after the options have written their prefs.
		new UserData ();
		UserData.instance.LoadConfiguration ();
		foreach (string name in CarNames) {
			Host.Prefab ("HelloKittyCars/" + name, () => Car (name));
		}
		Host.Prefab ("Coins/Coin1UI", CoinUI);
		Host.Prefab ("Prefabs/Coins/Coin1UI", CoinUI);
		for (int n = 1; n <= 9; n++) {
			// The copy is needed because the for-loop variable n is shared by all iterations.
			// Without it, every scene factory would see n's final value 10 rather than 1 to 9.
			int number = n;
			Host.Scene ("Level" + n, () => Level (number));
		}
		Host.Load (level);
	}

	public static void Run (string line)
	{
		// Splits on spaces and drops empty pieces, so a blank line gives no words and
		// FirstOrDefault gives null, which does nothing. A missing argument throws
		// IndexOutOfRangeException, which Main prints.
		string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w.FirstOrDefault ()) {
		case null:
			break;
		case "frames":
			Host.Frame (int.Parse (w [1]));
			break;
		case "press":
		case "release":
			// Sends PointerDown for press and PointerUp for release to the named object, as in
			// "press Gas" followed by "release Gas".
			Host.Pointer (Find (w [1]), w [0] == "press" ? EventTriggerType.PointerDown : EventTriggerType.PointerUp);
			break;
		case "click":
			Host.Click (Find (w [1]));
			break;
		case "axis":
			Host.Axis (w [1], Number (w [2]));
			break;
		case "key":
			// The key name must match a KeyCode member exactly, case included; anything else
			// throws.
			Host.Key (Enum.Parse<KeyCode> (w [1]));
			break;
		case "touch":
			Host.Touch (new Vector2 (Number (w [1]), Number (w [2])));
			break;
		case "mouse":
			Input.mousePosition = new Vector3 (Number (w [1]), Number (w [2]), 0);
			break;
		case "contact":
			Host.Contact (w [1], Find (w [2]), Find (w [3]));
			break;
		case "velocity":
			// The object needs a Rigidbody2D; otherwise GetComponent gives null and the assignment
			// throws.
			Find (w [1]).GetComponent<Rigidbody2D> ().velocity = new Vector2 (Number (w [2]), Number (w [3]));
			break;
		case "show":
			// "show prefs KEY" prints the string pref and passes the int pref, as text, as
			// GetString's default. With any other first word, w[1] names an object and w[2] is a
			// Component.member or GameObject.member path.
			Console.WriteLine (w [1] + " " + w [2] + " = " + (w [1] == "prefs" ? PlayerPrefs.GetString (w [2], PlayerPrefs.GetInt (w [2]).ToString ()) : Show (Find (w [1]), w [2])));
			break;
		default:
			Console.WriteLine ("Unknown command: " + line);
			break;
		}
	}

	/// <summary>
	/// Uses the invariant culture, so "0.5" parses as a half whatever the machine's locale.
	/// </summary>
	static float Number (string text) { return float.Parse (text, CultureInfo.InvariantCulture); }

	/// <summary>
	/// Turns a missing object into an ArgumentException that names it, so Main prints "No object X"
	/// rather than failing later on a null.
	/// </summary>
	static GameObject Find (string name) { return Host.Find (name) ?? throw new ArgumentException ("No object " + name); }

	// "Component.member" of the object; "GameObject.member" of the object itself.
	static string Show (GameObject g, string path)
	{
		// For example, "show StartPoint GameObject.activeSelf" reads activeSelf of the object
		// itself and prints "StartPoint GameObject.activeSelf = True"; a path with no dot throws
		// IndexOutOfRangeException.
		string [] parts = path.Split ('.');
		// Matches the component's runtime type name without its namespace and takes the first
		// match; if nothing matches, First throws InvalidOperationException.
		object target = parts [0] == "GameObject" ? g : g.GetComponents<Component> ().First (c => c.GetType ().Name == parts [0]);
		BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		// Non-public members are included, so private fields can be shown. An unknown name makes
		// First throw, and a method name fails the cast to PropertyInfo.
		MemberInfo member = target.GetType ().GetMember (parts [1], flags).First ();
		return (member is FieldInfo f ? f.GetValue (target) : ((PropertyInfo)member).GetValue (target))?.ToString () ?? "null";
	}

	static GameObject Obj (string name, GameObject parent = null, string tag = "Untagged", float x = 0, float y = 0, bool ui = false)
	{
		GameObject g = new GameObject (name) { tag = tag };
		if (ui) {
			// The RectTransform takes the place of the plain Transform that the GameObject
			// constructor added.
			g.AddComponent<RectTransform> ();
		}
		// Parenting comes before the position because SetParent keeps the world position; x and y
		// then end up as offsets from the parent. For example, y -0.3 under a body at (5, 0) puts
		// the child at (5, -0.3) in the world.
		g.transform.SetParent (parent?.transform);
		g.transform.localPosition = new Vector3 (x, y, 0);
		return g;
	}

	static GameObject Ui (string name, GameObject parent, string tag = "Untagged", float x = 0, float y = 0)
	{
		return Obj (name, parent, tag, x, y, true);
	}

	static GameObject CoinUI ()
	{
		GameObject coin = Ui ("Coin1UI", null);
		coin.AddComponent<Image> ();
		return coin;
	}

	static GameObject Car (string name)
	{
		// The body carries the PlayerBody tag, the physics body, a sound source and the
		// controller. Its children provide the Player and CoinTrigger colliders, the wheels and
		// the ground check.
		GameObject body = Obj (name, null, "PlayerBody");
		body.AddComponent<Rigidbody2D> ();
		body.AddComponent<AudioSource> ();
		CarController car = body.AddComponent<CarController> ();
		car.isMobile = true;
		car.motorWheelBack = body.AddComponent<WheelJoint2D> ();
		car.motorWheelFront = body.AddComponent<WheelJoint2D> ();
		car.centerOfMass = Obj ("CenterOfMass", body, y: -0.3f).transform;
		Obj ("CarSound", body).AddComponent<AudioSource> ();
		car.carSprites = new [] { "CarAcceleration", "CarJump", "CarNormal", "CarSpeed" }.Select (s => new Sprite (s)).ToArray ();
		GameObject sprite = Obj ("CarSprite", body);
		// Index 2 of the array above is CarNormal, the sprite shown at start.
		sprite.AddComponent<SpriteRenderer> ().sprite = car.carSprites [2];
		sprite.AddComponent<Animator> ();
		sprite.AddComponent<AnimationController> ();
		// The wheels sit at x -1 (back) and 1 (front), 0.5 below the body.
		car.backMotorWheelRigidBody = Wheel ("Drive_Wheel", body, -1);
		car.frontMotorWheelRigidBody = Wheel ("Front_Wheel", body, 1);
		car.particleEffect = Obj ("Exhaust", body).AddComponent<ParticleSystem> ();
		car.fallParticles = Obj ("Dust", body).AddComponent<ParticleSystem> ();
		Obj ("PlayerCollider", body, "Player").AddComponent<BoxCollider2D> ();
		Obj ("CarCoinTrigger", body, "CoinTrigger").AddComponent<BoxCollider2D> ().isTrigger = true;
		// A trigger 0.8 below the body, linked back to the car through carController.
		GameObject check = Obj ("GroundCheck", body, y: -0.8f);
		check.AddComponent<BoxCollider2D> ().isTrigger = true;
		check.AddComponent<GroundedChecker> ().carController = car;
		return body;
	}

	static Rigidbody2D Wheel (string name, GameObject body, float x)
	{
		GameObject wheel = Obj (name, body, "Wheel", x, -0.5f);
		wheel.AddComponent<CircleCollider2D> ();
		return wheel.AddComponent<Rigidbody2D> ();
	}

	static void Level (int number)
	{
		// number only picks the finish script: level 2 gets LevelEnd, and every other level gets
		// EndLevel with fireworks and a flag; the rest of the scene is the same for all nine.
		// Along x, obstacle pieces sit every 5 units from 20 to 80, with the finish at 100.
		GameObject camera = Obj ("Main Camera", null, "MainCamera");
		camera.AddComponent<Camera> ();
		camera.AddComponent<SmoothFollow2D> ();
		GameObject background = Obj ("Background");
		background.AddComponent<SpriteRenderer> ();
		background.AddComponent<ScrollBackground> ().speed = 0.1f;
		Obj ("StartPoint", y: 1).AddComponent<GameplayManager> ();
		Obj ("Ground", null, "Ground").AddComponent<BoxCollider2D> ();
		Obj ("EventSystem").AddComponent<EventSystem> ();

		// Built before the canvas, so that LevelEnd finds the panels by tag before PauseButton hides them.
		GameObject finish = Obj ("Finish", x: 100);
		finish.AddComponent<BoxCollider2D> ().isTrigger = true;
		if (number == 2) {
			finish.AddComponent<LevelEnd> ();
		} else {
			EndLevel end = finish.AddComponent<EndLevel> ();
			GameObject fireworks = Obj ("Fireworks", finish, y: 5);
			end.fireworks = fireworks.AddComponent<ParticleSystem> ();
			end.fireworks.playOnAwake = true;
			// The fireworks object is turned off right after being set to play on waking, so it
			// starts inactive.
			fireworks.SetActive (false);
			end.flagAnimation = Obj ("Flag", finish).AddComponent<Animator> ();
		}

		GameObject canvas = Ui ("Canvas", null, "Canvas");
		canvas.AddComponent<Canvas> ();
		CarInput input = canvas.AddComponent<CarInput> ();
		// All three controls stop through ReleaseGasBrake on pointer up.
		Control (canvas, "Gas", input.Gas, input.ReleaseGasBrake);
		Control (canvas, "Brake", input.Brake, input.ReleaseGasBrake);
		Control (canvas, "Jump", input.Jump, input.ReleaseGasBrake);
		GameObject overlay = Ui ("PanelOverlay", canvas, "PanelOverlay");
		overlay.AddComponent<Image> ();
		GameObject panelPause = Ui ("PanelPause", canvas);
		panelPause.AddComponent<Animator> ();
		GameObject completed = Ui ("PanelCompleted", canvas, "PanelCompleted");
		completed.AddComponent<Animator> ();
		completed.AddComponent<Text> ();
		completed.AddComponent<PanelCompletedBackButton> ();
		PanelCompletedManager result = completed.AddComponent<PanelCompletedManager> ();
		result.stars = Enumerable.Range (1, 3).Select (i => Ui ("Star" + i, completed)).ToArray ();
		Array.ForEach (result.stars, star => star.SetActive (false));
		// Order matters: indexes 0, 1 and 2 are read below as completedMenu, completedReplay and
		// completedNext.
		result.buttons = new [] { "CompletedMenu", "CompletedReplay", "Next" }.Select (s => Button (completed, s).gameObject).ToArray ();
		result.timeText = Ui ("TimeText", completed).AddComponent<Text> ();
		result.coinsText = Ui ("CoinsText", completed).AddComponent<Text> ();
		result.coinsUI = Ui ("CoinsUI", completed);
		for (int i = 0; i < 5; i++) {
			GameObject icon = Ui ("CoinIcon" + i, result.coinsUI);
			icon.AddComponent<Image> ();
			icon.SetActive (false);
		}
		// The same screen point, 1800 by 1000, as the CoinTween object on the canvas.
		result.coinTweenLocation = Ui ("CoinTarget", completed, x: 1800, y: 1000).transform;
		result.baloons = Ui ("Baloons", completed);
		Baloon baloon = result.baloons.AddComponent<Baloon> ();
		baloon.baloonSprites = Enumerable.Range (1, 6).Select (i => new Sprite ("Baloon" + i)).ToArray ();
		// Three balloons, each named after its x and tagged Baloon: Baloon300 sits at (300, 500).
		// Their parent is hidden below.
		baloon.baloons = new [] { 300, 340, 900 }.Select (x => {
			GameObject b = Ui ("Baloon" + x, result.baloons, "Baloon", x, 500);
			b.AddComponent<Image> ();
			b.AddComponent<Rigidbody2D> ();
			b.AddComponent<ConstantForce2D> ();
			return b;
		}).ToArray ();
		result.baloons.SetActive (false);

		GameObject pauseObject = Ui ("PauseButton", canvas, x: 1850, y: 1030);
		pauseObject.AddComponent<Image> ();
		pauseObject.AddComponent<Button> ();
		PauseButton pause = pauseObject.AddComponent<PauseButton> ();
		pause.panelOverlay = overlay;
		pause.panelPause = panelPause;
		pause.panelCompleted = completed;
		pause.buttonMenu = Button (panelPause, "Menu");
		pause.buttonReplay = Button (panelPause, "Replay");
		pause.buttonContinue = Button (panelPause, "Continue");
		pause.completedMenu = result.buttons [0].GetComponent<Button> ();
		pause.completedReplay = result.buttons [1].GetComponent<Button> ();
		pause.completedNext = result.buttons [2].GetComponent<Button> ();
		Ui ("PanelLoading", canvas, "PanelLoading").AddComponent<PanelLoading> ();
		Ui ("CoinCount", canvas, "CoinCount").AddComponent<Text> ();
		Ui ("CoinTween", canvas, "CoinTween", 1800, 1000);
		Ui ("LevelText", canvas, "LevelText").AddComponent<Text> ();

		GameObject coins = Obj ("Coins");
		coins.AddComponent<CoinManager> ();
		for (int i = 0; i < 3; i++) {
			// Coins at x 10, 12 and 14, height 1, tagged Coin1, each a trigger.
			GameObject coin = Obj ("Coin", coins, "Coin1", 10 + 2 * i, 1);
			coin.AddComponent<CircleCollider2D> ().isTrigger = true;
			coin.AddComponent<Coin> ();
		}

		Obj ("Obstacle", x: 20).AddComponent<Obstacle> ();
		GameObject rock = Obj ("ObstacleWithParticles", x: 25);
		rock.AddComponent<AudioSource> ();
		rock.AddComponent<ObstacleWithParticles> ();
		Obj ("Sparks", rock).AddComponent<ParticleSystem> ();
		GameObject palm = Obj ("PalmTree", x: 30);
		palm.AddComponent<AudioSource> ();
		PalmTree tree = palm.AddComponent<PalmTree> ();
		Obj ("FallingLeaves", palm, y: 4).AddComponent<ParticleSystem> ();
		GameObject leaf = Obj ("Leaf", palm, y: 4);
		leaf.AddComponent<PolygonCollider2D> ();
		leaf.AddComponent<LeafCollision> ().parent = tree;
		GameObject lantern = Obj ("Lantern", x: 35, y: 3);
		lantern.AddComponent<AudioSource> ();
		lantern.AddComponent<Lantern> ().particleEffect = Obj ("Sparkles", lantern).AddComponent<ParticleSystem> ();
		GameObject ball = Obj ("BeachBall", x: 40);
		ball.AddComponent<Rigidbody2D> ().bodyType = RigidbodyType2D.Static;
		ball.AddComponent<CircleCollider2D> ();
		ball.AddComponent<BeachBall> ();
		Obj ("Umbrella", x: 45).AddComponent<Umbrella> ();
		GameObject fx = Obj ("FXSound", x: 50);
		fx.AddComponent<AudioSource> ();
		fx.AddComponent<FXSound> ();
		GameObject water = Obj ("Water", x: 55);
		water.AddComponent<Water> ();
		Obj ("Spray", water).AddComponent<ParticleSystem> ();
		GameObject rainbow = Obj ("Rainbow", x: 60);
		rainbow.AddComponent<Rainbow> ();
		Obj ("RainbowSparkles", rainbow).AddComponent<ParticleSystem> ();
		Obj ("DesertRoad", x: 65).AddComponent<DesertRoad> ();
		GameObject loop = Obj ("Loop", x: 70);
		LoopTheLoop pieces = loop.AddComponent<LoopTheLoop> ();
		pieces.frontPieces = new [] { Obj ("LoopFront", loop).AddComponent<PolygonCollider2D> () };
		pieces.backPieces = new [] { Obj ("LoopBack", loop).AddComponent<PolygonCollider2D> () };
		GameObject dragRope = Obj ("DragRope", x: 75, y: 6);
		dragRope.AddComponent<Rope> ();
		dragRope.AddComponent<DragRopeWithMouse> ();
		GameObject swingRope = Obj ("SwingRope", x: 80, y: 6);
		swingRope.AddComponent<Rope> ();
		swingRope.AddComponent<RopeSlefMovementControl> ();
	}

	// An on-screen button: pointer down calls press, pointer up calls release, through its EventTrigger.
	static void Control (GameObject canvas, string name, Action press, Action release)
	{
		GameObject g = Ui (name, canvas, "ButtonGameplay");
		g.AddComponent<Image> ();
		g.AddComponent<Button> ();
		EventTrigger trigger = g.AddComponent<EventTrigger> ();
		foreach (var (type, call) in new [] { (EventTriggerType.PointerDown, press), (EventTriggerType.PointerUp, release) }) {
			EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
			entry.callback.AddListener (call);
			trigger.triggers.Add (entry);
		}
	}

	static Button Button (GameObject parent, string name)
	{
		GameObject g = Ui (name, parent);
		g.AddComponent<Image> ();
		return g.AddComponent<Button> ();
	}
}
