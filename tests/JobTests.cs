/*
 * Each test plays one game feature through the helper commands and then checks object state, saved
 * prefs or how many times an exact line was printed. Play runs Program.Start with command-line
 * style options, runs one frame, then runs the typed commands. Those commands inject contacts,
 * presses, clicks, axes, keys and touches. Each frame advances game time by 0.02 s times the time
 * scale, so at scale 1, 50 frames make one second. The tests share static engine state, so the
 * base class resets it before each one and test parallelization is turned off for the assembly.
 */
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// One test a job of shared/JOBS.md, in its order.
public class JobTests : GameTest
{
	/// <summary>
	/// After the single frame that Play runs, the cloned car must sit exactly on the start point
	/// and the loading panel must be hidden. An interstitial ad must already be loaded, and the
	/// level label must carry the level's number.
	/// </summary>
	[Fact]
	public void LevelStartPlacesTheChosenCarAndRequestsAnAd ()
	{
		Play ("--level Level3 --car 5");
		Assert.Equal (Find ("StartPoint").transform.position, Find ("Gudetama(Clone)").transform.position);
		Assert.False (Find ("PanelLoading").activeSelf);
		Assert.True (Ads.instance.HasInterstitialAd ());
		Assert.Equal ("关卡 3", Get<Text> ("LevelText").text);
	}

	/// <summary>
	/// The GroundCheck contact grounds the car before the press. Without it, the gas would be
	/// tested in the air.
	/// </summary>
	[Fact]
	public void GasButtonDrivesTheWheelsEveryStepOnTheGround ()
	{
		Play ("", "contact OnTriggerEnter2D GroundCheck Ground", "press gas");
		Rigidbody2D front = Get<Rigidbody2D> ("Front_Wheel"), back = Get<Rigidbody2D> ("Drive_Wheel");
		Assert.True (Get<ParticleSystem> ("Exhaust").isPlaying);
		Assert.Equal (1, Printed ("Sound: CarSound"));
		Do ("frames 1");
		// One frame of gas sets both wheels to -0.1. The next frame pushes the drive wheel past
		// -0.21, so the spin grows by more than a single step.
		Assert.Equal (-0.1f, front.angularVelocity, 4);
		Assert.Equal (-0.1f, back.angularVelocity, 4);
		Do ("frames 1");
		Assert.True (back.angularVelocity < -0.21f);
		// With the 1 + 1 frames already run, these 10 make 12 frames (0.24 s) after the press. The
		// sprite is still normal then, turns to the speed sprite on frame 13, and is back to
		// normal by frame 58.
		Do ("frames 10");
		Assert.Equal ("CarNormal", Get<SpriteRenderer> ("CarSprite").sprite.name);
		Do ("frames 1");
		Assert.Equal ("CarSpeed", Get<SpriteRenderer> ("CarSprite").sprite.name);
		Do ("frames 45");
		Assert.Equal ("CarNormal", Get<SpriteRenderer> ("CarSprite").sprite.name);
		float spin = back.angularVelocity;
		// After the release, one frame only decays the drive wheel's spin by the factor 0.96 and
		// stops the exhaust.
		Do ("release gas", "frames 1");
		Assert.False (Get<ParticleSystem> ("Exhaust").isPlaying);
		Assert.Equal (spin * 0.96f, back.angularVelocity, 3);
		// A 10 degree tilt makes the body turn. Moving the car 100 units along x and clearing its
		// spin must then give the same turn again. This shows the turn depends on the tilt and not
		// on the position.
		Car.transform.eulerAngles = new Vector3 (0, 0, 10);
		Do ("frames 1");
		float turn = Car.thisRigidBody.angularVelocity;
		Car.transform.position += new Vector3 (100, 0, 0);
		Car.thisRigidBody.angularVelocity = 0;
		Do ("frames 1");
		Assert.Equal (turn, Car.thisRigidBody.angularVelocity, 4);
	}

