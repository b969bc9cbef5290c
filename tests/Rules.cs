/*
 * Checks the PlayerPrefs rules and branches the jobs rest on. These include the unlock chain over
 * all fifteen levels, the cases that unlock nothing, the part-by-part path through Level1 and
 * Level2, a pause that freezes game-time waits, a single Escape press, and level-specific button
 * branches.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The rules and branches the jobs rest on.
public class Rules : Play {

	[Fact]
	public void each_level_completed_in_turn_unlocks_by_the_chain_and_worlds_2_and_3_open(){
		// level, already_level_unlocked before (none on Level1: it counts as 1), unlockLevel and already_level_unlocked after
		var chain = new (string level, int before, int unlock, int after)[] { ("Level1", 0, 2, 2), ("Level2", 2, 3, 3), ("Level3", 3, 4, 4),
			("Level4", 4, 5, 5), ("Level5", 5, 6, 6), ("Level6", 6, 7, 6), ("Level7", 6, 8, 7), ("Level8", 7, 9, 8), ("Level9", 8, 10, 9), ("Level10", 9, 11, 10),
			("Level11", 10, 12, 11), ("Level12", 11, 13, 12), ("Level13", 12, 14, 13), ("Level14", 13, 15, 14), ("Level15", 14, 16, 15) };
		// Worked example: Level5 starts at 5 and ends with unlockLevel 6 and
		// already_level_unlocked 6. From Level6 on, already_level_unlocked ends at the level's own
		// number, while unlockLevel is always one past it.
		foreach (var c in chain) {
			// Both task flags are done so Level1 and Level2 can unlock, and rate_dialoug=1 keeps
			// the rate-us dialog hidden; start clears everything else.
			string[] prefs = { "unlockLevel=" + c.before, "Level1Tasks=done", "Level2Tasks=done", "rate_dialoug=1" };
			Gameplay_Script_Handler h = start (c.level, c.before == 0 ? prefs : prefs.Append ("already_level_unlocked=" + c.before).ToArray ());
			h.level_complete_dailoug ();
			Assert.Equal ((c.level, c.unlock, c.after), (c.level, PlayerPrefs.GetInt ("unlockLevel"), PlayerPrefs.GetInt ("already_level_unlocked")));
			// Only Level4 sets unlockWorld2 and only Level10 sets unlockWorld3; an unset string
			// reads as empty.
			Assert.Equal (c.level == "Level4" ? "yes" : "", PlayerPrefs.GetString ("unlockWorld2"));
			Assert.Equal (c.level == "Level10" ? "yes" : "", PlayerPrefs.GetString ("unlockWorld3"));
			Assert.False (h.rate_us_dialoug.activeSelf);
		}
	}

	[Fact]
	public void a_level_unlocks_nothing_without_its_tasks_out_of_turn_or_past_the_last(){
		// The cases are Level1 and Level2 without their task flags, Level5 with
		// already_level_unlocked behind at 4, and Level5 with unlockLevel already at 15.
		foreach (string[] prefs in new[] { new[] { "Level1", "unlockLevel=1" }, new[] { "Level2", "already_level_unlocked=2", "unlockLevel=2" },
			new[] { "Level5", "already_level_unlocked=4", "unlockLevel=4" }, new[] { "Level5", "already_level_unlocked=5", "unlockLevel=15" } }) {
			start (prefs [0], prefs.Skip (1).ToArray ()).level_complete_dailoug ();
			// The expected value is the last pref's number, so unlockLevel stays at 1, 2, 4 and
			// 15.
			Assert.Equal (int.Parse (prefs.Last ().Split ('=') [1]), PlayerPrefs.GetInt ("unlockLevel"));
		}
	}

	[Fact]
	public void next_leads_through_the_parts_of_Level1_and_Level2_to_Level3(){
		// From here PlayerPrefs carry over between loads, since next loads levels without start.
		// Completing the cut-scene part sets Level1Tasks and removes playLevel1.
		play ("Level1", "playLevel1=yes").level_complete_dailoug ();
		Assert.Equal ("done", PlayerPrefs.GetString ("Level1Tasks"));
		Assert.False (PlayerPrefs.stored.ContainsKey ("playLevel1"));
		next ();
		Assert.Equal ("Level1", Application.loadedLevelName);
		Assert.True (Scene.handler.mudOnTruck.activeSelf);
		Scene.handler.level_complete_dailoug ();
		Assert.Equal (2, PlayerPrefs.GetInt ("unlockLevel"));
		next ();
		Assert.Equal ("Level2", Application.loadedLevelName);
		Assert.Equal ("yes", PlayerPrefs.GetString ("playLevel2"));
		// Level2's first part records Level1Part2 and leaves unlockLevel at 2; the second part
		// unlocks Level3 only once Level2Tasks is done.
		Scene.handler.level_complete_dailoug ();
		Assert.Equal ("done", PlayerPrefs.GetString ("Level1Part2"));
		Assert.Equal (2, PlayerPrefs.GetInt ("unlockLevel"));
		next ();
		Assert.Equal ("Level2", Application.loadedLevelName);
		Assert.True (Scene.handler.mixer_truckparkingSpot_withFiller.activeSelf);
		PlayerPrefs.SetString ("Level2Tasks", "done");
		Scene.handler.level_complete_dailoug ();
		Assert.Equal (3, PlayerPrefs.GetInt ("unlockLevel"));
		next ();
		Assert.Equal ("Level3", Application.loadedLevelName);
	}

	/// <summary>
	/// Eleven seconds cover the load and the new level's opening waits.
	/// </summary>
	void next(){
		Scene.handler.next_button_pressed ();
		Engine.Run (11);
	}

	[Fact]
	public void a_paused_game_stalls_the_cut_scene_until_it_resumes(){
		Gameplay_Script_Handler h = start ("Level2");
		Engine.Run (1);
		h.pause_game_play ();
		// Paused at 1 s, 300 frames at a timeScale under 0.001 add under 0.03 s of game time, so
		// the cut scene's wait does not end. After resume, ten more seconds pass 11 s, where the
		// objective shows as in Jobs.
		Engine.Run (30);
		Assert.False (h.objective_dailoug.activeSelf);
		Assert.True (h.cutSceneCamera.activeSelf);
		h.resume_game_play ();
		Engine.Run (10);
		Assert.True (h.objective_dailoug.activeSelf);
	}

	[Fact]
	public void escape_pauses_once_for_one_press(){
		Gameplay_Script_Handler h = play ("Level5");
		Input.Press (KeyCode.Escape);
		// Input.key is cleared after the first frame, so ten frames see one press and the game
		// pauses once.
		Engine.Run (1);
		Assert.True (h.pause_dailoug.activeSelf);
		Assert.Equal (1, count ("ads: showAd(3)"));
	}

	[Fact]
	public void the_excavator_button_works_on_a_level_without_an_excavator(){
		Gameplay_Script_Handler h = play ("Level3");
		h.escavatorObject = null;
		h.changeEscavatorControls ();
		Assert.True (h.vcs.using_escavatorEscavateControls);
		h.changeEscavatorControls ();
		Assert.True (h.escavatorMovementControls.activeSelf);
	}

	[Fact]
	public void Level11s_skip_button_shows_only_once_the_cut_scene_was_seen_and_ends_it(){
		// Without cut_SceneLevel11 the skip button stays hidden, yet calling skip still ends the
		// cut scene and hands over the crane.
		Gameplay_Script_Handler h = start ("Level11");
		Engine.Run (1);
		Assert.False (h.skip_button11.activeSelf);
		h.skip_Button_Level11 ();
		Assert.False (h.cutSceneObject.activeSelf);
		Assert.True (h.vcs.using_craneMachinery && h.objective_dailoug.activeSelf);
	}

	[Fact]
	public void on_Level4_ok_animates_the_cut_scene_camera_and_the_main_camera_comes_after_six_seconds(){
		Gameplay_Script_Handler h = play ("Level4");
		h.main_camera.SetActive (false);
		h.Ok_dailoug_pressed ();
		Assert.True (h.cutSceneCamera.GetComponent<Animator> ().enabled);
		// The main camera returns at exactly 6 s: after 59 frames it is still off, and the 60th
		// brings it back.
		Engine.Run (5.9);
		Assert.False (h.main_camera.activeSelf || h.gp_1.activeSelf);
		Engine.Run (0.1);
		Assert.True (h.main_camera.activeSelf && h.gp_1.activeSelf);
		Assert.False (h.cutSceneCamera.activeSelf);
	}

	[Fact]
	public void on_Level8_the_camera_button_lets_the_road_painter_go(){
		Gameplay_Script_Handler h = play ("Level8");
		Rigidbody painter = GameObject.Find ("Road Painter").GetComponent<Rigidbody> ();
		// Setting it kinematic first means the change to false can only come from the camera
		// button.
		painter.isKinematic = true;
		h.change_camera_prespective ();
		Assert.False (painter.isKinematic);
		Assert.False (h.gp_2.GetComponent<Animator> ().enabled);
	}

	[Fact]
	public void the_secondary_dialogs_ok_brings_no_buttons_on_Level10_nor_for_the_bus(){
		Gameplay_Script_Handler h = play ("Level10");
		h.secondaryDailoug ("Build the road");
		h.okSecondaryDialoug ();
		Assert.False (h.secDialoug.activeSelf || h.gp_1.activeSelf);
		h = play ("Level5");
		h.secondaryDailoug ("Take the bus");
		h.okButtonForBus ();
		Assert.False (h.secDialoug.activeSelf || h.gp_1.activeSelf);
	}
}
