/*
 * Loads levels through Play's start, which returns right after the frame that loads the level, or
 * through play, which runs eleven seconds more so the level's opening waits are over. Each test
 * then presses the handler's buttons or sets its switches, and checks objects, components,
 * PlayerPrefs and counted output lines. A frame of Engine.Run is a tenth of a second, scaled by
 * Time.timeScale, so timed checks stop one frame short of a deadline and then run one frame more.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test for each of the sixteen jobs.
public class Jobs : Play {

	[Fact]
	public void starting_a_level_shows_the_banner_and_the_loading_screen_then_the_objective(){
		// Time.timeScale is static and outlives a test, so starting at 0.5 shows that loading the
		// level sets it back to 1.
		Time.timeScale = 0.5f;
		Gameplay_Script_Handler h = start ("Level3");
		Transform loading = h.loadingScreenObject.transform;
		Assert.Equal (1, count ("ads: showBanner()"));
		Assert.Equal (1f, Time.timeScale);
		Assert.False (h.gp_1.activeSelf);
		// After the load frame only the first loading child is showing; two more frames bring the
		// second.
		Assert.True (loading.GetChild (0).gameObject.activeSelf);
		Assert.False (loading.GetChild (1).gameObject.activeSelf);
		Engine.Run (0.2);
		Assert.True (loading.GetChild (1).gameObject.activeSelf);
		Assert.False (loading.GetChild (2).gameObject.activeSelf);
		// By 0.6 s after the load frame the loading screen is gone and Level3's objective shows.
		Engine.Run (0.4);
		Assert.False (h.loadingScreenObject.activeSelf);
		Assert.True (h.objective_dailoug.activeSelf);
	}

	[Fact]
	public void ok_hides_the_objective_and_brings_the_buttons_back_after_two_seconds(){
		Gameplay_Script_Handler h = play ("Level8");
		Assert.Equal ("Use the Road Painter and paint the road lines.", Scene.text (h.objective_dailoug));
		h.Ok_dailoug_pressed ();
		Assert.False (h.objective_dailoug.activeSelf);
		// Ok starts a two-second wait. After 19 frames the buttons are still hidden; the 20th
		// frame reaches 2.0 s, which Engine.Run accepts within its 1e-6 tolerance despite summing
		// tenths.
		Engine.Run (1.9);
		Assert.False (h.gp_1.activeSelf);
		Engine.Run (0.1);
		Assert.True (h.gp_1.activeSelf && h.gp_2.activeSelf && h.gp_3.activeSelf);
	}

	[Fact]
	public void Level1s_first_part_plays_the_cut_scene_then_the_contract(){
		Gameplay_Script_Handler h = start ("Level1", "playLevel1=yes");
		// The camera is turned off first, so its return can only come from Ok_Contract_Pressed.
		h.main_camera.SetActive (false);
		Engine.Run (1);
		Assert.True (h.cutSceneGameObject.activeSelf);
		Assert.False (h.contract_image.activeSelf);
		// Eleven seconds in, Cut_Scene_Handler's ten-second wait has ended and the contract shows.
		Engine.Run (10);
		Assert.True (h.contract_image.activeSelf);
		Assert.False (h.gp_1.activeSelf);
		h.Ok_Contract_Pressed ();
		Assert.False (h.contract_image.activeSelf || h.cutSceneGameObject.activeSelf);
		Assert.True (h.main_camera.activeSelf && h.gp_1.activeSelf);
	}

	[Fact]
	public void Level1s_second_part_puts_the_muddy_truck_at_its_place_and_says_what_to_do(){
		// Level1Part1=done selects the second part, in which the truck takes the place that Scene
		// gave TruckPostion.
		Gameplay_Script_Handler h = play ("Level1", "Level1Part1=done");
		Assert.Equal (40f, h.truck.transform.position.x);
		Assert.Equal (90f, h.truck.transform.eulerAngles.y);
		Assert.True (h.mudOnTruck.activeSelf && h.destinationHelpers.activeSelf);
		Assert.False (h.cutSceneLevel1.activeSelf || h.escavatorSand.activeSelf || h.cutSceneGameObject.activeSelf);
		Assert.Equal ("Dump the escavated sand to create concreate mixture", Scene.text (h.secDialoug));
	}

	[Fact]
	public void Level2s_first_part_moves_the_spline_camera_then_shows_the_objective(){
		Gameplay_Script_Handler h = start ("Level2");
		Engine.Run (1);
		// Scene built splineMove disabled, so enabled here means the cut scene started it within
		// the first second.
		Assert.True (h.cutSceneCamera.GetComponent<SWS.splineMove> ().enabled);
		Assert.False (h.objective_dailoug.activeSelf);
		Engine.Run (10);
		Assert.False (h.cutSceneCamera.activeSelf);
		Assert.Equal ("Fill the Mixer truck with concrete mixture.", Scene.text (h.objective_dailoug));
	}

	[Fact]
	public void Level2s_second_part_readies_the_mixer_truck(){
		// Level1Part2=done selects Level2's second part, in which the spline camera stays
		// disabled.
		Gameplay_Script_Handler h = play ("Level2", "Level1Part2=done");
		Assert.True (h.mixer_truckparkingSpot_withFiller.activeSelf);
		Assert.False (h.parkingSpot_withEscavator.activeSelf || h.cutSceneLevel2.activeSelf);
		Assert.Equal (40f, h.truck.transform.position.x);
		Assert.False (h.cutSceneCamera.GetComponent<SWS.splineMove> ().enabled);
	}

	[Fact]
	public void Level11s_cut_scene_explodes_then_hands_over_the_crane(){
		// cut_SceneLevel11=yes lets the skip button show; Rules checks the case without it.
		Gameplay_Script_Handler h = start ("Level11", "cut_SceneLevel11=yes");
		h.main_camera.SetActive (false);
		Engine.Run (1);
		Assert.True (h.skip_button11.activeSelf);
		// At 6.6 s the explosion shows with the main camera still off; by 8.6 s the cut scene has
		// ended and the crane is handed over.
		Engine.Run (5.6);
		Assert.True (h.explosion.activeSelf && h.cutSceneObject.activeSelf);
		Assert.False (h.main_camera.activeSelf);
		Engine.Run (2);
		Assert.False (h.cutSceneObject.activeSelf || h.skip_button11.activeSelf);
		Assert.True (h.main_camera.activeSelf && h.gp_1.activeSelf && h.vcs.using_craneMachinery);
		Assert.StartsWith ("The Vital City", Scene.text (h.objective_dailoug));
	}

	[Fact]
	public void Level9_rains_with_thunder_and_Level11_storms(){
		start ("Level9");
		// Rain starts with the level. The first thunder comes between 4.9 s and 5.0 s after the
		// load frame, and the second by 12.0 s.
		Assert.Equal (1, count ("sound: Rain plays"));
		Engine.Run (4.9);
		Assert.Equal (0, count ("sound: ThunderStorm plays"));
		Engine.Run (0.1);
		Assert.Equal (1, count ("sound: ThunderStorm plays"));
		Engine.Run (7);
		Assert.Equal (2, count ("sound: ThunderStorm plays"));
		// start clears PlayerPrefs but not the output, and the load ends Level9's coroutines, so
		// the counts below add Level11's lines to Level9's.
		play ("Level11");
		Assert.Equal (4, count ("sound: ThunderStorm plays"));
		Assert.Equal (1, count ("sound: People Screaming plays"));
		Assert.Equal (1, count ("sound: Rain stops"));
	}

	[Fact]
	public void the_lighting_effect_turns_the_lights_animator_on_and_off_again(){
		Gameplay_Script_Handler h = play ("Level9");
		Animator light = h.directionalLight.GetComponent<Animator> ();
		h.callLightingEffect ();
		// The light's bool is on at 2 s, off by 10 s and on again by 12 s, so the effect repeats.
		Engine.Run (2);
		Assert.True (light.GetBool ("lighting_effect"));
		Engine.Run (8);
		Assert.False (light.GetBool ("lighting_effect"));
		Engine.Run (2);
		Assert.True (light.GetBool ("lighting_effect"));
	}

	[Fact]
	public void pause_stops_the_game_and_resume_undoes_it(){
		Gameplay_Script_Handler h = play ("Level5");
		h.Ok_dailoug_pressed ();
		Engine.Run (2);
		// Pause shows ad 3 and sets Time.timeScale near 0; audio[0] and audio[2] are the main and
		// third cameras' listeners, in the order Scene adds them.
		h.pause_game_play ();
		Assert.Equal (1, count ("ads: showAd(3)"));
		Assert.True (Time.timeScale < 0.001f);
		Assert.True (h.pause_dailoug.activeSelf);
		Assert.False (h.gp_1.activeSelf || h.audio [0].enabled || h.audio [2].enabled);
		h.resume_game_play ();
		Assert.Equal (1f, Time.timeScale);
		Assert.False (h.pause_dailoug.activeSelf);
		Assert.True (h.gp_1.activeSelf && h.audio [0].enabled && h.audio [2].enabled);
	}

	[Fact]
	public void restart_reloads_the_level_and_home_loads_the_menu(){
		Gameplay_Script_Handler h = play ("Level6");
		h.pause_game_play ();
		h.restart_game_play ();
		Assert.Equal (1f, Time.timeScale);
		Engine.Run (0.1);
		Assert.Equal ("Level6", Application.loadedLevelName);
		// The reload ran Build again, and Build makes a new handler.
		Assert.NotSame (h, Scene.handler);
		Scene.handler.home ();
		Engine.Run (0.1);
		Assert.Equal ("Main_Menu", Application.loadedLevelName);
		// Main_Menu is index 0 of BuildSettings, and Build leaves Scene.handler null for it.
		Assert.Equal (0, Application.loadedLevel);
	}

	[Fact]
	public void completing_a_level_unlocks_the_next_and_shows_the_panel_once(){
		Gameplay_Script_Handler h = play ("Level3", "already_level_unlocked=3", "unlockLevel=3");
		h.level_complete_test = true;
		// One frame after the switch, both unlock values have gone from 3 to 4. With no
		// rate_dialoug yet, the rate-us dialog shows and rate_dialoug becomes 1.
		Engine.Run (0.1);
		Assert.Equal (4, PlayerPrefs.GetInt ("unlockLevel"));
		Assert.Equal (4, PlayerPrefs.GetInt ("already_level_unlocked"));
		Assert.True (h.rate_us_dialoug.activeSelf && h.level_complete.activeSelf);
		Assert.Equal (1, PlayerPrefs.GetInt ("rate_dialoug"));
		Assert.False (h.gp_1.activeSelf);
		Assert.True (Time.timeScale < 0.001f);
		Assert.Equal (1, count ("vibrate"));
		Assert.Equal (1, count ("sound: Level Complete Sound plays"));
		// With already_level_unlocked put back to 3, a further direct call leaves it at 3, and
		// only one LogScreen line appears in all, so completion acts once per load.
		PlayerPrefs.SetInt ("already_level_unlocked", 3);
		h.level_complete_dailoug ();
		Assert.Equal (1, count ("ads: LogScreen(User Completed = Level3)"));
		Assert.Equal (3, PlayerPrefs.GetInt ("already_level_unlocked"));
	}

	[Fact]
	public void failing_a_level_shows_the_fail_panel_once(){
		Gameplay_Script_Handler h = play ("Level7");
		h.level_fail_test = true;
		Engine.Run (0.1);
		Assert.Equal (1, count ("ads: showAd(2)"));
		Assert.Equal (1, count ("sound: Level Fail Sound plays"));
		Assert.Equal (1, count ("vibrate"));
		Assert.True (h.level_fail.activeSelf);
		Assert.False (h.gp_1.activeSelf);
		Assert.True (Time.timeScale < 0.001f);
		// After a fail, a completion call no longer shows the complete panel.
		h.level_fail_dailoug ();
		h.level_complete_dailoug ();
		Assert.Equal (1, count ("ads: LogScreen(User Failed = Level7)"));
		Assert.False (h.level_complete.activeSelf);
	}

	[Fact]
	public void next_loads_the_next_level_or_the_menu_after_a_worlds_last_level(){
		// Each play starts from cleared PlayerPrefs. Next goes on to the following level, except
		// after Level10, where it returns to the menu and sets comingFromGp.
		play ("Level5").next_button_pressed ();
		Engine.Run (0.1);
		Assert.Equal ("Level6", Application.loadedLevelName);
		play ("Level12").next_button_pressed ();
		Engine.Run (0.1);
		Assert.Equal ("Level13", Application.loadedLevelName);
		play ("Level10").next_button_pressed ();
		Engine.Run (0.1);
		Assert.Equal ("Main_Menu", Application.loadedLevelName);
		Assert.Equal ("yes", PlayerPrefs.GetString ("comingFromGp"));
	}

	[Fact]
	public void rate_us_opens_the_store_link_and_not_now_goes_on(){
		Gameplay_Script_Handler h = play ("Level3");
		h.rateUSButton ();
		// The URL is the one Scene set on ConsoliAds.Instance; not now goes on to Level4, as next
		// would.
		Assert.Equal (1, count ("open url: https://store.example/rate_us"));
		h.not_now_rate ();
		Engine.Run (0.1);
		Assert.Equal ("Level4", Application.loadedLevelName);
	}

	[Fact]
	public void the_camera_button_cycles_the_cameras_and_the_alternates_swap_in(){
		Gameplay_Script_Handler h = play ("Level5");
		// Each press moves the view one camera on: main to second to third and back to main.
		h.change_camera_prespective ();
		Assert.True (h.second_camera.activeSelf);
		Assert.False (h.main_camera.activeSelf);
		h.change_camera_prespective ();
		Assert.True (h.third_camera.activeSelf);
		Assert.False (h.second_camera.activeSelf);
		h.change_camera_prespective ();
		Assert.True (h.main_camera.activeSelf);
		Assert.False (h.third_camera.activeSelf);
		h.change_cameras ();
		h.change_camera_prespective ();
		Assert.True (h.second_camera_temp.activeSelf);
		h.change_cameras2 ();
		// Assert.Same compares references, so these checks show the swap methods reassign the
		// camera fields to the alternate objects.
		Assert.Same (h.third_camera_temp2, h.third_camera);
		h.change_cameras_Esc ();
		Assert.Same (h.main_camera_temp, h.main_camera);
		Assert.Same (h.second_camera_temp, h.second_camera);
		h.turn_off_all_cameras ();
		Assert.False (h.main_camera.activeSelf || h.second_camera.activeSelf || h.third_camera.activeSelf);
	}

	[Fact]
	public void the_excavator_button_flips_between_driving_and_digging(){
		Gameplay_Script_Handler h = play ("Level1", "Level1Part1=done");
		// Digging turns the movement controls off, sets the vcs flag and makes the excavator's
		// Rigidbody kinematic; a second press undoes all three.
		h.changeEscavatorControls ();
		Assert.True (h.escavatorEscavateControls.activeSelf && h.vcs.using_escavatorEscavateControls);
		Assert.False (h.escavatorMovementControls.activeSelf);
		Assert.True (h.escavatorObject.GetComponent<Rigidbody> ().isKinematic);
		h.changeEscavatorControls ();
		Assert.True (h.escavatorMovementControls.activeSelf);
		Assert.False (h.escavatorEscavateControls.activeSelf || h.vcs.using_escavatorEscavateControls);
		Assert.False (h.escavatorObject.GetComponent<Rigidbody> ().isKinematic);
	}

	[Fact]
	public void the_bus_light_button_turns_the_lights_on_then_off(){
		Gameplay_Script_Handler h = play ("Level12");
		Image button = h.busLightButton.GetComponent<Image> ();
		h.Bus_lightingCount ();
		Assert.True (h.busLights.activeSelf);
		Assert.Same (h.busLight_On, button.sprite);
		h.Bus_lightingCount ();
		Assert.False (h.busLights.activeSelf);
		Assert.Same (h.busLight_Off, button.sprite);
		Assert.Equal (0, h.busLight_Count);
	}

	[Fact]
	public void the_secondary_dialog_shows_a_message_and_ok_brings_the_buttons(){
		Gameplay_Script_Handler h = play ("Level13");
		h.secondaryDailoug ("Pave the road");
		Assert.True (h.secDialoug.activeSelf);
		Assert.Equal ("Pave the road", Scene.text (h.secDialoug));
		h.okSecondaryDialoug ();
		Assert.False (h.secDialoug.activeSelf);
		Assert.True (h.gp_1.activeSelf);
	}
}
