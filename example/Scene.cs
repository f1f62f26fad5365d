// The example host's scene, built in code as the engine builds it from a scene file.
using System.Linq;
using UnityEngine;

public class Scene
{
	public SelectCarToDrive1 showroom1;
	public SelectCarToDrive2 showroom2;
	public SelectMenuGUI menu;
	public RaceOptions raceOptions;
	public EliminationOptions eliminationOptions;
	public SceneSelect sceneSelect;
	public GUIText progressText, enterToSelect;
	public GridMove gridMove;
	public BulletExampleDynamicJS bullets;
	public Transform[] cars;

	/// <summary>
	/// Host.Reset runs first so the new scene starts with no objects, prefs or main camera; the
	/// first Camera added afterwards becomes Camera.main.
	/// </summary>
	public Scene()
	{
		Host.Reset();
		var mainCamera = new GameObject("Main Camera");
		mainCamera.AddComponent<Camera>();
		mainCamera.transform.position = new Vector3(0, 2, -20);
		bullets = mainCamera.AddComponent<BulletExampleDynamicJS>();
		// The camera's shooter gets a decals prefab with four UV rectangles; the crate below gets
		// its own prefab with one.
		bullets.decalsPrefab = DecalsPrefab("Decals", 4);
		var wall = Box("Wall", new Vector3(0, 2, 0), new Vector3(10, 4, 1));
		// One empty Mesh serves as both the filter's and the collider's sharedMesh, because
		// AddDecalProjector leaves an object that has neither unmarked.
		wall.AddComponent<MeshCollider>().sharedMesh = wall.AddComponent<MeshFilter>().sharedMesh = new Mesh();
		wall.AddComponent<Renderer>();
		var terrain = Box("Terrain", new Vector3(0, -1, 0), new Vector3(100, 2, 100));
		terrain.AddComponent<TerrainCollider>();
		terrain.AddComponent<Terrain>();
		var crate = Box("Crate", new Vector3(10, 1, 0), new Vector3(2, 2, 2));
		crate.AddComponent<Rigidbody>();
		crate.AddComponent<MeshCollider>().sharedMesh = crate.AddComponent<MeshFilter>().sharedMesh = new Mesh();
		crate.AddComponent<Renderer>();
		crate.AddComponent<BulletExampleDynamicObjectJS>().decalsPrefab = DecalsPrefab("Crate Decals", 1);

		gridMove = new GameObject("Grid Mover").AddComponent<GridMove>();

		var gui = new GameObject("GUI");
		// Every menu starts disabled and they are turned on in a chain: SelectCarToDrive2 enables
		// the menu on Return, the menu enables race or elimination options, and EliminationOptions
		// enables scene selection.
		menu = Disabled(gui.AddComponent<SelectMenuGUI>());
		raceOptions = Disabled(gui.AddComponent<RaceOptions>());
		eliminationOptions = Disabled(gui.AddComponent<EliminationOptions>());
		sceneSelect = Disabled(gui.AddComponent<SceneSelect>());
		progressText = new GameObject("progressText").AddComponent<GUIText>();
		enterToSelect = new GameObject("enterToSelect").AddComponent<GUIText>();
		enterToSelect.text = "PRESS ENTER TO SELECT";
		menu.raceOptions = raceOptions;
		menu.eliminationOptions = eliminationOptions;
		raceOptions.sceneSelect = eliminationOptions.sceneSelect = sceneSelect;
		sceneSelect.progressText = progressText;
		menu.guiSkin = raceOptions.gameSkin = raceOptions.guiSkin2 = eliminationOptions.gameSkin = sceneSelect.guiSkin = new GUISkin();
		// Every public field of SceneSelect whose declared type is exactly Texture gets a new
		// Texture, however many there are.
		foreach (var field in typeof(SceneSelect).GetFields().Where(f => f.FieldType == typeof(Texture)))
			field.SetValue(sceneSelect, new Texture());

		var camera = new GameObject("Showroom Camera");
		camera.transform.position = new Vector3(0, 1.8f, -5);
		showroom1 = camera.AddComponent<SelectCarToDrive1>();
		// SelectCarToDrive2 finds OrbitCamController and SelectCarToDrive1 with GetComponent on
		// its own object, so all three live on this camera.
		showroom2 = Disabled(camera.AddComponent<SelectCarToDrive2>());
		camera.AddComponent<OrbitCamController>();
		string[] names = { "Car 0", "Car 1", "Ferrari360", "Mustang", "Gallardo", "Carrera", "Car 6", "Countach", "Aston", "Logan", "Shelby", "Car 11", "Rebel", "Bullet350", "Car 14", "Car 15", "Car 16" };
		cars = names.Select((n, i) => new GameObject(n).transform).ToArray();
		// Cars 0 to 13 stand 10 apart along x at z = 0, and cars 14 to 16 at z = 10; car 15 is at
		// (10, 0, 10), where SelectCarToDrive2 aims for index 1.
		for (int i = 0; i < cars.Length; i++) cars[i].position = i < 14 ? new Vector3(i * 10, 0, 0) : new Vector3((i - 14) * 10, 0, 10);
		// Showroom 2 takes the last three cars, matching the offset of 14 it subtracts from and
		// adds to selectedCarPref.
		showroom1.LookObjects = cars.Take(14).ToArray();
		showroom2.LookObjects = cars.Skip(14).ToArray();
		showroom1.selectMenuGUI = showroom2.selectMenuGUI = menu;
		showroom1.sceneSelect = sceneSelect;
		showroom1.raceOptions = raceOptions;
		showroom1.eliminationOptions = eliminationOptions;
		showroom1.enterToSelect = showroom2.enterToSelect = enterToSelect;
		showroom1.selCarSkin = menu.guiSkin;
		// Body indexes point into names: 2 is Ferrari360 and 12 is Rebel; the cars named Car N get
		// no colour script.
		showroom1.ferrari360Body = Body<CarColorFerrari360>(2);
		showroom1.mustangBody = Body<CarColorMustang>(3);
		showroom1.gallardoBody = Body<CarColorGallardo>(4);
		showroom1.carreraBody = Body<CarColorCarrera>(5);
		showroom1.countachBody = Body<CarColorCountach>(7);
		showroom1.astonBody = Body<CarColorAston>(8);
		showroom1.loganBody = Body<CarColorLogan>(9);
		showroom1.shelbyBody = Body<CarColorShelby>(10);
		showroom1.rebelBody = Body<ChangeCarMat_Rebel>(12);
		showroom1.bullet350Body = Body<ChangeCarMat_Bullet350>(13);
	}

