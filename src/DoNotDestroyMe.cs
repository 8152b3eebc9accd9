using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps one object alive across the menu, shop and environment scenes, and destroys it in any
/// other scene.
/// </summary>
public class DoNotDestroyMe : MonoBehaviour {
       public string mainMenu;
    public string shopScene;
    public string envirmentScene;
    public string training;

	// Use this for initialization
	void Start () {
       Scene currentScene = SceneManager.GetActiveScene();
       if(FindObjectsOfType<DoNotDestroyMe>().Length > 1)
       {
            // One is kept from an earlier visit to the menus, so this copy removes itself.
            Destroy(gameObject);
       }
       else if(currentScene.name == mainMenu || currentScene.name ==shopScene || currentScene.name == envirmentScene)
       {
            DontDestroyOnLoad(transform.gameObject);
       }
       else
       {
            // In a scene that is not one of these menus, the object removes itself.
            Destroy(gameObject);
       }
	}
	
	// Update is called once per frame
	void Update () {
		
	}

     /// <summary>
     /// The scene check runs again after every scene load, so the object is dropped once play
     /// leaves the menus.
     /// </summary>
     void OnLevelWasLoaded() {
        Scene currentScene = SceneManager.GetActiveScene();
       if(currentScene.name == mainMenu || currentScene.name ==shopScene || currentScene.name == envirmentScene)
       {
            DontDestroyOnLoad(transform.gameObject);
       }
       else
       {
            Destroy(gameObject);
       }
    }
}
