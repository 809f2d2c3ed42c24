/*
 * Drives a fade object. LoadScene either waits 3 s, loads loadScene asynchronously and then fires
 * the "done" trigger, or fires "done" at once when reload is set. Close unloads TitleScreen and
 * destroys this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneFadeControl : MonoBehaviour {
    [HideInInspector] public string loadScene;
    [HideInInspector] private bool reload;

    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
    }

    public void LoadScene() { 
        if(!reload) { 
            StartCoroutine(LoadNewScene());
        } else {
            GetComponent<Animator>().SetTrigger("done");
        }
    }

    IEnumerator LoadNewScene() {
        yield return new WaitForSeconds(3);
        AsyncOperation async = Application.LoadLevelAsync(loadScene);
        // Waits frame by frame until the load reports that it is done before signalling the
        // animator.
        while (!async.isDone) {
            yield return null;
        }
        GetComponent<Animator>().SetTrigger("done");
    }

    public void Close() { 
        SceneManager.UnloadScene("TitleScreen");
        Destroy(gameObject);
    }
}