	/// <summary>
	/// A Horizontal axis of -1 spins the drive wheel to +0.1, the opposite sign to the gas button.
	/// A body velocity of -1 is reported as speed -1.
	/// </summary>
	[Fact]
	public void HorizontalAxisDrivesAndJumpAxisJumpsOnceASecond ()
	{
		Play ("", "contact OnTriggerEnter2D GroundCheck Ground", "axis Horizontal -1", "frames 1");
		Rigidbody2D back = Get<Rigidbody2D> ("Drive_Wheel");
		Assert.Equal (0.1f, back.angularVelocity, 4);
		Do ("velocity PlayerBody -1 0", "frames 1");
		Assert.Equal (-1, Car.speed);
		Car.isMobile = false;
		// With isMobile off and the axis back at 0, the wheel's spin first rises for one frame and
		// then falls on the next.
		Do ("frames 1", "axis Horizontal 0");
		float spin = back.angularVelocity;
		Do ("frames 1");
		Assert.True (back.angularVelocity > spin);
		spin = back.angularVelocity;
		Do ("frames 1");
		Assert.True (back.angularVelocity < spin);
		// The Jump axis gives one jump sound within 55 frames (1.1 s). Landing followed by 30
		// frames still gives no second jump. Only 25 more frames, 110 frames after the axis was
		// set, bring the second one.
		Do ("axis Jump 1", "frames 55");
		Assert.Equal (1, Printed ("Sound: JumpSound"));
		Do ("contact OnTriggerEnter2D GroundCheck Ground", "frames 30");
		Assert.Equal (1, Printed ("Sound: JumpSound"));
		Do ("frames 25");
		Assert.Equal (2, Printed ("Sound: JumpSound"));
	}

	/// <summary>
	/// A jump sets the body's vertical velocity to 50 and freezes its rotation. A second press in
	/// the air adds no sound, and 27 frames later the rotation is released.
	/// </summary>
	[Fact]
	public void JumpLeapsOnceUntilLandingAndLandingPlaysTheFall ()
	{
		Play ("", "contact OnTriggerEnter2D GroundCheck Ground", "press jump");
		Rigidbody2D body = Get<Rigidbody2D> ("PlayerBody");
		Assert.Equal (50, body.velocity.y);
		Assert.Equal (RigidbodyConstraints2D.FreezeRotation, body.constraints);
		Do ("press jump", "frames 27");
		Assert.Equal (1, Printed ("Sound: JumpSound"));
		Assert.Equal (50, body.velocity.y);
		Assert.Equal (RigidbodyConstraints2D.None, body.constraints);
		// Landing at a downward speed of 30 sets the fall sound's pitch to 1.2, plays it once and
		// starts the dust. Leaving the ground clears isGrounded.
		Do ("velocity PlayerBody 0 -30", "contact OnTriggerEnter2D GroundCheck Ground");
		Assert.Equal (1.2f, Get<AudioSource> ("FallSound").pitch, 4);
		Assert.Equal (1, Printed ("Sound: FallSound"));
		Assert.True (Get<ParticleSystem> ("Dust").isPlaying);
		Assert.True (Car.isGrounded);
		Do ("contact OnTriggerExit2D GroundCheck Ground");
		Assert.False (Car.isGrounded);
	}

	/// <summary>
	/// The pitch formula takes the spin as read after the frame. If the spin were still 1500, the
	/// pitch would be 1 + (1500 / 1000 - 1) * 0.1 = 1.05.
	/// </summary>
	[Fact]
	public void EnginePitchAndWheelAnimationFollowTheCar ()
	{
		Play ("");
		Rigidbody2D back = Get<Rigidbody2D> ("Drive_Wheel");
		AudioSource engine = Get<AudioSource> ("PlayerBody");
		back.angularVelocity = 1500;
		Do ("velocity PlayerBody 30 0", "frames 1");
		Assert.Equal (1 + (back.angularVelocity / 1000 - 1) * 0.1f, engine.pitch, 4);
		Assert.Equal (18, Get<Animator> ("CarSprite").speed, 3);
		// With enginePitch off, the volume follows spin / 2000 in the same form. For a spin of
		// 1500, that is 1 + (0.75 - 1) * 0.1 = 0.975.
		Car.enginePitch = false;
		Do ("frames 1");
		Assert.Equal (1 + (back.angularVelocity / 2000 - 1) * 0.1f, engine.volume, 4);
	}

