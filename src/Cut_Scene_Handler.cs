/*
 * Shows the cut scene at once, then starts a coroutine that shows the contract image ten seconds
 * of game time later.
 */
using UnityEngine;
using System.Collections;

public class Cut_Scene_Handler : MonoBehaviour {

	public GameObject cutSceneGameObject,contract_image;

	public void initalizeCutScene_Level1(){
		cutSceneGameObject.SetActive (true);
		StartCoroutine (delayed_contract ());
	}

	IEnumerator delayed_contract(){
		yield return new WaitForSeconds (10);
		contract_image.SetActive (true);
	}
}
