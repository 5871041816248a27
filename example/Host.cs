// The host's part of the engine: builds each scene as its scene file would (names, tags, parents,
// the inspector fields, which objects start inactive) and plays the player's input, one command a
// line, from stdin. Screen pixels are world units; the level's world lies below the screen.
using System;
using System.Linq;
using UnityEngine;

public static class Host {

	/// <summary>
	/// Level n is scene n + 1: index 0 is the menu, 1 the level selection, and 2 to 11 are Level1
	/// to Level10. Application.LoadLevel by name also looks its name up in this array.
	/// </summary>
	public static readonly string[] Scenes = new[] { "Menu", "LevelSelection" }.Concat(Enumerable.Range(1, 10).Select(n => "Level" + n)).ToArray();
	/// <summary>
	/// Show lists only those that are active, since GameObject.Find skips objects that are not
	/// active in the hierarchy.
	/// </summary>
	static readonly string[] Dialogs = { "PausedDialog", "SuccessDialog", "FailedDialog", "Loading" };

	static void Main(string[] args) {
		// An optional first argument must be the exact name of a RuntimePlatform member, such as
		// WindowsEditor. Android and IPhonePlayer make Input report a touch as well as the mouse.
		Start(args.Length > 0 ? Enum.Parse<RuntimePlatform>(args[0]) : RuntimePlatform.Android);
		string line;
		while((line = Console.ReadLine()) != null) {
			// A command that throws is written to standard error, and the loop goes on with the
			// next line.
			try {
				Do(line);
			} catch(Exception e) {
				Console.Error.WriteLine(e);
			}
		}
	}

	// Loads scene 0.
	public static void Start(RuntimePlatform platform) {
		Application.platform = platform;
		// At 800 pixels wide Utils.getX returns its input unchanged, so pad positions laid out for
		// an 800-pixel screen stay as given.
		Screen.width = 800;
		Screen.height = 480;
		Engine.scenes = Scenes;
		Engine.build = Build;
		// LoadLevel only records the index in Engine.pending; the Frame that follows is what
		// builds the menu through Build and runs its Start and Update.
		Application.LoadLevel(0);
		Engine.Frame();
	}

	public static void Do(string line) {
		// Text after # is dropped, and the rest splits at the first space into a command and its
		// argument. For example, "set opens 3 # note" gives command set and argument "opens 3".
		var words = line.Split('#')[0].Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if(words.Length == 0) {
			return;
		}
		string arg = words.Length > 1 ? words[1].Trim() : null;
		// Looked up before the switch, and null outside the level scenes, where enter, hit, leave
		// and speed therefore throw.
		var vehicle = GameObject.FindWithTag("veh");
		switch(words[0]) {
		// wait runs round(seconds × 30) frames, so "wait 0.1" is 3 frames. Like show and set, it
		// returns without the extra frame below.
		case "wait": Engine.Step(float.Parse(arg)); return;
		case "show": Show(); return;
		case "set": PlayerPrefs.SetInt(arg.Split(' ')[0], int.Parse(arg.Split(' ')[1])); return;
		// The camera maps screen to world unchanged, so pressing at the object's world position
		// aims the ray at that object. The press shows as button-down only in the one frame run
		// below.
		case "touch": Input.Press(Named(arg).transform.position); break;
		case "drag": Input.Move(float.Parse(arg)); break;
		case "lift": Input.Release(); break;
		case "key": Input.PressKey(arg); break;
		// Sends the named handler to the first active object tagged buttonmanager: the Menu object
		// in scene 0 and ButtonsManager in the levels.
		case "button": GameObject.FindWithTag("buttonmanager").SendMessage(arg); break;
		// The named object's first Collider (its BoxCollider, where Box gave it one) goes to
		// OnTriggerEnter on every behaviour of the vehicle.
		case "enter": vehicle.SendMessage("OnTriggerEnter", Named(arg).GetComponent<Collider>()); break;
		case "hit": vehicle.SendMessage("OnCollisionEnter", new Collision { collider = Named(arg).GetComponent<Collider>() }); break;
		case "leave": vehicle.SendMessage("OnCollisionExit"); break;
		// Sets velocity along the vehicle's facing: at zero rotation, "speed 5" gives (0, 0, 5).
		case "speed": vehicle.rigidbody.velocity = vehicle.transform.rotation * Vector3.forward * float.Parse(arg); break;
		default: Console.WriteLine("unknown command: " + words[0]); return;
		}
		// One frame per input command, so the game's Update sees Input's one-frame down, up and
		// key flags before EndFrame clears them.
		Engine.Frame();
	}

	// Any object of the scene, shown or not: a finger can go down where a hidden pad stands.
	static GameObject Named(string name) {
		// First throws when no object has the name; with duplicate names, the earliest created
		// wins.
		return Engine.objects.First(o => o.name == name);
	}

