/*
 * Handles the main menu buttons. Play starts an asynchronous load of nextScene behind a loading
 * screen. Other buttons open links, play a click sound or show the quit panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;


public class MainMenuGm : MonoBehaviour {
    public string nextScene;
    public AudioSource mySource;
    public AudioClip btnClick;
    public GameObject queit;
    public GameObject loadingScrn;
    IEnumerator cort;

	// Use this for initialization
	void Start () {
        // The time scale carries over between scenes, and GameManager's pause and help screens set
        // it to 0, so it is reset here.
        Time.timeScale = 1;
          mySource = gameObject.GetComponent<AudioSource>();
          loadingScrn.SetActive(false);
          // The coroutine is created once, and OnPlayBtn starts it.
          cort = Loading();
      ZalrefenSdk.Instance.ShowBanner();
	}

    void Update () {
        if(Input.GetKeyDown(KeyCode.Escape)){
            // Escape only opens the quit panel; OnExitOk quits and OnCancelBtn hides the panel.
            queit.SetActive(true);
        }
    }

    public void OnPlayBtn () {
        loadingScrn.SetActive(true);
        StartCoroutine(cort);
    }
    public void OnMoreBtn () {
		Application.OpenURL(ZalrefenSdk.Instance.MoreFunURL());
    }

    public void OnRateUsBtn () {
		Application.OpenURL(ZalrefenSdk.Instance.RateUsURL());
    }

     public void OnBtnClick () {
        mySource.PlayOneShot(btnClick);
    }

    public void OnFaceBookBtn () {
        Application.OpenURL("fb://page/1000000000000000");
    }
     public void OnExitBtn () {
        queit.SetActive(true);
    }

    public void OnCancelBtn () {
        queit.SetActive(false);
    }
    public void OnExitOk () {
        Application.Quit();
    }
    
     IEnumerator Loading(){
        yield return Application.LoadLevelAsync(nextScene);
    }

}
