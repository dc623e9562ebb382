/*
 * Runs rounds of ten ducks sent two per wave, and tracks shells, score, hit markers, pause and
 * game over. IniciarRound resets a round and, from round 2 on, raises GenerarPatos itself; round 1
 * waits for the intro dog to raise it. Update turns that flag into a wave through CrearPatos, and
 * each duck lowers PatosActivos when it lands or escapes. When the count reaches zero,
 * MostrarPerroResultado starts the next wave or, after five waves, ReajustarPatos and
 * ResultadoDelRound begin a new round or end the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Controlador : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the ducks, crosshair and intro dog reach this controller only through it.
    /// </summary>
    public static Controlador instancia;
    public GameObject[] Patos;
    public GameObject Perro0, Perro1, Perro2;
    public GameObject[] B, P;
    private int Round;
    public int Puntuacion = 0;
    public bool Iniciar = false, GenerarPatos = false;
    /// <summary>
    /// PatosActivos counts the current wave's ducks still in play, PatosMatados the hits in that
    /// wave, and Balas the shots left, from 3 down to 0.
    /// </summary>
    public byte PatosActivos = 0, PatosMatados = 0, Balas;
    /// <summary>
    /// Index in P of the marker the next spawned duck will own; each duck reads it in its Start.
    /// </summary>
    public int P_Activa = -1;
    public float VelocidadPatos = 4;
    public float TiempoVolando = 10;
    /// <summary>
    /// Ducks left in the round; it starts at 10 and drops by 2 per wave, so a round is five waves.
    /// </summary>
    private int Patos_A_Matar = 10;
    private int Patos_Limite = 6;
    public float DondeCayo = 0;
    public Text R, Puntos;
    public GameObject imagenRound, imagenPerfecto;
    public Slider silderLimite;
    public GameObject txtLapy;
    private int Patos_Matados_Total;
    private AudioSource miAudio;
    public AudioClip sonidoPatoVolando, sonidoAjustandoPuntos, sonidoGanoRound, sonidoPerfecto, sonidoPerdiste, sonidoGameOver;
    private bool SePuedePausar = false;
    public bool Pausa = false;

    public void Awake()
    {
        instancia = this;
        miAudio = GetComponent<AudioSource>();
    }

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(IniciarRound());
    }

    // Update is called once per frame
    void Update()
    {
        if (GenerarPatos)
        {
            GenerarPatos = false;
            // PatosActivos is set to 2 before CrearPatos raises Iniciar a second later, so the
            // end-of-wave check below cannot fire during that wait.
            PatosActivos = 2;
            StartCoroutine(CrearPatos());
            SePuedePausar = true;
        }

        if (Iniciar && PatosActivos == 0)
        {
            Patos_A_Matar -= 2;
            Iniciar = false;            
            miAudio.Stop();
            StartCoroutine(MostrarPerroResultado());
        }

        if(Input.GetKeyDown(KeyCode.Joystick1Button7) || Input.GetKeyDown(KeyCode.Escape))
        {
            if (SePuedePausar)
            {
                Pausa = !Pausa;
                if (Pausa)
                {
                    miAudio.Pause();
                    imagenRound.GetComponentInChildren<Text>().text = "PAUSE";
                    imagenRound.SetActive(true);
                    // With timeScale at 0, the WaitForSeconds in every coroutine and the ducks'
                    // deltaTime movement stop until unpaused.
                    Time.timeScale = 0;
                }
                else
                {
                    miAudio.UnPause();
                    imagenRound.SetActive(false);
                    Time.timeScale = 1;
                }
                OtrosSonidos.instanciaS.PlayPausa();
            }
        }
    }

    IEnumerator IniciarRound()
    {
        miAudio.loop = true;
        miAudio.clip = sonidoPatoVolando;
        for (int x = 0; x < 3; x++)
        {
            B[x].GetComponent<Image>().enabled = false;
        }

        for (int y = 0; y < 10; y++)
        {
            P[y].GetComponent<Image>().color = Color.white;
        }

        PatosActivos = 0;
        PatosMatados = 0;
        Patos_A_Matar = 10;
        Patos_Matados_Total = 0;
        P_Activa = -1;

        Round++;
        R.text = "hit\nR = " + Round.ToString();
        imagenRound.GetComponentInChildren<Text>().text = "Round\n" + Round.ToString();
        imagenRound.SetActive(true);

        yield return new WaitForSeconds(3f);
        imagenRound.SetActive(false);

        if (Round > 1)
        {
            // With the default 4, speed grows by 0.25 per round (4.25 at round 2), reaches 10 at
            // round 25 and then stops growing.
            if(VelocidadPatos < 10)
            {
                VelocidadPatos += 0.25f;
            }

            // Flight time drops by one second every third round, e.g. 10 to 9 at round 3, and
            // stops once it reaches 3.
            if(TiempoVolando > 3 && Round % 3 == 0)
            {
                TiempoVolando -= 1;
            }

            // The pass threshold rises every fifth round, 6 to 7 at round 5 and up to 10 at round
            // 20, and the slider shows it.
            if(Patos_Limite < 10 && Round % 5 == 0)
            {
                Patos_Limite += 1;
                silderLimite.value = Patos_Limite;
            }

            GenerarPatos = true;
        }
    }

    IEnumerator MostrarPerroResultado()
    {
        SePuedePausar = false;

        yield return new WaitForSeconds(0.5f);

        Patos_Matados_Total += PatosMatados;
        // The wave's hit count picks the dog prefab; for one or two hits the dog appears at
        // DondeCayo.
        switch (PatosMatados)
        {
            case 0:
                Instantiate(Perro0, new Vector3(0,  0, 0), Quaternion.identity);
                break;

            case 1:
                Instantiate(Perro1, new Vector3(DondeCayo, 0, 0), Quaternion.identity);
                break;

            case 2:
                Instantiate(Perro2, new Vector3(DondeCayo, 0, 0), Quaternion.identity);
                break;
        }

        yield return new WaitForSeconds(2f);

        if (Patos_A_Matar > 0)
        {
            PatosMatados = 0;
            GenerarPatos = true;
        }
        else
        {
            StartCoroutine(ReajustarPatos());
        }
    }

    IEnumerator CrearPatos()
    {
        yield return new WaitForSeconds(1f);
        Balas = 3;
        Iniciar = true;

        for(int x = 0; x < 3; x++)
        {
            B[x].GetComponent<Image>().enabled = true;
        }

        miAudio.Play();

        P_Activa += 1;
        int No = 0;
        // Random.Range with ints excludes 8: 0 gives Patos[2] one time in eight, 6 or 7 give
        // Patos[1] two in eight, and 1 to 5 give Patos[0].
        int Alatorio = Random.Range(0, 8);
        if (Alatorio == 0)
        {
            No = 2;
        }
        else if (Alatorio >= 6)
        {
            No = 1;
        }

        // The two ducks rise from y = -4 on opposite sides, the first between x = -5 and -1.
        float OrigenPato = Random.Range(-5f, -1f);

        Instantiate(Patos[No], new Vector3(OrigenPato, -4, 0), Quaternion.identity);

        // The one-second gap lets the first duck's Start read P_Activa before it is raised for the
        // second.
        yield return new WaitForSeconds(1f);

        P_Activa += 1;
        No = 0;
        Alatorio = Random.Range(0, 8);
        if (Alatorio == 0)
        {
            No = 2;
        }
        else if (Alatorio >= 6)
        {
            No = 1;
        }

        OrigenPato = Random.Range(1f, 5f);

        Instantiate(Patos[No], new Vector3(OrigenPato, -4, 0), Quaternion.identity);
    }

    public void RestarBalas()
    {
        // Balas is lowered first so it can index the icon: three shots hide B[2], then B[1], then
        // B[0].
        Balas -= 1;
        B[Balas].GetComponent<Image>().enabled = false;
    }

    public void SumarPuntos(int Valor)
    {
        Puntuacion = Puntuacion + Valor;
        // Left-pads with zeros and keeps the last seven characters, e.g. 1500 becomes 0001500.
        string Num = "0000000" + Puntuacion.ToString();
        Puntos.text = Num.Substring(Num.Length - 7) + "\nscore";
    }

    IEnumerator ReajustarPatos()
    {
        miAudio.loop = false;
        miAudio.clip = sonidoAjustandoPuntos;

        for (int x = 0; x < 10; x++)
        {
            P[x].GetComponent<Image>().color = Color.white;
        }

        // Repaints the round's hits as one red run from the left, then plays the tally sound once
        // per missed duck, 0.3 s apart: 7 hits give 3 plays.
        for (int y = 0; y < Patos_Matados_Total; y++)
        {
            P[y].GetComponent<Image>().color = Color.red;
        }

        for(int i = 0; i < 10-Patos_Matados_Total; i++)
        {
            miAudio.Play();
            yield return new WaitForSeconds(0.3f);
        }

        StartCoroutine(ResultadoDelRound());
    }

    IEnumerator ResultadoDelRound()
    {
        yield return new WaitForSeconds(0.5f);
        if (Patos_Matados_Total >= Patos_Limite)
        {
            //Era correcto, ganaste el round.
            miAudio.clip = sonidoGanoRound;
            miAudio.Play();

            // Sixteen toggles 0.2 s apart blink the hit markers for 3.2 s; the count is even, so
            // they end red again.
            for (int i = 0; i < 16; i++)
            {
                for (int x = 0; x < Patos_Matados_Total; x++)
                {
                    if (P[x].GetComponent<Image>().color == Color.red)
                    {
                        P[x].GetComponent<Image>().color = Color.white;
                    }
                    else
                    {
                        P[x].GetComponent<Image>().color = Color.red;
                    }
                }
                yield return new WaitForSeconds(0.2f);
            }

            while (miAudio.isPlaying)
            {
                yield return null;
            }            

            // A perfect round of 10 hits shows the banner and adds 10000 points.
            if (Patos_Matados_Total == 10)
            {
                imagenPerfecto.SetActive(true);
                miAudio.clip = sonidoPerfecto;
                miAudio.Play();
                SumarPuntos(10000);
            }

            while (miAudio.isPlaying)
            {
                yield return null;
            }

            if (Patos_Matados_Total == 10)
            {
                imagenPerfecto.SetActive(false);               
                yield return new WaitForSeconds(0.2f);
            }
            
            StartCoroutine(IniciarRound());
        }
        else
        {
            //Perdiste. Game Over
            miAudio.clip = sonidoPerdiste;
            miAudio.Play();

            while (miAudio.isPlaying)
            {
                yield return null;
            }

            imagenPerfecto.GetComponentInChildren<Text>().text = "GAME OVER !";
            imagenPerfecto.SetActive(true);
            txtLapy.SetActive(true);

            P[0].GetComponent<Image>().color = Color.white;

            for (int y = 1; y < 10; y++)
            {
                P[y].GetComponent<Image>().enabled = false;
            }

            miAudio.clip = sonidoGameOver;
            miAudio.Play();
            StartCoroutine(ReiniciarJuego());
        }
    }

    IEnumerator ReiniciarJuego()
    {
        // Waits for the game over clip to end and one more second, then reloads the main scene.
        while (miAudio.isPlaying)
        {
            yield return null;
        }

        yield return new WaitForSeconds(1f);        
        SceneManager.LoadScene("main");
    }
}