	/// <summary>
	/// A collected coin flies for 35 frames. At frame 34 the counter still reads 0 and a second
	/// child sits under Coins. At frame 35 the count shows 1 and is saved to the CoinCount pref.
	/// </summary>
	[Fact]
	public void CoinFliesToTheCounterAndIsSaved ()
	{
		Play ("", "contact OnTriggerEnter2D Coin CarCoinTrigger", "frames 34");
		Assert.Equal (1, Printed ("Sound: CoinSound"));
		Assert.Equal (2, Find ("Coins").transform.childCount);
		Assert.Equal ("0", Get<Text> ("CoinCount").text);
		Do ("frames 1");
		Assert.Equal ("1", Get<Text> ("CoinCount").text);
		Assert.Equal (1, PlayerPrefs.GetInt ("CoinCount"));
		Assert.Equal (1, Get<CoinManager> ("Coins").coinsCollected);
		// A popped balloon adds a coin that takes the same 35 frames. Afterwards the flying UI
		// clone is gone.
		Get<CoinManager> ("Coins").BaloonPopped (Vector2.zero);
		Do ("frames 35");
		Assert.Equal ("2", Get<Text> ("CoinCount").text);
		Assert.Equal (2, PlayerPrefs.GetInt ("CoinCount"));
		Assert.Null (Find ("Coin1UI(Clone)"));
	}

	/// <summary>
	/// The body and the drive wheel both hit the obstacle, yet the sound plays only once. Fourteen
	/// frames later the sprite shows acceleration.
	/// </summary>
	[Fact]
	public void ObstaclesReactToTheCar ()
	{
		Play ("", "contact OnCollisionEnter2D Obstacle PlayerBody", "contact OnCollisionEnter2D Obstacle Drive_Wheel", "frames 14");
		Assert.Equal (1, Printed ("Sound: ObstacleSound"));
		Assert.Equal ("CarAcceleration", Get<SpriteRenderer> ("CarSprite").sprite.name);
		// A hit from the ground leaves the sparks off. Only a car part starts them.
		Do ("contact OnCollisionEnter2D ObstacleWithParticles Ground");
		Assert.False (Get<ParticleSystem> ("Sparks").isPlaying);
		Do ("contact OnCollisionEnter2D ObstacleWithParticles Drive_Wheel");
		Assert.True (Get<ParticleSystem> ("Sparks").isPlaying);
		Assert.Equal (1, Printed ("Sound: ObstacleWithParticles"));
	}

	/// <summary>
	/// A hit from the ground is ignored by each scenery piece. Repeated hits from the car give one
	/// sound per piece: two lantern hits and two FXSound entries each print once.
	/// </summary>
	[Fact]
	public void SceneryReactsToTheCar ()
	{
		Play ("", "contact OnCollisionEnter2D Leaf Ground", "contact OnCollisionEnter2D Leaf PlayerBody", "contact OnCollisionEnter2D Lantern Drive_Wheel",
			"contact OnCollisionEnter2D Lantern Drive_Wheel", "contact OnCollisionEnter2D BeachBall Drive_Wheel", "contact OnCollisionEnter2D Umbrella Front_Wheel",
			"contact OnTriggerEnter2D FXSound Ground", "contact OnTriggerEnter2D FXSound PlayerCollider", "contact OnTriggerEnter2D FXSound PlayerCollider");
		Assert.True (Get<ParticleSystem> ("FallingLeaves").isPlaying);
		Assert.Equal (1, Printed ("Sound: PalmTree"));
		Assert.True (Get<ParticleSystem> ("Sparkles").isPlaying);
		Assert.Equal (1, Printed ("Sound: Lantern"));
		Assert.Equal (1, Printed ("Sound: FXSound"));
		Rigidbody2D ball = Get<Rigidbody2D> ("BeachBall");
		// The hit ball turns dynamic and becomes a trigger. It is thrown with x velocity between 7
		// and 10 and y velocity between 7 and 15, and the umbrella throws the front wheel up at 6.
		Assert.Equal (RigidbodyType2D.Dynamic, ball.bodyType);
		Assert.InRange (ball.velocity.x, 7, 10);
		Assert.InRange (ball.velocity.y, 7, 15);
		Assert.True (Get<CircleCollider2D> ("BeachBall").isTrigger);
		Assert.Equal (6, Get<Rigidbody2D> ("Front_Wheel").velocity.y);
		// The sparkles stop within 101 frames. The ball survives those frames but is gone by frame
		// 151, about 3 s after the hit.
		Do ("frames 101");
		Assert.False (Get<ParticleSystem> ("Sparkles").isPlaying);
		Assert.NotNull (Find ("BeachBall"));
		Do ("frames 50");
		Assert.Null (Find ("BeachBall"));
	}

