/*
 * Plays the clips in random order: Start turns looping off and starts a coroutine that waits frame
 * by frame while one plays, then picks the next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AMSceneMusic : MonoBehaviour {

    public AudioClip[] MusicClips;
    AudioSource _source;

	// Use this for initialization
	void Start () {
        _source = GetComponent<AudioSource>();	
        if(MusicClips.Length > 0)
        {
            _source.loop = false;
            StartCoroutine(PlayMusic());
        }
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    IEnumerator PlayMusic()
    {
        while(true)
        {
            while(_source.isPlaying)
            {
                yield return new WaitForEndOfFrame();
            }

            // Range's upper bound is exclusive for ints, so three clips give index 0, 1 or 2; the
            // same clip can repeat.
            _source.clip = MusicClips[UnityEngine.Random.Range(0, MusicClips.Length)];
            _source.Play();
            yield return new WaitForEndOfFrame();
        }
    }
}