	/// <summary>
	/// Labels are listed whether active or not. The vehicle lines appear only where an active
	/// object tagged veh exists, that is, in the level scenes.
	/// </summary>
	static void Show() {
		Console.WriteLine("scene " + Application.loadedLevel + " " + Scenes[Application.loadedLevel]);
		Console.WriteLine("shown: " + string.Join(" ", Dialogs.Where(n => GameObject.Find(n) != null)));
		foreach(var o in Engine.objects.Where(o => o.GetComponent<UILabel>() != null)) {
			Console.WriteLine(o.name + ": " + o.GetComponent<UILabel>().text);
		}
		Console.WriteLine("gui: " + string.Join(" ", GUI.texts));
		var vehicle = GameObject.FindWithTag("veh");
		if(vehicle != null) {
			var car = vehicle.GetComponent<CarController>();
			var wheels = car.wheels.Select(w => w.GetComponent<WheelCollider>()).ToList();
			Console.WriteLine("motor " + string.Join(" ", wheels.Select(w => w.motorTorque)) + "; brake " + string.Join(" ", wheels.Select(w => w.brakeTorque)) + "; steer " + wheels[0].steerAngle);
			Console.WriteLine("gear " + car.GearPad.GetComponent<SpriteRenderer>().sprite.name + "; pitch " + car.carIdle_audio.pitch.ToString("F2") + "; sound " + car.carIdle_audio.oneShot?.name);
			Console.WriteLine("vehicle " + vehicle.transform.position + (vehicle.rigidbody.isKinematic ? " kinematic" : ""));
			var arrow = GameObject.Find("Arrow");
			var arm = GameObject.Find("Arm");
			if(arrow != null) {
				Console.WriteLine("arrow heading " + arrow.transform.eulerAngles.y.ToString("F0"));
			}
			if(arm != null) {
				// Animation.IsPlaying reports only the clip last given to Play. The mud is placed
				// by whichever of MudInMouth and MudInDumper is active, else on the ground.
				Console.WriteLine("arm " + (new[] { "Dig", "Dump" }.FirstOrDefault(arm.animation.IsPlaying) ?? "still") + "; mud " + (GameObject.Find("MudInMouth") != null ? "in mouth" : GameObject.Find("MudInDumper") != null ? "in dumper" : "on ground") + "; dumper " + GameObject.Find("Dumper").transform.position);
			}
		}
		// Zero when opens was never set.
		Console.WriteLine("opens " + PlayerPrefs.GetInt("opens"));
	}

