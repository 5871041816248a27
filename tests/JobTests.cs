// Each test plays the example's scenes through the engine stand-in with a player's input.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The tests share the engine's static state (Engine.objects, Input, Time, PlayerPrefs, Console),
/// which is why the assembly attribute above runs them one at a time.
/// </summary>
public class JobTests {
	readonly StringWriter output = new StringWriter();

	// A new run: empty prefs, and the clock's static flag as a fresh process has it.
	public JobTests() {
		// xUnit makes a new instance for each test, so each test captures only its own output for
		// Ads to count.
		Console.SetOut(output);
		// PlayerPrefs is a static dictionary, so keys such as opens would otherwise carry over
		// from the previous test.
		PlayerPrefs.DeleteAll();
		Timer.startime = false;
	}

	/// <summary>
	/// Exceptions from Host.Do reach the test and fail it, where Main would only print them.
	/// </summary>
	static void Play(params string[] lines) {
		foreach(var line in lines) {
			Host.Do(line);
		}
	}

	// From the menu into level n (scene n + 1) with levels up to n open, past the countdown.
	static void StartLevel(int n, RuntimePlatform platform = RuntimePlatform.WindowsEditor) {
		Host.Start(platform);
		// opens is set before Play so the selection scene is built with level n open. The level is
		// loaded by the end of lift's frame, and wait 3.2 is 96 frames, just past the 3-second
		// countdown.
		Play("set opens " + n, "button Play", "touch Level" + n, "lift", "wait 3.2");
	}

	/// <summary>
	/// Counts whole output lines equal to "ad: NAME"; Ads_Manager prints one such line per call.
	/// </summary>
	int Ads(string name) => output.ToString().Split('\n').Count(l => l == "ad: " + name);
	/// <summary>
	/// Only objects active in the hierarchy count, so one under an inactive parent is not shown.
	/// </summary>
	static bool Shown(string name) => GameObject.Find(name) != null;
	/// <summary>
	/// Reads inactive labels too, and throws when no object has the name.
	/// </summary>
	static string Label(string name) => Engine.objects.First(o => o.name == name).GetComponent<UILabel>().text;
	static CarController Car => GameObject.FindWithTag("veh").GetComponent<CarController>();
	static WheelCollider Wheel(int i) => Car.wheels[i].GetComponent<WheelCollider>();
	/// <summary>
	/// Torques of Wheel0 to Wheel3 in order, so {0, 0, 300, 300} means only wheels 2 and 3 drive.
	/// </summary>
	static float[] Motor => Enumerable.Range(0, 4).Select(i => Wheel(i).motorTorque).ToArray();
	static float[] Brake => Enumerable.Range(0, 4).Select(i => Wheel(i).brakeTorque).ToArray();
	static Vector3 Position(string name) => GameObject.Find(name).transform.position;

