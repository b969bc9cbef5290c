// The start: loads a level's scene, runs its frames, presses the buttons named on the command line,
// and prints what the player would see after each step.
//   dotnet run --project example -- LEVEL [key=value ...] [action ...]
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program {

	static int Main(string[] args){
		if (args.Length == 0 || Array.IndexOf (Engine.scenes, args [0]) < 1) {
			Console.WriteLine ("usage: dotnet run --project example -- LEVEL [key=value ...] [action ...]   (LEVEL: Level1 to Level15)");
			return 2;
		}
		Scene.Load (args [0], args.Skip (1).Where (a => a.Contains ('=')).ToArray ());
		foreach (string action in new[] { "" }.Concat (args.Skip (1).Where (a => !a.Contains ('=')))) {
			if (action != "") {
				Console.WriteLine ("> " + action);
				press (action);
			}
			Engine.Run (11);
			if (Application.loadedLevelName == "Main_Menu") {
				Console.WriteLine ("== Main_Menu is loaded: the menu's scene is not part of this code, so the run ends");
				return 0;
			}
			show ();
		}
		return 0;
	}

	// Escape is the back key; else a UI button's call by name ("name:text" passes text), or a switch such as level_complete_test turned on
	static void press(string action){
		string[] a = action.Split (':', 2);
		FieldInfo f = typeof(Gameplay_Script_Handler).GetField (a [0]);
		MethodInfo m = typeof(Gameplay_Script_Handler).GetMethod (a [0]);
		if (action == "Escape") {
			Input.Press (KeyCode.Escape);
		} else if (f != null && f.FieldType == typeof(bool)) {
			f.SetValue (Scene.handler, true);
		} else if (m != null) {
			m.Invoke (Scene.handler, a.Skip (1).ToArray<object> ());
		} else {
			Console.WriteLine ("no such button or switch: " + a [0]);
		}
	}

	static void show(){
		Gameplay_Script_Handler h = Scene.handler;
		Console.WriteLine ("== " + Application.loadedLevelName + ", Time.timeScale " + Time.timeScale);
		Console.WriteLine ("shown: " + string.Join (" ", Scene.objectFields.Where (f => ((GameObject)f.GetValue (h)).activeSelf).Select (f => f.Name)));
		foreach (GameObject dialog in new[] { h.objective_dailoug, h.secDialoug }.Where (d => d.activeSelf)) {
			Console.WriteLine (dialog.name + ": " + Scene.text (dialog));
		}
		Sprite bus = h.busLightButton.GetComponent<UnityEngine.UI.Image> ().sprite;
		Console.WriteLine ("state: crane machinery " + h.vcs.using_craneMachinery + ", dig controls " + h.vcs.using_escavatorEscavateControls
			+ ", excavator kinematic " + h.escavatorObject.GetComponent<Rigidbody> ().isKinematic
			+ ", lighting_effect " + h.directionalLight.GetComponent<Animator> ().GetBool ("lighting_effect")
			+ ", audio listeners " + (h.audio.All (a => a.enabled) ? "on" : "off")
			+ ", bus light sprite " + (bus == null ? "none" : bus == h.busLight_On ? "on" : "off"));
		Console.WriteLine ("PlayerPrefs: " + string.Join (" ", PlayerPrefs.stored.Select (p => p.Key + "=" + p.Value)));
	}
}
