/*
 * Sets up two scene builders by name, loads the menu and then plays it from standard input until
 * input ends, one command per line. Each command either sets one frame of input (a click or key),
 * performs a drag, runs time forward, prints what is visible, or calls an on-screen button's
 * action. After that, Run advances one frame so scripts see the input. The buttons table is shared
 * by all of this: AddCamera clears it whenever a scene is built, and the builders refill it.
 * Register must come before LoadScene, which throws for a name it does not know.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Does the engine's part: builds the two scenes, loads MainMenu and plays it from commands typed one a line.
public static class Game
{
	/// <summary>
	/// Frame length in seconds, which wait uses to turn seconds into frames: wait 1 gives
	/// Math.Round(1 / (1/30)) = 30 frames, and wait 0.01 rounds 0.3 down to 0 frames.
	/// </summary>
	public const float step = 1f / 30;

	// The loaded scene's on-screen buttons: the object that must be active, and what a press calls.
	static readonly Dictionary<string, (GameObject button, Action press)> buttons = new Dictionary<string, (GameObject, Action)>();

	public static void Main()
	{
		Register();
		SceneManager.LoadScene("MainMenu");
		// One frame so the menu's scripts get Start before the first command arrives.
		Time.Frame(step);
		string line;
		while ((line = Console.ReadLine()) != null) Run(line);
	}

	public static void Register()
	{
		SceneManager.scenes["MainMenu"] = MainMenu;
		SceneManager.scenes["TaterSalad"] = TaterSalad;
	}

	// Carries out one command; all but look and wait then run one frame.
	public static void Run(string line)
	{
		// A blank line leaves w empty, so w[0] throws IndexOutOfRangeException, which the catch
		// below turns into "cannot do".
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Parses with the invariant culture, so "1.5" reads the same in any locale; a bad number
		// throws FormatException and is caught.
		float n(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
		try
		{
			switch (w[0])
			{
				// mouseDown lasts for the frame run at the end of Run, then that frame clears it.
				case "click": Input.mousePosition = new Vector3(n(1), n(2), 0); Input.mouseDown = true; break;
				case "drag": EventSystem.Drag(new Vector3(n(1), n(2), 0), new Vector3(n(3), n(4), 0)); break;
				// Key names ignore case, so "press q" works; an unknown name throws
				// ArgumentException and is caught.
				case "press": Input.keysDown.Add(Enum.Parse<KeyCode>(w[1], true)); break;
				case "release": Input.keysUp.Add(Enum.Parse<KeyCode>(w[1], true)); break;
				// Runs its own frames and returns, so it adds no extra frame.
				case "wait": for (int i = 0; i < Math.Round(n(1) / step); i++) Time.Frame(step); return;
				case "look": Look(); return;
				// Presses only a registered button whose object still exists and is active with
				// all its parents. For example, "button menu" fails while the win screen is
				// inactive and falls through to the message below.
				case "button" when buttons.TryGetValue(w[1], out var b) && b.button != null && b.button.activeInHierarchy: b.press(); break;
				case "button": Console.WriteLine("no " + w[1] + " button on the screen"); return;
				default: Console.WriteLine("unknown command: " + line); return;
			}
		}
		catch (SystemException)
		{
			Console.WriteLine("cannot do: " + line);
			return;
		}
		Time.Frame(step);
	}

	static void Look()
	{
		// Lists objects in the order they were made. Objects under a canvas print their screen
		// centre in pixels, while the canvas root and world objects print their world position. A
		// missing material or texture prints an empty name.
		foreach (GameObject g in GameObject.scene.Where(g => g.activeInHierarchy))
		{
			string s = g.transform is RectTransform r && r.parent != null ? " at screen " + r.screenCentre : " at " + g.transform.position;
			if (g.GetComponent<Text>() is Text t && t.enabled) s += " \"" + t.text + "\"";
			if (g.GetComponent<MeshRenderer>() is MeshRenderer m) s += " texture " + m.material?.mainTexture?.name;
			Console.WriteLine(g.name + s);
		}
	}

	/// <summary>
	/// SetParent keeps the world position, but localPosition then overwrites it, so x, y and z are
	/// relative to the parent.
	/// </summary>
	static GameObject Make(string name, float x = 0, float y = 0, float z = 0, Transform parent = null)
	{
		var g = new GameObject(name);
		g.transform.SetParent(parent);
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	/// <summary>
	/// x and y offset the centre from the parent's centre; width and height give the size.
	/// </summary>
	static GameObject Ui(string name, GameObject parent, float x, float y, float width, float height)
	{
		var g = new GameObject(name);
		RectTransform r = g.AddComponent<RectTransform>();
		r.SetParent(parent.transform);
		r.anchoredPosition = new Vector2(x, y);
		r.sizeDelta = new Vector2(width, height);
		return g;
	}

	/// <summary>
	/// The Rigidbody lets this half-unit box set off a trigger it enters.
	/// </summary>
	static Item Grabbable(GameObject g)
	{
		g.tag = "item";
		g.AddComponent<Rigidbody>();
		g.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
		return g.AddComponent<Item>();
	}

	static T Trigger<T>(GameObject g) where T : Component, new()
	{
		g.AddComponent<BoxCollider>().isTrigger = true;
		return g.AddComponent<T>();
	}

	// Top-down, 50 pixels a world unit, the screen's centre over the world's origin.
	static void AddCamera()
	{
		// Every scene builder calls this first, so the previous scene's buttons are dropped here.
		buttons.Clear();
		GameObject c = Make("camera", 0, 10, 0);
		c.tag = "MainCamera";
		// Height 600 over 2 × 6 units gives 50 pixels per unit: a click at (450, 300) lands on
		// world x = 1, z = 0.
		c.AddComponent<Camera>().orthographicSize = 6;
	}

	static void MainMenu()
	{
		AddCamera();
		Make("music").AddComponent<DontDestroy>();
		SwitchTextures board = Make("board").AddComponent<SwitchTextures>();
		board.main = new Texture { name = "main" };
		board.credits = new Texture { name = "credits" };
		board.gameObject.AddComponent<MeshRenderer>().material = new Material { mainTexture = board.main };
		GameObject play = Make("play button");
		buttons["play"] = (play, play.AddComponent<player>().play);
		buttons["credits"] = (Make("credits button"), board.switchTextures);
	}

	static void TaterSalad()
	{
		AddCamera();
		// A parentless 800 × 600 canvas, so its children measure from (400, 300); shipped at (300,
		// 280) shows at (700, 580).
		GameObject canvas = new GameObject("canvas");
		canvas.AddComponent<RectTransform>().sizeDelta = new Vector2(800, 600);
		EventSystem es = Make("event system").AddComponent<EventSystem>();
		Make("floor", 0, -0.5f, 0).AddComponent<BoxCollider>().size = new Vector3(16, 1, 12);

		GameObject character = Make("character");
		character.AddComponent<NavMeshAgent>();
		character.AddComponent<MoveTo>().es = es;
		Transform pivot = Make("pivot", 0, 0.5f, 0, character.transform).transform;
		GameObject arm = Make("arm", 0, 0, 0, pivot);
		arm.AddComponent<MeshFilter>();
		CurveHands curve = arm.AddComponent<CurveHands>();
		curve.points = new[] { new Vector3(-1, 0, 0), new Vector3(0, 0.5f, 0), new Vector3(1, 0, 0) };
		curve.radius = 0.1f;
		Handle("left", -1, 0, arm, canvas, pivot).isEndLeft = true;
		Handle("right", 1, 0, arm, canvas, pivot).isEndRight = true;
		Handle("free", 0, 1, arm, canvas, pivot);

		string[] food = { "potato 1", "potato 2", "potato 3", "egg 1", "egg 2", "onion 1" };
		int[] ids = { 1, 1, 1, 2, 2, 4 };
		// Potatoes sit at x = -6, -4, -2, and from i = 3 there is an extra 2, so the eggs are at 2
		// and 4 and the onion at 6, all at z = -3, with ids 1, 2 and 4.
		for (int i = 0; i < food.Length; i++) Grabbable(Make(food[i], -6 + 2 * i + (i > 2 ? 2 : 0), 0.5f, -3)).id = ids[i];
		ItemLin lib = Make("item library").AddComponent<ItemLin>();
		// Indices 0, 3 and 5 give one library entry per kind (ids 1, 2, 4), each with a preview
		// built as an asset outside the scene.
		lib.items = new[] { 0, 3, 5 }.Select(i => new displayitem { id = ids[i], display = new GameObject(food[i].Split(' ')[0] + " preview", true) }).ToArray();

		Texture[] textures = new[] { "red", "green", "blue", "yellow" }.Select(c => new Texture { name = c }).ToArray();
		var boxmat = new Material();
		// Built as an asset, so it stays out of the scene and is only handed to each packer as
		// closedBoxPrefab.
		GameObject closed = new GameObject("closed box", true);
		Grabbable(closed).id = 3;
		ClosedBox closedBox = closed.AddComponent<ClosedBox>();
		closedBox.boxmat = boxmat;
		closedBox.redTexture = textures[0];
		closedBox.greenTexture = textures[1];
		closedBox.blueTexture = textures[2];
		closedBox.yellowTexture = textures[3];
		closed.AddComponent<MeshRenderer>();

		// Five boxes at x = -6 to 6 in steps of 3: box 1 is red and needs ids 1 and 2, box 5 is
		// red and needs id 1. This matches the "0/5" count.
		var needs = new[] { (BoxColor.RED, new[] { 1, 2 }), (BoxColor.GREEN, new[] { 1 }), (BoxColor.BLUE, new[] { 2 }), (BoxColor.YELLOW, new[] { 4 }), (BoxColor.RED, new[] { 1 }) };
		for (int i = 0; i < needs.Length; i++)
		{
			GameObject box = Make("box " + (i + 1), -6 + 3 * i, 0.5f, 2.5f);
			box.AddComponent<MeshRenderer>();
			Packer packer = Trigger<Packer>(Make("packer", 0, 0, 0, box.transform));
			(packer.color, packer.neededItems) = needs[i];
			packer.lib = lib;
			packer.boxmat = boxmat;
			packer.redTexture = textures[0];
			packer.greenTexture = textures[1];
			packer.blueTexture = textures[2];
			packer.yellowTexture = textures[3];
			packer.closedBoxPrefab = closed;
		}

		Text shipped = Ui("shipped", canvas, 300, 280, 200, 40).AddComponent<Text>();
		shipped.text = "Shipped: 0/5";
		GameObject win = Ui("win screen", canvas, 0, 0, 800, 600);
		GameObject menu = Ui("menu button", win, 0, -100, 200, 50);
		buttons["menu"] = (menu, menu.AddComponent<ToMenu>().menu);
		// Deactivated after the menu button is added, so that button counts as off screen until
		// win is activated.
		win.SetActive(false);
		for (int i = 0; i < 4; i++)
		{
			// Casting 0 to 3 gives the first four colours, with pipes at x = -6, -2, 2, 6 and z =
			// 5.
			Pipe pipe = Trigger<Pipe>(Make((BoxColor)i + " pipe", -6 + 4 * i, 0.5f, 5));
			pipe.color = (BoxColor)i;
			pipe.t = shipped;
			pipe.winScreen = win;
		}

		Timer timer = Ui("timer", canvas, -300, 280, 200, 40).AddComponent<Timer>();
		timer.t = timer.gameObject.AddComponent<Text>();
		timer.restartButton = Ui("restart button", canvas, 0, 0, 200, 50);
		timer.restartButton.SetActive(false);
		buttons["restart"] = (timer.restartButton, timer.restart);
	}

	// An arm end at x, z on the arm, and its handle on the canvas.
	static NoodleController Handle(string side, float x, float z, GameObject arm, GameObject canvas, Transform pivot)
	{
		GameObject h = Ui(side + " handle", canvas, 0, 0, 30, 30);
		h.tag = "noodle";
		NoodleController n = h.AddComponent<NoodleController>();
		// The end sits on the arm at local (x, 0, z); the handle starts at the canvas centre, 30
		// pixels square.
		n.WorldObject = Make(side + " end", x, 0, z, arm.transform);
		n.canvas = canvas;
		n.baseObject = pivot;
		return n;
	}
}
