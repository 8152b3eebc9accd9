/*
 * Pays out a coin. When an object tagged Player enters the trigger, 100 is added to CurrentCash, a
 * sound and an effect play, and the coin deactivates.
 */
using UnityEngine;

public class CoinCollection : MonoBehaviour {

    public GameObject effect;
    public AudioSource mySource;
    public AudioClip coinCollect;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter(Collider obj){
        if(obj.gameObject.tag=="Player"){
        PlayerPrefs.SetInt("CurrentCash", PlayerPrefs.GetInt("CurrentCash") + 100);
        mySource.PlayOneShot(coinCollect,0.5f);
            Instantiate(effect, gameObject.transform.position, gameObject.transform.rotation);
        gameObject.SetActive(false);
        }
    }
}
