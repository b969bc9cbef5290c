/*
 * Shows the mixer truck's filler parking spot when level2_Part2 is called.
 */
using UnityEngine;
using System.Collections;

public class ParkingTruck_Mixer : MonoBehaviour {

	public GameObject mixer_truckparkingSpot_withFiller;

	public void level2_Part2(){
		mixer_truckparkingSpot_withFiller.SetActive (true);
	}
}
