using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Miss zone: any dot reaching it ends the round with a shake, a sound and the game-over screen.
/// </summary>
public class Remover : MonoBehaviour {

	public List<GameObject> objects = new List<GameObject>();
	
	GameController m_GCscript;

	public AudioClip m_deadAudioClip;

	private CamShake m_CamShake;

	// The dot that ended the round; shared by both miss zones, so only the first miss counts.
	static GameObject temp;

	// Use this for initialization
	void Start () {
		temp = null;

		// Depends on scene objects named exactly "GameController" and "Main Camera"; a rename
		// leaves these null.
		m_GCscript = GameObject.Find ("GameController").GetComponent<GameController> ();

		m_CamShake = GameObject.Find ("Main Camera").GetComponent<CamShake> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		if (other.transform.tag == "Dot" && temp == null) {

			m_CamShake.Shake();

			GetComponent<AudioSource> ().PlayOneShot(m_deadAudioClip, 0.7f);

			// Hides all dots after 0.1 s, then at 0.6 s destroys the dot that missed and shows
			// game over.
			Invoke ("forEach", 0.1f);

			// Later misses are hidden with the rest by forEach and end nothing.
			temp = other.gameObject;

			Invoke ("destroyDot", .6f);

		}
	}

	void forEach() {
		foreach (GameObject d in GameObject.FindGameObjectsWithTag("Dot")) {
			d.SetActive(false);
		}
	}

	/// <summary>
	/// The dot that missed was already hidden by forEach; destroying it here removes it before the
	/// scene changes.
	/// </summary>
	void destroyDot() {
		Destroy (temp);
		m_GCscript.ShowGameOver ();
	}

}
