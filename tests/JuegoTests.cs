// One test a job of shared/JOBS.md, then the rules they rest on; all through the scenes as the start lays them out.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One engine per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit builds a new instance for each test, so every test starts from a freshly laid main scene.
/// The engine's clocks are static, though, and keep running from one test to the next.
/// </summary>
public class JuegoTests
{
    /// <summary>
    /// Read fresh each time, so after game over reloads main it gives the new Controlador.
    /// </summary>
    static Controlador C => Controlador.instancia;

    public JuegoTests()
    {
        Escenas.Registrar();
        Engine.Open("main");
    }

    /// <summary>
    /// Goes through the same rounding as the start's wait command: 0.52 s is 26 frames.
    /// </summary>
    static void Esperar(double segundos) => Program.Ejecutar(FormattableString.Invariant($"wait {segundos}"));

    static void EsperarHasta(Func<bool> condicion)
    {
        // Checks before each frame, so no frame runs if the condition already holds. It fails
        // after 10000 frames, which is 200 s of game time.
        for (int cuadros = 0; !condicion(); cuadros++)
        {
            Assert.True(cuadros < 10000, "never happened");
            Engine.Frame();
        }
    }

    /// <summary>
    /// The first active object with that name, or null when it is hidden or gone.
    /// </summary>
    static GameObject Objeto(string nombre) => Engine.objects.FirstOrDefault(o => o.name == nombre && o.activeSelf);
    static PatosAI[] Patos() => Engine.objects.SelectMany(o => o.GetComponents<PatosAI>()).ToArray();
    static Transform Mirilla => Objeto("Mirilla").transform;
    static Image Icono(GameObject o) => o.GetComponent<Image>();
    /// <summary>
    /// Searches every source in the scene, hidden objects included; a paused source does not count.
    /// </summary>
    static bool Suena(string clip) => Engine.objects.SelectMany(o => o.GetComponents<AudioSource>()).Any(a => a.isPlaying && a.clip.name == clip);

    // Crosshair over the duck, click; the next physics step finds the overlap.
    static void Disparar(PatosAI pato)
    {
        // The press runs the frame with the click, and the Frame after it makes two frames in all.
        Mirilla.position = pato.transform.position;
        Program.Ejecutar("press Mouse0");
        Engine.Frame();
    }

    // Shoots as the second duck rises, far from the first; spent shots send the rest off.
    static void Ola(int aciertos)
    {
        // Both ducks up and a full three shots means the wave has started and nothing has been
        // fired yet.
        EsperarHasta(() => Patos().Length == 2 && C.Balas == 3);
        foreach (var pato in Patos().Take(aciertos)) Disparar(pato);
        // The lower-left limit of the crosshair lies far from where the ducks rise, so the
        // remaining shots miss.
        Mirilla.position = new Vector3(-8.9f, -5, 0);
        while (C.Balas > 0) Program.Ejecutar("press Mouse0");
        // The tests take Iniciar turning false as the end of the wave.
        EsperarHasta(() => !C.Iniciar);
    }

    [Fact]
    public void Splash_muestra_main_cuando_acaba_su_sonido()
    {
        Engine.Open("splash");
        // At 1.5 s the 2-second clip is still playing and main is not there yet; 0.52 s later it
        // is.
        Esperar(1.5);
        Assert.True(Suena("splash"));
        Assert.Null(Objeto("Controlador"));
        Esperar(0.52);
        Assert.NotNull(Objeto("Controlador"));
    }

    [Fact]
    public void IniciarRound_muestra_el_banner_y_limpia_el_marcador()
    {
        // One frame, so the Controlador's Start has already run.
        Esperar(0.02);
        Assert.Equal("Round\n1", C.imagenRound.GetComponent<Text>().text);
        Assert.Equal("hit\nR = 1", C.R.text);
        Assert.All(C.B, b => Assert.False(Icono(b).enabled));
        Assert.All(C.P, p => Assert.Equal(Color.white, Icono(p).color));
        // The banner is still up at 2.92 s and gone by 3.04 s.
        Esperar(2.9);
        Assert.True(C.imagenRound.activeSelf);
        Esperar(0.12);
        Assert.False(C.imagenRound.activeSelf);
    }

    [Fact]
    public void PerroIntro_ladra_y_pide_la_primera_ola()
    {
        // Checkpoints after the intro dog's events at 3.5 s and 4.5 s: a bark is heard at 4.1 s,
        // the sorting order is -2 by 4.52 s, one duck is up by 5.62 s and the dog is gone by 6.62
        // s.
        Esperar(4.1);
        Assert.True(Suena("ladrido")); // the third bark
        Esperar(0.42);
        Assert.Equal(-2, Objeto("PerroIntro").GetComponent<SpriteRenderer>().sortingOrder);
        Esperar(1.1);
        Assert.Single(Patos());
        Esperar(1);
        Assert.Null(Objeto("PerroIntro"));
    }

