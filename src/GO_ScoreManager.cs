using UnityEngine;

using UnityEngine.UI;

/// <summary>
/// Shows the score of the last round, set by GameOverController through the static field.
/// </summary>
public class GO_ScoreManager : MonoBehaviour
{
	
	public static int score;
	Text m_Text;	
	
	void Awake ()
	{
		
		m_Text = GetComponent <Text>();
		// Cleared in Awake; the real value arrives from GameOverController.Start.
		score = 0;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		m_Text.text = "" + score;
	}
}
