/*
 * Drives the game through scripted scene loads, clicks, drags, key presses and waits, then checks
 * positions, textures, UI text and meshes in the scene that results. Each test begins with Load,
 * and Run passes each script line to Game.Run in order. Put and Pack move objects onto a named
 * place and step one frame so the game can react. The other helpers read names, positions and
 * textures back from GameObject.scene. Screen points map to world x and z at 50 pixels per unit
 * around screen (400, 300).
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The stand-in's state is global, so the tests stay in one class and run one at a time.
public class GameTests
{
	/// <summary>
	/// Loading again in the middle of a test replaces the scene, which the restart tests rely on;
	/// the single frame step lets the new scene run once before any checks.
	/// </summary>
	static void Load(string scene)
	{
		Game.Register();
		SceneManager.LoadScene(scene);
		Time.Frame(Game.step);
	}

	static void Run(params string[] lines) => lines.ToList().ForEach(Game.Run);
	static GameObject Find(string name) => GameObject.scene.FirstOrDefault(g => g.name == name);
	static Vector3 At(string name) => Find(name).transform.position;
	static string Texture(GameObject g) => g.GetComponent<MeshRenderer>().material.mainTexture.name;
	static string Shipped() => Find("shipped").GetComponent<Text>().text;
	/// <summary>
	/// Returns the names of objects whose parent's parent is the box's transform, in scene order,
	/// so a box whose needs are all met returns an empty array.
	/// </summary>
	static string[] Previews(string box) => GameObject.scene.Where(g => g.transform.parent?.parent == Find(box).transform).Select(g => g.name).ToArray();
	static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
	static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual);

	/// <summary>
	/// Moving the object does nothing by itself; the frame step is what lets the game take an item
	/// into a box or ship a box in a pipe at the new position.
	/// </summary>
	static void Put(GameObject g, string place)
	{
		g.transform.position = At(place);
		Time.Frame(Game.step);
	}

	/// <summary>
	/// Returns the newest closed box in the scene, so the items must meet all of the box's needs
	/// for the result to be this box.
	/// </summary>
	static GameObject Pack(string box, params string[] items)
	{
		foreach (string item in items) Put(Find(item), box);
		return GameObject.scene.Last(g => g.name == "closed box");
	}

	[Fact]
	public void PlayLoadsTheGame()
	{
		Load("MainMenu");
		Run("button play");
		Assert.Null(Find("board"));
		Assert.NotNull(Find("character"));
	}

	[Fact]
	public void CreditsToggleTheBoard()
	{
		Load("MainMenu");
		Run("button credits");
		Assert.Equal("credits", Texture(Find("board")));
		Run("button credits");
		Assert.Equal("main", Texture(Find("board")));
	}

	[Fact]
	public void MenuButtonOnTheWinScreenLoadsTheMenu()
	{
		Load("TaterSalad");
		Find("win screen").SetActive(true);
		Run("button menu");
		Assert.NotNull(Find("board"));
		Assert.Null(Find("character"));
	}

	[Fact]
	public void OneMusicObjectOutlivesSceneLoads()
	{
		Load("MainMenu");
		GameObject music = Find("music");
		Load("TaterSalad");
		Load("MainMenu");
		Assert.Same(music, GameObject.scene.Single(g => g.name == "music"));
	}

	[Fact]
	public void ClickWalksThereButNotOverAHandle()
	{
		Load("TaterSalad");
		// The first click must leave the character at the origin; the second maps to world
		// ((600-400)/50, 0, (400-300)/50) = (4, 0, 2).
		Run("click 400 350", "wait 1");
		Near(Vector3.zero, At("character"));
		Run("click 600 400", "wait 2");
		Near(new Vector3(4, 0, 2), At("character"));
	}

	[Fact]
	public void HandlesStayOverTheArmEnds()
	{
		Load("TaterSalad");
		Run("click 600 400", "wait 2");
		foreach (string end in new[] { "left", "right", "free" })
		{
			Vector2 screen = ((RectTransform)Find(end + " handle").transform).screenCentre;
			// A world end at x = 1, z = 0 must sit under screen (450, 300).
			Near(new Vector3(400 + 50 * At(end + " end").x, 300 + 50 * At(end + " end").z, 0), new Vector3(screen.x, screen.y, 0));
		}
	}

	[Fact]
	public void DraggingTurnsTheArmAndMovesTheFreeEnd()
	{
		Load("TaterSalad");
		// The left end starts under screen (350, 300), world x = -1, and dropping it at (400, 250)
		// puts it at world z = -1. The free end ends at z = -1, not at z = -4 under the cursor.
		Run("drag 350 300 400 250");
		Near(new Vector3(0, 0.5f, -1), At("left end"));
		Load("TaterSalad");
		Run("drag 450 300 400 350");
		Near(new Vector3(0, 0.5f, 1), At("right end"));
		Run("drag 350 300 400 100");
		Near(new Vector3(0, 0.5f, -1), At("free end"));
	}

	[Fact]
	public void HeldItemFollowsTheEndUntilReleased()
	{
		Load("TaterSalad");
		// The character walks to world (-5, 0), and the held potato rests at x = -6. After Q is
		// released, walking back to the origin leaves the potato where it was.
		Run("click 150 150", "wait 2", "press Q", "click 150 300", "wait 2");
		Near(new Vector3(-6, 0.5f, 0), At("potato 1"));
		Run("release Q", "click 400 300", "wait 2");
		Near(new Vector3(-6, 0.5f, 0), At("potato 1"));
	}

	[Fact]
	public void LeftEndKeepsTheLastInReachAndRightTheFirst()
	{
		Load("TaterSalad");
		string[] items = { "potato 3", "potato 1", "potato 2", "egg 1", "egg 2" };
		float[] xs = { -1.6f, -1.2f, -0.8f, 0.8f, 1.2f };
		for (int i = 0; i < items.Length; i++) Find(items[i]).transform.position = new Vector3(xs[i], 0.5f, 0);
		// With both ends grabbing, the left end must end up holding potato 2 and the right end egg
		// 1, while the other items stay at their x positions.
		Run("press Q", "press E", "click 400 150", "wait 2");
		Near(At("left end"), At("potato 2"));
		Near(At("right end"), At("egg 1"));
		Assert.Equal(new[] { -1.6f, -1.2f, 1.2f }, new[] { "potato 3", "potato 1", "egg 2" }.Select(i => At(i).x));
	}

	[Fact]
	public void PackingTakesTheNeededItemsAndClosesTheBox()
	{
		Load("TaterSalad");
		Assert.Equal("red", Texture(Find("box 1")));
		Assert.Equal(new[] { "potato preview", "egg preview" }, Previews("box 1"));
		Put(Find("potato 1"), "box 1");
		Assert.Null(Find("potato 1"));
		Assert.Equal(new[] { "egg preview" }, Previews("box 1"));
		GameObject closed = Pack("box 1", "egg 1");
		Assert.Null(Find("box 1"));
		Assert.Equal(BoxColor.RED, closed.GetComponent<ClosedBox>().color);
	}

	[Fact]
	public void AnItemNotNeededIsTakenWithoutCounting()
	{
		Load("TaterSalad");
		Put(Find("onion 1"), "box 2");
		Assert.Null(Find("onion 1"));
		Assert.Equal(new[] { "potato preview" }, Previews("box 2"));
		Assert.Null(Find("item library").GetComponent<ItemLin>().getPrefab(3));
	}

	[Fact]
	public void ClosedBoxWearsItsColourAndCanBeGrabbed()
	{
		Load("TaterSalad");
		GameObject closed = Pack("box 3", "egg 1");
		// The texture is checked only after a short wait.
		Run("wait 0.1");
		Assert.Equal("blue", Texture(closed));
		Put(closed, "left end");
		Run("press Q", "click 400 150", "wait 2");
		Near(At("left end"), closed.transform.position);
	}

	[Fact]
	public void OnlyTheMatchingPipeShipsAndTheFifthWins()
	{
		Load("TaterSalad");
		GameObject green = Pack("box 2", "potato 1");
		Put(green, "RED pipe");
		// Uses == rather than Assert.Null so that the engine's equality counts a destroyed object
		// as null.
		Assert.True(green != null);
		Put(green, "GREEN pipe");
		Assert.True(green == null);
		Assert.Equal("Shipped: 1/5", Shipped());
		var log = new StringWriter();
		Console.SetOut(log);
		// Grabbing with nothing in reach must not print anything containing "destroyed".
		Run("press Q", "press E");
		Assert.DoesNotContain("destroyed", log.ToString());
		Put(Pack("box 1", "potato 2", "egg 1"), "RED pipe");
		Put(Pack("box 3", "egg 2"), "BLUE pipe");
		Put(Pack("box 4", "onion 1"), "YELLOW pipe");
		Assert.False(Find("win screen").activeSelf);
		// The fifth shipped box turns the win screen on, and the fourth must not.
		Put(Pack("box 5", "potato 3"), "RED pipe");
		Assert.True(Find("win screen").activeSelf);
	}

	[Fact]
	public void ShippedCountStartsAtZeroAfterARestart()
	{
		Load("TaterSalad");
		Put(Pack("box 2", "potato 1"), "GREEN pipe");
		Load("TaterSalad");
		Put(Pack("box 2", "potato 1"), "GREEN pipe");
		// The count restarts after the reload, so it reads 1/5 rather than 2/5.
		Assert.Equal("Shipped: 1/5", Shipped());
	}

	[Fact]
	public void TimerCountsDownAndRestartLoadsAnew()
	{
		Load("TaterSalad");
		Text text = Find("timer").GetComponent<Text>();
		Run("wait 60");
		// The timer starts at 120, as the restart shows, so after 60 seconds it reads 60.
		Assert.Equal("0:60 s", text.text);
		Run("wait 61");
		Assert.False(text.enabled);
		Assert.True(Find("restart button").activeSelf);
		Run("button restart");
		Assert.True(text == null);
		Assert.Equal("0:120 s", Find("timer").GetComponent<Text>().text);
		Assert.False(Find("restart button").activeSelf);
	}

	[Fact]
	public void TheLossIsLoggedOnce()
	{
		Load("TaterSalad");
		var log = new StringWriter();
		Console.SetOut(log);
		Run("wait 122");
		// Splitting on a text that occurs exactly once yields two pieces.
		Assert.Equal(2, log.ToString().Split("YOU LOSE").Length);
	}

	[Fact]
	public void NoodleMeshFollowsTheCurveAndGizmosDrawTheSameRings()
	{
		Load("TaterSalad");
		GameObject arm = Find("arm");
		CurveHands curve = arm.GetComponent<CurveHands>();
		Mesh mesh = arm.GetComponent<MeshFilter>().mesh;
		// Each of the lineSteps + 1 rings along the curve has PipeSteps vertices.
		int count = (curve.lineSteps + 1) * curve.PipeSteps;
		// The integer division gives the ring index: with PipeSteps 8, k = 17 falls in ring 2, at
		// t = 2 / lineSteps.
		Vector3 centre(int k) => Bezier.GetPoint(curve.points[0], curve.points[1], curve.points[2], (float)(k / curve.PipeSteps) / curve.lineSteps);
		Assert.Equal(count, mesh.vertices.Length);
		Assert.All(Enumerable.Range(0, count), k => Assert.Equal(curve.radius, Vector3.Distance(centre(k), mesh.vertices[k]), 4));
		Assert.Equal(Enumerable.Range(0, count), mesh.triangles.Distinct().OrderBy(k => k));
		// Each of the lineSteps * PipeSteps quads between neighbouring rings is two triangles,
		// which means six indices.
		Assert.Equal(curve.lineSteps * curve.PipeSteps * 6, mesh.triangles.Length);
		Vector3 v(int i) => mesh.vertices[mesh.triangles[i]];
		// The winding order of each triangle must give a normal that points away from its first
		// vertex's ring centre.
		Assert.All(Enumerable.Range(0, mesh.triangles.Length / 3), t => Assert.True(Dot(Vector3.Cross(v(3 * t + 1) - v(3 * t), v(3 * t + 2) - v(3 * t)), v(3 * t) - centre(mesh.triangles[3 * t])) > 0));
		Gizmos.Pass();
		Assert.Equal(count, Gizmos.spheres.Count);
		// The mesh vertices are in the arm's local space and the gizmo spheres are in world space,
		// so each vertex goes through TransformPoint before the comparison.
		Assert.All(Enumerable.Range(0, count), k => Near(arm.transform.TransformPoint(mesh.vertices[k]), Gizmos.spheres[k]));
	}
}