	/// <summary>
	/// Disabling before the first frame keeps Host.Frame from sending OnEnable; it is sent later,
	/// when the script is enabled.
	/// </summary>
	static T Disabled<T>(T behaviour) where T : MonoBehaviour
	{
		behaviour.enabled = false;
		return behaviour;
	}

	/// <summary>
	/// localScale doubles as the box's size, which Physics.Raycast uses as the collider's extent.
	/// </summary>
	public static GameObject Box(string name, Vector3 position, Vector3 size)
	{
		var box = new GameObject(name);
		box.transform.position = position;
		box.transform.localScale = size;
		return box;
	}

	// A prefab is an asset, not a part of the scene: it stays inactive, and its clones are active.
	public static GameObject DecalsPrefab(string name, int uvRectangles)
	{
		var prefab = new GameObject(name);
		prefab.AddComponent<DS_Decals>().uvRectangles = new Rect[uvRectangles];
		prefab.SetActive(false);
		return prefab;
	}

	/// <summary>
	/// Gives the car a Renderer with its own Material, which the colour scripts change, plus a
	/// disabled colour script, and returns the car's GameObject.
	/// </summary>
	GameObject Body<T>(int car) where T : MonoBehaviour, new()
	{
		var body = cars[car].gameObject;
		body.AddComponent<Renderer>().material = new Material();
		var script = Disabled(body.AddComponent<T>());
		// Presses of C step the index 0, 1, 2, 0, giving white, red, blue, then white again.
		if (script is CarColor color) color.colors = new[] { new Color(1, 1, 1), new Color(1, 0, 0), new Color(0, 0, 1) };
		if (script is ChangeCarMat change) change.materials = new[] { new Material(), new Material() };
		return body;
	}
}
