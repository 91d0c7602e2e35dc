// The host's part of the game's two scenes, "GameOver" and "GamePlay": each is composed here from
// the game's scripts, with blank placeholder sprites and clips named after the fields they fill.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {

	/// <summary>
	/// Engine.Load invokes the builder stored under the name it is given, so Register must run
	/// before the first Load; calling it again only overwrites the same two entries.
	/// </summary>
	public static void Register () {
		Engine.scenes ["GameOver"] = GameOver;
		Engine.scenes ["GamePlay"] = GamePlay;
	}

	static void GameOver () {
		var bg = CameraAndBackground ();
		// The fields are filled right after AddComponent, while the builder is still running, and
		// Engine.Load sends Awake only once the whole scene exists, so every reference set here is
		// in place when the scripts wake.
		var controller = Music (Obj ("GameOverController", 0, 0)).AddComponent<GameOverController> ();
		controller.m_buttonAudioClip = Clip ("m_buttonAudioClip");
		controller.BG = bg;
		controller.m_soundButton = Obj ("SoundToggle", 2, -4);
		// Toggle.isOn calls this listener only when the value really changes, and the listener
		// ignores the new value, so each flip made by the host's toggle command makes exactly one
		// SoundButton call.
		controller.m_soundButton.AddComponent<Toggle> ().onValueChanged = on => controller.SoundButton ();
		controller.scoreBar = Picture ("scoreBar", 0, 1, 2);
		controller.scoreBarText = Label<GO_ScoreManager> ("scoreBarText", 0, 1);
		Label<GO_BestScoreManager> ("BestScoreText", 0, 0);
		Label<PlayNumberTimeManager> ("PlayCountText", 0, -1);
	}

	static void GamePlay () {
		var bg = CameraAndBackground ();
		var controller = Music (Obj ("GameController", 0, 0)).AddComponent<GameController> ();
		controller.BG = bg;
		controller.m_slideAudioClip = Clip ("m_slideAudioClip");
		controller.whitePlayerImg = Art ("whitePlayerImg");
		controller.blackPlayerImg = Art ("blackPlayerImg");
		controller.whitePlayerPaddleImg = Art ("whitePlayerPaddleImg");
		controller.blackPlayerPaddleImg = Art ("blackPlayerPaddleImg");
		controller.holePos = new GameObject [6];
		for (int i = 0; i < 6; i++) {
			controller.holePos [i] = Obj ("hole" + i, 0, 0);
		}
		// Dot templates stay out of Engine.objects, so Find, tag searches and trigger checks never
		// see them until Instantiate copies one into the scene.
		controller.dotW = Dot ("dotW");
		controller.dotB = Dot ("dotB");
		controller.m_StartText = Label ("StartText", 0, -1, "Tap to start");

		var scoreBar = Picture ("ScoreBar", 0, 4.5f, 2);
		controller.whitePlayer = Player ("whitePlayer", 3.5f);
		var white = controller.whitePlayer.AddComponent<WhitePaddle> ();
		white.scoreBar = scoreBar;
		white.m_scoreAudioClip = Clip ("m_scoreAudioClip");
		controller.blackPlayer = Player ("blackPlayer", -3.5f);
		var black = controller.blackPlayer.AddComponent<BlackPaddle> ();
		black.scoreBar = scoreBar;
		black.m_scoreAudioClip = white.m_scoreAudioClip;
		controller.whitePlayerPaddle = Picture ("whitePlayerPaddle", 0, 3.9f);
		controller.blackPlayerPaddle = Picture ("blackPlayerPaddle", 0, -3.9f);
		Label<ScoreManager> ("ScoreText", 0, 4.5f);

		// The camera sees x from -3 to 3 and y from -5 to 5, so this 6 by 10 box covers the whole
		// screen. A tap at (240, 400) becomes a ray from (0, 0, -10) along z that enters the box
		// at z -0.5, a distance of 9.5.
		Obj ("Tap", 0, 0, "Tap").AddComponent<BoxCollider> ().size = new Vector3 (6, 10, 1);
		MissZone ("MissTop", 4.6f);
		MissZone ("MissBottom", -4.6f);
	}

	/// <summary>
	/// Tagged MainCamera so Camera.main finds it; with a 480 by 800 screen and orthographicSize 5,
	/// the half-width is 5 * 480 / 800 = 3 world units.
	/// </summary>
	static GameObject CameraAndBackground () {
		var main = Obj ("Main Camera", 0, 0, "MainCamera");
		main.transform.position = new Vector3 (0, 0, -10);
		var camera = main.AddComponent<Camera> ();
		camera.pixelWidth = 480;
		camera.pixelHeight = 800;
		camera.orthographicSize = 5;
		main.AddComponent<CamShake> ();
		return Picture ("BG", 0, 0);
	}

	static GameObject Obj (string name, float x, float y, string tag = "Untagged") {
		var o = new GameObject (name) { tag = tag };
		o.transform.position = new Vector3 (x, y);
		return o;
	}

	static GameObject Picture (string name, float x, float y, float scale = 1) {
		var o = Obj (name, x, y);
		o.transform.localScale = new Vector3 (scale, scale, scale);
		o.AddComponent<SpriteRenderer> ().sprite = Art (name);
		return o;
	}

	static GameObject Label (string name, float x, float y, string text = "") {
		var o = Obj (name, x, y);
		o.AddComponent<Text> ().text = text;
		return o;
	}

	static GameObject Label<T> (string name, float x, float y) where T : Component, new () {
		var o = Label (name, x, y);
		o.AddComponent<T> ();
		return o;
	}

	static GameObject Music (GameObject o) {
		o.AddComponent<AudioSource> ().clip = Clip ("music");
		return o;
	}

	/// <summary>
	/// The script sits on the player, which is what moves; its box covers the three holes of a column.
	/// </summary>
	static GameObject Player (string name, float y) {
		var player = Picture (name, 0, y);
		// Trigger overlap uses size alone. At x 1.7, where the tests find the white player after a
		// restart, the box spans x 0.7 to 2.7 and holds the holes at 1.1, 1.65 and 2.3.
		player.AddComponent<Collider2D> ().size = new Vector3 (2, 0.4f);
		return player;
	}

	/// <summary>
	/// A template, like a prefab: copied into the scene by GameController.
	/// </summary>
	static GameObject Dot (string name) {
		var dot = new GameObject (name, template: true) { tag = "Dot" };
		dot.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
		dot.AddComponent<SpriteRenderer> ().sprite = Art (name);
		dot.AddComponent<Collider2D> ().size = new Vector3 (0.4f, 0.4f);
		dot.AddComponent<DotMovement> ();
		return dot;
	}

	static void MissZone (string name, float y) {
		var zone = Obj (name, 0, y);
		// At six wide the zone spans the whole view. A dot's 0.4 box overlaps it once the two
		// centres are less than (0.4 + 0.4) / 2 = 0.4 apart in y, which for the top zone means
		// above y 4.2.
		zone.AddComponent<Collider2D> ().size = new Vector3 (6, 0.4f);
		zone.AddComponent<AudioSource> ();
		zone.AddComponent<Remover> ().m_deadAudioClip = Clip ("m_deadAudioClip");
	}

	static Sprite Art (string name) => new Sprite { name = name };

	static AudioClip Clip (string name) => new AudioClip { name = name };
}
