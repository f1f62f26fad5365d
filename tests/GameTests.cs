using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// The scene of the example host, driven frame by frame through the engine stand-in's host.
public class GameTests
{
	/// <summary>
	/// Not readonly: a test may swap in a second Scene midway to start again from a default grid
	/// mover.
	/// </summary>
	Scene scene = new Scene();
	readonly StringWriter log = new StringWriter();

	/// <summary>
	/// Redirects Console.Out for the whole test so that messages printed by the scripts, such as
	/// the opened link or the decals error, land in log.
	/// </summary>
	public GameTests() => System.Console.SetOut(log);

	/// <summary>
	/// Runs one frame after each key, so every key is seen on a frame of its own rather than all of
	/// them on the same frame.
	/// </summary>
	static void Press(params KeyCode[] keys)
	{
		foreach (var key in keys)
		{
			Host.Key(key);
			Host.Frame();
		}
	}

	static void Click(float x, float y)
	{
		Host.Click(x, y);
		Host.Frame();
	}

	/// <summary>
	/// GetValueOrDefault gives null for a key never saved, which lets a test assert that a pref was
	/// not written.
	/// </summary>
	static object Pref(string key) => PlayerPrefs.values.GetValueOrDefault(key);
	static float CameraX(Scene scene) => scene.showroom1.transform.position.x;
	/// <summary>
	/// The pattern binds before &amp;&amp;, so this keeps behaviours that are CarColor or
	/// ChangeCarMat (or derived from them) and enabled. It joins their runtime type names, giving
	/// an empty string when none is on.
	/// </summary>
	static string ColourScriptOn() => string.Join(",", Host.All<MonoBehaviour>().Where(b => b is CarColor or ChangeCarMat && b.enabled).Select(b => b.GetType().Name));
	/// <summary>
	/// Single throws unless exactly one DS_Decals object carries the instantiated name. A decals
	/// object with no mesh yet counts as zero marks instead of null.
	/// </summary>
	static List<Edelweiss.DecalSystem.DecalProjector> Marks(string decals) => Host.All<DS_Decals>().Single(d => d.gameObject.name == decals + "(Clone)").decalsMesh?.projectors ?? new();

	static void Fire(float x, float y, float z)
	{
		// Turns the main camera to look from where it stands toward the given point, then fires on
		// the next frame.
		var aim = Camera.main.transform;
		aim.forward = new Vector3(x, y, z) - aim.position;
		Host.Button("Fire1");
		Host.Frame();
	}

	// A local server that the proxy setting points every download at; it answers each with that status.
	static List<string> Serve(string status)
	{
		// Port 0 lets the operating system pick a free port, which is then read back for the proxy
		// address.
		var server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		// Through a proxy, HttpClient sends the absolute URL in the request line, which the
		// download test splits to get the bundle names.
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
		var requests = new List<string>();
		Task.Run(async () =>
		{
			while (true)
			{
				using var client = await server.AcceptTcpClientAsync();
				var reader = new StreamReader(client.GetStream());
				// Only the request line is kept. The lock guards the list because this loop runs
				// on a pool thread while the test reads it.
				lock (requests) requests.Add(reader.ReadLine());
				// Skips the headers up to the blank line that ends them before replying.
				while (reader.ReadLine() is { Length: > 0 }) { }
				// A zero-length body with Connection: close lets the client finish each response;
				// the using then drops the connection before the next accept.
				await client.GetStream().WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"));
			}
		});
		return requests;
	}

	static void WaitForLevel()
	{
		// Polls for at most 500 frames with 10 ms sleeps, about five seconds at least. The sleep
		// gives the background downloads time to answer.
		for (int i = 0; i < 500 && Application.loadedLevelName == null; i++)
		{
			Host.Frame();
			Thread.Sleep(10);
		}
	}

	[Fact]
	public void Race_options_show_the_saved_prefs_and_race_opens_the_track_selection()
	{
		PlayerPrefs.SetInt("difficultyPrefs", 2);
		PlayerPrefs.SetInt("lapsPrefs", 4);
		scene.raceOptions.enabled = true;
		Host.Frame();
		// The saved values show as the bracketed entries; opponents was never saved, and its
		// toolbar shows its own bracketed default.
		Assert.Equal(new[] { "D C [B] A", "1 3 5 [7]", "2 4 6 8 [10]" }, Host.drawn.Where(c => c.kind == "Toolbar").Select(c => c.text));
		Click(450, 490);
		// The link is only observable through the captured console output.
		Assert.Contains("Opening http://www.studio-host.example/", log.ToString());
		Click(450, 430);
		Assert.Equal("Race", Pref("raceModePref"));
		Assert.False(scene.raceOptions.enabled);
		Assert.True(scene.sceneSelect.enabled);
	}

