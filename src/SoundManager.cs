/// <summary>
/// The game's sound switch: on until the toggle on the game-over screen turns it off.
/// </summary>
public class SoundManager {

	static bool soundEnabled = true;

	public static bool IsSoundEnabled () {
		return soundEnabled;
	}

	public static void SetSoundEnabled (bool enabled) {
		soundEnabled = enabled;
	}
}
