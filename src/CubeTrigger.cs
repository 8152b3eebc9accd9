using UnityEngine;

/// <summary>
/// Reports any trigger entry to the training manager as a right-turn event.
/// </summary>
public class CubeTrigger : MonoBehaviour {

    public TrainingManager triggers;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// No collider filter is used, so any object that enters the trigger fires the event.
    /// </summary>
    void OnTriggerEnter(){
        triggers.OnRightTrigger();
            }

    void OnCollisionEnter(){
        print("ABCDEF");
    }
}