	[Fact]
	public void Each_toolbar_click_saves_its_pref()
	{
		scene.raceOptions.enabled = true;
		Host.Frame();
		// The multiplier in each x matches the value asserted for that pref: 3 for difficulty, 2
		// for opponents, 1 for laps.
		Click(412 + 75 * 3 + 5, 240);
		Click(412 + 75 * 2 + 5, 300);
		Click(412 + 60 * 1 + 5, 360);
		Assert.Equal((3, 2, 1), (Pref("difficultyPrefs"), Pref("opponentsPrefs"), Pref("lapsPrefs")));
	}

	[Fact]
	public void A_track_downloads_its_three_bundles_in_turn_and_loads_its_level()
	{
		var requests = Serve("200 OK");
		scene.sceneSelect.enabled = true;
		Host.Frame();
		Assert.Equal(12, Host.drawn.Count(c => c.kind == "Button"));
		Assert.Contains(Host.drawn, c => c.kind == "Window" && c.text == "Select Race");
		Click(400, 280);
		Assert.False(scene.sceneSelect.enabled);
		WaitForLevel();
		Assert.Equal("XSRS_L1_Reverse", Application.loadedLevelName);
		// The three bundles are requested one after another: general shared assets, then the
		// track's shared assets, then the level itself.
		Assert.Equal(new[] { "XSRS_General_SharedAssets", "XSRS_L1_SharedAssets", "Level_XSRS_L1_Reverse" },
			requests.Select(r => r.Split("AB01_")[1].Split(".unity3d")[0]));
		Assert.Equal("LOADING ...", scene.progressText.text);
	}

	[Fact]
	public void Track_selection_closes_on_o_and_loads_the_level_after_a_failed_download()
	{
		// Every download answers 404, yet the chosen level still loads.
		Serve("404 Not Found");
		scene.sceneSelect.enabled = true;
		Host.Frame();
		Press(KeyCode.O);
		Assert.False(scene.sceneSelect.enabled);
		scene.sceneSelect.enabled = true;
		Host.Frame();
		Click(600, 500);
		WaitForLevel();
		Assert.Equal("XSRS_L6_Normal", Application.loadedLevelName);
	}

	[Fact]
	public void The_showroom_starts_at_the_saved_car_and_return_selects_the_car_in_view()
	{
		PlayerPrefs.SetInt("selectedCarPref", 3);
		Host.Run(0.5f);
		Assert.Equal("CarColorMustang", ColourScriptOn());
		scene.menu.enabled = true;
		Press(KeyCode.RightArrow);
		Assert.False(scene.menu.enabled);
		Host.Run(2);
		// Compared to one decimal place, after two seconds have let the camera settle.
		Assert.Equal(40, CameraX(scene), 1);
		Assert.Equal("CarColorGallardo", ColourScriptOn());
		Press(KeyCode.Return);
		Assert.Equal(4, Pref("selectedCarPref"));
		Assert.True(scene.menu.enabled);
		Assert.False(scene.enterToSelect.gameObject.activeSelf);
		Assert.Equal("", ColourScriptOn());
	}

	[Fact]
	public void The_showroom_wraps_around_both_ways()
	{
		Host.Frame();
		Press(KeyCode.LeftArrow);
		Host.Run(2);
		Assert.Equal(130, CameraX(scene), 1);
		// Right undoes the wrap from the left, so Return saves car 0.
		Press(KeyCode.RightArrow, KeyCode.Return);
		Assert.Equal(0, Pref("selectedCarPref"));
	}

	[Fact]
	public void A_colour_script_comes_on_after_a_tenth_of_a_second_and_cars_without_one_have_none()
	{
		PlayerPrefs.SetInt("selectedCarPref", 5);
		// 5/60 s falls just short of a tenth of a second and the next 2/60 s passes it, bracketing
		// when the colour script switches on.
		Host.Run(5 / 60f);
		Assert.Equal("", ColourScriptOn());
		Host.Run(2 / 60f);
		Assert.Equal("CarColorCarrera", ColourScriptOn());
		Press(KeyCode.O);
		Assert.Equal("", ColourScriptOn());
		Press(KeyCode.O);
		Host.Run(0.1f);
		Assert.Equal("CarColorCarrera", ColourScriptOn());
		Press(KeyCode.RightArrow);
		Host.Run(0.2f);
		Assert.Equal("", ColourScriptOn());
	}