    [Fact]
    public void CrearPatos_lanza_un_par_que_vuela_y_escapa()
    {
        EsperarHasta(() => Patos().Length == 1);
        // The first duck rises from y -4 on the left, with x between -5 and -1. The second follows
        // a second later on the right, with x between 1 and 5.
        var izquierdo = Patos()[0].transform.position;
        Assert.InRange(izquierdo.x, -5, -1);
        Assert.Equal(-4, izquierdo.y);
        Assert.All(C.B, b => Assert.True(Icono(b).enabled));
        Assert.True(Suena("patoVolando") && C.GetComponent<AudioSource>().loop);
        Esperar(1);
        Assert.InRange(Patos()[1].transform.position.x, 1, 5);
        // Both ducks are still flying 9.9 s after the first appeared. Once both leave, their tally
        // icons show white, not red.
        Esperar(8.9);
        Assert.Equal(2, Patos().Length);
        EsperarHasta(() => Patos().Length == 0);
        Assert.True(Icono(C.P[0]).enabled && Icono(C.P[1]).enabled);
        Assert.Equal(Color.white, Icono(C.P[0]).color);
    }

    [Fact]
    public void Mirilla_sigue_los_ejes_dentro_de_la_pantalla()
    {
        Program.Ejecutar("axis Horizontal 1");
        Program.Ejecutar("axis Vertical -1");
        // Five frames at full axis move the crosshair 1.25 each way, which is 0.25 a frame.
        // Another second pins it at the corner (8.9, -5).
        Esperar(0.1);
        Assert.Equal(new Vector3(1.25f, -1.25f, 0), Mirilla.position);
        Esperar(1);
        Assert.Equal(new Vector3(8.9f, -5, 0), Mirilla.position);
        // The press runs its own frame, after which the right button has put the crosshair back at
        // the origin.
        Program.Ejecutar("press Mouse1");
        Assert.Equal(new Vector3(0, 0, 0), Mirilla.position);
    }

    [Fact]
    public void Un_pato_acertado_suma_una_vez_y_cae_al_piso()
    {
        EsperarHasta(() => Patos().Length == 2);
        var pato = Patos()[0];
        Disparar(pato);
        Assert.True(Suena("disparo"));
        // The third icon goes out first, so shots are spent from the right.
        Assert.False(Icono(C.B[2]).enabled);
        // Both of its colliders met the crosshair.
        Assert.Equal(1, C.PatosMatados);
        Assert.Equal($"{pato.ValorPato:0000000}\nscore", C.Puntos.text);
        Assert.Equal(Color.red, Icono(C.P[0]).color);
        EsperarHasta(() => Suena("chocaPiso"));
        // DondeCayo keeps the x at which the duck hit the floor.
        Assert.Equal(pato.transform.position.x, C.DondeCayo);
        // By 1.02 s after landing, the duck has been removed from the scene.
        Esperar(1.02);
        Assert.DoesNotContain(pato.gameObject, Engine.objects);
    }

    [Fact]
    public void MostrarPerroResultado_saca_el_perro_de_los_aciertos()
    {
        Ola(1);
        // Both ducks are down or off: a landing counted twice would end the wave early.
        Assert.DoesNotContain(Patos(), p => p.transform.position.y > -4.5f);
        Assert.False(Suena("patoVolando"));
        Esperar(0.52);
        // After one hit, the dog holding one duck comes up 0.52 s after the wave, at the x where
        // the duck fell. A wave with no hit gives Perro0 at x 0.
        Assert.Equal(C.DondeCayo, Objeto("Perro1(Clone)").transform.position.x);
        Ola(0);
        Esperar(0.52);
        Assert.Equal(0, Objeto("Perro0(Clone)").transform.position.x);
    }

    [Fact]
    public void El_limite_decide_entre_el_siguiente_round_y_game_over()
    {
        // Round 1's hits sum to 6, which equals the limit, so the round is won; the tally then
        // shows P0 red and P6 white.
        foreach (var aciertos in new[] { 0, 2, 2, 2, 0 }) Ola(aciertos);
        EsperarHasta(() => Suena("ajustandoPuntos"));
        Assert.Equal(Color.red, Icono(C.P[0]).color);
        Assert.Equal(Color.white, Icono(C.P[6]).color);
        EsperarHasta(() => C.R.text == "hit\nR = 2");

        // Round 2's hits sum to 5, below 6, so the game ends; a new Controlador follows, back at
        // round 1 with 0 points.
        foreach (var aciertos in new[] { 2, 2, 1, 0, 0 }) Ola(aciertos);
        var anterior = C;
        EsperarHasta(() => C.imagenPerfecto.activeSelf);
        Assert.Equal("GAME OVER !", C.imagenPerfecto.GetComponent<Text>().text);
        Assert.True(C.txtLapy.activeSelf);
        Assert.All(C.P.Skip(1), p => Assert.False(Icono(p).enabled));
        EsperarHasta(() => C != anterior);
        Esperar(0.02);
        Assert.Equal("hit\nR = 1", C.R.text);
        Assert.Equal(0, C.Puntuacion);
    }

