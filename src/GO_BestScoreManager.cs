using UnityEngine;

using UnityEngine.UI;

/// <summary>
/// Shows the best score, which GameOverController pushes into the static field.
/// </summary>
public class GO_BestScoreManager : MonoBehaviour
{
	
	public static int score;
	Text m_Text;	
	
	void Awake ()
	{
		
		m_Text = GetComponent <Text>();
		// Resets in Awake so GameOverController.Start can overwrite it afterwards.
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
