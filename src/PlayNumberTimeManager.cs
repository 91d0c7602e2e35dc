using UnityEngine;

using UnityEngine.UI;

/// <summary>
/// Displays the play count; GameController increments the static value, so it must persist.
/// </summary>
public class PlayNumberTimeManager : MonoBehaviour
{
	
	public static int numPlay;
	Text m_Text;	
	
	void Awake ()
	{
		
		m_Text = GetComponent <Text>();
		// Awake resets the counter, so any scene containing this wipes the in-memory count.
		numPlay = 0;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		m_Text.text = "" + numPlay;
	}
}
