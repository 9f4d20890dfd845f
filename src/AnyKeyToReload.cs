using UnityEngine;
using UnityEngine.SceneManagement;

public class AnyKeyToReload : MonoBehaviour
{

    // Update is called once per frame
    void Update()
    {
        if(Input.anyKeyDown)
        {
            // Reloads the active scene by build index, so the scene must be in the build settings.
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }

    }
}
