using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AMSound : MonoBehaviour {

    AudioSource _source;
	// Use this for initialization
	void Start () {
        _source = this.GetComponent<AudioSource>();	
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnClick()
    {
        PlayOneShot();
    }

    public void PlayOneShot()
    {
        // PlayOneShot lets quick repeated clicks overlap rather than restart the clip.
        _source.PlayOneShot(_source.clip);
    }


}
