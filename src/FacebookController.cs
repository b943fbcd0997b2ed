using Facebook.Unity;
using UnityEngine;

public class FacebookController : MonoBehaviour {

    // Use this for initialization
    void Start() {
        // Starts Facebook SDK initialisation. Other FB calls need it to finish first.
        FB.Init();
    }

    // Update is called once per frame
    void Update() {

    }
}
