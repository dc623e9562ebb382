/*
 * Publishes itself as a static instance so Controlador can play its sound whenever pause is
 * toggled.
 */
using UnityEngine;

public class OtrosSonidos : MonoBehaviour
{
    public static OtrosSonidos instanciaS;
    private AudioSource miAudio;

    public void Awake()
    {
        instanciaS = this;
        miAudio = GetComponent<AudioSource>();
    }

    public void PlayPausa()
    {
        miAudio.Play();
    }
}
