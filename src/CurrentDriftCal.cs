using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the current run's drift points and reads them from PlayerPrefs again every frame.
/// </summary>
public class CurrentDriftCal : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        GetComponent<Text>().text = PlayerPrefs.GetInt("CurrentDrift").ToString();
	}
}