	[Fact]
	public void WaterRainbowDesertRoadAndLoopChangeTheGround ()
	{
		// While the drive wheel is in water, its gravity scale is 0.1 and its drag 3.5. A spin of
		// 300 plays the spray at the wheel with a mirrored x scale of -1, and a spin of 100 stops
		// it. Leaving the water restores gravity 1 and drag 0.
		Play ("", "contact OnTriggerEnter2D Water Drive_Wheel");
		Rigidbody2D wheel = Get<Rigidbody2D> ("Drive_Wheel");
		ParticleSystem spray = Get<ParticleSystem> ("Spray"), sparkles = Get<ParticleSystem> ("RainbowSparkles");
		Assert.Equal (0.1f, wheel.gravityScale);
		Assert.Equal (3.5f, wheel.drag);
		wheel.angularVelocity = 300;
		Do ("contact OnTriggerStay2D Water Drive_Wheel");
		Assert.True (spray.isPlaying);
		Assert.Equal (-1, spray.transform.localScale.x);
		Assert.Equal (wheel.transform.position, spray.transform.position);
		wheel.angularVelocity = 100;
		Do ("contact OnTriggerStay2D Water Drive_Wheel");
		Assert.False (spray.isPlaying);
		Do ("contact OnTriggerExit2D Water Drive_Wheel");
		Assert.Equal (1, wheel.gravityScale);
		Assert.Equal (0, wheel.drag);
		// Rainbow sparkles start only for the drive wheel and follow it. The front wheel leaving
		// stops them anyway.
		Do ("contact OnCollisionEnter2D Rainbow Front_Wheel");
		Assert.False (sparkles.isPlaying);
		Do ("contact OnCollisionEnter2D Rainbow Drive_Wheel", "contact OnCollisionStay2D Rainbow Drive_Wheel");
		Assert.True (sparkles.isPlaying);
		Assert.Equal (wheel.transform.position, sparkles.transform.position);
		Do ("contact OnCollisionExit2D Rainbow Front_Wheel");
		Assert.False (sparkles.isPlaying);
		// The desert road halves maxSpeed from 5 to 2.5 while both wheels touch it. Losing one
		// wheel restores 5.
		Do ("contact OnCollisionEnter2D DesertRoad Drive_Wheel", "contact OnCollisionEnter2D DesertRoad Front_Wheel");
		Assert.Equal (2.5f, Car.maxSpeed);
		Do ("contact OnCollisionExit2D DesertRoad Front_Wheel");
		Assert.Equal (5, Car.maxSpeed);
		Assert.False (Get<PolygonCollider2D> ("LoopBack").enabled);
		// Entering the loop swaps the active collider from the front piece to the back piece.
		Do ("contact OnTriggerEnter2D Loop PlayerCollider");
		Assert.False (Get<PolygonCollider2D> ("LoopFront").enabled);
		Assert.True (Get<PolygonCollider2D> ("LoopBack").enabled);
	}

	/// <summary>
	/// The drag rope has 8 segments. The first segment is kinematic and holds the mouse point, and
	/// the second is hinged to it.
	/// </summary>
	[Fact]
	public void RopesAreDraggedAndSwing ()
	{
		Play ("", "mouse 960 540");
		Transform drag = Find ("DragRope").transform, swing = Find ("SwingRope").transform;
		Assert.Equal (8, drag.childCount);
		Assert.Equal (swing.position, swing.GetChild (0).position);
		Assert.True (drag.GetChild (0).GetComponent<Rigidbody2D> ().isKinematic);
		Assert.False (drag.GetChild (1).GetComponent<Rigidbody2D> ().isKinematic);
		Assert.Equal (drag.GetChild (0).GetComponent<Rigidbody2D> (), drag.GetChild (1).GetComponent<HingeJoint2D> ().connectedBody);
		// The mouse does not move, so the point taken before the frame is where the first segment
		// must be after it.
		Vector3 point = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		Do ("frames 1");
		Assert.Equal (point.x, drag.GetChild (0).position.x, 4);
		Assert.Equal (point.y, drag.GetChild (0).position.y, 4);
		// The scene's rope, after its second frame, swings at 2 * sin(0.04). The rope added here
		// swings at 2 * sin(0.02) after its first frame, although the game time is then 0.06. The
		// swing therefore runs on each rope's own elapsed time.
		Assert.Equal (2 * Mathf.Sin (0.04f), swing.GetChild (0).GetComponent<Rigidbody2D> ().velocity.x, 4);
		GameObject held = new GameObject ("HeldRope");
		Rope rope = held.AddComponent<Rope> ();
		held.AddComponent<DragRopeWithMouse> ().rope = rope;
		held.AddComponent<RopeSlefMovementControl> ().rope = rope;
		point = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		Do ("frames 1");
		Assert.Equal (point.x, held.transform.GetChild (0).position.x, 4);
		Assert.Equal (2 * Mathf.Sin (0.02f), held.transform.GetChild (0).GetComponent<Rigidbody2D> ().velocity.x, 4);
	}

