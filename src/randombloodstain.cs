/*
 * Gives a networked stain a random material from stains and destroys it across the network after a
 * random delay.
 */
using UnityEngine;
using UnityEngine.Networking;

public class randombloodstain : NetworkBehaviour {
	public Material[] stains;
	// Use this for initialization
	void Start () {
		MeshRenderer mr = GetComponentInChildren<MeshRenderer>();
		mr.material = stains[Random.Range(0,stains.Length)];
		// Integer Random.Range excludes the max, so the delay is 12 to 23 s.
		Invoke("deleteMe",Random.Range(12,24));
	}
	
	[ServerCallback]
	void deleteMe(){
        if (!NetworkServer.active) return;
       
        NetworkServer.Destroy(this.gameObject);
	}

    void Update()
    {

    }
}
