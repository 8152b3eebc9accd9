/*
 * Starts a training screen with the help screen visible and the drive controls hidden, then drives
 * the controls' Animators as buttons are pressed or triggers are reached.
 */
using UnityEngine;
using UnityEngine.UI;
public class TrainingManager : MonoBehaviour {

	public GameObject helpScr;
	public GameObject accel;
	public GameObject leftBtn;
	public GameObject rightBtn;
	public GameObject rightTrigger;
	public GameObject leftTrigger;
	public GameObject driftBar;
	public CubeTrigger t;

	void Start(){

		helpScr.SetActive (true);
		accel.SetActive (false);
		leftBtn.SetActive (false);
		rightBtn.SetActive (false);




	}


	void Update () {



	}


	public void OnAccelBtn(){
		
		// Sets "accelAnim" to 1 so the accelerator's Animator controller can transition.
		accel.GetComponent<Animator> ().SetInteger ("accelAnim", 1);

	}


	public void OnRightBtn(){


	}


	public void OnLeftBtn(){

		

	}

	public void OnRightTrigger(){

		rightBtn.GetComponent<Animator> ().enabled = true;


	}

	public void OnLeftTrigger(){


		leftBtn.GetComponent<Animator> ().enabled = true;


	}


}
