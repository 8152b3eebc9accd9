using UnityEngine;

/// <summary>
/// Reloads the named scene synchronously when its button is pressed.
/// </summary>
public class SceneLoad : MonoBehaviour {

    public string currentScene;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void LoadCurrentScene () {
        Application.LoadLevel(currentScene);
    }
}
