using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Loads a level through the example's scene, as the example does, and keeps what the stand-ins write.
public abstract class Play {

	protected readonly StringWriter output = new StringWriter ();

	// the frame that loads the level: Awake has run, the loading screen has begun
	protected Gameplay_Script_Handler start(string level, params string[] prefs){
		Console.SetOut (output);
		PlayerPrefs.DeleteAll ();
		Scene.Load (level, prefs);
		Engine.Run (0.1);
		return Scene.handler;
	}

	// the level loaded and run long enough for its longest wait
	protected Gameplay_Script_Handler play(string level, params string[] prefs){
		start (level, prefs);
		Engine.Run (11);
		return Scene.handler;
	}

	protected int count(string line){
		return output.ToString ().Split ('\n').Count (l => l.TrimEnd () == line);
	}
}
