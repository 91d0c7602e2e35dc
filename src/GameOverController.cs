/*
 * Runs the game-over scene: it loads the score, best score and play count that GameController
 * saved to PlayerPrefs into the static fields the labels show, restores the sound toggle and
 * music, and shows the score bar only after a round. Ads are initialized on the first entry and an
 * interstitial is shown on later ones. Buttons play a click when sound is on; restart reloads
 * "GamePlay" and close quits.
 */
using UnityEngine;

using UnityEngine.UI;

public class GameOverController : MonoBehaviour {

	public AudioClip m_buttonAudioClip;
	
	public static bool firstTimePlay = false;

	int m_currentScore;
	int m_highScore;
	
	int numPlayTime;

	public GameObject m_soundButton;
	private Toggle m_toggle;
	int SoundEnabled;

	public GameObject BG;
	private int RandomColor;
	private Color32[] color = new Color32[10];

	public GameObject scoreBar;
	public GameObject scoreBarText;

	int m_FrameTarget = 30;

	private GameObject onLoadObject;

	/// <summary>
	/// Static, so it outlives scene loads and only the first visit initializes ads.
	/// </summary>
	private static bool bAdsInitialized;

	void Awake() {
		m_toggle = m_soundButton.GetComponent<Toggle> ();
		SoundEnabled = PlayerPrefs.GetInt ("SoundEnabled");

		changeBgColor ();
	}
	
	// Use this for initialization
	void Start () {
		QualitySettings.vSyncCount = 1;

		// firstTimePlay starts false and is set by GameController's Awake, so entering this scene
		// without a round hides the bar.
		if (firstTimePlay) {
			scoreBar.SetActive (true);
			scoreBarText.SetActive (true);
		} else {
			scoreBar.SetActive (false);
			scoreBarText.SetActive (false);
		}
	
		m_currentScore = PlayerPrefs.GetInt ("Score");
		m_highScore = PlayerPrefs.GetInt ("BestScore");
		numPlayTime = PlayerPrefs.GetInt ("numPlay");
		
		// A first play, with "numPlay" still 0, turns sound on whatever was saved; any saved value
		// other than 0 or 1 with plays recorded leaves toggle and music as they are.
		if (SoundEnabled == 0 && numPlayTime > 0) {
			m_toggle.isOn = false;
			GetComponent<AudioSource> ().Stop();
		} else if (SoundEnabled == 1 || numPlayTime == 0) {
			m_toggle.isOn = true;
			GetComponent<AudioSource> ().Play();
		}
		ScoreManager ();

		if(!bAdsInitialized)
		{
			AdsPlugin.Instance.Initialize(false, true);
			bAdsInitialized=true;
		}
		else
		{
			AdsPlugin.Instance.ShowInterstitial();
		}

	}

	void onLoad() {

	}

	private void changeBgColor() {
		RandomColor = Random.Range (0, color.Length);
		
		color [0] = new Color32 (201, 156, 77, 255);
		color [1] = new Color32 (73, 191, 63, 255);
		color [2] = new Color32 (221, 60, 60, 255);
		color [3] = new Color32 (232, 220, 53, 255);
		color [4] = new Color32 (244, 149, 47, 255);
		color [5] = new Color32 (56, 180, 231, 255);
		color [6] = new Color32 (231, 85, 178, 255);
		color [7] = new Color32 (25, 240, 128, 255);
		color [8] = new Color32 (236, 69, 128, 255);
		color [9] = new Color32 (213, 69, 128, 255);
		
		
		BG.GetComponent<SpriteRenderer> ().color = color [RandomColor];
	}

	// Update is called once per frame
	void Update () {

		if (m_FrameTarget != Application.targetFrameRate) {
			Application.targetFrameRate = m_FrameTarget;
		}

		// Escape, which is the Android back key, or Menu quits.
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu) )
		{
			Application.Quit();
		}
	}

	/// <summary>
	/// Runs from Start, after every Awake, so these values replace the 0 that each label
	/// component's Awake writes.
	/// </summary>
	void ScoreManager() {
		GO_ScoreManager.score = m_currentScore;
		GO_BestScoreManager.score = m_highScore;
		// Restoring numPlay lets GameController's next increment continue the saved count.
		PlayNumberTimeManager.numPlay = numPlayTime;
	}

	public void SoundButton() {
		Debug.Log ("SOundButton");
		// The toggle's new state drives SoundManager, the music and the saved "SoundEnabled" read
		// by both scenes.
		if (m_toggle.isOn) {
			SoundManager.SetSoundEnabled (true);
			GetComponent<AudioSource> ().Play();

			PlayerPrefs.SetInt("SoundEnabled", 1);
		} 
		else {
			SoundManager.SetSoundEnabled (false);
			GetComponent<AudioSource> ().Stop();

			PlayerPrefs.SetInt("SoundEnabled", 0);
		}
	}

	public void RestartButton() {
		if(SoundManager.IsSoundEnabled()) {
			AudioSource.PlayClipAtPoint(m_buttonAudioClip, new Vector3(0, 0, Camera.main.transform.position.z));
		}
		
		Application.LoadLevel("GamePlay");
	}
	
	public void MultiPlayerButton() {
		if(SoundManager.IsSoundEnabled()) {
			AudioSource.PlayClipAtPoint(m_buttonAudioClip, new Vector3(0, 0, Camera.main.transform.position.z));
		}
	}
	
	public void ChallengeFriendsButton() {
		if(SoundManager.IsSoundEnabled()) {
			AudioSource.PlayClipAtPoint(m_buttonAudioClip, new Vector3(0, 0, Camera.main.transform.position.z));
		}
	}
	
	public void LeaderBoardButton() {
		if(SoundManager.IsSoundEnabled()) {
			AudioSource.PlayClipAtPoint(m_buttonAudioClip, new Vector3(0, 0, Camera.main.transform.position.z));
		}
	}
	
	public void RateButton() {
		if(SoundManager.IsSoundEnabled()) {
			AudioSource.PlayClipAtPoint(m_buttonAudioClip, new Vector3(0, 0, Camera.main.transform.position.z));
		}
	}
	
	public void ShareButton() {
		if(SoundManager.IsSoundEnabled()) {
			AudioSource.PlayClipAtPoint(m_buttonAudioClip, new Vector3(0, 0, Camera.main.transform.position.z));
		}
	}

	public void CloseButton() {
		if(SoundManager.IsSoundEnabled()) {
			AudioSource.PlayClipAtPoint(m_buttonAudioClip, new Vector3(0, 0, Camera.main.transform.position.z));
		}
		
		Application.Quit();
	}
}
