/*
 * Activates one randomly chosen entry of zombies on Start and deactivates the rest, storing the
 * chosen index in selected.
 */
using UnityEngine;

public class zombieSwitcher : MonoBehaviour {

    public GameObject[] zombies;
    public int selected;
    // Use this for initialization
    void Start () {
        // The integer Range excludes its upper bound, so selected is a valid index 0 to Length -
        // 1.
        selected = Random.Range(0, zombies.Length);
        for(int n = 0; n <zombies.Length; n++)
        {
            if (n == selected)
            {
                zombies[n].SetActive(true);
            }
            else
            {
                zombies[n].SetActive(false);
            }
        }
        

	}
	
	// Update is called once per frame
	void Update () {
	    
	}
}
