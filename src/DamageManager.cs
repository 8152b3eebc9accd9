/*
 * Turns collisions with anything not tagged Road into health bar damage. Calls
 * GameManager.DestroyPlayer once the hits run out or contact with a Terrain-tagged object ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamageManager : MonoBehaviour {

        public int hits;
        public Image healthBar;
	public int totalhealth=5;
    bool once=false;
    public GameManager fail;
    float damagePerHit;
    public Animator myAnim;

	// Use this for initialization
	void Start () {
	healthBar.fillAmount=1f;
    // The bar starts full, so with totalhealth 5 each hit removes 0.2, and the fourth hit leaves
    // 0.2, below the 0.3 that turns the animator on.
    damagePerHit = healthBar.fillAmount/totalhealth;
            }    

	// Update is called once per frame 
	void Update () {
        
	}

    void OnCollisionEnter(Collision obj){
        if(obj.gameObject.tag=="Road"){
            return;
        }else {
        if(!once){
            once=true;
        // Collisions within one second of a counted one are ignored until ActiveOnce clears the
        // flag.
        Invoke("ActiveOnce", 1f);
        if(hits<totalhealth){
        healthBar.fillAmount = healthBar.fillAmount - damagePerHit;
         hits += 1;
                if (healthBar.fillAmount  < 0.3f) {
            myAnim.enabled = true;
        }
        }
        else if(hits>=totalhealth){
            fail.DestroyPlayer();
        }
        }
        }
    }

     void OnCollisionExit(Collision obj){
        if(obj.gameObject.tag=="Terrain"){
            print("OnExit");
            fail.DestroyPlayer();
        }else return;
    }

     void ActiveOnce () {
        once=false;
    }
}
