// The host: opens the game on "GameOver", as it does on launch, and plays it from typed commands,
// one a line, printing the screen after each.
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Game {

	static void Main () {
		Launch ();
		Console.Write (Screen ());
		string line;
		while (!Application.hasQuit && (line = Console.ReadLine ()) != null) {
			Run (line);
			Console.Write (Screen ());
		}
	}

	public static void Launch () {
		Scenes.Register ();
		Engine.Load ("GameOver");
		Engine.Frame ();
	}

	/// <summary>
	/// wait S, tap, click NAME, toggle or key NAME.
	/// </summary>
	public static void Run (string line) {
		var words = line.Trim ().Split (' ', 2);
		var argument = words.Length > 1 ? words [1].Trim () : "";
		switch (words [0]) {
		case "wait":
			float.TryParse (argument, out var seconds);
			for (int i = (int)Math.Round (seconds * 30); i > 0; i--) {
				Engine.Frame ();
			}
			break;
		case "tap":
			Input.mousePosition = new Vector3 (240, 400);
			Input.mouseDown = true;
			Engine.Frame ();
			Input.mouseUp = true;
			Engine.Frame ();
			break;
		case "click":
			// A button's onClick: the public method of that name on the scene's scripts; a second
			// frame starts the scene that it may load.
			var flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
			var button = Engine.objects.Where (o => o.activeSelf).SelectMany (o => o.components.OfType<MonoBehaviour> ())
				.Select (b => (script: b, method: b.GetType ().GetMethod (argument, flags, Type.EmptyTypes)))
				.FirstOrDefault (b => b.method != null);
			if (button.method == null) {
				Console.WriteLine ("no button " + argument);
				break;
			}
			button.method.Invoke (button.script, null);
			Engine.Frame ();
			Engine.Frame ();
			break;
		case "toggle":
			var toggle = Engine.objects.Where (o => o.activeSelf).Select (o => o.GetComponent<Toggle> ()).FirstOrDefault (t => t != null);
			if (toggle != null) {
				toggle.isOn = !toggle.isOn;
			}
			Engine.Frame ();
			break;
		case "key":
			if (Enum.TryParse (argument, out KeyCode key)) {
				Input.keysDown.Add (key);
			}
			Engine.Frame ();
			break;
		default:
			Console.WriteLine ("commands: wait S, tap, click NAME, toggle, key NAME");
			break;
		}
	}

	/// <summary>
	/// A line for each active object that shows something: name, position, scale and what it shows.
	/// </summary>
	public static string Screen () {
		var screen = new StringBuilder ($"--- {Engine.scene} at {Time.time:0.00} s{(Application.hasQuit ? ", quit" : "")} ---\n");
		foreach (var o in Engine.objects.Where (o => o.activeSelf)) {
			var shows = o.GetComponent<Text> () is Text text ? "\"" + text.text + "\""
				: o.GetComponent<Toggle> () is Toggle toggle ? (toggle.isOn ? "sound on" : "sound off")
				: o.GetComponent<SpriteRenderer> () is SpriteRenderer art ? art.sprite.name + Tint (art.color) : null;
			var t = o.transform;
			if (shows != null) {
				screen.AppendLine ($"{o.name,-18} ({t.position.x,5:0.00}, {t.position.y,5:0.00})  x{t.localScale.x:0.##}  {shows}");
			}
		}
		return screen.ToString ();
	}

	static string Tint (Color32 c) {
		return c.r + c.g + c.b == 3 * 255 ? "" : $" rgb({c.r}, {c.g}, {c.b})";
	}
}
