// Does the engine's part for the scripts in src/: builds in code the two scenes they load by name,
// starts on MenuMain and runs one command a line from standard input (see README).
using System;
using System.Linq;
using UnityEngine;

public static class Program {
	
	/// <summary>
	/// Holds the button that last got OnMouseEnter, so that Run can send it OnMouseExit when
	/// another button is hovered. It is static and so outlives scene loads, but once that object is
	/// destroyed its bool test is false and no exit is sent.
	/// </summary>
	static GameObject hovered;
	
	public static void Main () {
		// Show runs one extra Engine.Step, so the first frame printed is the state after the scene
		// builder has run and every script has had Start.
		Start();
		Show();
		string line;
		// Reading stops at end of input, when ReadLine gives null, and each command is followed by
		// a printed frame.
		while ((line = Console.ReadLine()) != null) {
			Run(line);
			Show();
		}
	}
	
	public static void Start () {
		// Both builders must be registered before LoadLevel, which calls the builder stored under
		// the name it is given. The name "menu" builds the round.
		Engine.scenes["MenuMain"] = MenuMain;
		Engine.scenes["menu"] = Round;
		Application.LoadLevel("MenuMain");
	}
	
	public static void Run (string line) {
		// The line splits into at most two parts, so the argument keeps any inner spaces. A blank
		// line gives no words, and FirstOrDefault then gives null, which falls to the
		// unknown-command branch.
		var words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		var arg = words.Length > 1 ? words[1] : "";
		// A failed parse leaves number at 0, so "wait" with a bad argument runs no steps.
		float.TryParse(arg, out float number);
		var button = GameObject.Find(arg);
		switch (words.FirstOrDefault()) {
			case "wait":
			case "follow":
				// The step count is the rounded ratio of seconds to step length: "wait 0.1" with
				// deltaTime 0.02 runs 5 steps.
				for (int i = 0; i < Math.Round(number / Time.deltaTime); i++) {
					if (words[0] == "follow") Follow();
					Engine.Step();
				}
				break;
			case "mouse":
				// Only x is set and y is 0, which is enough to steer the keeper sideways.
				Input.mousePosition = new Vector3(number, 0, 0);
				break;
			case "hover":
			case "click":
				// Find skips inactive objects, so a hidden button, or an object with no
				// GUITexture, is reported as not on the screen.
				if (!button || button.GetComponent<GUITexture>() == null) {
					Console.WriteLine(arg + " is not on the screen");
					break;
				}
				// Hovering the same button twice sends nothing the second time. A click on a new
				// button first does the exit and enter pair, then OnMouseDown.
				if (hovered != button) {
					if (hovered) hovered.SendMessage("OnMouseExit");
					hovered = button;
					button.SendMessage("OnMouseEnter");
				}
				if (words[0] == "click") button.SendMessage("OnMouseDown");
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
		}
	}
	
	// The pointer goes under the lowest item still above the keeper.
	static void Follow () {
		var player = GameObject.Find("player");
		if (!player) return;
		// Only clones count, so dropped items are followed, never the inactive templates. When
		// nothing is above the keeper, the pointer stays where it was.
		var item = GameObject.scene.Where(o => o.activeSelf && o.name.EndsWith("(Clone)") && o.transform.position.y > player.transform.position.y)
			.OrderBy(o => o.transform.position.y).FirstOrDefault();
		if (item) Input.mousePosition = Camera.main.WorldToScreenPoint(item.transform.position);
	}
	
	// A frame is shown after one more step, as the engine draws after it has run the scripts.
	static void Show () {
		Engine.Step();
		Console.WriteLine("--");
		// Active objects print in scene order: text as "name: text" and buttons as "[name:
		// texture]", so a hover that swaps a texture shows in the output.
		foreach (var o in GameObject.scene.Where(o => o.activeSelf)) {
			if (o.guiText != null) Console.WriteLine(o.name + ": " + o.guiText.text);
			var button = o.GetComponent<GUITexture>();
			if (button != null) Console.WriteLine("[" + o.name + ": " + button.texture.name + "]");
		}
	}
	
