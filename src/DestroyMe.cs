using UnityEngine;

/// <summary>
/// Destroys its GameObject after time seconds. Used for short-lived effects.
/// </summary>
public class DestroyMe : MonoBehaviour {

public float time = 3f;

	// Use this for initialization
	void Start () {
        gameObject.SetActive(true);
		// The string names the private method below. Renaming that method would stop the call.
		Invoke("Destroy" ,time);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void Destroy () {
        Destroy(gameObject);
    }
}
