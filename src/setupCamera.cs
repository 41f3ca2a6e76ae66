/*
 * Sets the main camera each LateUpdate. With AutoStartServer it holds a fixed overhead view.
 * Otherwise it finds the local player, enables FollowTarget on it and zooms out as the horde
 * grows.
 */
using UnityEngine;
using UnityStandardAssets.Utility;
using UnityEngine.Networking;

public class setupCamera : MonoBehaviour {
	FollowTarget cam;
    zombieBehaviour zo;
    public float startCameraZoom = 8;
    public float multiplier = 4;
    float timer = 2;
    void Start () {
		cam = GetComponent<FollowTarget>();
		cam.enabled=false;
        // This overrides the field's initial 2, so zoom changes begin about one second after
        // Start.
        timer = 1;
	}
    void LateUpdate () {

        if (SuperNetwokManager.instance.AutoStartServer ) {

            Camera.main.orthographicSize = 40;
            Vector3 pos_cam = Camera.main.transform.position;
            pos_cam.y = 40;
            pos_cam.z = 0;
            pos_cam.x = 0;
            Camera.main.transform.position = pos_cam;
            return;
        }
        else { 
        if(cam.target == null) {
			// The search runs each frame while no target is set, and the first local-player
			// NetworkIdentity found is used.
			NetworkIdentity[] net = FindObjectsOfType<NetworkIdentity>();
			foreach(var netIde in net) {
				if(netIde.isLocalPlayer) {
					cam.target = netIde.gameObject.transform;
                    cam.enabled = true;
                    zo =netIde.GetComponent<zombieBehaviour>();
                    break;
				}
			}
		}
        }
        if (timer > 0) timer -= Time.deltaTime;
        else if (zo != null && cam.target != null) {
            int hm = cam.target.GetComponent<zombieBehaviour>().hordemembers;
            // The target size is startCameraZoom*(1+sqrt(hm)/(startCameraZoom*multiplier)). With
            // the defaults and 16 members that is 8*(1+4/32)=9, and t=.1 moves about 2.8% of the
            // way toward it each frame.
            Camera.main.orthographicSize = Mathf.SmoothStep(Camera.main.orthographicSize, startCameraZoom * (1 + (Mathf.Sqrt(hm) / (startCameraZoom * multiplier))), .1f);
        }
    }
}
