/*
 * Shows the company splash, fades it out after a third of TimeToWait, then loads the Menu scene at
 * TimeToWait.
 */
using Bigfoot;
using UnityEngine;

public class SplashController : MonoBehaviour {

    public GameObject CompanySplash;
    public float TimeToWait;
    public float DelayTime;
    public GoogleAnalyticsV3 Analytics;

    void Start () {
        Application.targetFrameRate = 60;
		ConsumeDelay ();
	}

    private void ConsumeDelay() {
        // Invoke finds methods by name, so renaming either target silently stops it.
        Invoke("HideCompanySplash", TimeToWait/3);
        Invoke("ChangeScene", TimeToWait);
    }

    private void HideCompanySplash() {
        TweenAlpha.Begin(CompanySplash, 0.5f, 0);
    }
    
    private void ChangeScene() {
        GeneralEventSystem.Instance.LoadLevel("Menu");
    }
}
