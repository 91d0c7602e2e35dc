/*
 * Scores dots for this paddle the same way as the black one: a "Dot"-tagged collider entering the
 * trigger adds one to GameController.m_score, plays the score clip when sound is on, pulses the
 * score bar, and is disabled and hidden. Dots with an x scale of 0.4 or more that stay in or leave
 * the trigger are destroyed.
 */
using UnityEngine;
using System.Collections;

public class WhitePaddle : MonoBehaviour {

	public AudioClip m_scoreAudioClip;

	public GameObject scoreBar;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator scoreAnimate(){
		yield return new WaitForSeconds (0.1f);
		
		while (true) {
			scoreBar.transform.localScale = Vector3.Lerp (scoreBar.transform.localScale, new Vector3 (2f, 2f, 2f), Time.deltaTime * 60);
			break;
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.transform.tag == "Dot") {
			GameController.m_score += 1;
			
			if (SoundManager.IsSoundEnabled()) {
				AudioSource.PlayClipAtPoint (m_scoreAudioClip, new Vector3 (0, 0, Camera.main.transform.position.z));
			}
			
			// With t = deltaTime × 60, a 30 fps frame gives t ≈ 2, which Lerp clamps to 1, so the
			// bar jumps straight to 2.2; scoreAnimate steps it back toward 2 after 0.1 s.
			scoreBar.transform.localScale = Vector3.Lerp (scoreBar.transform.localScale, new Vector3 (2.2f, 2.2f, 2.2f), Time.deltaTime * 60);
			StartCoroutine(scoreAnimate());
			
			other.gameObject.GetComponent<DotMovement> ().enabled = false;
			other.gameObject.SetActive (false);
		}
	}

	void OnTriggerStay2D(Collider2D other) {
		if (other.transform.tag == "Dot") {
			if (other.transform.localScale.x >= 0.4f) {
				Destroy (other.gameObject);
			}
		}
	}

	void OnTriggerExit2D(Collider2D other) {
		if (other.transform.tag == "Dot") {
			if (other.transform.localScale.x >= 0.4f) {
				Destroy (other.gameObject);
			}
		}
	}
}
