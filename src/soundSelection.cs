/*
 * Plays a random clip from clips on the attached AudioSource at startup and then again every 15 to
 * 25 seconds. scream lets other code play another random clip right away.
 */
using UnityEngine;
using System.Collections;

public class soundSelection : MonoBehaviour {
	public AudioClip[] clips;	
	private AudioSource source;
	private float volume;
	
	// Use this for initialization
	void Start () {
		source = GetComponent<AudioSource>();
		source.clip = clips[Random.Range(0,clips.Length)];
        volume = source.volume;
        StartCoroutine(randomScream());
    }

    public void scream() {
        source.clip = clips[Random.Range(0, clips.Length)];
        source.Play();
    }

    IEnumerator randomScream() {
        // enabled is checked only after each wait, so disabling the component ends the loop at the
        // next check rather than at once.
        while (this.enabled) {
            source.clip = clips[Random.Range(0, clips.Length)];
            source.Play();
            yield return new WaitForSeconds(Random.Range(15f, 25f));
        }
    }
    // Update is called once per frame
    void Update () {
	}
}
