/*
 * Moves a crosshair with the input axes and fires it: a shot briefly enables its circle trigger so
 * ducks can register a hit, spends a shell through Controlador and plays the shot sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Mirilla : MonoBehaviour
{
    CircleCollider2D puntoMira;
    private AudioSource miAudio;
    float PosX, PosY;

    public void Awake()
    {
        puntoMira = GetComponent<CircleCollider2D>();
        miAudio = GetComponent<AudioSource>();
    }

    public void FixedUpdate()
    {
        // Each physics step moves by a quarter of the axis value, then clamps x to [-8.9, 8.9] and
        // y to [-5, 5].
        PosX = transform.localPosition.x + Input.GetAxis("Horizontal") / 4;
        PosY = transform.localPosition.y + Input.GetAxis("Vertical") / 4;

        if(PosX < -8.9f)
        {
            PosX = -8.9f;
        }
        else if(PosX > 8.9f)
        {
            PosX = 8.9f;
        }

        if(PosY < -5f)
        {
            PosY = -5f;
        }
        else if(PosY > 5f)
        {
            PosY = 5f;
        }

        transform.localPosition = new Vector3(PosX, PosY, 0);
    }

    private void Update()
    {
        // No shot while paused or with no shells left, so this call to RestarBalas never runs with
        // Balas at 0.
        if (Controlador.instancia.Balas > 0 && !Controlador.instancia.Pausa)
        {
            if (Input.GetKeyDown(KeyCode.Joystick1Button0) || Input.GetMouseButtonDown(0))
            {
                puntoMira.enabled = true;
                miAudio.Play();
                Controlador.instancia.RestarBalas();
                StartCoroutine(DesabilitarMira());
            }
        }

        if (Input.GetKeyDown(KeyCode.Joystick1Button1) || Input.GetMouseButtonDown(1))
        {
            transform.localPosition = Vector2.zero;
        }
    }

    IEnumerator DesabilitarMira()
    {
        // The trigger stays on for two frames, so only ducks overlapping it during those frames
        // count as hit.
        yield return null;
        yield return null;
        puntoMira.enabled = false;
    }
}
