using UnityEngine;

using UnityEngine.UI;

/// <summary>
/// In-game score display, fed each frame by GameController.Update.
/// </summary>
public class ScoreManager : MonoBehaviour
{
	
	public static int score;
	Text m_Text;	
	
	void Awake ()
	{
		
		m_Text = GetComponent <Text>();
		// Zeroed in Awake; GameController overwrites it every frame after the round starts.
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
