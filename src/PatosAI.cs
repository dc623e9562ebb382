/*
 * Drives one duck: it flies between random points until its flight time runs out or the shells are
 * gone, then climbs to an exit above the screen; if shot, it falls under gravity to the ground. It
 * reports to Controlador through PatosActivos, PatosMatados, the score and its own hit marker,
 * which it takes from P_Activa when it starts and blinks while it is alive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PatosAI : MonoBehaviour
{
    private Animator anim;
    private AudioSource miAudio;
    public AudioClip sonidoCayendo, sonidoChocaPiso;
    private float Velocidad;
    private float TiempoAire;
    private Vector2 destino;
    private bool Vivo = true;
    private bool MirandoDerecha = true;
    public int ValorPato;
    private int Marcador_UI;

    public void Awake()
    {
        anim = GetComponent<Animator>();
        miAudio = GetComponent<AudioSource>();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Read in Start, this index is the value CrearPatos set just before spawning this duck.
        Marcador_UI = Controlador.instancia.P_Activa; //Imagen del marcador del pato en UI
        Velocidad = Controlador.instancia.VelocidadPatos;
        CambiarDestino();
        StartCoroutine(Parpadear());
    }

    void CambiarDestino()
    {
        miAudio.Play();
        // Picks a target with x in -7.5..7.5 and y in -1..3.8, and flips the sprite if the target
        // lies on the side the duck is not facing.
        float x = Random.Range(-7.5f, 7.5f);
        float y = Random.Range(-1, 3.8f);
        //Valor personalizadado para destino en Y de patos.
        destino = new Vector2(x, y);

        if(transform.localPosition.x > x)
        {
            if (MirandoDerecha)
            {
                Girar();
            }
            
        }
        else if(transform.localPosition.x < x)
        {
            if (!MirandoDerecha)
            {
                Girar();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Vivo)
        {
            // With no shells left, TiempoAire is pinned to the limit so the duck escapes at once.
            if(Controlador.instancia.Balas == 0)
            {
                TiempoAire = Controlador.instancia.TiempoVolando;
            }

            TiempoAire += Time.deltaTime;
            float steps = Velocidad * Time.deltaTime;
            

            if (TiempoAire < Controlador.instancia.TiempoVolando)
            {
                transform.position = Vector2.MoveTowards(transform.position, destino, steps);

                if (Vector2.Distance(transform.localPosition, destino) <= 0.001f)
                {
                    CambiarDestino();
                }
            }
            else
            {
                // Escape speed is double the flight speed, capped at 10: for example, 4 gives 8
                // and 6 gives 10.
                if(Velocidad*2 > 10)
                {
                    steps = 10 * Time.deltaTime;
                }
                else
                {
                    steps = (Velocidad*2) * Time.deltaTime;
                }

                transform.position = Vector2.MoveTowards(transform.position, destino, steps);

                // The exit point is set after the move, so the first escaping frame still heads
                // for the old target.
                destino = new Vector2(0, 6f);
                //Valor personalizado cuando el pato se escapa sin ser matado (Destino en X)

                if (transform.localPosition.x > 0)
                {
                    if (MirandoDerecha)
                    {
                        Girar();
                    }
                }
                else if (transform.localPosition.x < 0)
                {
                    if (!MirandoDerecha)
                    {
                        Girar();
                    }
                }
                    
                //Valor personalizado para huida del pato en Y
                
                if(transform.localPosition.y == 6)
                {
                        // An escaped duck leaves the wave count, and its marker is shown here
                        // because Destroy also stops Parpadear before it can do so.
                        Controlador.instancia.PatosActivos--;
                        Vivo = false;
                        Controlador.instancia.P[Marcador_UI].GetComponent<Image>().enabled = true;
                        Destroy(gameObject);
                }
                
            }
        }
        else
        {
            // A dead duck's falling sound follows the pause state.
            if (Controlador.instancia.Pausa)
            {
                miAudio.Pause();
            }
            else
            {
                miAudio.UnPause();
            }            
        }
    }

    void Girar()
    {
        MirandoDerecha = !MirandoDerecha;
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        // Only the first Player-tagged overlap counts, because Vivo goes false right away.
        if(Vivo && collision.tag == "Player")
        {
            Vivo = false;
            Controlador.instancia.PatosMatados++;
            Controlador.instancia.SumarPuntos(ValorPato);
            anim.SetBool("Murio", true);
            Controlador.instancia.P[Marcador_UI].GetComponent<Image>().color = Color.red;
            StartCoroutine(CaerPorGravedad());
        }

        if (!Vivo && collision.tag == "Piso")
        {
            // On reaching the ground the duck records its x for the dog, leaves the wave count and
            // disables both colliders so the floor cannot trigger again. It then stays one second
            // for the impact sound.
            miAudio.Stop();
            miAudio.clip = sonidoChocaPiso;
            miAudio.Play();
            Controlador.instancia.DondeCayo = transform.localPosition.x;
            Controlador.instancia.PatosActivos--;
            GetComponents<CircleCollider2D>()[0].enabled = false;
            GetComponents<CircleCollider2D>()[1].enabled = false;
            Destroy(gameObject, 1f);
        }
    }

    IEnumerator CaerPorGravedad()
    {
        yield return new WaitForSeconds(0.25f);
        miAudio.clip = sonidoCayendo;
        miAudio.Play();
        // After a short pause the body turns Dynamic, so gravity carries it down to the floor.
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
    }

    IEnumerator Parpadear()
    {
        // Toggles the marker every 0.2 s while the duck lives and leaves it visible afterwards.
        while (Vivo)
        {
            yield return new WaitForSeconds(0.2f);
            Controlador.instancia.P[Marcador_UI].GetComponent<Image>().enabled = !Controlador.instancia.P[Marcador_UI].GetComponent<Image>().enabled;
        }
        Controlador.instancia.P[Marcador_UI].GetComponent<Image>().enabled = true;
    }

}
