/*
 * Runs one play round. Start fits the players and six spawn holes to the camera's width, decides
 * whether the two player sprites are swapped, and starts the spawn coroutine. Each tap on a "Tap"
 * collider bumps num, whose parity decides which side each player glides to in FixedUpdate; the
 * first tap also lets dots spawn. The spawn interval shrinks every two seconds. Paddles add to the
 * static m_score, Update copies it to the HUD, and ShowGameOver saves it before loading the
 * game-over scene.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour {

	public AudioClip m_slideAudioClip;

	public Sprite whitePlayerImg;
	public Sprite blackPlayerImg;

	public Sprite whitePlayerPaddleImg;
	public Sprite blackPlayerPaddleImg;

	public GameObject whitePlayer;
	public GameObject blackPlayer;

	public GameObject whitePlayerPaddle;
	public GameObject blackPlayerPaddle;

	public float m_leftEndPos;
	public float m_rightEndPos;

	Vector3 LeftPos_White;
	Vector3 RightPos_White;

	Vector3 LeftPos_Black;
	Vector3 RightPos_Black;

	int randomPaddleSet;
	int randomPaddleNum;
	int number;
	int previousNumber;

	public int num = 0;
	public float m_movementSpeed;

	public GameObject[] holePos;
	public GameObject dotW;
	public GameObject dotB;

	public GameObject m_StartText;

	public static int m_score;
	public static int m_bestScore;

	int numPlayTime;

	float m_time;
	public float m_spawnTime = 1.3f;

	static int lastRandomNumber = 0;
	static int result;

	public GameObject BG;
	private int RandomColor;
	private Color32[] color = new Color32[10];

	bool randomOn = true;

	int m_FrameTarget = 30;

	void Awake() {
		// Makes the game-over scene show its score bar once a round has been played.
		GameOverController.firstTimePlay = true;
		changeBgColor ();
	}

	// Use this for initialization
	void Start () {
		QualitySettings.vSyncCount = 1;

		var maxWidth = Camera.main.ScreenToWorldPoint (new Vector3 (Camera.main.pixelWidth, Camera.main.pixelHeight, 0)).x;

		// maxWidth is the world x of the screen's right edge; m_leftEndPos sits 1.3 in from it and
		// m_rightEndPos 1.3 in from the opposite edge, e.g. maxWidth 3 gives 1.7 and -1.7.
		m_leftEndPos = maxWidth - 1.3f;
		m_rightEndPos = -maxWidth + 1.3f;


		if (SoundManager.IsSoundEnabled ()) {
			GetComponent<AudioSource> ().Play ();
			// Saved so GameOverController, which reads "SoundEnabled" in its Awake, restores the
			// same setting.
			PlayerPrefs.SetInt("SoundEnabled", 1);

		} else {
			GetComponent<AudioSource> ().Stop ();
			PlayerPrefs.SetInt("SoundEnabled", 0);
		}

		holePos [0].transform.position = new Vector3 (-maxWidth + 1.35f, holePos [0].transform.position.y, holePos [0].transform.position.z);
		holePos [1].transform.position = new Vector3 (maxWidth - 0.7f, holePos [1].transform.position.y, holePos [1].transform.position.z);
		holePos [2].transform.position = new Vector3 (-maxWidth + 1.9f, holePos [2].transform.position.y, holePos [2].transform.position.z);
		holePos [3].transform.position = new Vector3 (maxWidth - 1.9f, holePos [3].transform.position.y, holePos [3].transform.position.z);
		holePos [4].transform.position = new Vector3 (-maxWidth + 0.7f, holePos [4].transform.position.y, holePos [4].transform.position.z);
		holePos [5].transform.position = new Vector3 (maxWidth  - 1.35f, holePos [5].transform.position.y, holePos [5].transform.position.z);

		number = PlayerPrefs.GetInt ("num");
		previousNumber = PlayerPrefs.GetInt ("previousNum");

		if (randomOn) {
			// Integer Range excludes its max, so the set is 2 to 5; only its parity is used.
			randomPaddleSet = Random.Range (2, 6);
		}

		randomChangeCheck ();
		randomSeletion ();

		m_movementSpeed = 12.5f;

		whitePlayer.transform.position = new Vector3 (m_leftEndPos, whitePlayer.transform.position.y);
		blackPlayer.transform.position = new Vector3 (m_rightEndPos, blackPlayer.transform.position.y);

		LeftPos_White = new Vector3 (m_leftEndPos, whitePlayer.transform.position.y, whitePlayer.transform.position.z);
		RightPos_White = new Vector3 (m_rightEndPos, whitePlayer.transform.position.y, whitePlayer.transform.position.z);

		LeftPos_Black = new Vector3 (m_leftEndPos, blackPlayer.transform.position.y, blackPlayer.transform.position.z);
		RightPos_Black = new Vector3 (m_rightEndPos, blackPlayer.transform.position.y, blackPlayer.transform.position.z);
	
		DotMovement.moveSpeed = 5.0f;

		StartCoroutine (dotGenerate());

		// m_score is static and outlives scene reloads, so each round resets it here.
		m_score = 0;
		checkNumberOfPlayTime ();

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

	private void checkNumberOfPlayTime() {
		numPlayTime = PlayerPrefs.GetInt ("numPlay");
		
		// Counts plays on the static that GameOverController restores from "numPlay", then saves
		// it back; the value read from prefs just above is overwritten.
		PlayNumberTimeManager.numPlay = PlayNumberTimeManager.numPlay + 1;
		numPlayTime = PlayNumberTimeManager.numPlay;
		
		PlayerPrefs.SetInt ("numPlay", numPlayTime);
	}

	void randomChangeCheck() {

		// Every third run overrides the random pick: with the previous run's saved set 4 and the
		// counter reaching 3, the set becomes 5, flipping its parity, and the counter is saved
		// back to 0. "previousNum" stores this run's random pick, saved before any override.
		number ++;

		randomPaddleNum = number;

		PlayerPrefs.SetInt ("num", randomPaddleNum);
		PlayerPrefs.SetInt ("previousNum", randomPaddleSet);

		if (randomPaddleNum == 3) {
			
			randomPaddleSet = previousNumber + 1;
			
			randomOn = false;
			
			PlayerPrefs.SetInt ("num", 0);
		}
	}

	void randomSeletion() {
		// An even set keeps each player's own sprites and an odd one swaps them; dotGenerate uses
		// the same parity to choose each dot colour's direction.
		if (randomPaddleSet % 2 == 0) {
			whitePlayer.GetComponent<SpriteRenderer> ().sprite = whitePlayerImg;
			blackPlayer.GetComponent<SpriteRenderer> ().sprite = blackPlayerImg;
			
			whitePlayerPaddle.GetComponent<SpriteRenderer> ().sprite = whitePlayerPaddleImg;
			blackPlayerPaddle.GetComponent<SpriteRenderer> ().sprite = blackPlayerPaddleImg;
			
		} else {
			whitePlayer.GetComponent<SpriteRenderer> ().sprite = blackPlayerImg;
			blackPlayer.GetComponent<SpriteRenderer> ().sprite = whitePlayerImg;
			
			whitePlayerPaddle.GetComponent<SpriteRenderer> ().sprite = blackPlayerPaddleImg;
			blackPlayerPaddle.GetComponent<SpriteRenderer> ().sprite = whitePlayerPaddleImg;
		}

		randomOn = true;
	}

	void FixedUpdate() {
		// In FixedUpdate deltaTime is the fixed step, so with 0.02 s each step covers 0.02 × 12.5
		// = 0.25 of the remaining distance; an even num sends white to m_leftEndPos and black to
		// m_rightEndPos, an odd num swaps them.
		if (num % 2 == 0) {
			blackPlayer.transform.position = Vector3.Lerp (blackPlayer.transform.position, RightPos_Black, Time.deltaTime * m_movementSpeed);
			whitePlayer.transform.position = Vector3.Lerp (whitePlayer.transform.position, LeftPos_White, Time.deltaTime * m_movementSpeed);
		} else {
			blackPlayer.transform.position = Vector3.Lerp (blackPlayer.transform.position, LeftPos_Black, Time.deltaTime * m_movementSpeed);
			whitePlayer.transform.position = Vector3.Lerp (whitePlayer.transform.position, RightPos_White, Time.deltaTime * m_movementSpeed);
		}
	}

	// Update is called once per frame
	void Update () {

		if (m_FrameTarget != Application.targetFrameRate) {
			Application.targetFrameRate = m_FrameTarget;
		}

		m_time += Time.deltaTime;  //m_time은 실제 시간이 누적되는 값.

		// Every 2 s the interval drops by 0.075 while it is at least 0.55, so from 1.3 it ends
		// near 0.55 or 0.475 after ten or eleven cuts, depending on float rounding.
		if (m_time > 2.0f) {
			if (m_spawnTime >= 0.55f) {
				m_spawnTime -= 0.075f;
			}
			m_time = 0;
		}

		// Mirrors the score into the HUD every frame; the paddles write only m_score.
		ScoreManager.score = m_score;

		HandleTouchActions ();
	}

	void HandleTouchActions(){
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WP8Player){

			if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began){
				TouchDownAt(Input.GetTouch(0).position);
			}
			
			if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended){
				TouchUpAt(Input.GetTouch(0).position);
			}
			
			if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Canceled){
				TouchCanceled(Input.GetTouch(0).position);
			}
			
		} else {
			
			if(Input.GetMouseButtonDown(0)){
				TouchDownAt(Input.mousePosition);
			}
			
			if(Input.GetMouseButtonUp(0)){
				TouchUpAt(Input.mousePosition);
			}
		}
	}
	
	void TouchDownAt(Vector3 position) {

		Ray ray = Camera.main.ScreenPointToRay(position);
		RaycastHit hit;
		// Physics.Raycast hits only 3D colliders, so the "Tap" target needs one.
		if (Physics.Raycast(ray, out hit, 1000.0f)) {
			if (hit.transform.tag == "Tap") {

				if (m_StartText.activeSelf) {
					m_StartText.SetActive(false);
				}

				// Each tap flips num's parity, which swaps the players' sides, and any num above 0
				// lets dotGenerate spawn.
				num++;

				if (SoundManager.IsSoundEnabled ()) {
					AudioSource.PlayClipAtPoint (m_slideAudioClip, new Vector3 (0, 0, Camera.main.transform.position.z));
				}

			}
		}
	}
	
	void TouchUpAt(Vector3 position) {

		Ray ray = Camera.main.ScreenPointToRay(position);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, 1000.0f)) {
			if (hit.transform.tag == "Tap") {

			}
		}
	}

	
	void TouchCanceled(Vector3 position) {
		
	}

	IEnumerator dotGenerate (){
		while (true) {
			// The current m_spawnTime is read at each wait, so Update's shrinking takes effect on
			// the next spawn.
			yield return new WaitForSeconds (m_spawnTime);
			
			generateRandomNumber(0, holePos.Length);

			// Range(2, 10) yields 2 to 9: four even values spawn a black dot and four odd ones a
			// white dot; nothing spawns before the first tap.
			int _typeOfDot = Random.Range(2, 10);
		
			if (_typeOfDot % 2 == 0 && num > 0) {
				
				Instantiate(dotB, holePos[result].transform.position, dotB.transform.rotation);
				// moveSpeed is set after Instantiate yet still reaches this dot, because the dot's
				// Start, which copies it, runs later; the sign depends on both dot colour and the
				// set's parity.
				DotMovement.move = true;

				if (randomPaddleSet % 2 == 0) {
					DotMovement.moveSpeed = -5.0f;
				} else {
					DotMovement.moveSpeed = 5.0f;
				}

			} else if (_typeOfDot % 2 != 0 && num > 0) {
				
				Instantiate(dotW, holePos[result].transform.position, dotW.transform.rotation);
				DotMovement.move = true;

				if (randomPaddleSet % 2 == 0) {
					DotMovement.moveSpeed = 5.0f;
				} else {
					DotMovement.moveSpeed = -5.0f;
				}				
			}
		}
	}

	int generateRandomNumber (int min, int max) {
		
		// Recurses until the pick differs from the previous one, so consecutive dots never share a
		// hole; this needs at least two holes. The pick is left in the static result, which
		// dotGenerate reads.
		result = Random.Range( min, max );
		
		if ( result == lastRandomNumber ){
			generateRandomNumber(0, holePos.Length);
		}
		
		lastRandomNumber = result;
		
		return result ;
	}

	public void ShowGameOver() {

		// GameOverController reads "Score" and "BestScore" in its Start; the best is only
		// overwritten by a higher score.
		PlayerPrefs.SetInt ("Score", m_score);
		
		m_bestScore = PlayerPrefs.GetInt ("BestScore");
		
		if (m_score > m_bestScore) {
			PlayerPrefs.SetInt ("BestScore", m_score);
		}
		
		Invoke ("GameOver", 0);
	}
	
	void GameOver () {
		Application.LoadLevel ("GameOver");
	}
}
