// Does Unity's part: lays out in code what the two scenes hold, with the inspector values the scripts read.
// Art is blank and every clip is a silent placeholder with a length.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Escenas
{
    /// <summary>
    /// Maps each scene name to its builder. Engine.Open and scene loads look the name up and run
    /// that builder, so this has to run before the first Open, or the lookup of "splash" or "main"
    /// throws.
    /// </summary>
    public static void Registrar()
    {
        Engine.scenes["splash"] = Splash;
        Engine.scenes["main"] = Principal;
    }

    static void Splash()
    {
        var splash = Objeto("Splash");
        // The splash plays its own 2-second clip at once. The tests expect main to be laid out
        // just after that clip ends: it is still playing at 1.5 s and main is there by 2.02 s.
        Fuente(splash, Clip("splash", 2)).Play();
        splash.AddComponent<Introduccion_win>();
    }

    static void Principal()
    {
        // Each value goes to the duck template with the same index, so Pato0 is worth 500, Pato1
        // 1000 and Pato2 1500. Engine.Prefab keeps these templates out of the scene; they come to
        // life only as copies.
        int[] valores = { 500, 1000, 1500 };
        var patos = valores.Select((valor, i) =>
        {
            var pato = Engine.Prefab("Pato" + i);
            pato.AddComponent<Animator>();
            Fuente(pato, Clip("aleteo", 0.4f));
            // Kinematic: the physics step moves the duck by its velocity but adds no gravity.
            pato.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            pato.AddComponent<CircleCollider2D>().radius = 0.5f;
            // A second, smaller circle on the same duck. A crosshair over the centre overlaps
            // both, and the tests expect such a shot to count as one kill.
            pato.AddComponent<CircleCollider2D>().radius = 0.3f;
            var ai = pato.AddComponent<PatosAI>();
            ai.ValorPato = valor;
            ai.sonidoCayendo = Clip("cayendo", 1);
            ai.sonidoChocaPiso = Clip("chocaPiso", 0.3f);
            return pato;
        }).ToArray();

        var objeto = Objeto("Controlador");
        Fuente(objeto);
        // The fields are set after AddComponent. This works because Awake runs only once the whole
        // builder has finished, so the script sees them filled.
        var c = objeto.AddComponent<Controlador>();
        c.Patos = patos;
        c.Perro0 = Engine.Prefab("Perro0");
        c.Perro1 = Engine.Prefab("Perro1");
        c.Perro2 = Engine.Prefab("Perro2");
        // Three shot icons, B0 to B2, and ten duck icons, P0 to P9. The screen printout reads them
        // as the bullets and the duck tally.
        c.B = Enumerable.Range(0, 3).Select(i => Icono("B" + i)).ToArray();
        c.P = Enumerable.Range(0, 10).Select(i => Icono("P" + i)).ToArray();
        c.R = Texto("R", "hit\nR = 1");
        // Seven digits, the same score format the tests build from a duck's value.
        c.Puntos = Texto("Puntos", "0000000\nscore");
        c.imagenRound = Imagen("imagenRound", "Round\n1");
        c.imagenPerfecto = Imagen("imagenPerfecto", "PERFECT");
        c.silderLimite = Objeto("silderLimite").AddComponent<Slider>();
        // Starts at 6, the hit count the tests treat as the bar between the next round and game
        // over.
        c.silderLimite.value = 6;
        c.txtLapy = Objeto("txtLapy", 0, -1);
        // Hidden at the start; the tests expect it to be shown at game over.
        c.txtLapy.SetActive(false);
        c.sonidoPatoVolando = Clip("patoVolando", 1);
        c.sonidoAjustandoPuntos = Clip("ajustandoPuntos", 0.2f);
        c.sonidoGanoRound = Clip("ganoRound", 3);
        c.sonidoPerfecto = Clip("perfecto", 2);
        c.sonidoPerdiste = Clip("perdiste", 2);
        c.sonidoGameOver = Clip("gameOver", 3);

        var otros = Objeto("OtrosSonidos");
        Fuente(otros, Clip("pausa", 0.5f));
        otros.AddComponent<OtrosSonidos>();

        var mirilla = Objeto("Mirilla");
        mirilla.tag = "Player";
        // The crosshair's circle starts disabled, and the physics step skips disabled colliders,
        // so it touches no duck until something enables it.
        mirilla.AddComponent<CircleCollider2D>().enabled = false;
        mirilla.GetComponent<CircleCollider2D>().radius = 0.25f;
        Fuente(mirilla, Clip("disparo", 0.3f));
        mirilla.AddComponent<Mirilla>();

        // Its animation barks, then jumps into the grass.
        var perro = Objeto("PerroIntro", -6, -3);
        perro.AddComponent<SpriteRenderer>();
        Fuente(perro);
        perro.AddComponent<PerroIntro>().sonidoLadrido = Clip("ladrido", 0.2f);
        // Events are timed in scaled seconds from Awake: Ladrar at 3.5 s and CambiarLayer at 4.5
        // s, each sent by name to the object's scripts.
        perro.AddComponent<Animator>().events.AddRange(new[] { (3.5f, "Ladrar"), (4.5f, "CambiarLayer") });

        var cielo = Objeto("Cielo", 0, 3.87f);
        cielo.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        cielo.AddComponent<Cielo>();

        // The floor: one wide circle whose top lies at y -4.6, below the rising ducks.
        var piso = Objeto("Piso", 0, -104.6f);
        piso.tag = "Piso";
        piso.AddComponent<CircleCollider2D>().radius = 100;
    }

    /// <summary>
    /// Built with the public constructor, so every object made here is live in the scene at once,
    /// unlike the templates from Engine.Prefab.
    /// </summary>
    static GameObject Objeto(string nombre, float x = 0, float y = 0)
    {
        var objeto = new GameObject(nombre);
        objeto.transform.position = new Vector3(x, y, 0);
        return objeto;
    }

    /// <summary>
    /// The clip may be left null; the Controlador and PerroIntro sources start without one.
    /// </summary>
    static AudioSource Fuente(GameObject objeto, AudioClip clip = null)
    {
        var fuente = objeto.AddComponent<AudioSource>();
        fuente.clip = clip;
        return fuente;
    }

    /// <summary>
    /// Mono at 44100 Hz. The sample count is seconds × 44100, truncated, and the clip's length is
    /// that count divided by 44100: for example, 0.3 s gives 13230 samples, which is 0.3 s again.
    /// </summary>
    static AudioClip Clip(string nombre, float segundos) => AudioClip.Create(nombre, (int)(segundos * 44100), 1, 44100, false);

    static GameObject Icono(string nombre)
    {
        var icono = Objeto(nombre);
        icono.AddComponent<Image>();
        return icono;
    }

    static Text Texto(string nombre, string texto)
    {
        var t = Objeto(nombre).AddComponent<Text>();
        t.text = texto;
        return t;
    }

    /// <summary>
    /// A Text object that also carries an Image and starts hidden. The screen printout lists its
    /// text only while it is active.
    /// </summary>
    static GameObject Imagen(string nombre, string texto)
    {
        var imagen = Texto(nombre, texto).gameObject;
        imagen.AddComponent<Image>();
        imagen.SetActive(false);
        return imagen;
    }
}