	[Fact]
	public void A_saved_car_of_the_second_row_hands_over_after_half_a_second()
	{
		PlayerPrefs.SetInt("selectedCarPref", 15);
		// 0.45 s and then 0.55 s bracket the half-second handover from showroom1 to showroom2.
		Host.Run(0.45f);
		Assert.True(scene.showroom1.enabled);
		Host.Run(0.1f);
		Assert.False(scene.showroom1.enabled);
		Assert.True(scene.showroom2.enabled);
		Press(KeyCode.Return);
		Assert.Equal(15, Pref("selectedCarPref"));
	}

	[Fact]
	public void The_second_row_takes_over_on_up_and_hands_back_on_down()
	{
		Host.Frame();
		Press(KeyCode.UpArrow);
		Assert.False(scene.showroom1.enabled);
		Press(KeyCode.LeftArrow);
		Host.Run(2);
		Assert.Equal(20, CameraX(scene), 1);
		// showroom1's transform is read here for both x and z after the second row has moved.
		Assert.Equal(5, scene.showroom1.transform.position.z, 1);
		Press(KeyCode.Return);
		Assert.Equal(16, Pref("selectedCarPref"));
		Assert.True(scene.menu.enabled);
		Press(KeyCode.RightArrow);
		Assert.False(scene.menu.enabled);
		Press(KeyCode.DownArrow);
		Assert.True(scene.showroom1.enabled);
		Assert.False(scene.showroom2.enabled);
	}

	[Fact]
	public void The_select_menu_leads_to_race_or_elimination_options()
	{
		scene.menu.enabled = true;
		Host.Frame();
		Click(450, 350);
		Assert.True(scene.raceOptions.enabled);
		Assert.False(scene.menu.enabled);
		scene.raceOptions.enabled = false;
		scene.menu.enabled = true;
		Host.Frame();
		Click(450, 410);
		Assert.True(scene.eliminationOptions.enabled);
	}

	[Fact]
	public void Elimination_options_save_the_mode_and_open_the_track_selection()
	{
		scene.eliminationOptions.enabled = true;
		Host.Frame();
		Click(450, 430);
		Assert.Equal("Elimination", Pref("raceModePref"));
		Assert.False(scene.eliminationOptions.enabled);
		Assert.True(scene.sceneSelect.enabled);
	}

	[Fact]
	public void C_changes_the_colour_or_material_of_the_car_in_view_and_wraps()
	{
		PlayerPrefs.SetInt("selectedCarPref", 2);
		Host.Run(0.2f);
		var ferrari = scene.cars[2].GetComponent<CarColorFerrari360>();
		Press(KeyCode.C);
		Assert.Equal(ferrari.colors[1], ferrari.renderer.material.color);
		Press(KeyCode.C, KeyCode.C);
		Assert.Equal(0, Pref("CarColorFerrari360"));
		Assert.Null(Pref("CarColorMustang"));
		// Ten right presses from car 2 bring car 12 into view, which has a material changer
		// instead of a colour script.
		Press(Enumerable.Repeat(KeyCode.RightArrow, 10).ToArray());
		Host.Run(0.2f);
		var rebel = scene.cars[12].GetComponent<ChangeCarMat_Rebel>();
		Press(KeyCode.C);
		Assert.Same(rebel.materials[1], rebel.renderer.material);
		Assert.Equal(1, Pref("ChangeCarMat_Rebel"));
	}

	// Holds the axes for two frames, then lets go.
	static void Move(float horizontal, float vertical)
	{
		Host.Axis("Horizontal", horizontal);
		Host.Axis("Vertical", vertical);
		// Holding for two frames at 60 per second is enough to start one move; the axes are
		// released so that no second move follows.
		Host.Run(2 / 60f);
		Host.Axis("Horizontal", 0);
		Host.Axis("Vertical", 0);
	}

	[Fact]
	public void Grid_move_goes_one_cell_facing_the_move()
	{
		Move(1, 0);
		Host.Run(2);
		Assert.Equal(new Vector3(1, 0, 0), scene.gridMove.transform.position);
		Assert.Equal(1, scene.gridMove.transform.forward.x, 3);
	}

