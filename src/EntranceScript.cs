using UnityEngine;
using UnityEngine.SceneManagement;

public class EntranceScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // The scene is loaded by name, so it must be listed in the build settings.
        SceneManager.LoadScene("Game");
    }

   
}
