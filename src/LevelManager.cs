/*
 * Drives the track-select menu. Start sets each track's lock or unlock image from the LevelFree,
 * LevelDesert, LevelCity, LevelForest and LevelVillage flags. Each track button records its choice
 * in the static levelSelect and then starts the scene load. All track buttons start the same
 * coroutine, made once in Start for nextScene. They differ only in the name left in levelSelect,
 * which Loading reads in the next scene. Escape and the back button load preScn.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour {

    public string nextScene;
    public string trainingScene;
    public string freeScene;
    public string desertScene;
    public string forestScene;
    public string villageScene;
    public string cityScene;
    public string preScn;

    public Animator canvas;

    public GameObject freeTrkLockImg;
    public GameObject freeTrkUnlockImg;

    public GameObject desertTrkLockImg;
    public GameObject desertTrkUnlockImg;

    public GameObject forestTrkLockImg;
    public GameObject forestTrkUnlockImg;

    public GameObject villageTrkLockImg;
    public GameObject villageTrkUnlockImg;

    public GameObject cityTrkLockImg;
    public GameObject cityTrkUnlockImg;

    /// <summary>
    /// Because the field is static, its value outlives the scene change and Loading can read it
    /// without a reference.
    /// </summary>
    public static string levelSelect;

    public AudioSource mySource;
    public AudioClip btnClick;
    public GameObject loadingScn;
    IEnumerator cortn;
    bool once=false;

	// Use this for initialization
	void Start () {
        loadingScn.SetActive(false);
        // This enumerator is built once and shared by every track button, so every track loads
        // nextScene. The chosen track is passed on only through levelSelect.
        cortn = LoadNxtScn(nextScene);
      // Training is the default and the only track with no unlock check.
      levelSelect="Training";
      canvas.SetInteger("CanvasAnim", 1);
      mySource = gameObject.GetComponent<AudioSource>();
      // A missing key reads as 0, so a track stays locked until some scene stores 1 under its key.
      if(PlayerPrefs.GetInt("LevelFree")==1){
          freeTrkUnlockImg.SetActive(true);
          freeTrkLockImg.SetActive(false);
      }else{
          freeTrkUnlockImg.SetActive(false);
          freeTrkLockImg.SetActive(true);
          }

          if(PlayerPrefs.GetInt("LevelDesert")==1){
          desertTrkUnlockImg.SetActive(true);
          desertTrkLockImg.SetActive(false);
      }else{
          desertTrkUnlockImg.SetActive(false);
          desertTrkLockImg.SetActive(true);
          }

          if(PlayerPrefs.GetInt("LevelCity")==1){
          cityTrkUnlockImg.SetActive(true);
          cityTrkLockImg.SetActive(false);
      }else{
          cityTrkUnlockImg.SetActive(false);
          cityTrkLockImg.SetActive(true);
          }

          if(PlayerPrefs.GetInt("LevelForest")==1){
          forestTrkUnlockImg.SetActive(true);
          forestTrkLockImg.SetActive(false);
      }else{
          forestTrkUnlockImg.SetActive(false);
          forestTrkLockImg.SetActive(true);
          }

            if(PlayerPrefs.GetInt("LevelVillage")==1){
          villageTrkUnlockImg.SetActive(true);
          villageTrkLockImg.SetActive(false);
      }else{
          villageTrkUnlockImg.SetActive(false);
          villageTrkLockImg.SetActive(true);
          }

	}

    void Update () {
        if(Input.GetKeyDown(KeyCode.Escape)){
            OnBackBtn();
        }
    }

//Traging Track Function
    public void OnTrainingTrack () {
        levelSelect="Training";
        StartCoroutine(cortn);
    }
//Free Track Function
    public void OnFreeTrack () {
        // A press on a locked track does nothing.
        if(PlayerPrefs.GetInt("LevelFree")==1){
        levelSelect="Free";
           StartCoroutine(cortn);
        }
    }
//Desert Track Function
    public void OnDesertTrack () {
        if(PlayerPrefs.GetInt("LevelDesert")==1){
            // levelSelect is set just after the coroutine starts. The scene switch happens on a
            // later frame, and Loading reads the value seven seconds after that, so it still sees
            // Desert.
            StartCoroutine(cortn);
            levelSelect="Desert";
        }
    }

//Forest Track Function
    public void OnForest () {
        if(PlayerPrefs.GetInt("LevelForest")==1){
        levelSelect="Forest";
          StartCoroutine(cortn);
        }
    }

//Village Track Function
    public void OnVillageTrack () {
        if(PlayerPrefs.GetInt("LevelVillage")==1){
        levelSelect="Village";
         StartCoroutine(cortn);
        }
    }

//City Track Function
    public void OnCityTrack () {
        if(PlayerPrefs.GetInt("LevelCity")==1){
        levelSelect="City";
          StartCoroutine(cortn);
        }
    }

    public void OnNextBtn () {
        SceneManager.LoadScene(nextScene, LoadSceneMode.Single);
    }

    public void OnBtnClick () {
        mySource.PlayOneShot(btnClick);
    }

    public void OnBackBtn () {
        // The loading screen is shown before the asynchronous load of preScn begins.
        loadingScn.SetActive(true);
        StartCoroutine(LoadPreScn());
    }
    public IEnumerator LoadPreScn () {
        yield return Application.LoadLevelAsync(preScn);
    }
     IEnumerator LoadNxtScn(string myScene){
        // once makes only the first run turn on the loading screen.
        if(!once){
            once = true;
            loadingScn.SetActive(true);
        }
        yield return Application.LoadLevelAsync(myScene);
    }
}