	/// <summary>
	/// The tag is what Camera.main looks for.
	/// </summary>
	static Camera MainCamera () => new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
	
	static void Text (string name, string text = "") => new GameObject(name).AddComponent<GUIText>().text = text;
	
	/// <summary>
	/// Both fields are set through dynamic, so T needs public members named buttonNormal and
	/// buttonPushed, or binding fails at run time. The normal texture is the one shown at first.
	/// </summary>
	static void Button<T> (string name) where T : MonoBehaviour, new() {
		var go = new GameObject(name);
		var normal = new Texture2D { name = name + "Normal" };
		go.AddComponent<GUITexture>().texture = normal;
		dynamic button = go.AddComponent<T>();
		button.buttonNormal = normal;
		button.buttonPushed = new Texture2D { name = name + "Pushed" };
	}
	
	// An object with a box of w by h world units at x, y.
	static GameObject Body (string name, float x, float y, float w, float h, bool active = true) {
		var go = new GameObject(name) { activeSelf = active };
		go.transform.position = new Vector3(x, y, 0);
		go.AddComponent<Renderer>().size = new Vector3(w, h, 0);
		return go;
	}
	
	static GameObject Item (string tag, bool active) {
		// An active item is placed at x 10, off screen: the screen's half width is 540 / 192 ≈
		// 2.81 units. Its tag equals its name.
		var go = Body(tag, active ? 10 : 0, 0, 0.5f, 0.5f, active);
		go.tag = tag;
		go.AddComponent<Collider2D>();
		go.AddComponent<Rigidbody2D>();
		return go;
	}
	
	static void MenuMain () {
		MainCamera();
		var music = new GameObject("music");
		music.AddComponent<AudioSource>();
		music.AddComponent<GameMusic>();
		var banner = new GameObject("banner");
		banner.AddComponent<TestBanner>();
		banner.AddComponent<iADBanner>();
		foreach (var name in new[] { "statsNGoals", "statsNSaved", "statsNLevel", "statsNCoins" }) Text(name);
		new GameObject("menuController").AddComponent<menuController>();
		Button<playButton>("playButton");
	}
	
	// The round: the camera shows 10 units of height, from y -5 to 5.
	static void Round () {
		var camera = MainCamera();
		// The gameController sits at y 6, just above the top edge at 5.
		Body("background", 0, 0, 4, 8).AddComponent<BgGame>().cam = camera;
		foreach (var name in new[] { "time", "coins", "level" }) Text(name);
		Text("levelUp", "Level up!");
		Text("gameOver", "Game over");
		Button<playButton>("restartButton");
		Button<menuButton>("menuButton");
		
		var player = Body("player", 0, -4, 1.2f, 0.4f);
		player.tag = "Player";
		// The keeper gets a trigger collider and a solid one, so an item touching it raises both
		// OnTriggerEnter2D and OnCollisionEnter2D.
		player.AddComponent<Collider2D>().isTrigger = true;
		player.AddComponent<Collider2D>();
		player.AddComponent<AudioSource>();
		player.AddComponent<PlayerController>();
		player.AddComponent<CatcherController>();
		
		// The templates are inactive, so they neither run scripts nor fall until cloned.
		var items = new[] { Item("object", false), Item("object2", false) };
		foreach (var item in items) {
			item.AddComponent<AudioSource>();
			item.AddComponent<playSound>();
		}
		var controller = new GameObject("gameController");
		controller.transform.position = new Vector3(0, 6, 0);
		controller.AddComponent<GameController>().objectGame = items;
		Item("coin", true);
		
		// The boundary trigger spans x from -4 to 4 and y from -8 to 8, wider than the view.
		var boundary = Body("boundary", 0, 0, 8, 16);
		boundary.AddComponent<Collider2D>().isTrigger = true;
		boundary.AddComponent<BoundaryController>();
	}
}
