/*
 * Plays the game through the same Game.Launch and Game.Run commands as the console host and checks
 * the results with xunit. The constructor resets the statics the scripts share, seeds the random
 * numbers, sends console output to speaker and launches onto the game-over screen, so each test
 * starts there. Helpers find live objects, step frames until a condition holds, and serve dots by
 * tapping when a paddle stands in the wrong column. PlayRound joins these into one round that ends
 * back on the game-over screen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts share the engine's static state, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test launches the game as the example does and plays it as a player would.
/// </summary>
public class GameTests {
	/// <summary>
	/// Console.SetOut points every Console line here, so sounds and ad calls show up as text such
	/// as "play m_slideAudioClip"; tests clear its builder to look only at what follows.
	/// </summary>
	readonly StringWriter speaker = new StringWriter ();

	/// <summary>
	/// Every static the scripts may read is reset before Game.Launch. The console is redirected
	/// first, so even the sounds made during the launch land in speaker.
	/// </summary>
	public GameTests () {
		PlayerPrefs.DeleteAll ();
		GameOverController.firstTimePlay = false;
		SoundManager.SetSoundEnabled (true);
		Application.hasQuit = false;
		Application.platform = RuntimePlatform.LinuxPlayer;
		// Qualified because System.Random is also in scope; the fixed seed gives
		// UnityEngine.Random the same sequence in every test.
		UnityEngine.Random.InitState (7);
		Console.SetOut (speaker);
		Game.Launch ();
	}

	/// <summary>
	/// GameObject.Find returns only live objects, so a hidden one gives null, which is how the
	/// tests check that something is not shown.
	/// </summary>
	static GameObject Find (string name) => GameObject.Find (name);
	static float X (string name) => Find (name).transform.position.x;
	static string Shown (string name) => Find (name).GetComponent<Text> ().text;
	static GameObject[] Dots => GameObject.FindGameObjectsWithTag ("Dot");
	static GameController Controller => Find ("GameController").GetComponent<GameController> ();
	static AudioSource Music (string controller) => Find (controller).GetComponent<AudioSource> ();

	/// <summary>
	/// The condition is checked before each frame, so one that is already true costs no frame; 300
	/// frames of 1/30 s make the 10 s limit.
	/// </summary>
	static void Until (Func<bool> done) {
		for (int frame = 0; !done (); frame++) {
			Assert.True (frame < 300, "nothing happened in 10 s");
			Engine.Frame ();
		}
	}

	/// <summary>
	/// The player that shows the dot's colour, which the dot must head for.
	/// </summary>
	static string PaddleOf (GameObject dot) {
		bool whiteOnTop = Find ("whitePlayer").GetComponent<SpriteRenderer> ().sprite.name == "whitePlayerImg";
		// Instantiate names each copy after its original plus "(Clone)". If whitePlayer shows
		// whitePlayerImg, a white dot belongs to whitePlayer; otherwise the images are swapped and
		// it belongs to blackPlayer.
		return (dot.name == "dotW(Clone)") == whiteOnTop ? "whitePlayer" : "blackPlayer";
	}

	/// <summary>
	/// Waits for the next dot and taps when its paddle stands in the wrong column for catching it,
	/// or missing it.
	/// </summary>
	static GameObject Serve (bool catchIt) {
		GameObject dot = null;
		Until (() => (dot = Dots.FirstOrDefault ()) != null);
		Game.Run ("wait 0.2");
		// A paddle and a dot share a column when the signs of their x match. For a catch with the
		// dot at 1.1 and the paddle at -1.7, the signs differ, the comparison gives true, and the
		// tap swaps the paddles.
		if ((Math.Sign (X (PaddleOf (dot))) == Math.Sign (dot.transform.position.x)) != catchIt) {
			Game.Run ("tap");
		}
		return dot;
	}

	static void HeadsForItsPaddle (GameObject dot) {
		Game.Run ("wait 0.6");
		Assert.Equal (Math.Sign (Find (PaddleOf (dot)).transform.position.y), Math.Sign (dot.transform.position.y));
	}

	static void PlayRound (int catches) {
		Game.Run ("click RestartButton");
		Game.Run ("tap");
		for (int i = 0; i < catches; i++) {
			var dot = Serve (catchIt: true);
			// A caught dot must go inactive first, or Dots would hand the same dot to the next
			// Serve.
			Until (() => !dot.activeSelf);
		}
		Serve (catchIt: false);
		Until (() => Engine.scene == "GameOver");
		Game.Run ("wait 0.1");
	}

	[Fact]
	public void LaunchOpensTheGameOverScreenWithTheScoreBarHiddenAndTheMusicOn () {
		Assert.Equal ("GameOver", Engine.scene);
		Assert.Null (Find ("scoreBar"));
		Assert.Null (Find ("scoreBarText"));
		Assert.True (Find ("SoundToggle").GetComponent<Toggle> ().isOn);
		Assert.True (Music ("GameOverController").isPlaying);
	}

	[Fact]
	public void RestartButtonStartsARoundThatWaitsForTheFirstTap () {
		Game.Run ("click RestartButton");

		Assert.Equal ("GamePlay", Engine.scene);
		Assert.Equal (1, PlayerPrefs.GetInt ("numPlay"));
		Assert.Equal (1.7, X ("whitePlayer"), 2);
		Assert.Equal (-1.7, X ("blackPlayer"), 2);
		Assert.Equal (new [] { -1.65, 2.3, -1.1, 1.1, -2.3, 1.65 }, Enumerable.Range (0, 6).Select (i => Math.Round (X ("hole" + i), 2)));
		Assert.Equal ("Tap to start", Shown ("StartText"));

		// The spawn interval shrinks every 2 s down to its floor, and no dot comes until a tap.
		Game.Run ("wait 2.1");
		Assert.Equal (1.225, Controller.m_spawnTime, 3);
		Game.Run ("wait 25");
		float floor = Controller.m_spawnTime;
		Assert.InRange (floor, 0.47, 0.56);
		Game.Run ("wait 4");
		Assert.Equal (floor, Controller.m_spawnTime);
		Assert.Empty (Dots);
	}

	[Fact]
	public void ATapHidesTheStartTextAndSwapsThePaddles () {
		Game.Run ("click RestartButton");
		Game.Run ("tap");
		Game.Run ("wait 0.6");

		Assert.Null (Find ("StartText"));
		Assert.Equal (-1.7, X ("whitePlayer"), 2);
		Assert.Equal (1.7, X ("blackPlayer"), 2);

		Game.Run ("tap");
		Game.Run ("wait 0.6");
		Assert.Equal (1.7, X ("whitePlayer"), 2);
		Assert.Equal (-1.7, X ("blackPlayer"), 2);
	}

	[Fact]
	public void DotsComeFromAnotherHoleEachTimeTowardsThePaddleOfTheirColour () {
		Game.Run ("click RestartButton");
		Game.Run ("tap");
		var holes = new List<float> ();
		for (int i = 0; i < 6; i++) {
			var dot = Serve (catchIt: true);
			holes.Add (dot.transform.position.x);
			HeadsForItsPaddle (dot);
			Until (() => !dot.activeSelf);
		}
		for (int i = 1; i < holes.Count; i++) {
			Assert.NotEqual (holes [i - 1], holes [i]);
		}
	}

	[Fact]
	public void ADotReachingThePaddleInItsColumnScores () {
		Game.Run ("click RestartButton");
		Game.Run ("tap");
		var scoreBar = Find ("ScoreBar").transform;
		var catchers = new HashSet<string> ();
		while (catchers.Count < 2) {
			var dot = Serve (catchIt: true);
			catchers.Add (PaddleOf (dot));
			int score = GameController.m_score;
			float widest = 0;
			Until (() => {
				widest = Math.Max (widest, scoreBar.localScale.x);
				return !dot.activeSelf;
			});
			widest = Math.Max (widest, scoreBar.localScale.x);

			Assert.Equal (score + 1, GameController.m_score);
			// The bar reaches 2.2 while scoring and is back at 2, the scale the scene builder
			// gives it, 0.2 s later.
			Assert.Equal (2.2, widest, 3);
			Game.Run ("wait 0.2");
			Assert.Equal ("" + (score + 1), Shown ("ScoreText"));
			Assert.Equal (2, scoreBar.localScale.x, 3);
		}
	}

	[Fact]
	public void AMissShakesTheCameraHidesTheDotsAndShowsTheRoundOnTheGameOverScreen () {
		Game.Run ("click RestartButton");
		Game.Run ("tap");
		var dot = Serve (catchIt: true);
		Until (() => !dot.activeSelf);
		Serve (catchIt: false);
		var camera = Find ("Main Camera").transform;
		Until (() => camera.position.x != 0 || camera.position.y != 0);
		// These are the dots live when the shake starts; all of them must be gone 0.15 s later.
		var flying = Dots;
		Game.Run ("wait 0.15");
		Assert.All (flying, d => Assert.False (d.activeSelf));
		Until (() => Engine.scene == "GameOver");
		Game.Run ("wait 0.1");

		Assert.NotNull (Find ("scoreBar"));
		Assert.Equal (new [] { "1", "1", "1" }, new [] { Shown ("scoreBarText"), Shown ("BestScoreText"), Shown ("PlayCountText") });
		Assert.Contains ("ads: show an interstitial", speaker.ToString ());

		// The best score only ever rises.
		PlayRound (catches: 0);
		Assert.Equal (new [] { "0", "1", "2" }, new [] { Shown ("scoreBarText"), Shown ("BestScoreText"), Shown ("PlayCountText") });
	}

	[Fact]
	public void TheSoundToggleSwitchesTheMusicAndTheClipsOfTheNextRound () {
		// The toggle command flips the first active Toggle, which on this screen is SoundToggle,
		// and the stored SoundEnabled becomes 0.
		Game.Run ("toggle");
		Assert.False (Music ("GameOverController").isPlaying);
		Assert.Equal (0, PlayerPrefs.GetInt ("SoundEnabled"));

		speaker.GetStringBuilder ().Clear ();
		PlayRound (catches: 1);
		Assert.DoesNotContain ("play music", speaker.ToString ());
		Assert.DoesNotContain ("m_slideAudioClip", speaker.ToString ());
		Assert.DoesNotContain ("m_scoreAudioClip", speaker.ToString ());
		// A fresh SoundToggle is built on each load, yet it shows off, so the off state outlives
		// the scene.
		Assert.False (Find ("SoundToggle").GetComponent<Toggle> ().isOn);

		Game.Run ("toggle");
		Assert.True (Music ("GameOverController").isPlaying);
		speaker.GetStringBuilder ().Clear ();
		PlayRound (catches: 1);
		Assert.Contains ("play m_slideAudioClip", speaker.ToString ());
		Assert.Contains ("play m_scoreAudioClip", speaker.ToString ());
	}

	[Fact]
	public void EveryThirdRoundThePaddleSetIsTheLastOnePlusOne () {
		string lastTop = null;
		for (int round = 1; round <= 3; round++) {
			Game.Run ("click RestartButton");
			var top = Find ("whitePlayer").GetComponent<SpriteRenderer> ().sprite.name;
			if (round == 3) {
				Assert.NotEqual (lastTop, top);
			}
			lastTop = top;
			Game.Run ("tap");
			HeadsForItsPaddle (Serve (catchIt: false));
			Until (() => Engine.scene == "GameOver");
		}
	}

	[Theory]
	[InlineData ("key Escape")]
	[InlineData ("key Menu")]
	[InlineData ("click CloseButton")]
	public void BackMenuAndCloseButtonQuit (string command) {
		// A key command adds the key to Input.keysDown for one frame. A click command calls the
		// public method of that name on the first active script that has one.
		Game.Run (command);
		Assert.True (Application.hasQuit);
	}

	[Fact]
	public void OnATouchPlatformTheFirstTouchTaps () {
		Application.platform = RuntimePlatform.Android;
		Game.Run ("click RestartButton");
		// On Android the mouse tap leaves num at 0. The touch added next, at the screen centre,
		// lasts only one frame because Frame clears Input.touches.
		Game.Run ("tap");
		Assert.Equal (0, Controller.num);

		Input.touches.Add (new Touch { phase = TouchPhase.Began, position = new Vector3 (240, 400) });
		Engine.Frame ();
		Assert.Equal (1, Controller.num);
		Assert.Null (Find ("StartText"));
	}
}