	/// <summary>
	/// Positions are world coordinates even for children, because Transform keeps no local
	/// position. The GameObject constructor has already added the object to the current scene.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged", bool active = true) {
		var o = new GameObject(name) { tag = tag, activeSelf = active };
		o.transform.parent = parent?.transform;
		o.transform.position = new Vector3(x, y, z);
		return o;
	}

	/// <summary>
	/// Physics.Raycast uses only the x and y of size, so the depth of 1 plays no part in touches.
	/// </summary>
	static BoxCollider Box(GameObject o, float width, float height) {
		var box = o.AddComponent<BoxCollider>();
		box.size = new Vector3(width, height, 1);
		return box;
	}

	static Camera MainCamera() {
		// Rays from ScreenPointToRay start at this z of -10. The MainCamera tag is what
		// Camera.main finds it by; the menu scene builds no camera.
		return Make("Main Camera", null, 0, 0, -10, "MainCamera").AddComponent<Camera>();
	}

	/// <summary>
	/// Engine.Load calls this with the scene index, after clearing the previous scene's objects,
	/// invokes and coroutines.
	/// </summary>
	static void Build(int level) {
		if(level == 0) {
			Make("Menu", tag: "buttonmanager").AddComponent<ButtonsManager>();
		} else if(level == 1) {
			MainCamera();
			var selection = Make("LevelSelection").AddComponent<LevelSelection>();
			// Ten tiles in two rows of five, 150 apart. For example, i = 0 is Level1 at (100,
			// 300), i = 4 is Level5 at (700, 300) and i = 5 is Level6 at (100, 150).
			selection.levels = Enumerable.Range(0, 10).Select(i => Make(Scenes[i + 2], null, 100 + 150 * (i % 5), 300 - 150 * (i / 5))).ToArray();
			foreach(var l in selection.levels) {
				l.AddComponent<SpriteRenderer>();
				// Raycast skips disabled boxes, so a tile cannot be touched until its box is
				// enabled.
				Box(l, 100, 100).enabled = false;
			}
			selection.backBtn = Make("Back", null, 40, 440);
			Box(selection.backBtn, 60, 60);
			selection.LODING = Make("Loading", active: false);
			Make("Esc").AddComponent<Esc>();
		} else {
			Level(level);
		}
	}

	/// <summary>
	/// level % 3 picks the job from the scene index: 2 gives bus parking (Level1, 4, 7, 10), 0 the
	/// garbage truck (Level2, 5, 8) and 1 the excavator (Level3, 6, 9).
	/// </summary>
	static void Level(int level) {
		var camera = MainCamera();
		var manager = Make("ButtonsManager", tag: "buttonmanager").AddComponent<ButtonsManager>();
		manager.Drive = Make("Drive");
		manager.timeBg = Make("TimeBg");
		manager.btn_Paused = Make("PauseButton");
		manager.dia_Paused = Make("PausedDialog", active: false);
		manager.dia_Success = Make("SuccessDialog", active: false);
		manager.dia_Failed = Make("FailedDialog", active: false);
		var timer = Make("Timer").AddComponent<Timer>();
		// Time is a child of TimeBg, so it counts as active only while TimeBg is.
		timer.text = Make("Time", manager.timeBg).AddComponent<UILabel>();
		timer.gui = new GUISkin();

		var vehicle = Make("_bus", Make("_Vehicles"), 0, -100, 0, "veh");
		vehicle.AddComponent<Rigidbody>().mass = 2000;
		var car = vehicle.AddComponent<CarController>();
		car.enginePower = 500;
		car.hcamera = camera;
		// Four wheels, Wheel0 to Wheel3. The tests steer with 0 and 1, and see motor torque on 2
		// and 3 unless four-wheel drive is set.
		car.wheels = Enumerable.Range(0, 4).Select(i => Make("Wheel" + i, vehicle).transform).ToArray();
		foreach(var w in car.wheels) {
			w.gameObject.AddComponent<WheelCollider>();
		}
		car.frdisks = new[] { Make("Disc0", vehicle).transform, Make("Disc1", vehicle).transform };
		car.tyre = car.wheels;
		// The pads are placed at x = 0 here. Driving_PadsByMouse expects x 730, 620 and 720 once
		// the level runs, and a touch lands wherever each pad then stands.
		car.GasPad = Make("GasPad", manager.Drive, 0, 100);
		car.BreakPad = Make("BrakePad", manager.Drive, 0, 100);
		car.GearPad = Make("GearPad", manager.Drive, 0, 300);
		foreach(var pad in new[] { car.GasPad, car.BreakPad, car.GearPad }) {
			Box(pad, 80, 80);
		}
		car.gearForward = new Sprite { name = "forward" };
		car.gearReverse = new Sprite { name = "reverse" };
		car.GearPad.AddComponent<SpriteRenderer>().sprite = car.gearForward;
		car.hornButton = Make("Horn", manager.Drive, 400, 100);
		Box(car.hornButton, 60, 60);
		car.hornSound = new AudioClip { name = "horn" };
		var wheel = Make("SteeringWheel", manager.Drive, 150, 150);
		Box(wheel, 200, 200);
		wheel.AddComponent<Rotation>();
		vehicle.AddComponent<CollisionDetector>().colliderCounter = Make("Life").AddComponent<UILabel>();
		Box(Make("Ground", null, 0, -110, 0, "Ground"), 1000, 10);
		Box(Make("Wall", null, 50, -100, 0), 10, 10);

		if(level % 3 == 2) {
			var final = Box(Make("Final", null, 300, -100, 400), 20, 10);
			// BusParking_FinalSpotSnapsThenSucceeds expects the bus to take this 90-degree y
			// heading when it parks.
			final.transform.rotation = Quaternion.Euler(0, 90, 0);
			vehicle.AddComponent<BusParking>().parkingFinal = final;
		} else if(level % 3 == 0) {
			var garbage = vehicle.AddComponent<GarbageParking>();
			garbage.parking = Box(Make("Pickup", null, -200, -100, 300), 20, 10);
			garbage.parkingFinal = Box(Make("Drop", null, 200, -100, 600), 20, 10);
			garbage.garbageInTruck = Make("GarbageInTruck", vehicle, active: false);
			garbage.garbageOutSide = Make("Garbage", null, -200, -100, 300);
			garbage.arrow = Make("Arrow", vehicle, 0, -100, 0);
			var arrow = garbage.arrow.AddComponent<ArrowTarget>();
			arrow.target1 = garbage.parking.transform;
			arrow.target2 = garbage.parkingFinal.transform;
		} else {
			var park = vehicle.AddComponent<Park>();
			park.exc = vehicle;
			park.excArm = Make("Arm", vehicle);
			var animation = park.excArm.AddComponent<Animation>();
			// AddClip copies these lengths of 3 and 5 seconds into the AnimationState, and the
			// excavator test times its waits by them.
			park.excArmAnimation = new AnimationClip { name = "Dig", length = 3 };
			park.excArmAnimation2 = new AnimationClip { name = "Dump", length = 5 };
			animation.AddClip(park.excArmAnimation, "Dig");
			animation.AddClip(park.excArmAnimation2, "Dump");
			park.mudInMouth = Make("MudInMouth", park.excArm, active: false);
			park.dumper = Make("Dumper", null, 400, -100, 200);
			park.mudInDumper = Make("MudInDumper", park.dumper, active: false);
			var move = park.dumper.AddComponent<MoveForward>();
			move.speed = 5;
			// Engine.Frame gives disabled behaviours no Update, so the dumper stays put until
			// enabled. It then moves 5 units a second along its own forward.
			move.enabled = false;
			park.parkref1 = Make("ParkRef1", null, 100, -100, 200);
			park.parkref2 = Make("ParkRef2", null, 300, -100, 200);
			Box(Make("Park", null, 100, -100, 190), 20, 10);
			Box(Make("Park2", null, 300, -100, 190), 20, 10);
		}
	}
}