	/// <summary>
	/// The camera starts at (1.32, -2.2, -10.8). After 300 frames (6 s) at speed 15 it settles at x
	/// 6.6, y 1 and z -15, and at speed 30 it pulls back to z -18.
	/// </summary>
	[Fact]
	public void CameraFollowsAheadAndBackgroundScrolls ()
	{
		Play ("");
		Transform camera = Find ("MainCamera").transform, background = Find ("Background").transform;
		Assert.Equal (1.32f, camera.position.x, 3);
		Assert.Equal (-2.2f, camera.position.y, 3);
		Assert.Equal (-10.8f, camera.position.z, 3);
		Do ("velocity PlayerBody 15 0", "frames 300");
		Assert.Equal (6.6f, camera.position.x, 2);
		Assert.Equal (1, camera.position.y, 2);
		Assert.Equal (-15, camera.position.z, 1);
		Do ("velocity PlayerBody 30 0", "frames 300");
		Assert.Equal (-18, camera.position.z, 1);
		// The background moves left by 0.1 times the speed times the frame time: 0.1 * 30 * 0.02 =
		// 0.06 per frame.
		float x = background.position.x;
		Do ("frames 1");
		Assert.Equal (x - 0.1f * 30 * 0.02f, background.position.x, 4);
	}

	/// <summary>
	/// Pausing sets the time scale to 0, so frames still run but game time stands still. A second
	/// click, or Continue, sets it back to 1.
	/// </summary>
	[Fact]
	public void PauseStopsTimeAndTheMenusLeave ()
	{
		Play ("--theme USA", "click PauseButton");
		Assert.Equal (0, Time.timeScale);
		Assert.True (Find ("PanelOverlay").activeSelf && Find ("PanelPause").activeSelf);
		Assert.Equal (1, Printed ("Animation: PanelPause"));
		Assert.Equal (1, Printed ("Sound: ButtonSound"));
		Do ("click PauseButton");
		Assert.Equal (1, Time.timeScale);
		Assert.False (Find ("PanelOverlay").activeSelf || Find ("PanelPause").activeSelf);
		Do ("key Escape", "frames 1");
		Assert.Equal (0, Time.timeScale);
		Do ("click Continue");
		Assert.Equal (1, Time.timeScale);
		Assert.False (Find ("PanelPause").activeSelf);
		// Replay must restore the time scale and load Level1 a second time. Menu must reach
		// LevelSelect within one frame.
		Do ("click PauseButton", "click Replay", "frames 1");
		Assert.Equal (1, Time.timeScale);
		Assert.Equal (2, Printed ("Scene loaded: Level1"));
		Do ("click PauseButton", "click Menu", "frames 1");
		Assert.Equal ("LevelSelect", Scene);
	}

	/// <summary>
	/// After Menu, the loading panel shows for 4 frames without an ad, and the interstitial appears
	/// on frame 5 or 6, using up the loaded ad. The scene is still Level1 after 98 frames and is
	/// LevelSelect by frame 108.
	/// </summary>
	[Fact]
	public void MenuShowsTheInterstitialThenLoadsTheScene ()
	{
		Play ("", "click PauseButton", "click Menu", "frames 4");
		Assert.True (Find ("PanelLoading").activeSelf);
		Assert.Equal (0, Printed ("Interstitial ad shown"));
		Do ("frames 2");
		Assert.Equal (1, Printed ("Interstitial ad shown"));
		Assert.False (Ads.instance.HasInterstitialAd ());
		Do ("frames 92");
		Assert.Equal ("Level1", Scene);
		Do ("frames 10");
		Assert.Equal ("LevelSelect", Scene);
	}

