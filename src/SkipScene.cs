using UnityEngine;
using UnityEngine.SceneManagement;

public class SkipScene : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void Skip()
    {
        if(Input.GetKey(KeyCode.Alpha0))
        {
            // The scene named "Final" must be included in the build settings.
            SceneManager.LoadScene("Final");
        }
    }

    // Update is called once per frame
    void Update()
    {
        Skip();
    }
}
