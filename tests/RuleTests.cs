/*
 * Exercises game rules by starting the game with command-line style options, driving it with text
 * steps (key presses, contacts, velocities, frame counts, clicks), and then checking object state,
 * printed sound lines, the current scene and saved progress. Each test starts from a reset state,
 * either inside the base helpers or through Fresh before each loop pass.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The rules, branches and error paths that the jobs rest on.
public class RuleTests : GameTest
{
	[Fact]
	public void UnsetCarIsTheFirstOldCarIsLoadedByNameAndANumberOutOfRangePlacesNoCarNorAd ()
	{
		// An empty option string must spawn the first car's clone, and the named old car spawns
		// its own clone; car number 12 spawns no player body and loads no interstitial.
		Play ("");
		Assert.NotNull (Find ("HelloKitty(Clone)"));
		Fresh ();
		Program.Start ("--old-car", "Red");
		Assert.NotNull (Find ("RedCar(Clone)"));
		Fresh ();
		Program.Start ("--car", "12");
		Assert.Null (GameObject.FindGameObjectWithTag ("PlayerBody"));
		Assert.False (Ads.instance.HasInterstitialAd ());
	}

	[Fact]
	public void WheelsGetNoTorqueOffTheGroundOverTheCapsOrPastTheReverseLimit ()
	{
		// Gas pressed while never touching ground must leave the drive wheel still.
		Play ("", "press gas", "frames 1");
		Rigidbody2D back = Get<Rigidbody2D> ("Drive_Wheel");
		Assert.Equal (0, back.angularVelocity);
		// Now grounded, but a body speed of 6 is over the cap, so torque is still withheld.
		Do ("contact OnTriggerEnter2D GroundCheck Ground", "velocity PlayerBody 6 0", "frames 1");
		Assert.Equal (0, back.angularVelocity);
		// A spin of -2600 set by hand must survive a frame with the body stopped, so no torque
		// changes it beyond its cap.
		back.angularVelocity = -2600;
		Do ("velocity PlayerBody 0 0", "frames 1");
		Assert.Equal (-2600, back.angularVelocity);
		back.angularVelocity = 0;
		Do ("press brake", "frames 1");
		// Braking from rest gives 0.1, and at a reverse speed of -3 it stays 0.1, because no more
		// reverse torque is added past the limit.
		Assert.Equal (0.1f, back.angularVelocity, 4);
		Do ("velocity PlayerBody -3 0", "frames 1");
		Assert.Equal (0.1f, back.angularVelocity, 4);
	}

	[Fact]
	public void JumpLockHoldsHalfASecondAndSoftLandingsStayQuiet ()
	{
		// The second jump follows a rising velocity and a new ground contact, yet is blocked by
		// the lock, so only one jump sound is heard.
		Play ("", "contact OnTriggerEnter2D GroundCheck Ground", "press jump", "velocity PlayerBody 0 1", "contact OnTriggerEnter2D GroundCheck Ground", "press jump");
		Assert.Equal (1, Printed ("Sound: JumpSound"));
		Assert.Equal (0, Printed ("Sound: FallSound"));
		// 27 more frames take the lock past its end, so a third press sounds.
		Do ("frames 27", "press jump");
		Assert.Equal (2, Printed ("Sound: JumpSound"));
		Do ("velocity PlayerBody 0 -10", "contact OnTriggerEnter2D GroundCheck Ground");
		// A landing at -10 sets the fall pitch to 0.4, while the dust stays off.
		Assert.Equal (0.4f, Get<AudioSource> ("FallSound").pitch, 4);
		Assert.False (Get<ParticleSystem> ("Dust").isPlaying);
	}

	[Fact]
	public void ObstacleWithItsOwnSoundPlaysThatOnce ()
	{
		Program.Start ();
		// Giving the obstacle its own AudioSource makes it print under its own name, and a second
		// hit right after prints nothing.
		Find ("Obstacle").AddComponent<AudioSource> ();
		Do ("frames 1", "contact OnCollisionEnter2D Obstacle PlayerBody", "contact OnCollisionEnter2D Obstacle PlayerBody");
		Assert.Equal (1, Printed ("Sound: Obstacle"));
		Assert.Equal (0, Printed ("Sound: ObstacleSound"));
	}

	[Fact]
	public void ParticleObstacleAndPalmTreeWaitThreeSeconds ()
	{
		string[] touches = { "contact OnCollisionEnter2D ObstacleWithParticles PlayerBody", "contact OnCollisionEnter2D Leaf PlayerBody" };
		Play ("", touches);
		// After 140 frames both touched objects are still waiting, and after 155 they sound again.
		Do ("frames 140");
		Do (touches);
		Assert.Equal (1, Printed ("Sound: ObstacleWithParticles"));
		Assert.Equal (1, Printed ("Sound: PalmTree"));
		Do ("frames 15");
		Do (touches);
		Assert.Equal (2, Printed ("Sound: ObstacleWithParticles"));
		Assert.Equal (2, Printed ("Sound: PalmTree"));
	}

	[Fact]
	public void ScenesLoadAtOnceWithoutAnAdForUsaOrAfterAPurchase ()
	{
		foreach (string setup in new [] { "no ad", "USA", "purchase" }) {
			Fresh ();
			Play (setup == "USA" ? "--theme USA" : "");
			if (setup == "no ad") {
				// Using up the interstitial first leaves no ad, so the scene changes within one
				// frame with the loading panel never shown.
				Ads.instance.PlayInterstitialAd ();
			} else if (setup == "purchase") {
				PlayerPrefs.SetInt ("PurchaseMade", 1);
			}
			Object.FindObjectOfType<GameplayManager> ().ShowAd ("Level2");
			Assert.False (Find ("PanelLoading").activeSelf);
			Do ("frames 1");
			Assert.Equal ("Level2", Scene);
		}
	}

	[Fact]
	public void CompletedButtonsLeadToLevelSelectThisLevelAndAfterNineBackToLevelSelect ()
	{
		// Level9's Next button and the Menu button lead to LevelSelect, while Replay reloads the
		// same level.
		foreach (var (level, button, scene) in new [] { ("Level9", "Next", "LevelSelect"), ("Level4", "CompletedMenu", "LevelSelect"), ("Level4", "CompletedReplay", "Level4") }) {
			Fresh ();
			Play ("--theme USA --level " + level);
			Find ("PanelCompleted").SetActive (true);
			Do ("click " + button, "frames 1");
			Assert.Equal (scene, Scene);
		}
	}

	[Fact]
	public void SpinWheelCarUnlocksNoLevel ()
	{
		Play ("--old-car Red --level Level2", "contact OnTriggerEnter2D Finish CarCoinTrigger", "frames 200");
		Assert.True (Find ("PanelCompleted").activeSelf);
		// Finishing with an old car shows the completion panel but leaves level status at 0.
		Assert.Equal (0, UserData.instance.GetLevelStatus ("", 1));
	}

	[Fact]
	public void NarrowScreenLooksLessAheadAndZoomsFromTwelve ()
	{
		Program.Start ();
		Camera.main.aspect = 1.3f;
		Do ("frames 300");
		// At aspect 1.3 the camera settles 4.8 ahead and 12 back after 300 frames.
		Assert.Equal (4.8f, Camera.main.transform.position.x, 2);
		Assert.Equal (-12, Camera.main.transform.position.z, 1);
	}

	[Fact]
	public void ProgressKeepsHigherStarsKnowsNoUnknownThemeAndSurvivesABadFile ()
	{
		// The new object is discarded and every call goes through UserData.instance.
		new UserData ();
		UserData.instance.SetStarsForLevel ("Beach", 1, 3);
		// Saving 2 stars after 3 keeps 3, since only a higher score is stored.
		UserData.instance.SetStarsForLevel ("Beach", 1, 2);
		Assert.Equal (3, UserData.instance.GetLevelStars ("Beach", 1));
		Assert.Equal (0, UserData.instance.GetLevelStars ("Space", 1));
		Assert.Equal (0, UserData.instance.GetLevelStatus ("Space", 1));
		Assert.Equal (0, UserData.instance.GetNextAvailableLevel ("Space"));
		// An unreadable save file must leave the same instance and its 3 stars in place.
		File.WriteAllText (Path.Combine (Application.persistentDataPath, "UserData.dat"), "not a save");
		UserData kept = UserData.instance;
		kept.LoadConfiguration ();
		Assert.Same (kept, UserData.instance);
		Assert.Equal (3, UserData.instance.GetLevelStars ("Beach", 1));
	}
}
