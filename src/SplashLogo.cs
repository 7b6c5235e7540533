using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashLogo : MonoBehaviour
{
    private void Start()
    {
        this.async = SceneManager.LoadSceneAsync("Main");
        // Holding activation lets the scene load in the background while the splash stays visible.
        this.async.allowSceneActivation = false;
        // After two seconds the loaded scene is allowed to activate.
        Invoke("GoNextScene", 2f);
    }

    private void GoNextScene()
    {
        this.async.allowSceneActivation = true;
    }
    private void Update()
    {

    }

    private AsyncOperation async;
}
