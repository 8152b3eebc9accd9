/*
 * Runs a four-car shop screen where arrow buttons step a carousel through the cars, showing one
 * car model and its status object at a time. The index carNum picks which PlayerPrefs unlock flag
 * ("Car1Lock" to "Car4Lock") and price apply, so either a purchase button with a price or a next
 * button is shown. Buying deducts from the persisted "TotalCash" and sets that car's flag.
 * Continuing stores the chosen car as "PlayerCar" and loads nextScene asynchronously behind a
 * loading screen. Escape or the back button loads previousScene the same way.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ShopManager : MonoBehaviour {

	//SCENE STRINGS
	public string nextScene;
	public string previousScene;
	public string trainingSession;


	//CAR VARIABLES
	public GameObject car1;
	public GameObject car2;
	public GameObject car3;
	public GameObject car4;
	/// <summary>
	/// Index of the car currently shown, 1 to 4. The arrow handlers branch on it and rewrite it.
	/// </summary>
	public int carNum;
	/// <summary>
	/// Per-car status objects, toggled so that only the shown car's one is active.
	/// </summary>
	public GameObject car1Status;
	public GameObject car2Status;
	public GameObject car3Status;
	public GameObject car4Status;

	//GUI TOOLS
	public GameObject rightArrow;
	public GameObject leftArrow;
	public GameObject nextBtn;
	public GameObject purchaseBtn;
	/// <summary>
	/// Insufficient-balance message. A failed purchase shows it, and either arrow hides it again.
	/// </summary>
	public GameObject insufBlnc;
	public Text price;
	public Text cash;
	public AudioSource mySource;
	public AudioClip btnClick;
	public GameObject loadingScn;

	/// <summary>
	/// Built once in Start and passed to StartCoroutine by every branch of OnNextBtn.
	/// </summary>
	private IEnumerator cortn;
	/// <summary>
	/// Set the first time LoadNxtScn runs, so the loading screen is activated only on that first
	/// run.
	/// </summary>
	private bool once;

	void Start () {

		loadingScn.SetActive (false);

		cortn = LoadNxtScn ();

		// Replaces any inspector-assigned source with the AudioSource on this object, which
		// OnBtnClick plays through.
		mySource = gameObject.GetComponent<AudioSource> ();

		car1.SetActive (true);
		car2.SetActive (false);
		car3.SetActive (false);
		car4.SetActive (false);

		// The carousel starts on car 1 with the left arrow hidden.
		carNum = 1;
		leftArrow.SetActive (false);

		insufBlnc.SetActive (false);


		// If car 1 is already unlocked, the saved cash is kept. Otherwise cash is set to 1200 and
		// drift to 0, which covers car 1's $1000 price and leaves 200.
		if (PlayerPrefs.GetInt ("Car1Lock") == 1) {
			purchaseBtn.SetActive (false);
			nextBtn.SetActive (true);
		} else {

			PlayerPrefs.SetInt ("TotalCash", 1200);
			PlayerPrefs.SetInt ("TotalDrift", 0);


			purchaseBtn.SetActive (true);
			nextBtn.SetActive (false);
			price.text = "$1000";

		}


		car1Status.SetActive (true);
		car2Status.SetActive (false);
		car3Status.SetActive (false);
		car4Status.SetActive (false);
	}
		

	void Update () {
		
		// The cash text is rebuilt from PlayerPrefs each frame, so a deduction by OnPurchasedBtn
		// shows on the next frame.
		cash.text = "Cash $ " + PlayerPrefs.GetInt ("TotalCash").ToString ();


		if (Input.GetKeyDown (KeyCode.Escape)) {
			
			//Escape calls the OnBackBtn function and loads the previous scene.
			OnBackBtn ();

		}




	}





/*---------------------------------------------------------------------------SELECTION CAROUSEL------------------------------------------------------------------------------*/
	public void OnRightArrow(){

        // Moving away clears any insufficient-balance message left by a failed purchase.
        insufBlnc.SetActive(false);
		// Each branch shows the next car and its status, updates the arrows, then shows purchase
		// or next according to that car's lock flag. There is no branch for car 4, and the right
		// arrow is hidden there.
		if (carNum == 1) {

			car1.SetActive (false);
			car2.SetActive (true);
			car3.SetActive (false);
			car4.SetActive (false);

			carNum = 2;
			leftArrow.SetActive (true);
			rightArrow.SetActive (true);

			car1Status.SetActive (false);
			car2Status.SetActive (true);
			car3Status.SetActive (false);
			car4Status.SetActive (false);

			if (PlayerPrefs.GetInt ("Car2Lock") == 1) {
				purchaseBtn.SetActive (false);
				nextBtn.SetActive (true);
			} else {

				purchaseBtn.SetActive (true);
				nextBtn.SetActive (false);
				price.text = "$1500";
			}

		} else if (carNum == 2) {
			
			car1.SetActive (false);
			car2.SetActive (false);
			car3.SetActive (true);
			car4.SetActive (false);

			carNum = 3;
			leftArrow.SetActive (true);
			rightArrow.SetActive (true);

			car1Status.SetActive (false);
			car2Status.SetActive (false);
			car3Status.SetActive (true);
			car4Status.SetActive (false);

			if (PlayerPrefs.GetInt ("Car3Lock") == 1) {
				purchaseBtn.SetActive (false);
				nextBtn.SetActive (true);
			} else {

				purchaseBtn.SetActive (true);
				nextBtn.SetActive (false);
				price.text = "$2000";
			}

		} else if (carNum == 3) {

			car1.SetActive (false);
			car2.SetActive (false);
			car3.SetActive (false);
			car4.SetActive (true);

			carNum = 4;
			leftArrow.SetActive (true);
			// Car 4 is the last step to the right, so the right arrow is hidden.
			rightArrow.SetActive (false);

			car1Status.SetActive (false);
			car2Status.SetActive (false);
			car3Status.SetActive (false);
			car4Status.SetActive (true);

			if (PlayerPrefs.GetInt ("Car4Lock") == 1) {
				purchaseBtn.SetActive (false);
				nextBtn.SetActive (true);
			} else {

				purchaseBtn.SetActive (true);
				nextBtn.SetActive (false);
				price.text = "$2500";
			}

		}


	}


	public void OnLeftArrow(){


        insufBlnc.SetActive(false);

        // From car 1 the carousel wraps to car 4. Left steps from cars 2, 3 and 4 go to cars 1, 2
        // and 3.
        if (carNum == 1) {

			car1.SetActive (false);
			car2.SetActive (false);
			car3.SetActive (false);
			car4.SetActive (true);

			carNum = 4;
			leftArrow.SetActive (true);
			rightArrow.SetActive (false);

			car1Status.SetActive (false);
			car2Status.SetActive (false);
			car3Status.SetActive (false);
			car4Status.SetActive (true);

			if (PlayerPrefs.GetInt ("Car4Lock") == 1) {
				purchaseBtn.SetActive (false);
				nextBtn.SetActive (true);
			} else {

				purchaseBtn.SetActive (true);
				nextBtn.SetActive (false);
				price.text = "$2500";
			}

		} else if (carNum == 2) {

			car1.SetActive (true);
			car2.SetActive (false);
			car3.SetActive (false);
			car4.SetActive (false);

			carNum = 1;
			leftArrow.SetActive (false);
			rightArrow.SetActive (true);

			car1Status.SetActive (true);
			car2Status.SetActive (false);
			car3Status.SetActive (false);
			car4Status.SetActive (false);

			purchaseBtn.SetActive (false);
			nextBtn.SetActive (true);


			// This lock check sets the final visibility of both buttons, replacing the values set
			// just above.
			if (PlayerPrefs.GetInt ("Car1Lock") == 1) {
				purchaseBtn.SetActive (false);
				nextBtn.SetActive (true);
			} else {

				purchaseBtn.SetActive (true);
				nextBtn.SetActive (false);
				price.text = "$1000";
			}

		} else if (carNum == 3) {

			car1.SetActive (false);
			car2.SetActive (true);
			car3.SetActive (false);
			car4.SetActive (false);

			carNum = 2;
			leftArrow.SetActive (true);
			rightArrow.SetActive (true);

			car1Status.SetActive (false);
			car2Status.SetActive (true);
			car3Status.SetActive (false);
			car4Status.SetActive (false);

			if (PlayerPrefs.GetInt ("Car2Lock") == 1) {
				purchaseBtn.SetActive (false);
				nextBtn.SetActive (true);
			} else {

				purchaseBtn.SetActive (true);
				nextBtn.SetActive (false);
				price.text = "$1500";

			}

		} else if (carNum == 4) {

			car1.SetActive (false);
			car2.SetActive (false);
			car3.SetActive (true);
			car4.SetActive (false);

			carNum = 3;
			leftArrow.SetActive (true);
			rightArrow.SetActive (true);

			car1Status.SetActive (false);
			car2Status.SetActive (false);
			car3Status.SetActive (true);
			car4Status.SetActive (false);

			if (PlayerPrefs.GetInt ("Car3Lock") == 1) {
				purchaseBtn.SetActive (false);
				nextBtn.SetActive (true);
			} else {

				purchaseBtn.SetActive (true);
				nextBtn.SetActive (false);
				price.text = "$2000";
			}

		}


	}


	public void OnNextBtn(){


		// The active car model, not carNum, decides the stored "PlayerCar" value of 1 to 4. If no
		// car is active, nothing is stored and no scene loads.
		if (car1.activeInHierarchy == true) {
			PlayerPrefs.SetInt ("PlayerCar", 1);

			if (PlayerPrefs.GetInt ("FirstTime") == 0) {
                StartCoroutine(cortn);
            } else {

				StartCoroutine (cortn);

			}

		} else if (car2.activeInHierarchy == true) {
			PlayerPrefs.SetInt ("PlayerCar", 2);

			StartCoroutine (cortn);

		} else if (car3.activeInHierarchy == true) {
			PlayerPrefs.SetInt ("PlayerCar", 3);

			StartCoroutine (cortn);

		} else if (car4.activeInHierarchy == true) {
			PlayerPrefs.SetInt ("PlayerCar", 4);

			StartCoroutine (cortn);
		}


	}


	/// <summary>
	/// Each branch tests the active car and the cash together, so the else runs both when cash is
	/// short and when no car is active. For example, buying car 1 from 1200 leaves 200, so trying
	/// car 2 at 1500 shows the message and hides the purchase button until an arrow is pressed.
	/// </summary>
	public void OnPurchasedBtn(){

		//This is how players purchase the rest of the vehicles
		if (car1.activeInHierarchy == true && PlayerPrefs.GetInt("TotalCash") >= 1000) {

			// Once the flag below is set, Start and the arrows show the next button for this car
			// instead of the price.
			PlayerPrefs.SetInt ("TotalCash", PlayerPrefs.GetInt ("TotalCash") - 1000);
			PlayerPrefs.SetInt ("Car1Lock", 1);
			purchaseBtn.SetActive (false);
			nextBtn.SetActive (true);

		} else if (car2.activeInHierarchy == true && PlayerPrefs.GetInt("TotalCash") >= 1500) {

			PlayerPrefs.SetInt ("TotalCash", PlayerPrefs.GetInt ("TotalCash") - 1500);
			PlayerPrefs.SetInt ("Car2Lock", 1);
			purchaseBtn.SetActive (false);
			nextBtn.SetActive (true);


		} else if (car3.activeInHierarchy == true && PlayerPrefs.GetInt("TotalCash") >= 2000) {

			PlayerPrefs.SetInt ("TotalCash", PlayerPrefs.GetInt ("TotalCash") - 2000);
			PlayerPrefs.SetInt ("Car3Lock", 1);
			purchaseBtn.SetActive (false);
			nextBtn.SetActive (true);

		} else if (car4.activeInHierarchy == true && PlayerPrefs.GetInt("TotalCash") >= 2500) {

			PlayerPrefs.SetInt ("TotalCash", PlayerPrefs.GetInt ("TotalCash") - 2500);
			PlayerPrefs.SetInt ("Car4Lock", 1);
			purchaseBtn.SetActive (false);
			nextBtn.SetActive (true);

		} else {
			insufBlnc.SetActive (true);
			purchaseBtn.SetActive (false);
		}


	}



	public void OnBtnClick(){

		// PlayOneShot lets the click overlap other clips on the same source instead of replacing
		// them.
		mySource.PlayOneShot (btnClick);

	}


	public void OnBackBtn(){
		// The loading screen is shown before the async load starts, so it stays visible while the
		// previous scene loads.
		loadingScn.SetActive (true);

		StartCoroutine (LoadPreScn ());

	}

	//This allows for the loading sceen to load before loading the scene
	public IEnumerator LoadPreScn(){

		yield return Application.LoadLevelAsync (previousScene);
	}




		/// <summary>
		/// Yields on the async load, so the coroutine ends once nextScene has loaded.
		/// </summary>
		IEnumerator LoadNxtScn(){

		if (!once) {
			once = true;
			loadingScn.SetActive (true);
		}


			yield return Application.LoadLevelAsync (nextScene);

	}
	



}
