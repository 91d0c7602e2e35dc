using UnityEngine;
using System.Collections;

public class DotMovement : MonoBehaviour
{
	/// <summary>
	/// Shared by every dot; once set true it is never cleared, so every dot starts moving.
	/// </summary>
	public static bool move;

	bool Go;

	public static float moveSpeed;

	public float speed;
	float run;

	// Use this for initialization
	void Start ()
	{
		speed = moveSpeed;
		run = speed;
	}

	// Update is called once per frame
	void Update ()
	{
		// Starts a new coroutine every frame while move is true, so each dot piles up coroutines
		// that all set Go.
		if (move) {
			StartCoroutine (MoveAway ());
		}

		if (Go) {
			// Translate in Space.Self follows the dot's own rotation; a negative speed moves it
			// the other way.
			gameObject.transform.Translate (new Vector3 (0, run * Time.deltaTime, 0), Space.Self);
		}
	}

	IEnumerator MoveAway ()
	{
		while (true) {
			yield return new WaitForSeconds (0.5f);
			Go=true;
		}
	}
}
