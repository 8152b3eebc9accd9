/*
 * Runs one drift level. It shows the car chosen by PlayerCar, zeroes the per-run CurrentDrift and
 * CurrentCash that CalculateSlip and CoinCollection add to, and checks them each frame against the
 * level's targets. Meeting a target sets onceLevelComplete, which also stops CalculateSlip
 * scoring. Three seconds later OnlevelComplete unlocks a track and adds the run to TotalCash and
 * TotalDrift. DamageManager calls DestroyPlayer, which leads to the fail screen three seconds
 * later. OnResumeBtn, OnHomeBtn, OnRestartBtn and OnStartUp set Time.timeScale back to 1.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

    /// <summary>
    /// Chooses the target row in Update and the unlock key in OnlevelComplete; values 0 to 3 have
    /// entries.
    /// </summary>
    public int GameLevel;

    public GameObject car1;
    public GameObject car2;
    public GameObject car3;
    public GameObject car4;

    public GameObject DestroyEffect;
    public Text totalCash;
    public Text totalDrift;

    public string nextScene;
    public string mainMenu;
    public string currentScene;
    public GameObject LevelFailScrn;
    public GameObject LevelCompleteScrn;
    public GameObject PauseScrn;
    /// <summary>
    /// Set once a target is met; CalculateSlip reads it to stop scoring, and it keeps the
    /// completion Invoke from being queued twice.
    /// </summary>
    public bool onceLevelComplete;
    public AudioSource mySource;
    public AudioClip crashed;
    public Text preCash;
    public Text preDrift;
    public GameObject loadingScn;
    IEnumerator cortn;
    bool once=false;
    public GameObject BG;
              void Awake () {
        BG.SetActive(true);
        loadingScn.SetActive(false);
               // Only values 1 to 4 change the cars; any other value, including 0 for a missing
               // key, leaves each car as placed in the scene.
               if(PlayerPrefs.GetInt("PlayerCar")==1){ 
            car1.SetActive(true);
            car2.SetActive(false);
            car3.SetActive(false);
            car4.SetActive(false);
        }
        else if(PlayerPrefs.GetInt("PlayerCar")==2){
               car1.SetActive(false);
            car2.SetActive(true);
            car3.SetActive(false);
            car4.SetActive(false);
        }
        else if(PlayerPrefs.GetInt("PlayerCar")==3){
             car1.SetActive(false);
            car2.SetActive(false);
            car3.SetActive(true);
            car4.SetActive(false);
        }
        else if(PlayerPrefs.GetInt("PlayerCar")==4){
               car1.SetActive(false);
            car2.SetActive(false);
            car3.SetActive(false);
            car4.SetActive(true);
        }
        ZalrefenSdk.Instance.ShowSequence(1);
        ZalrefenSdk.Instance.HideBanner();
        }
        void Start () {
            mySource=gameObject.GetComponent<AudioSource>();
        // Clearing here, before the first frame's Update, keeps totals left from an earlier run
        // from counting toward this level's targets.
        PlayerPrefs.SetInt("CurrentDrift", 0);
        PlayerPrefs.SetInt("CurrentCash", 0);
		}

	// Update is called once per frame
	void Update () {
        if(Input.GetKeyDown(KeyCode.Escape)){
            OnPauseBtn();
        }
       // The checks use strict greater-than, so level 0 needs at least 200 drift and 500 cash,
       // which is five 100-cash coins.
       if(PlayerPrefs.GetInt("CurrentDrift")>199 && PlayerPrefs.GetInt("CurrentCash")>400 && GameLevel==0){
           if(!onceLevelComplete){
               onceLevelComplete = true;
               Invoke("OnlevelComplete", 3f);
           }
       }
       else if(PlayerPrefs.GetInt("CurrentDrift")>399 && PlayerPrefs.GetInt("CurrentCash")>900 && GameLevel==1){
           if(!onceLevelComplete){
               onceLevelComplete=true;
               Invoke("OnlevelComplete", 3f);
           }
       }
        else if(PlayerPrefs.GetInt("CurrentDrift")>599 && PlayerPrefs.GetInt("CurrentCash")>1400 && GameLevel==2){
           if(!onceLevelComplete){
               onceLevelComplete=true;
               Invoke("OnlevelComplete", 3f);
           }
       } else if(PlayerPrefs.GetInt("CurrentDrift")>799 && PlayerPrefs.GetInt("CurrentCash")>1900 && GameLevel==3){
           if(!onceLevelComplete){
               onceLevelComplete=true;
               Invoke("OnlevelComplete", 3f);
           }
       }
        else if(PlayerPrefs.GetInt("CurrentDrift")>999 && PlayerPrefs.GetInt("CurrentCash")>2400 && GameLevel==3){
           if(!onceLevelComplete){
               onceLevelComplete = true;
               Invoke("OnlevelComplete", 3f);
           }
       }

	}

    public void OnlevelComplete () {
        if(GameLevel==0){
            // Level 0 sets LevelFree, 1 sets LevelDesert and 2 sets LevelCity, the flags
            // LevelManager reads to show and allow tracks.
            PlayerPrefs.SetInt("LevelFree", 1);
        }
        else if(GameLevel==1){
            PlayerPrefs.SetInt("LevelDesert", 1);
        }
        else if(GameLevel==2){
            PlayerPrefs.SetInt("LevelCity", 1);
        }
        else if(GameLevel==3){
            // Level 3 is the last track, so it unlocks none; its totals are added and shown below.
        }


        preCash.text = PlayerPrefs.GetInt("TotalCash").ToString("F0");
        preDrift.text = PlayerPrefs.GetInt("TotalDrift").ToString("F0");
        LevelCompleteScrn.SetActive(true);
        // The old totals were shown above; now the run is added, so a stored TotalCash of 1000
        // plus a run's 500 saves and shows 1500.
        int myCash = PlayerPrefs.GetInt("TotalCash") + PlayerPrefs.GetInt("CurrentCash");
        PlayerPrefs.SetInt("TotalCash", myCash);
        totalCash.text = myCash.ToString();
        int myDrift = PlayerPrefs.GetInt("TotalDrift") + PlayerPrefs.GetInt("CurrentDrift");
        PlayerPrefs.SetInt("TotalDrift", myDrift);
        totalDrift.text = myDrift.ToString("F0");
        ZalrefenSdk.Instance.ShowSequence(2);
    }

    /// <summary>
    /// Hides whichever car PlayerPrefs selects and spawns the effect at that car's position and
    /// rotation.
    /// </summary>
    public void DestroyPlayer () {
        mySource.PlayOneShot(crashed);
        if(PlayerPrefs.GetInt("PlayerCar")==1){
        car1.SetActive(false);
        Instantiate(DestroyEffect, car1.transform.position, car1.transform.rotation);
        }
        else if(PlayerPrefs.GetInt("PlayerCar")==2){
         car2.SetActive(false);
         Instantiate(DestroyEffect, car2.transform.position, car2.transform.rotation);
        }
        else if(PlayerPrefs.GetInt("PlayerCar")==3){
         car3.SetActive(false);
         Instantiate(DestroyEffect, car3.transform.position, car3.transform.rotation);
        }
        else if(PlayerPrefs.GetInt("PlayerCar")==4){
         car4.SetActive(false);
         Instantiate(DestroyEffect, car4.transform.position, car4.transform.rotation);
        }
        // Invoke runs on scaled time, so pausing during these three seconds also holds back the
        // fail screen.
        Invoke("OnLevelFail" ,3f);
    }

    public void OnLevelFail () {
        LevelFailScrn.SetActive(true);
        // A failed run still sets the LevelFree and LevelDesert flags to 1.
        PlayerPrefs.SetInt("LevelFree", 1);
        PlayerPrefs.SetInt("LevelDesert", 1);
        ZalrefenSdk.Instance.ShowSequence(2);
    }

    public void OnPauseBtn () {
     PauseScrn.SetActive(true);
     ZalrefenSdk.Instance.ShowSequence(2);
     // A zero time scale also freezes physics and every pending Invoke until a button sets it back
     // to 1.
     Time.timeScale = 0;
    }

    public void OnResumeBtn () {
        Time.timeScale = 1;
        PauseScrn.SetActive(false);
        ZalrefenSdk.Instance.HideBanner();
    }
    
    public void OnHomeBtn () {
        // The time scale carries over into the loaded scene, so it is reset before loading.
        Time.timeScale = 1;
        loadingScn.SetActive(true);
        StartCoroutine(LoadHomeScn(mainMenu));
    }

    public void OnRestartBtn () {
        Time.timeScale = 1;
        loadingScn.SetActive(true);
        StartCoroutine(LoadCurrentScn(currentScene));
    }

    public void OnNextBtn () {
        SceneManager.LoadScene(nextScene, LoadSceneMode.Single);
    }

    public IEnumerator LoadHomeScn (string mySc){
        yield return Application.LoadLevelAsync(mySc);
    }
    IEnumerator LoadCurrentScn(string myScene){
        yield return Application.LoadLevelAsync(myScene);
    }
    IEnumerator LoadNxtScn(string myScene){
        if(!once){
            once=true;
            loadingScn.SetActive(true);
        }
        yield return Application.LoadLevelAsync(myScene);
    }

    public void OnStartUp () {
        Time.timeScale = 1;
        // Hides BG, which Awake shows and OnHelpBtn reopens with time stopped, and sets time back
        // to normal.
        BG.SetActive(false);
    }

    public void OnHelpBtn () {
        BG.SetActive(true);
        Time.timeScale = 0f;
    }
}