	/// <summary>
	/// Crossing the finish at once disables the pause and gas controls, the exhaust, the car and
	/// its engine sound. One frame later the gas trigger is removed, the fireworks and flag start,
	/// clapping plays once and the body stops.
	/// </summary>
	[Fact]
	public void FinishStopsTheCarCelebratesAndUnlocksTheLevel ()
	{
		Play ("--level Level3 --theme Beach", "contact OnTriggerEnter2D GroundCheck Ground", "press gas", "velocity PlayerBody 5 0", "contact OnTriggerEnter2D Finish PlayerCollider");
		Assert.False (Get<PauseButton> ("PauseButton").enabled || Get<Button> ("PauseButton").enabled || Get<Button> ("Gas").enabled);
		Assert.False (Get<ParticleSystem> ("Exhaust").isPlaying);
		Assert.False (Car.enabled || Get<AudioSource> ("PlayerBody").enabled);
		Do ("frames 1");
		Assert.Null (Get<EventTrigger> ("Gas"));
		Assert.True (Get<ParticleSystem> ("Fireworks").isPlaying);
		Assert.True (Get<Animator> ("Flag").enabled);
		Assert.Equal (1, Printed ("Sound: ClappingSound"));
		Assert.Equal (Vector2.zero, Get<Rigidbody2D> ("PlayerBody").velocity);
		// During the celebration a second jump follows a landing, and a repeated finish contact
		// does not clap again. The completed panel is still hidden 260 frames after the finish and
		// is shown by frame 450.
		Do ("frames 120", "contact OnTriggerEnter2D GroundCheck Ground", "frames 140", "contact OnTriggerEnter2D Finish PlayerCollider");
		Assert.Equal (2, Printed ("Sound: JumpSound"));
		Assert.False (Find ("PanelCompleted").activeSelf);
		Do ("frames 190");
		Assert.True (Find ("PanelCompleted").activeSelf && Find ("PanelOverlay").activeSelf);
		Assert.Equal ("x 0", Get<Text> ("PanelCompleted").text);
		// Finishing Level3 under the Beach theme sets the status of index 2. The 783 test shows
		// Level2 with no theme maps to index 1 under an empty theme.
		Assert.Equal (1, UserData.instance.GetLevelStatus ("Beach", 2));
		Assert.Equal (1, Printed ("Sound: ClappingSound"));
	}

	/// <summary>
	/// In Level2 only the CarCoinTrigger collider finishes the level; the PlayerCollider contact
	/// leaves the gas enabled. That finish freezes the body and the wheel, and 20 frames later the
	/// body is no longer kinematic.
	/// </summary>
	[Fact]
	public void OtherFinishFreezesTheCarAndShowsThePanels ()
	{
		Play ("--level Level2", "contact OnTriggerEnter2D Finish PlayerCollider");
		Assert.True (Get<Button> ("Gas").enabled);
		Do ("contact OnTriggerEnter2D Finish CarCoinTrigger");
		Rigidbody2D body = Get<Rigidbody2D> ("PlayerBody");
		Assert.False (Get<Button> ("Gas").enabled || Car.enabled);
		Assert.True (body.isKinematic && Get<Rigidbody2D> ("Drive_Wheel").isKinematic);
		Assert.Equal (RigidbodyConstraints2D.FreezeAll, body.constraints);
		Do ("frames 20");
		Assert.False (body.isKinematic);
		Assert.Equal ("关卡 2", Get<Text> ("LevelText").text);
		// The panel is hidden at frame 185 after the finish and shown by frame 195.
		Do ("frames 165");
		Assert.False (Find ("PanelCompleted").activeSelf);
		Do ("frames 10");
		Assert.True (Find ("PanelCompleted").activeSelf && Find ("PanelOverlay").activeSelf);
		Assert.Equal ("x ", Get<Text> ("PanelCompleted").text);
		Assert.Equal (1, UserData.instance.GetLevelStatus ("", 1));
	}

	[Fact]
	public void NextLeadsToTheFollowingLevelAndEscapeToLevelSelect ()
	{
		// Next from the completed Level2 loads Level3. There, after 460 frames past the finish,
		// Escape leads to LevelSelect.
		Play ("--level Level2 --theme USA", "contact OnTriggerEnter2D Finish CarCoinTrigger", "frames 200", "click Next", "frames 1");
		Assert.Equal ("Level3", Scene);
		Do ("frames 1", "contact OnTriggerEnter2D Finish PlayerCollider", "frames 460", "key Escape", "frames 1");
		Assert.Equal ("LevelSelect", Scene);
	}

