using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the current run's cash and reads it from PlayerPrefs again every frame.
/// </summary>
public class CurrentCashCalculator : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        GetComponent<Text>().text = PlayerPrefs.GetInt("CurrentCash").ToString();
	}
}
