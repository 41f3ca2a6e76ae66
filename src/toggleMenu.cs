using UnityEngine;

public class toggleMenu : MonoBehaviour {

	public GameObject menu;
	public bool toggled = false;
	// Use this for initialization
	void Start () {
	
	}
	/// <summary>
	/// The result depends on toggled, not on the menu's real state, so toggled must start matching
	/// it.
	/// </summary>
	public void Toggle(){
		menu.SetActive(!toggled);
		toggled = !toggled;
    }
	// Update is called once per frame
	void Update () {
	
	}
}
