using UnityEngine;

/// <summary>
/// The start prompt. Pressing it sets the controller's pressing flag and hides the prompt.
/// </summary>
public class OnStartText : MonoBehaviour {

    public RCC_UIController startMe;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OnStartBtn () {
        startMe.pressing=true;
        gameObject.SetActive(false);
    }
}
