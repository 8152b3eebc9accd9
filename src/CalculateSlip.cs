/*
 * Turns sustained sideways wheel slip into a drift meter drawn as an Image fill, and awards drift
 * points into the CurrentDrift PlayerPrefs value. While GameManager.onceLevelComplete is false,
 * each frame the fill grows by 0.01 if slip exceeds 0.7 and drops to zero otherwise. Reaching 25,
 * 50, 75 and about 98 percent adds 50, 100, 150 and 200 points.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CalculateSlip : MonoBehaviour {

public Text driftPercentage;
public Text driftPoints;             
private float fillPercent;
private float y;
/// <summary>
/// Each onceN flag stops its band from paying again until the matching ActiveBool_N clears it one
/// second later.
/// </summary>
bool once1 = false;
bool once2 = false;
bool once3 = false;
bool once4 = false;
public GameManager level;

    // Use this for initialization
    void Start () {
        driftPercentage.text= fillPercent.ToString("F0") + " %" ;
	}
	
	// Update is called once per frame
	void Update () {
       if(!level.onceLevelComplete)
       {
		// A nearly full bar wraps to zero on its own frame. Unbroken slip over about 100 frames
		// can therefore earn all four bands, 500 points, in each cycle.
		if(GetComponent<Image>().fillAmount>0.999f)
		{
			 GetComponent<Image>().fillAmount = 0f;
		}
        else if (RCC_WheelCollider.wheelSlipAmountSideways > 0.7f) {
       GetComponent<Image>().fillAmount = GetComponent<Image>().fillAmount + 0.01f;
        fillPercent = GetComponent<Image>().fillAmount*100f;
       }
       else
       {
		   GetComponent<Image>().fillAmount = 0f;
           fillPercent=0f;
       }
       driftPercentage.text= fillPercent.ToString("F0") + " %" ;
        if(fillPercent>24f && fillPercent<26f && !once1)
        {
        once1=true;
        Invoke("ActiveBool_1", 1f);
        PlayerPrefs.SetInt("CurrentDrift", PlayerPrefs.GetInt("CurrentDrift")+50);
        }
        if(fillPercent>49f && fillPercent<51f && !once2)
        {
        once2=true;
        Invoke("ActiveBool_2", 1f);
        PlayerPrefs.SetInt("CurrentDrift", PlayerPrefs.GetInt("CurrentDrift")+100);
        }
        if(fillPercent>74f && fillPercent<76f && !once3)
        {
        once3=true;
        Invoke("ActiveBool_3",1f);
        PlayerPrefs.SetInt("CurrentDrift", PlayerPrefs.GetInt("CurrentDrift")+150);
        }
        if(fillPercent>98f && fillPercent<99f && !once4)
        {
        once4=true;
        Invoke("ActiveBool_4",1f);
        PlayerPrefs.SetInt("CurrentDrift", PlayerPrefs.GetInt("CurrentDrift")+200);
        }
       }
	}

    void ActiveBool_1 () {
        once1=false;
    }

     void ActiveBool_2 () {
        once2=false;
    }

     void ActiveBool_3 () {
        once3=false;
    }

     void ActiveBool_4 () {
        once4=false;
    }
}