	/// <summary>
	/// ThreeStars(75, 4, 30) formats 75 s as 1:15 and 30 s as 0:30, and starts the coin text at 4.
	/// One frame later the first star shows and clapping plays.
	/// </summary>
	[Fact]
	public void StarResultCountsTheCoinsAndShowsTheButtons ()
	{
		Play ("--old-car Red");
		Find ("PanelCompleted").SetActive (true);
		Get<PanelCompletedManager> ("PanelCompleted").ThreeStars (75, 4, 30);
		Assert.Equal ("Your Time: 1:15\n3 Stars at 0:30", Get<Text> ("TimeText").text);
		Assert.Equal ("x 4", Get<Text> ("CoinsText").text);
		Do ("frames 1");
		Assert.Equal (1, Printed ("Sound: ClappingSound"));
		Assert.True (Find ("Star1").activeSelf);
		Assert.False (Find ("Star2").activeSelf);
		// After 300 more frames the third star and the balloons show. Fifteen coins have been
		// counted, each with a sound, saved to CoinCount and added to give 4 + 15 = 19.
		Do ("frames 300");
		Assert.True (Find ("Star3").activeSelf && Find ("Baloons").activeSelf);
		Assert.Equal (15, Printed ("Sound: CoinSound"));
		Assert.Equal (15, PlayerPrefs.GetInt ("CoinCount"));
		Assert.Equal ("x 19", Get<Text> ("CoinsText").text);
		// With the --old-car option, only the menu button appears at the end, and Replay and Next
		// stay hidden.
		Do ("frames 160");
		Assert.True (Find ("CompletedMenu").activeSelf);
		Assert.False (Find ("CompletedReplay").activeSelf || Find ("Next").activeSelf);
	}

	/// <summary>
	/// Each balloon gets a sprite from its set, an upward force of 4 to 6, a gravity scale from -2
	/// to -0.75 and a start speed of 30 to 40.
	/// </summary>
	[Fact]
	public void BalloonsFloatAndANewTouchPopsThoseUnderIt ()
	{
		Play ("");
		Find ("PanelCompleted").SetActive (true);
		Find ("Baloons").SetActive (true);
		Baloon baloon = Get<Baloon> ("Baloons");
		foreach (GameObject b in baloon.baloons) {
			Assert.Contains (b.GetComponent<Image> ().sprite, baloon.baloonSprites);
			Assert.InRange (b.GetComponent<ConstantForce2D> ().force.y, 4, 6);
			Assert.InRange (b.GetComponent<Rigidbody2D> ().gravityScale, -2, -0.75f);
			Assert.InRange (b.GetComponent<Rigidbody2D> ().velocity.y, 30, 40);
		}
		// The stationary touch at 900 is not new, so Baloon900 survives. The new touch at 320 pops
		// Baloon300 and Baloon340, and each pop plays a sound.
		Host.Touch (new Vector2 (900, 500), TouchPhase.Stationary);
		Do ("touch 320 500", "frames 1");
		Assert.Equal (2, Printed ("Sound: BaloonSound"));
		Assert.Null (Find ("Baloon300"));
		Assert.Null (Find ("Baloon340"));
		Assert.NotNull (Find ("Baloon900"));
	}

	/// <summary>
	/// The progress file is written to the data folder as soon as a level is unlocked or starred.
	/// Program.Start reads it back, so index 1 stays locked between the unlocked 0 and 2, and 3 is
	/// the next available level.
	/// </summary>
	[Fact]
	public void ProgressIsSavedAndLoadedAtStart ()
	{
		new UserData ();
		UserData.instance.UnlockLevel ("Beach", 0);
		UserData.instance.UnlockLevel ("Beach", 2);
		UserData.instance.SetStarsForLevel ("Beach", 2, 3);
		Assert.True (File.Exists (Path.Combine (Application.persistentDataPath, "UserData.dat")));
		UserData.instance = null;
		Program.Start ();
		Assert.Equal (1, UserData.instance.GetLevelStatus ("Beach", 2));
		Assert.Equal (0, UserData.instance.GetLevelStatus ("Beach", 1));
		Assert.Equal (3, UserData.instance.GetLevelStars ("Beach", 2));
		Assert.Equal (3, UserData.instance.GetNextAvailableLevel ("Beach"));
	}

	/// <summary>
	/// Requesting a review only prints that the dialog was shown.
	/// </summary>
	[Fact]
	public void ReviewRequestShowsTheReviewDialog ()
	{
		NativeReviewRequest.RequestReview ();
		Assert.Equal (1, Printed ("Review dialog shown"));
	}
}
