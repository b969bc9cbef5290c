// The host's part: builds a level's scene as Unity would load it from the scene file, wired as the game wires it.
// The example and the tests both load levels through it.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scene {

	/// <summary>
	/// Build sets this on each scene load to that level's new handler, and sets it to null after
	/// Main_Menu loads.
	/// </summary>
	public static Gameplay_Script_Handler handler;

	/// <summary>
	/// Handler objects named here are built inactive; all its other GameObject fields start active.
	/// </summary>
	static readonly string[] hidden = { "objective_dailoug", "pause_dailoug", "level_fail", "level_complete", "rate_us_dialoug", "secDialoug",
		"contract_image", "cutSceneGameObject", "skip_button11", "explosion", "busLights", "mudOnTruck", "destinationHelpers",
		"mixer_truckparkingSpot_withFiller", "escavatorEscavateControls", "second_camera", "third_camera", "main_camera_temp",
		"second_camera_temp", "third_camera_temp", "second_camera_temp2", "third_camera_temp2" };

	/// <summary>
	/// Build makes one object per field, named after it, and Program lists the active ones by these
	/// names.
	/// </summary>
	public static readonly FieldInfo[] objectFields = typeof(Gameplay_Script_Handler).GetFields ().Where (f => f.FieldType == typeof(GameObject)).ToArray ();

	// PlayerPrefs as other parts of the game leave them ("key=value"), then the level, loaded at the next frame's end
	public static void Load(string level, params string[] prefs){
		// Build then runs inside Engine's pending load, after the old objects are cleared and
		// before Awake and Start, so those calls see everything it adds.
		Engine.onSceneLoad = Build;
		foreach (string pref in prefs) {
			string[] kv = pref.Split ('=', 2);
			// A value that parses as an int is stored as one, else as a string: "unlockLevel=3"
			// stores 3, "Level1Part1=done" stores "done".
			if (int.TryParse (kv [1], out int n)) {
				PlayerPrefs.SetInt (kv [0], n);
			} else {
				PlayerPrefs.SetString (kv [0], kv [1]);
			}
		}
		// This only marks the level as pending; nothing is built until a frame of Engine.Run ends.
		Application.LoadLevel (level);
	}

	static void Build(string level){
		handler = null;
		if (level == "Main_Menu") {
			return;
		}
		ConsoliAds.Instance.rateUsURL = "https://store.example/rate_us";
		GameObject gameplay = new GameObject ("Gameplay");
		handler = gameplay.AddComponent<Gameplay_Script_Handler> ();
		foreach (FieldInfo f in objectFields) {
			GameObject o = new GameObject (f.Name);
			o.SetActive (!hidden.Contains (f.Name));
			f.SetValue (handler, o);
		}
		handler.displayObjectiveDialoug = level != "Level1" && level != "Level2" && level != "Level11";
		// Panel then Text is the path that text() reads as child 0 of child 0.
		child (child (handler.objective_dailoug, "Panel"), "Text").AddComponent<Text> ();
		child (child (handler.secDialoug, "Panel"), "Text").AddComponent<Text> ();
		for (int i = 0; i < 3; i++) {
			child (handler.loadingScreenObject, "Loading " + i).SetActive (false);
		}
		handler.busLightButton.AddComponent<Image> ();
		handler.busLight_On = new Sprite ();
		handler.busLight_Off = new Sprite ();
		handler.directionalLight.AddComponent<Animator> ();
		handler.gp_2.AddComponent<Animator> ();
		// Both are built disabled, so finding them enabled later shows that the game switched them
		// on.
		handler.cutSceneCamera.AddComponent<Animator> ().enabled = false;
		handler.cutSceneCamera.AddComponent<SWS.splineMove> ().enabled = false;
		handler.escavatorObject.AddComponent<Rigidbody> ();
		// The truck's place in Level1's second part; the tests expect it at x 40 with a yaw of 90.
		handler.TruckPostion.transform.position = new Vector3 (40, 0, 12);
		handler.TruckPostion.transform.eulerAngles = new Vector3 (0, 90, 0);
		// The mixer component shares the handler's filler spot, so level2_Part2 activates that
		// same object.
		handler.truck.AddComponent<ParkingTruck_Mixer> ().mixer_truckparkingSpot_withFiller = handler.mixer_truckparkingSpot_withFiller;
		handler.csh = gameplay.AddComponent<Cut_Scene_Handler> ();
		handler.csh.cutSceneGameObject = handler.cutSceneGameObject;
		handler.csh.contract_image = handler.contract_image;
		handler.vcs = gameplay.AddComponent<Vehicle_Controls_Selected> ();
		// One listener per camera in this order: audio[0] is the main camera's and audio[2] the
		// third camera's.
		handler.audio = new[] { handler.main_camera, handler.second_camera, handler.third_camera }.Select (c => c.AddComponent<AudioListener> ()).ToArray ();
		// No handler field holds these; AudioSource prints their names, and the tests count those
		// lines.
		foreach (string sound in new[] { "Button Sound", "Level Fail Sound", "Level Complete Sound", "Rain", "ThunderStorm", "People Screaming" }) {
			new GameObject (sound).AddComponent<AudioSource> ();
		}
		new GameObject ("Road Painter").AddComponent<Rigidbody> ();
	}

	// a dialog's text stands at child 0 of its child 0
	public static string text(GameObject dialog){
		return dialog.transform.GetChild (0).GetChild (0).GetComponent<Text> ().text;
	}

	static GameObject child(GameObject parent, string name){
		GameObject o = new GameObject (name);
		o.transform.parent = parent.transform;
		return o;
	}
}