	[Fact]
	public void Grid_move_keeps_to_cardinal_moves_unless_diagonals_are_allowed_and_slows_them()
	{
		Move(1, 1);
		Host.Run(2);
		// Without diagonals, input (1, 1) ends on a single cardinal cell, here one step along z.
		Assert.Equal(new Vector3(0, 0, 1), scene.gridMove.transform.position);

		scene = new Scene();
		scene.gridMove.allowDiagonals = true;
		Move(1, 1);
		Host.Run(1);
		// The diagonal move is still under way at one second and finished by one and a half.
		Assert.NotEqual(new Vector3(1, 0, 1), scene.gridMove.transform.position);
		Host.Run(0.5f);
		Assert.Equal(new Vector3(1, 0, 1), scene.gridMove.transform.position);
	}

	[Fact]
	public void Grid_move_on_the_vertical_plane_goes_up()
	{
		scene.gridMove.gridOrientation = Orientation.Vertical;
		Move(0, 1);
		Host.Run(2);
		Assert.Equal(new Vector3(0, 1, 0), scene.gridMove.transform.position);
	}

	[Fact]
	public void A_shot_at_a_wall_leaves_a_mark_in_the_shared_decals()
	{
		Host.Frame();
		Fire(0, 2, 0);
		var mark = Assert.Single(Marks("Decals"));
		Assert.IsType<Mesh>(mark.target);
		Assert.Equal(-1, mark.position.z, 3);

		// An invisible collision mesh, with no renderer, is marked too.
		var collisionMesh = Scene.Box("Collision mesh", new Vector3(-10, 1, 0), Vector3.one);
		collisionMesh.AddComponent<MeshCollider>().sharedMesh = new Mesh();
		Fire(-10, 1, 0);
		Assert.Equal(2, Marks("Decals").Count);
	}

	[Fact]
	public void Fifty_marks_at_most_the_oldest_leaving_first_and_the_uv_rectangles_cycle()
	{
		Host.Frame();
		Fire(0, 2, 0);
		var oldest = Marks("Decals")[0];
		// Fifty more shots make 51 in all, yet only 50 marks are kept and the first one is gone.
		for (int i = 0; i < 50; i++) Fire(0, 2, 0);
		Assert.Equal(50, Marks("Decals").Count);
		Assert.DoesNotContain(oldest, Marks("Decals"));
		// The surviving marks' rectangle indices start at 1 and wrap after 3.
		Assert.Equal(new[] { 1, 2, 3, 0, 1 }, Marks("Decals").Take(5).Select(m => m.uvRectangleIndex));
	}

	[Fact]
	public void A_shot_at_the_terrain_marks_the_terrain()
	{
		Host.Frame();
		Fire(0, 0, -10);
		Assert.IsType<Terrain>(Assert.Single(Marks("Decals")).target);
	}

	[Fact]
	public void A_decals_prefab_without_decals_logs_an_error()
	{
		// Swapped in before the first frame, so the check runs on a prefab with no DS_Decals.
		scene.bullets.decalsPrefab = new GameObject("Empty");
		Host.Frame();
		Assert.Contains("Error: The 'decalsPrefab' does not contain a 'DS_Decals' instance!", log.ToString());
	}

	[Fact]
	public void A_shot_at_a_crate_with_a_rigidbody_marks_the_crate_decals()
	{
		Host.Frame();
		Fire(10, 1, 0);
		Assert.Single(Marks("Crate Decals"));
		Assert.Empty(Marks("Decals"));
		// The crate's own decals object is instantiated as a child of the crate, not of the scene.
		Assert.Equal("Crate", Host.All<DS_Decals>().Single(d => d.gameObject.name == "Crate Decals(Clone)").transform.parent.gameObject.name);

		// A rigidbody without the dynamic-object script takes no mark; one with it and no renderer does.
		var barrel = Scene.Box("Barrel", new Vector3(-10, 1, 0), Vector3.one);
		barrel.AddComponent<Rigidbody>();
		barrel.AddComponent<MeshCollider>().sharedMesh = new Mesh();
		Fire(-10, 1, 0);
		Assert.Single(Marks("Crate Decals"));
		// The barrel's shot is repeated once the script is added, and its own prefab now takes the
		// mark.
		barrel.AddComponent<BulletExampleDynamicObjectJS>().decalsPrefab = Scene.DecalsPrefab("Barrel Decals", 1);
		Fire(-10, 1, 0);
		Assert.Single(Marks("Barrel Decals"));
	}
}