    [Fact]
    public void La_dificultad_sube_entre_rounds_y_diez_aciertos_suman_10000()
    {
        for (int round = 2; round <= 5; round++)
        {
            for (int ola = 0; ola < 5; ola++) Ola(2);
            var puntos = C.Puntuacion;
            EsperarHasta(() => C.imagenPerfecto.activeSelf);
            // Ten hits out of ten add a 10000 bonus before the next round's banner appears.
            Assert.Equal(puntos + 10000, C.Puntuacion);
            EsperarHasta(() => C.R.text == "hit\nR = " + round);
            Esperar(3.02);
            // Round 2 gives speed 4.25 and round 5 gives 5. Flight time drops from 10 to 9 at
            // round 3, and the limit rises to 7 at round 5.
            Assert.Equal(4 + 0.25f * (round - 1), C.VelocidadPatos);
            Assert.Equal(round >= 3 ? 9 : 10, C.TiempoVolando);
            Assert.Equal(round == 5 ? 7 : 6, C.silderLimite.value);
        }
    }

    [Fact]
    public void Pausa_congela_la_ola_y_la_reanuda()
    {
        EsperarHasta(() => Patos().Length == 2);
        // One duck is shot and falling when Escape pauses. The press's own frame already shows the
        // PAUSE banner and the paused sources.
        Disparar(Patos()[0]);
        Esperar(0.3);
        var vivo = Patos()[1].transform;
        Program.Ejecutar("press Escape");
        var donde = vivo.position;
        Assert.Equal("PAUSE", C.imagenRound.GetComponent<Text>().text);
        Assert.True(Suena("pausa"));
        Assert.False(Suena("patoVolando") || Suena("cayendo"));
        Esperar(1);
        // A second of pause leaves the live duck where it was; after the second Escape, 0.1 s
        // moves it again.
        Assert.Equal(donde, vivo.position);
        Program.Ejecutar("press Escape");
        Assert.False(C.imagenRound.activeSelf);
        Assert.True(Suena("patoVolando"));
        Esperar(0.1);
        Assert.NotEqual(donde, vivo.position);
    }

    [Fact]
    public void Clic_sin_balas_o_en_pausa_y_Escape_entre_olas_no_hacen_nada()
    {
        EsperarHasta(() => Patos().Length == 1);
        Program.Ejecutar("press Escape");
        // A click during the pause spends no shot; after unpausing, three clicks spend all three.
        Program.Ejecutar("press Mouse0");
        Assert.Equal(3, C.Balas);
        Program.Ejecutar("press Escape");
        for (int i = 0; i < 3; i++) Program.Ejecutar("press Mouse0");
        Assert.All(C.B, b => Assert.False(Icono(b).enabled));
        Esperar(0.5);
        // With no shots left, a click neither shoots nor plays the shot sound. The earlier shot's
        // 0.3 s sound has ended by now.
        Program.Ejecutar("press Mouse0");
        Assert.Equal(0, C.Balas);
        Assert.False(Suena("disparo"));
        EsperarHasta(() => !C.Iniciar);
        // Escape between waves shows no pause banner.
        Program.Ejecutar("press Escape");
        Assert.False(C.imagenRound.activeSelf);
    }

    [Fact]
    public void Cielo_se_mueve_a_la_izquierda_y_vuelve_a_20()
    {
        var cielo = Objeto("Cielo").transform;
        Esperar(1);
        // The sky moves 0.3 units to the left per second.
        Assert.Equal(-0.3, cielo.position.x, 0.01);
        float menor = 0;
        // Tracks the lowest x seen and stops on the first frame the sky is back at a positive x.
        // By then it has reached about -20 and jumped to about 20, keeping its height.
        EsperarHasta(() => (menor = Math.Min(menor, cielo.position.x)) < 0 && cielo.position.x > 0);
        Assert.InRange(menor, -20.01f, -19.99f);
        Assert.InRange(cielo.position.x, 19.99f, 20);
        Assert.Equal(3.87f, cielo.position.y);
    }
}
