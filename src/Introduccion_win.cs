using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Introduccion_win : MonoBehaviour
{
    private AudioSource miAudio;
    private AsyncOperation async;
    public void Awake()
    {
        miAudio = GetComponent<AudioSource>();
    }

    // Start is called before the first frame update
    public void Start()
    {
        // The scene is preloaded but held back; it is let through once the splash sound ends.
        async = SceneManager.LoadSceneAsync("main"); //Carga la escena main en bacgroud
        async.allowSceneActivation = false;
        StartCoroutine(CerrarSplash());
    }

    IEnumerator CerrarSplash()
    {
        // Waits one second first so the splash shows for at least that long.
        yield return new WaitForSeconds(1f);

        while (miAudio.isPlaying)
        {
            yield return null;
        }
        async.allowSceneActivation = true;
    }
}