	[Fact]
	public void MainMenu_AdsPlayMoreRateAndOneExitAlert() {
		Host.Start(RuntimePlatform.Android);
		// A key lasts one frame, so the two escape lines are two separate presses; the test
		// expects a single exit alert from them.
		Play("key escape", "key escape", "button More", "button Rate", "button Play");
		Assert.Equal(1, Ads("CALL_ALL_ADS"));
		Assert.Equal(1, Ads("LEADBOLT_ALERT_CALL"));
		Assert.Equal(1, Ads("MORE_APPs"));
		Assert.Equal(1, Ads("RATE_APP"));
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void LevelSelection_OpensUpToOpensAndLoadsByName() {
		Host.Start(RuntimePlatform.Android);
		// With opens unset, GetInt gives 0, so touching Level2 loads nothing and the scene stays
		// 1.
		Play("button Play", "touch Level2", "lift");
		Assert.Equal(1, Ads("ShowInterstitial"));
		Assert.True(GameObject.Find("Level1").GetComponent<BoxCollider>().enabled);
		Assert.Equal(1, Application.loadedLevel);
		// Level3 is scene 4. Touching it hides its sprite and shows Loading, and the load itself
		// happens in lift's frame.
		Play("touch Back", "lift", "set opens 3", "button Play", "touch Level3");
		Assert.False(GameObject.Find("Level3").GetComponent<SpriteRenderer>().enabled);
		Assert.True(Shown("Loading"));
		Play("lift");
		Assert.Equal(4, Application.loadedLevel);
		// Button_Main loads the menu in its own frame and Play the selection. Escape there asks
		// for scene 0, which the first of wait's three frames loads.
		Play("button Button_Main", "button Play", "key escape", "wait 0.1");
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(2, Ads("LEADBOLT_INT_CALL"));
	}

	[Fact]
	public void LevelStart_CountdownThenClockThenFailure() {
		Host.Start(RuntimePlatform.WindowsEditor);
		Play("button Play", "touch Level1", "lift");
		Assert.Equal("100 Sec", Label("Time"));
		Assert.Equal(new[] { "2" }, GUI.texts);
		// touch plus 75 frames is about 2.6 s into the level, still inside the countdown, so the
		// held gas gives no torque. One second later the countdown is over, the torque is 300 and
		// the clock has lost a second.
		Play("touch GasPad", "wait 2.5");
		Assert.Equal(0, Wheel(2).motorTorque);
		Assert.Equal("100 Sec", Label("Time"));
		Play("wait 1");
		Assert.Empty(GUI.texts);
		Assert.Equal(300, Wheel(2).motorTorque);
		Assert.Equal("99 Sec", Label("Time"));
		// 100 more seconds run the clock out.
		Play("wait 100");
		Assert.True(Shown("FailedDialog"));
	}

	[Fact]
	public void Driving_PadsByMouse() {
		StartLevel(1);
		// At 800 pixels wide Utils.getX leaves x unchanged, so these are the layout's own values.
		Assert.Equal(new[] { 730f, 620f, 720f }, new[] { "GasPad", "BrakePad", "GearPad" }.Select(p => Position(p).x));
		Play("touch GasPad", "wait 1");
		Assert.Equal(new[] { 0f, 0f, 300f, 300f }, Motor);
		float pitch = Car.carIdle_audio.pitch;
		Assert.True(pitch > 1.2f);
		Play("lift", "wait 0.5");
		Assert.Equal(0, Wheel(2).motorTorque);
		Assert.True(Car.carIdle_audio.pitch < pitch);
		// In forward gear the brake pad drives backwards at -300; once the gear pad switches to
		// reverse, the gas pad does too.
		Play("touch BrakePad");
		Assert.Equal(-300, Wheel(2).motorTorque);
		Play("lift", "touch GearPad", "lift");
		Assert.Equal("reverse", GameObject.Find("GearPad").GetComponent<SpriteRenderer>().sprite.name);
		Play("touch GasPad");
		Assert.Equal(-300, Wheel(2).motorTorque);
	}

	[Fact]
	public void Driving_PadsByTouchOnPhones() {
		// On Android, touchCount is 1 while the pointer is held and in the release frame, so the
		// game's touch path is the one driven.
		StartLevel(1, RuntimePlatform.Android);
		Play("touch GasPad", "wait 0.5");
		Assert.Equal(300, Wheel(3).motorTorque);
		Assert.True(Car.carIdle_audio.pitch > 1.1f);
		Play("lift", "wait 0.1");
		Assert.Equal(0, Wheel(3).motorTorque);
		Play("touch BrakePad");
		Assert.Equal(-300, Wheel(3).motorTorque);
		Play("lift", "touch Horn");
		Assert.Same(Car.hornSound, Car.carIdle_audio.oneShot);
	}

	[Fact]
	public void Driving_FirstPedalChangeAtSpeedBrakes() {
		StartLevel(1);
		// speed 5 sets velocity (0, 0, 5) before the press. The first gas frame is then expected
		// to brake every wheel at 10 with no torque, and three frames later to drive.
		Play("speed 5", "touch GasPad");
		Assert.Equal(new[] { 10f, 10f, 10f, 10f }, Brake);
		Assert.Equal(0, Wheel(2).motorTorque);
		Play("wait 0.1");
		Assert.Equal(0, Wheel(0).brakeTorque);
		Assert.Equal(300, Wheel(2).motorTorque);
		Play("lift", "touch BrakePad");
		Assert.Equal(10, Wheel(2).brakeTorque);
	}

	[Fact]
	public void Driving_FourWheelDriveFromPrefs() {
		Host.Start(RuntimePlatform.WindowsEditor);
		Play("set fourwheeldrive 1", "set opens 1", "button Play", "touch Level1", "lift", "wait 3.2", "touch GasPad");
		Assert.Equal(new[] { 300f, 300f, 300f, 300f }, Motor);
	}

	[Fact]
	public void Driving_PauseHoldsTheBus() {
		StartLevel(1);
		// Pause is called directly rather than through a button; the gas then gives no torque and
		// 1800 of brake on every wheel.
		Car.Pause(true);
		Play("touch GasPad");
		Assert.Equal(new[] { 1800f, 1800f, 1800f, 1800f }, Brake);
		Assert.Equal(0, Wheel(2).motorTorque);
	}

	[Fact]
	public void Steering_WheelTurnsFrontWheelsUnlessPausedOrEnded() {
		StartLevel(1);
		// Rotation turns the wheel a degree per pixel, so the 90-pixel drag gives angle 90. A
		// steer of 5 then means the default divider is 18.
		Play("touch SteeringWheel", "drag 90", "lift");
		Assert.Equal(5, Wheel(0).steerAngle);
		Assert.Equal(5, Wheel(1).steerAngle);
		// While paused, the drag does not reach the wheels; after Dia_Success, a further drag
		// leaves steer at 5.
		Play("button Button_Paused", "touch SteeringWheel", "drag 90", "lift", "button Button_Paused");
		Assert.Equal(5, Wheel(0).steerAngle);
		Play("button Dia_Success", "touch SteeringWheel", "drag 90", "lift");
		Assert.Equal(5, Car.steer);
	}

	[Fact]
	public void Steering_HeldToFullLockOverThePrefsDivider() {
		Host.Start(RuntimePlatform.Android);
		Play("set steer 30", "set opens 1", "button Play", "touch Level1", "lift", "wait 3.2");
		// A drag of -400 pixels clamps at -270 in Rotation, and -270 giving a steer of -30 means
		// the divider with the steer pref at 30 is 9.
		Play("touch SteeringWheel", "drag -400", "lift");
		Assert.Equal(-30, Wheel(0).steerAngle, 3);
	}

	[Fact]
	public void Lives_OnePerHitUntilFailure() {
		StartLevel(1);
		// By these counts, a second hit before leave and a hit on Ground cost no life, so four
		// lives remain. Four more leave-and-hit pairs reach 0.
		Play("hit Wall", "hit Wall", "leave", "hit Ground");
		Assert.Equal("LIFE: 4", Label("Life"));
		for(int i = 0; i < 4; i++) {
			Play("leave", "hit Wall");
		}
		Assert.Equal("LIFE: 0", Label("Life"));
		Assert.True(Shown("FailedDialog"));
	}

	[Fact]
	public void Pause_FreezesAndResumes() {
		StartLevel(1);
		// wait 2 is 60 frames. The clock stays at 99 Sec across the pause and loses two seconds
		// only once play resumes.
		Play("button Button_Paused", "wait 2");
		Assert.True(Shown("PausedDialog"));
		Assert.False(Shown("Drive"));
		Assert.Equal("99 Sec", Label("Time"));
		Play("button Button_Paused", "wait 2");
		Assert.False(Shown("PausedDialog"));
		Assert.True(Shown("Drive"));
		Assert.Equal("97 Sec", Label("Time"));
	}

	[Fact]
	public void LevelEnd_SuccessStopsTheLevelThenNextRestartMain() {
		StartLevel(3);
		// Level3 is scene 4, so Restart gives 4 again and Next gives 5. Success sets opens to 4,
		// one past the level.
		Play("key return", "wait 1");
		Assert.True(Shown("SuccessDialog"));
		Assert.False(Shown("Drive"));
		Assert.True(Car.rigidbody.isKinematic);
		Assert.Equal("179 Sec", Label("Time"));
		Assert.Equal(4, PlayerPrefs.GetInt("opens"));
		Play("button Dia_Failed");
		Assert.False(Shown("FailedDialog"));
		Play("button Button_Restart", "wait 0.1");
		Assert.Equal(4, Application.loadedLevel);
		Assert.Equal("180 Sec", Label("Time"));
		Assert.Equal(2, Ads("LEADBOLT_INT_CALL"));
		Play("key return", "button Button_Next", "wait 0.1");
		Assert.Equal(5, Application.loadedLevel);
		Play("button Button_Main", "wait 0.1");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void LevelEnd_FailureBlocksSuccess() {
		StartLevel(1);
		Play("wait 100", "button Dia_Success");
		Assert.True(Shown("FailedDialog"));
		Assert.False(Shown("SuccessDialog"));
		Assert.Equal(1, PlayerPrefs.GetInt("opens"));
	}

	[Fact]
	public void LevelEnd_OpensCappedAsCoded() {
		StartLevel(10);
		Play("button Dia_Success");
		Assert.Equal(11, PlayerPrefs.GetInt("opens"));
		Play("button Button_Restart", "wait 0.1", "button Dia_Success");
		Assert.Equal(10, PlayerPrefs.GetInt("opens"));
	}

	[Fact]
	public void BusParking_FinalSpotSnapsThenSucceeds() {
		StartLevel(1);
		// 63 frames after entering Final the bus is not yet shown as done; the success dialog
		// follows by 2.1 s.
		Play("enter Final", "wait 1.8");
		Assert.Equal("(300.0, -100.0, 400.0)", Position("_bus").ToString());
		Assert.Equal(90, Car.transform.eulerAngles.y);
		Assert.True(Car.rigidbody.isKinematic);
		Assert.False(Shown("SuccessDialog"));
		Play("wait 0.3");
		Assert.True(Shown("SuccessDialog"));
	}

	[Fact]
	public void Garbage_PickupThenDropSucceeds() {
		StartLevel(2);
		// Entering Drop before Pickup does not park the truck, and Pickup changes the arrow's
		// heading.
		Play("enter Drop");
		Assert.False(Car.rigidbody.isKinematic);
		float heading = GameObject.Find("Arrow").transform.eulerAngles.y;
		Play("enter Pickup");
		Assert.True(Shown("GarbageInTruck"));
		Assert.False(Shown("Garbage"));
		Assert.NotEqual(heading, GameObject.Find("Arrow").transform.eulerAngles.y);
		Play("enter Drop", "wait 1.8");
		Assert.False(Shown("GarbageInTruck"));
		Assert.Equal("(200.0, -100.0, 600.0)", Position("_bus").ToString());
		Assert.False(Shown("SuccessDialog"));
		Play("wait 0.3");
		Assert.True(Shown("SuccessDialog"));
	}

	[Fact]
	public void Excavator_ArmMudDumperOnEachClipsLength() {
		StartLevel(3);
		Play("enter Park2");
		Assert.False(Car.rigidbody.isKinematic);
		// Park plus 63 frames puts the bus at ParkRef1's x and starts Dig. The later waits follow
		// the 3-second Dig and 5-second Dump clips that Level gives the arm.
		Play("enter Park", "wait 2.1");
		Assert.Equal(Position("ParkRef1").x, Position("_bus").x);
		Assert.True(GameObject.Find("Arm").animation.IsPlaying("Dig"));
		Assert.True(Shown("MudInMouth"));
		Play("wait 3", "enter Park2", "wait 3");
		Assert.Equal(-1, GameObject.Find("Arm").animation["Dig"].speed);
		Assert.True(GameObject.Find("Arm").animation.IsPlaying("Dump"));
		Assert.True(Shown("MudInMouth"));
		Play("wait 1.5");
		Assert.True(Shown("MudInDumper"));
		float z = Position("Dumper").z;
		Play("wait 5");
		// Once enabled, MoveForward carries the dumper along +z, because its rotation is zero.
		Assert.True(Position("Dumper").z > z);
		Assert.False(Shown("SuccessDialog"));
		Play("wait 4");
		Assert.True(Shown("SuccessDialog"));
	}

	[Fact]
	public void EscapeInLevel_BackToLevelSelectionWithExitAlert() {
		StartLevel(1);
		// escape's frame asks for scene 1, and the first of the three frames loads it and raises
		// the exit alert.
		Play("key escape", "wait 0.1");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Contains("ad: LEADBOLT_ALERT_CALL", output.ToString());
	}
}
