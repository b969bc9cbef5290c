/*
 * Holds two public flags for the controls in use; only the dig-controls flag has setter methods
 * here.
 */
using UnityEngine;
using System.Collections;

public class Vehicle_Controls_Selected : MonoBehaviour {

	public bool using_craneMachinery,using_escavatorEscavateControls;

	public void escavator_EscavateControls_Initialize(){
		using_escavatorEscavateControls = true;
	}

	public void escavator_EscavateControls_Off(){
		using_escavatorEscavateControls = false;
	}
}
