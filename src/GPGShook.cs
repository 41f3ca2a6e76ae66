using UnityEngine;

public class GPGShook : MonoBehaviour {
    public static GPGShook instance;

    void Awake () {
        instance = this;
    }

    /// <summary>
    /// Signs in to Google Play. The saved "social" choice lets socialLoginChoice sign in again on the next
    /// start, and the user id goes to SuperNetwokManager as fbManager hands on Facebook's.
    /// </summary>
    public void login(bool auto) {
        Social.localUser.Authenticate((bool success) => {
            if (success)
            {
                PlayerPrefs.SetString("social", "google");
                SuperNetwokManager.instance.userId = Social.localUser.id;
            }
        });
    }
}
