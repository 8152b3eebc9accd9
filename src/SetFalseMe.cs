using UnityEngine;

/// <summary>
/// Shows its GameObject, then hides it again after time seconds. The object is hidden, not
/// destroyed, so it can be shown again.
/// </summary>
public class SetFalseMe : MonoBehaviour {
    public float time = 3f;
	// Use this for initialization
	void Start () {
        gameObject.SetActive(true);
		Invoke("SetFalse" ,time);
	}

    // Update is called once per frame
	void Update () {
		
	}

    void SetFalse () {
        gameObject.SetActive(false);
    }
}
