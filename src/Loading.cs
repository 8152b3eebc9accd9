/*
 * Picks the gameplay scene named by LevelManager.levelSelect and loads it asynchronously seven
 * seconds after this scene starts. _Loading polls an AsyncOperation field once a second and only
 * logs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour {

    AsyncOperation async;
    public string nextScene;

    public bool autoload;

    public string trainingScene;
    public string freeScene;
    public string desertScene;
    public string forestScene;
    public string villageScene;
    public string cityScene;
    IEnumerator cortn;

	// Use this for initialization
	public void Start () {
        // The 7-second delay holds this scene on screen before the load begins.
        Invoke("NextSceneLoad", 7f);
    }

   public void _Loading () {
       // Unity reports 0.9 once loading is done and only activation remains; below that, the check
       // repeats after one second.
       if(async.progress>=0.9f){
           print("ABC");
            print("Level Load...............................!");
       }else{
        Invoke("_Loading" ,1f);
        print("Else");
       }
    }

    void NextSceneLoad () {
        // Each known name maps to its scene field. Any other value, including null, starts no load
        // and the scene stays as it is.
        if(LevelManager.levelSelect=="Training"){
            cortn = LoadNxtScn(trainingScene);
            StartCoroutine(cortn);
        }else if (LevelManager.levelSelect=="Free"){
            cortn = LoadNxtScn(freeScene);
            StartCoroutine(cortn);
        }else if (LevelManager.levelSelect=="Desert"){
            cortn = LoadNxtScn(desertScene);
            StartCoroutine(cortn);
        }else if (LevelManager.levelSelect=="Forest"){
            cortn = LoadNxtScn(forestScene);
            StartCoroutine(cortn);
        }else if (LevelManager.levelSelect=="Village"){
            cortn = LoadNxtScn(villageScene);
            StartCoroutine(cortn);
        }else if (LevelManager.levelSelect=="City"){
            cortn = LoadNxtScn(cityScene);
            StartCoroutine(cortn);
        }
    }

    IEnumerator LoadNxtScn(string scene){
        yield return Application.LoadLevelAsync(scene);
    }
}
