using UnityEngine;

/// <summary>
/// Reports any trigger entry to the training manager as a left-turn event.
/// </summary>
public class CubeleftTurn : MonoBehaviour {

    public TrainingManager triggers;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter(){
        triggers.OnLeftTrigger();
    }
}
