/*
 * Runs one gameplay scene. On Awake it resets time, sets up the second part of Level1 or Level2
 * from PlayerPrefs flags, starts the weather audio and then plays a staged loading screen. That
 * screen hands off to an objective dialog, a cut scene or a short message. UI buttons call the
 * public methods to pause, resume, cycle cameras, swap excavator controls and toggle bus lights,
 * while Update watches Escape and two test flags. Completion and failure share one guard flag.
 * Completion also moves the saved unlock progress forward, and the next button reads the same keys
 * to choose which scene loads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Collections.Generic;

public class Gameplay_Script_Handler : MonoBehaviour {

	/// <summary>
	/// The *_temp camera objects are only swapped into the camera slots by the change_cameras
	/// methods. gp_1, gp_2 and gp_3 are the gameplay button groups, always hidden or shown
	/// together.
	/// </summary>
	public GameObject objective_dailoug,gp_1,gp_2,gp_3,main_camera,second_camera,third_camera,main_camera_temp,second_camera_temp,third_camera_temp,second_camera_temp2,third_camera_temp2,loadingScreenObject,pause_dailoug;
	public GameObject level_fail,level_complete,GP_sound;
	/// <summary>
	/// level_complete_or_fail_event stops a second end panel from opening in the same scene load.
	/// The two *_test flags let an end dialog be fired from the inspector, and Update clears each
	/// one after it is used once.
	/// </summary>
	public bool level_complete_or_fail_event,displayAdsOnce,level_complete_test,level_fail_test;
	/// <summary>
	/// These listeners are disabled while paused and enabled again on resume.
	/// </summary>
	public AudioListener[] audio;
	public GameObject rate_us_dialoug,escavatorMovementControls,escavatorEscavateControls;
	public Vehicle_Controls_Selected vcs;
	public bool displayObjectiveDialoug,level9,roadRollerState,painterStateDone;

	public Cut_Scene_Handler csh;
	public GameObject contract_image,directionalLight,escavatorObject,secDialoug,cutSceneCamera,cutSceneGameObject,explosion,cutSceneObject,skip_button11;
	public GameObject busLights,busLightButton;
	/// <summary>
	/// Counts bus light button presses. Bus_lightingCount keeps it in the range 0 to 1 between
	/// calls.
	/// </summary>
	public int busLight_Count;

	public Sprite busLight_On,busLight_Off;

	//for level2 changes
	public GameObject mudOnTruck, destinationHelpers, truck, TruckPostion,parkingSpot_withEscavator,escavatorSand,cutSceneLevel1, mixer_truckparkingSpot_withFiller, cutSceneLevel2;


	/// <summary>
	/// The time scale is reset first because the pause and end panels leave it near zero, and
	/// next_button_pressed loads scenes without restoring it.
	/// </summary>
	void Awake(){
		ConsoliGSSUtills.showBanner();
		Time.timeScale = 1f;
		PlayerPrefs.SetInt("ChartBoastPart", 1);
		// Restores Level1's second part only when part one is done and no replay was requested
		// through playLevel1. Missing string keys read as an empty string, so a fresh save never
		// matches "done".
		if (PlayerPrefs.GetString ("Level1Part1") == "done" && Application.loadedLevelName == "Level1" && PlayerPrefs.GetString("playLevel1") != "yes") {
			level1Part2 ();
		} else if (PlayerPrefs.GetString ("Level1Part2") == "done" && Application.loadedLevelName == "Level2" && PlayerPrefs.GetString("playLevel2") != "yes") {
			level2Part2 ();
		}
		ConsoliAds.Instance.LogScreen("User started playing : " + Application.loadedLevelName);
		// Level9 loops thunder for the whole scene, while Level11 plays one short storm sequence.
		if (Application.loadedLevelName == "Level9") {
			GameObject.Find ("Rain").GetComponent<AudioSource> ().Play ();
			StartCoroutine (delayedThunder ());
		}
		if (Application.loadedLevelName == "Level11") {
			GameObject.Find ("Rain").GetComponent<AudioSource> ().Play ();
			StartCoroutine (delayedThunder_Hurricane ());
		}

		// Started after the part-two setup, so the loading screen runs over the scene in its
		// restored state.
		StartCoroutine(loadScreenDisplay());
	}

	/// <summary>
	/// Switches Level1 into its second phase: the cut scene, parking spot and excavator sand are
	/// turned off, and the truck is moved onto the TruckPostion marker.
	/// </summary>
	void level1Part2(){
	main_camera.SetActive (true);
	cutSceneLevel1.SetActive (false);
	mudOnTruck.SetActive (true);
	destinationHelpers.SetActive (true);
	parkingSpot_withEscavator.SetActive (false);
	escavatorSand.SetActive (false);
	// Copies both position and Euler angles, so the truck takes on the marker's exact pose.
	truck.transform.position = new Vector3 (TruckPostion.transform.position.x, TruckPostion.transform.position.y, TruckPostion.transform.position.z);
	truck.transform.eulerAngles = new Vector3 (TruckPostion.transform.eulerAngles.x, TruckPostion.transform.eulerAngles.y, TruckPostion.transform.eulerAngles.z);
	}

	/// <summary>
	/// Sets up Level2's second phase. The buttons shown here are hidden again right away by
	/// loadScreenDisplay, which Awake starts afterwards.
	/// </summary>
	void level2Part2(){
		main_camera.SetActive (true);
		cutSceneLevel2.SetActive (false);
		destinationHelpers.SetActive (true);
		parkingSpot_withEscavator.SetActive (false);
		show_all_game_play_buttons ();
		truck.transform.position = new Vector3 (TruckPostion.transform.position.x, TruckPostion.transform.position.y, TruckPostion.transform.position.z);
		truck.transform.eulerAngles = new Vector3 (TruckPostion.transform.eulerAngles.x, TruckPostion.transform.eulerAngles.y, TruckPostion.transform.eulerAngles.z);
		// Needs a ParkingTruck_Mixer component on the truck object so it can run its own part-two
		// setup.
		truck.GetComponent<ParkingTruck_Mixer> ().level2_Part2 ();
		show_all_game_play_buttons ();
	}


	/// <summary>
	/// Plays thunder about every 7 seconds: a 5 second wait, the sound, a 2 second wait, then a
	/// fresh copy of this coroutine. It loops until this object stops running coroutines.
	/// </summary>
	IEnumerator delayedThunder(){
		yield return new WaitForSeconds (5);
		GameObject.Find ("ThunderStorm").GetComponent<AudioSource> ().Play ();
		yield return new WaitForSeconds (2);
		StartCoroutine (delayedThunder ());
	}

	/// <summary>
	/// Runs once. Thunder plays twice, 2 seconds apart, then the screaming starts and the rain
	/// stops.
	/// </summary>
	IEnumerator delayedThunder_Hurricane(){
		yield return new WaitForSeconds (2);
		GameObject.Find ("ThunderStorm").GetComponent<AudioSource> ().Play ();
		yield return new WaitForSeconds (2);
		GameObject.Find ("ThunderStorm").GetComponent<AudioSource> ().Play ();
		GameObject.Find ("People Screaming").GetComponent<AudioSource> ().Play ();
		GameObject.Find ("Rain").GetComponent<AudioSource> ().Stop ();

	}



	/// <summary>
	/// Turns on each child of the loading panel in turn, 0.2 scaled seconds apart. For example, 5
	/// children take about 1 second before the panel closes. It then picks what the level shows
	/// first.
	/// </summary>
	IEnumerator loadScreenDisplay()
	{
		loadingScreenObject.SetActive (true);
		hide_all_game_play_buttons ();
		for (int i = 0; i < loadingScreenObject.transform.childCount; i++) {
			loadingScreenObject.transform.GetChild (i).gameObject.SetActive (true);
			yield return new WaitForSeconds (0.2f);

		}

		loadingScreenObject.SetActive (false);
		// The inspector flag displayObjectiveDialoug takes priority over every level-specific
		// branch below.
		if (displayObjectiveDialoug) {
			display_objective_dailoug ();
		} else if (Application.loadedLevelName == "Level1" && PlayerPrefs.GetString("Level1Part1") != "done" || Application.loadedLevelName == "Level1" && PlayerPrefs.GetString("playLevel1") == "yes") {
			hide_all_game_play_buttons ();
			csh.initalizeCutScene_Level1 ();

		} else if (Application.loadedLevelName == "Level1" && PlayerPrefs.GetString("Level1Part1") == "done" && PlayerPrefs.GetString("playLevel1") != "yes") {
			secondaryDailoug ("Dump the escavated sand to create concreate mixture");

		} else if (Application.loadedLevelName == "Level2" && PlayerPrefs.GetString("Level1Part2") != "done" || Application.loadedLevelName == "Level2" && PlayerPrefs.GetString("playLevel2") == "yes") {
			hide_all_game_play_buttons ();
			// Starts the spline camera move. delayed_cutScene2 then turns the camera off after 10
			// seconds and shows the objective.
			cutSceneCamera.GetComponent<SWS.splineMove> ().enabled =true;
			StartCoroutine (delayed_cutScene2 ());
		} else if (Application.loadedLevelName == "Level11") {
			hide_all_game_play_buttons ();
			// The skip button is offered only after the Level11 cut scene has finished once,
			// because delayed_cutScene_level11 is what stores the "yes".
			if (PlayerPrefs.GetString ("cut_SceneLevel11") == "yes") {
				skip_button11.SetActive (true);
			} else {
				skip_button11.SetActive (false);
			}
			StartCoroutine (delayed_cutScene_level11 ());
		}

	}

	IEnumerator delayed_cutScene2(){
		hide_all_game_play_buttons ();
		yield return new WaitForSeconds (10);
		cutSceneCamera.SetActive (false);
		display_objective_dailoug ();
	}

	/// <summary>
	/// Shows the explosion at 6 seconds, marks the cut scene as seen at 8 seconds, and ends it
	/// through the same path as the skip button.
	/// </summary>
	IEnumerator delayed_cutScene_level11(){
		yield return new WaitForSeconds (6);
		explosion.SetActive (true);
		yield return new WaitForSeconds (2);
		PlayerPrefs.SetString ("cut_SceneLevel11", "yes");
		skip_Button_Level11 ();
	}

	/// <summary>
	/// Ends the Level11 cut scene and sets the crane flag on vcs before the objective opens.
	/// </summary>
	public void skip_Button_Level11(){
		cutSceneObject.SetActive (false);
		show_all_game_play_buttons ();
		main_camera.SetActive (true);
		skip_button11.SetActive (false);
		vcs.using_craneMachinery = true;
		display_objective_dailoug ();
	}
	public void callLightingEffect(){
		StartCoroutine (delayedLightinigEffect ());
	}

	/// <summary>
	/// Sets the animator bool to false, then to true 2 seconds later, and repeats every 10 seconds
	/// with a new coroutine. Each call to callLightingEffect starts another such loop.
	/// </summary>
	IEnumerator delayedLightinigEffect(){
		directionalLight.GetComponent<Animator> ().SetBool ("lighting_effect", false);
		yield return new WaitForSeconds (2);
		directionalLight.GetComponent<Animator> ().SetBool ("lighting_effect", true);
		yield return new WaitForSeconds (8);
		StartCoroutine (delayedLightinigEffect ());
	}

	/// <summary>
	/// Toggles the lights. From 0 a press makes it 1 and turns them on. From 1 a press makes it 2,
	/// which turns them off and resets it to 0.
	/// </summary>
	public void Bus_lightingCount(){
		busLight_Count = busLight_Count + 1;
		if (busLight_Count == 1) {
			busLightButton.GetComponent<Image> ().sprite = busLight_On;
			busLights.SetActive (true);
		} 

		if (busLight_Count == 2) {
			busLightButton.GetComponent<Image> ().sprite = busLight_Off;
			busLights.SetActive (false);
			busLight_Count = 0;
		}

	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// Escape, which is also the Android back button, opens the pause panel.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			pause_game_play ();	
		}

		// Each test flag is cleared before its dialog opens, so the dialog opens only once per
		// setting.
		if(level_complete_test){
			level_complete_test = false;
			level_complete_dailoug ();
		}

		if(level_fail_test){
			level_fail_test = false;
			level_fail_dailoug ();
		}
		print (PlayerPrefs.GetString ("Level2Part1") + PlayerPrefs.GetString ("playLevel2"));
	}
	public void rateUSButton(){
		ConsoliAds.Instance.LogScreen("Rate us Clicked in GamePlay");
		Application.OpenURL (ConsoliAds.Instance.RateUsURL ());
	}

	public void hide_all_game_play_buttons(){
		gp_1.SetActive (false);
		gp_2.SetActive (false);
		gp_3.SetActive (false);
	}

	public void show_all_game_play_buttons(){
		gp_1.SetActive (true);
		gp_2.SetActive (true);
		gp_3.SetActive (true);
	}

	/// <summary>
	/// Shows the panel, then fills in its text for the current scene.
	/// </summary>
	void display_objective_dailoug(){
		objective_dailoug.SetActive (true);
		objective_text ();
	}

	/// <summary>
	/// The text lives on the first child of the panel's first child. Scenes with no branch here,
	/// such as Level1 and Level9, keep whatever text the panel already has.
	/// </summary>
	void objective_text(){
		if (Application.loadedLevelName == "Level2") {
			objective_dailoug.transform.GetChild (0).GetChild(0).GetComponent<Text> ().text = "Fill the Mixer truck with concrete mixture.";
		} else if (Application.loadedLevelName == "Level3") {
			objective_dailoug.transform.GetChild (0).GetChild(0).GetComponent<Text> ().text = "Pickup concrete blocks and place them on the house using crane.";
		} else if (Application.loadedLevelName == "Level4") {
			objective_dailoug.transform.GetChild (0).GetChild(0).GetComponent<Text> ().text = "Select your color scheme as you require.";
		} else if (Application.loadedLevelName == "Level5") {
			objective_dailoug.transform.GetChild (0).GetChild(0).GetComponent<Text> ().text = "Pickup the road constructors and transport them to offroad area.";
		} else if (Application.loadedLevelName == "Level6") {
			objective_dailoug.transform.GetChild (0).GetChild(0).GetComponent<Text> ().text = "Dump the tar on the dirt patch to start road pavement.";
		} else if (Application.loadedLevelName == "Level7") {
			objective_dailoug.transform.GetChild (0).GetChild(0).GetComponent<Text> ().text = "Use the Road Roller and damp down the dumped tar.";
		} else if (Application.loadedLevelName == "Level8") {
			objective_dailoug.transform.GetChild (0).GetChild(0).GetComponent<Text> ().text = "Use the Road Painter and paint the road lines.";
		} else if (Application.loadedLevelName == "Level10") {
			objective_dailoug.transform.GetChild (0).GetChild(0).GetComponent<Text> ().text = "Offroad path has been damaged build a complete road to connect the two cities.";
		} else if (Application.loadedLevelName == "Level11") {
			objective_dailoug.transform.GetChild (0).GetChild(0).GetComponent<Text> ().text = "The Vital City has been damaged quite badly you need to resurrect this city by first clearing the debris from the road to be build again.";
		} else if (Application.loadedLevelName == "Level12") {
			objective_dailoug.transform.GetChild (0).GetChild(0).GetComponent<Text> ().text = "Use Dump truck to dump the tar on the damaged road to start first phase of rebuilding.";
		} else if (Application.loadedLevelName == "Level13") {
			objective_dailoug.transform.GetChild (0).GetChild(0).GetComponent<Text> ().text = "Use the road roller to pave the tar on road.";
		} else if (Application.loadedLevelName == "Level14") {
			objective_dailoug.transform.GetChild (0).GetChild(0).GetComponent<Text> ().text = "Use the painter manchine to paint the road indication lines.";
		} else if (Application.loadedLevelName == "Level15") {
			objective_dailoug.transform.GetChild (0).GetChild(0).GetComponent<Text> ().text = "Clear the sand piles from the damaged roads.";
		}
	}

	/// <summary>
	/// Turns off all three slots as they point now, which may be the swapped-in objects.
	/// </summary>
	public void turn_off_all_cameras(){
		main_camera.SetActive (false);
		second_camera.SetActive (false);
		third_camera.SetActive (false);

	}

	/// <summary>
	/// Only the references are reassigned; nothing is switched on or off. Later calls to
	/// change_camera_prespective and turn_off_all_cameras then act on the new objects.
	/// </summary>
	public void change_cameras(){
		second_camera = second_camera_temp;
		third_camera = third_camera_temp;
	}

	/// <summary>
	/// Also replaces the main slot, so the camera cycle starts from main_camera_temp.
	/// </summary>
	public void change_cameras_Esc(){
		main_camera = main_camera_temp;
		second_camera = second_camera_temp;
		third_camera = third_camera_temp;
	}

	public void change_cameras2(){
		second_camera = second_camera_temp2;
		third_camera = third_camera_temp2;
	}

	/// <summary>
	/// Chooses the direction of the toggle from whichever panel is active now. While digging, the
	/// excavator's Rigidbody is made kinematic so physics does not move it. The null checks let
	/// scenes with no escavatorObject still switch panels.
	/// </summary>
	public void changeEscavatorControls(){
		if (escavatorMovementControls.activeSelf) {
		
			escavatorMovementControls.SetActive (false);
			escavatorEscavateControls.SetActive (true);
			vcs.escavator_EscavateControls_Initialize ();
			if (escavatorObject != null) {
				escavatorObject.GetComponent<Rigidbody> ().isKinematic = true;
			}
		
		} else {
			escavatorMovementControls.SetActive (true);
			escavatorEscavateControls.SetActive (false);
			vcs.escavator_EscavateControls_Off();
			if (escavatorObject != null) {
				escavatorObject.GetComponent<Rigidbody> ().isKinematic = false;
			}

		}
	}


	/// <summary>
	/// Closes the contract screen and gives the player the main camera and buttons.
	/// </summary>
	public void Ok_Contract_Pressed(){
		main_camera.SetActive (true);

		cutSceneGameObject.SetActive (false);
		contract_image.SetActive (false);
		show_all_game_play_buttons ();
	}

	/// <summary>
	/// In Level4 the cut scene camera animation starts and the buttons return after 6 seconds
	/// instead of 2.
	/// </summary>
	public void Ok_dailoug_pressed(){
		objective_dailoug.SetActive (false);
		if (Application.loadedLevelName == "Level4") {
			cutSceneCamera.GetComponent<Animator> ().enabled = true;
		}


		if(Application.loadedLevelName != "Level4"){
		StartCoroutine(show_game_play_buttons_after(2f));
		}
		else
		StartCoroutine(show_game_play_buttons_after(6f));
		
	}

	/// <summary>
	/// The wait uses scaled time, so it stalls if the game is paused before it ends. In Level4 it
	/// also hands over from the cut scene camera to the main camera.
	/// </summary>
	IEnumerator show_game_play_buttons_after(float wait_time)
	{
		yield return new WaitForSeconds (wait_time);
		if (Application.loadedLevelName == "Level4") {
			cutSceneCamera.SetActive (false);
			main_camera.SetActive (true);
		}

		show_all_game_play_buttons ();
	}
	/// <summary>
	/// In Level8 the first press also lets the Road Painter respond to physics and stops gp_2's
	/// animation.
	/// </summary>
	public void change_camera_prespective(){
		GameObject.Find ("Button Sound").GetComponent<AudioSource> ().Play ();
		if(Application.loadedLevelName == "Level8"){
			
				GameObject.Find ("Road Painter").GetComponent<Rigidbody> ().isKinematic = false;
				gp_2.GetComponent<Animator> ().enabled = false;
		}

		// Cycles through the cameras: main to second, second to third, third back to main. If none
		// is active, nothing changes.
		if (main_camera.activeSelf == true) {
			main_camera.SetActive (false);
			second_camera.SetActive (true);
			third_camera.SetActive (false);
			} else if (second_camera.activeSelf == true) {
			main_camera.SetActive (false);
			second_camera.SetActive (false);
			third_camera.SetActive (true);
		} else if (third_camera.activeSelf == true) {
			main_camera.SetActive (true);
			second_camera.SetActive (false);
			third_camera.SetActive (false);
		}
	
	}
	/// <summary>
	/// The message goes on the first child of the panel's first child, as in objective_text.
	/// </summary>
	public void secondaryDailoug(string message){
		secDialoug.SetActive (true);
		secDialoug.transform.GetChild (0).GetChild (0).GetComponent<Text> ().text = message;
	}

	/// <summary>
	/// Level10 keeps the gameplay buttons hidden after this message is closed.
	/// </summary>
	public void okSecondaryDialoug(){

		secDialoug.SetActive (false);
		if(Application.loadedLevelName != "Level10"){
		show_all_game_play_buttons ();
		}

	}

	/// <summary>
	/// Closes the message without bringing the buttons back.
	/// </summary>
	public void okButtonForBus(){

		secDialoug.SetActive (false);

	}

	/// <summary>
	/// Shows an ad, mutes the scene by disabling the listeners, and sets time almost to zero. This
	/// also freezes every coroutine waiting on WaitForSeconds.
	/// </summary>
	public void pause_game_play(){
		ConsoliGSSUtills.showAd(3);
		GameObject.Find ("Button Sound").GetComponent<AudioSource> ().Play ();
		foreach (AudioListener a in audio) {
			a.enabled = false;
		}

		hide_all_game_play_buttons ();
		Time.timeScale = 0.0000001f;
		pause_dailoug.SetActive (true);
	}

	/// <summary>
	/// Undoes pause_game_play step by step and restores normal time.
	/// </summary>
	public void resume_game_play(){
		GameObject.Find ("Button Sound").GetComponent<AudioSource> ().Play ();
		foreach (AudioListener a in audio) {
			a.enabled = true;
		}
		show_all_game_play_buttons ();
		Time.timeScale = 1;
		pause_dailoug.SetActive (false);
	}

	/// <summary>
	/// Time is restored before reloading the current scene.
	/// </summary>
	public void restart_game_play(){
		ConsoliAds.Instance.LogScreen("User restarted = "+Application.loadedLevelName);
		GameObject.Find ("Button Sound").GetComponent<AudioSource> ().Play ();
		Time.timeScale = 1f;
		Application.LoadLevel (Application.loadedLevelName);
	}

	public void home(){
		GameObject.Find ("Button Sound").GetComponent<AudioSource> ().Play ();
		Time.timeScale = 1;

		Application.LoadLevel ("Main_Menu");
	}

	/// <summary>
	/// Declining the rating goes straight to the next scene.
	/// </summary>
	public void not_now_rate(){
		ConsoliAds.Instance.LogScreen("User Choose not to Rate");
		GameObject.Find ("Button Sound").GetComponent<AudioSource>().Play();
		next_button_pressed();
	}

	/// <summary>
	/// The ad is requested on every call, even after the guard is set. The vibration, sound and
	/// panel happen only once per scene load.
	/// </summary>
	public void level_fail_dailoug(){
		ConsoliGSSUtills.showAd(2);
		if (level_complete_or_fail_event == false) {
			level_complete_or_fail_event = true;
			ConsoliAds.Instance.LogScreen("User Failed = "+Application.loadedLevelName);
			GameObject.Find ("Level Fail Sound").GetComponent<AudioSource> ().Play ();
			hide_all_game_play_buttons ();
			Handheld.Vibrate();
			Time.timeScale = 0.0000001f;
			level_fail.SetActive (true);
		}

	}

	/// <summary>
	/// Shares the guard flag with level_fail_dailoug, so whichever of the two runs first is the
	/// only one that shows a panel.
	/// </summary>
	public void level_complete_dailoug(){
		ConsoliGSSUtills.showAd(2);
		if (level_complete_or_fail_event == false) {
			level_complete_or_fail_event = true;
			ConsoliAds.Instance.LogScreen("User Completed = "+Application.loadedLevelName);

			// Each level checks already_level_unlocked against its own stage and that unlockLevel
			// is below 15, then raises both. For example, finishing Level3 with stage 3 saves
			// unlockLevel 4 and stage 4; finishing Level3 again finds stage 4 and changes nothing.
			// For Level1 the stage reads as 1 when the key is missing.
			if(Application.loadedLevelName == "Level1" && PlayerPrefs.GetInt ("already_level_unlocked", 1) == 1 && PlayerPrefs.GetInt ("unlockLevel") < 15 && PlayerPrefs.GetString("Level1Tasks") == "done"){
				
					
						PlayerPrefs.SetInt ("unlockLevel", 2);
						PlayerPrefs.SetInt ("already_level_unlocked", 2);
				
					
				
			}
		 else if(Application.loadedLevelName == "Level2"  && PlayerPrefs.GetInt ("already_level_unlocked") == 2 && PlayerPrefs.GetInt ("unlockLevel") < 15 && PlayerPrefs.GetString("Level2Tasks") == "done"){
				

						PlayerPrefs.SetInt ("unlockLevel", 3);
						PlayerPrefs.SetInt ("already_level_unlocked", 3);

		
				}
		else if(Application.loadedLevelName == "Level3" && PlayerPrefs.GetInt ("already_level_unlocked") == 3 && PlayerPrefs.GetInt ("unlockLevel") < 15){


						// The rating dialog opens once per save, because rate_dialoug is set to 1
						// before the panel shows.
						if (Application.loadedLevelName == "Level3" && PlayerPrefs.GetInt ("rate_dialoug") == 0) {
							PlayerPrefs.SetInt ("rate_dialoug", 1);
							rate_us_dialoug.SetActive (true);
						}
						PlayerPrefs.SetInt ("unlockLevel", 4);
						PlayerPrefs.SetInt ("already_level_unlocked", 4);


				}

			else if(Application.loadedLevelName == "Level4" && PlayerPrefs.GetInt ("already_level_unlocked") == 4 && PlayerPrefs.GetInt ("unlockLevel") < 15){


						
						PlayerPrefs.SetInt ("unlockLevel", 5);
						PlayerPrefs.SetInt ("already_level_unlocked", 5);
						// Finishing Level4 also saves the unlockWorld2 flag.
						PlayerPrefs.SetString("unlockWorld2","yes");


				}
			else if(Application.loadedLevelName == "Level5" && PlayerPrefs.GetInt ("already_level_unlocked") == 5 && PlayerPrefs.GetInt ("unlockLevel") < 15){


						PlayerPrefs.SetInt ("unlockLevel", 6);
						PlayerPrefs.SetInt ("already_level_unlocked", 6);


				}
		else if(Application.loadedLevelName == "Level6" && PlayerPrefs.GetInt ("already_level_unlocked") == 6 && PlayerPrefs.GetInt ("unlockLevel") < 15){
						PlayerPrefs.SetInt ("unlockLevel", 7);
				}

		else if(Application.loadedLevelName == "Level7" && PlayerPrefs.GetInt ("already_level_unlocked") == 6 && PlayerPrefs.GetInt ("unlockLevel") < 15){


						PlayerPrefs.SetInt ("unlockLevel", 8);
						PlayerPrefs.SetInt ("already_level_unlocked", 7);


				}
		else if(Application.loadedLevelName == "Level8" && PlayerPrefs.GetInt ("already_level_unlocked") == 7 && PlayerPrefs.GetInt ("unlockLevel") < 15){


						PlayerPrefs.SetInt ("unlockLevel", 9);
						PlayerPrefs.SetInt ("already_level_unlocked", 8);


				}

		else if(Application.loadedLevelName == "Level9" && PlayerPrefs.GetInt ("already_level_unlocked") == 8 && PlayerPrefs.GetInt ("unlockLevel") < 15){


						PlayerPrefs.SetInt ("unlockLevel",10);
						PlayerPrefs.SetInt ("already_level_unlocked", 9);


				}

		else if(Application.loadedLevelName == "Level10" && PlayerPrefs.GetInt ("already_level_unlocked") == 9 && PlayerPrefs.GetInt ("unlockLevel") < 15){


						PlayerPrefs.SetInt ("unlockLevel", 11);
						PlayerPrefs.SetInt ("already_level_unlocked", 10);
						// Finishing Level10 also saves the unlockWorld3 flag.
						PlayerPrefs.SetString("unlockWorld3","yes");
				}
		else if(Application.loadedLevelName == "Level11" && PlayerPrefs.GetInt ("already_level_unlocked") == 10 && PlayerPrefs.GetInt ("unlockLevel") < 15){


						PlayerPrefs.SetInt ("unlockLevel", 12);
						PlayerPrefs.SetInt ("already_level_unlocked", 11);


				}

		else if(Application.loadedLevelName == "Level12" && PlayerPrefs.GetInt ("already_level_unlocked") == 11 && PlayerPrefs.GetInt ("unlockLevel") < 15){


						PlayerPrefs.SetInt ("unlockLevel", 13);
						PlayerPrefs.SetInt ("already_level_unlocked", 12);


				}
		else if(Application.loadedLevelName == "Level13" && PlayerPrefs.GetInt ("already_level_unlocked") == 12 && PlayerPrefs.GetInt ("unlockLevel") < 15){


						PlayerPrefs.SetInt ("unlockLevel", 14);
						PlayerPrefs.SetInt ("already_level_unlocked", 13);


				}
		else if(Application.loadedLevelName == "Level14" && PlayerPrefs.GetInt ("already_level_unlocked") == 13 && PlayerPrefs.GetInt ("unlockLevel") < 15){


						PlayerPrefs.SetInt ("unlockLevel", 15);
						PlayerPrefs.SetInt ("already_level_unlocked", 14);


				}
		else if(Application.loadedLevelName == "Level15" && PlayerPrefs.GetInt ("already_level_unlocked") == 14 && PlayerPrefs.GetInt ("unlockLevel") < 15){


						PlayerPrefs.SetInt ("unlockLevel", 16);
						PlayerPrefs.SetInt ("already_level_unlocked", 15);


				}

			// A finished replay clears its play flag and marks the level's tasks or part as done,
			// so next_button_pressed goes forward.
			if(Application.loadedLevelName == "Level1" && PlayerPrefs.GetString ("playLevel1") == "yes"){
				PlayerPrefs.DeleteKey ("playLevel1");
				PlayerPrefs.SetString ("Level1Tasks", "done");
			}
			if(Application.loadedLevelName == "Level2" && PlayerPrefs.GetString ("playLevel2") == "yes"){
				PlayerPrefs.DeleteKey ("playLevel2");
				PlayerPrefs.SetString ("Level1Part2", "done");
			}

		Handheld.Vibrate();
			GameObject.Find ("Level Complete Sound").GetComponent<AudioSource>().Play();
			hide_all_game_play_buttons ();
			// As with pausing, time is set almost to zero, which freezes scaled waits while the
			// panel is open.
			Time.timeScale = 0.0000001f;
			level_complete.SetActive (true);

		
		}
	}

	/// <summary>
	/// Chooses the next scene from the current scene and the saved flags. Level1 and Level2 are
	/// each reloaded once for their second part before the game moves to the next build index.
	/// </summary>
	public void next_button_pressed(){
		GameObject.Find ("Button Sound").GetComponent<AudioSource>().Play();
		// After Level1's tasks are done the first time, part one is marked and the same scene
		// reloads. Awake then starts part two.
		if (Application.loadedLevelName == "Level1" && PlayerPrefs.GetString("Level1Tasks") == "done" && PlayerPrefs.GetString("Level1Part1") != "done") {
			PlayerPrefs.SetString ("Level1Part1", "done");
			Application.LoadLevel (Application.loadedLevelName);
		} else if(PlayerPrefs.GetString("Level1Tasks") == "done" && Application.loadedLevelName == "Level1"){
			PlayerPrefs.SetString("playLevel2","yes");
			Application.LoadLevel (Application.loadedLevel+1);
		}

		// Reloads Level2 while its tasks are not done and its part marker is set.
		if(Application.loadedLevelName == "Level2" && PlayerPrefs.GetString("Level2Tasks") != "done" && PlayerPrefs.GetString("Level1Part2") == "done") {
			print ("i am here");
			PlayerPrefs.SetString("Level1Part2","done");
			Application.LoadLevel(Application.loadedLevelName);
		} else if (PlayerPrefs.GetString("Level2Tasks") == "done" && Application.loadedLevelName == "Level2") {
			print ("now i am here");
			Application.LoadLevel (Application.loadedLevel + 1);
		}

		// Level12 returns to build index 0.
		if(Application.loadedLevelName == "Level12"){
			Application.LoadLevel (0);
		}

		// Level4, Level10 and Level15 each set comingFromGp and return to build index 0.
		if(Application.loadedLevelName == "Level4"){
			PlayerPrefs.SetString ("comingFromGp", "yes");
			Application.LoadLevel (0);
		
		}

		else if(Application.loadedLevelName == "Level10"){
			PlayerPrefs.SetString ("comingFromGp", "yes");
			Application.LoadLevel (0);

		}

		else if(Application.loadedLevelName == "Level15"){
			PlayerPrefs.SetString ("comingFromGp", "yes");
			Application.LoadLevel (0);

		} else if(Application.loadedLevelName != "Level1" && Application.loadedLevelName != "Level2"){
			Application.LoadLevel (Application.loadedLevel+1);
		}

	}

}
