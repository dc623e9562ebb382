/*
 * Intro dog: CambiarLayer moves it behind the scene at sorting order -2, raises GenerarPatos to
 * start the first wave and removes the dog after two seconds, while Ladrar plays the bark clip
 * three times.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PerroIntro : MonoBehaviour
{
    private AudioSource miAudio;
    public AudioClip sonidoLadrido;

    public void Awake()
    {
        miAudio = GetComponent<AudioSource>();
    }

    public void CambiarLayer()
    {
        GetComponent<SpriteRenderer>().sortingOrder = -2;
        Controlador.instancia.GenerarPatos = true;
        Destroy(gameObject, 2);
    }

    public void Ladrar()
    {
        miAudio.volume = 1;
        miAudio.clip = sonidoLadrido;
        StartCoroutine(Ladrar3Veces());
    }

    /// <summary>
    /// The barks come 0.25 s apart, and each Play restarts the clip.
    /// </summary>
    IEnumerator Ladrar3Veces()
    {
        miAudio.Play();
        yield return new WaitForSeconds(0.25f);
        miAudio.Play();
        yield return new WaitForSeconds(0.25f);
        miAudio.Play();
    }
}
