// The start: opens the splash scene, runs the frames, reads a player's input from standard input
// (one command a line) and prints the screen after each line.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Prints the screen once before any input, then once after every line, including lines that
    /// fail. The end of input ends the program.
    /// </summary>
    public static void Main()
    {
        Escenas.Registrar();
        Engine.Open("splash");
        Console.Write(Pantalla());
        string linea;
        while ((linea = Console.ReadLine()) != null)
        {
            try
            {
                Ejecutar(linea);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                // An unknown key name makes Enum.Parse throw ArgumentException, a bad number
                // throws FormatException, and a missing argument throws IndexOutOfRangeException.
                // Each of these prints the usage line, and play goes on.
                Console.WriteLine("? press <KeyCode> | axis <Horizontal|Vertical> <value> | wait <seconds>");
            }
            Console.Write(Pantalla());
        }
    }

    // press runs one frame with the key down; wait runs 50 frames a second of game time.
    public static void Ejecutar(string linea)
    {
        // Runs of spaces are dropped, so a blank line gives no parts; FirstOrDefault then yields
        // null and nothing happens.
        var p = linea.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (p.FirstOrDefault())
        {
            case "press":
                // The key is only queued here. The frame run right after is the one frame in which
                // it reads as down.
                Engine.Press(Enum.Parse<KeyCode>(p[1]));
                Engine.Frame();
                break;
            case "axis":
                // No frame runs. The value holds for every later frame until it is set again or
                // Engine.Open clears the axes.
                Engine.axes[p[1]] = float.Parse(p[2], CultureInfo.InvariantCulture);
                break;
            case "wait":
                // The frame count is seconds / 0.02, rounded to nearest with ties to even: "wait
                // 1.5" runs 75 frames, while "wait 0.01" gives 0.5 and runs none.
                for (int i = (int)Math.Round(double.Parse(p[1], CultureInfo.InvariantCulture) / Engine.step); i > 0; i--) Engine.Frame();
                break;
            case null:
                break;
            default:
                throw new FormatException();
        }
    }

    public static string Pantalla()
    {
        var s = new StringBuilder($"-- {Time.unscaledTime.ToString("0.00", CultureInfo.InvariantCulture)} s --\n");
        var vistos = Engine.objects.Where(o => o.activeSelf).ToArray();
        // Plain objects print their name and position to two decimals, plus the sorting order when
        // they have a SpriteRenderer. UI objects are skipped here; text objects are listed after.
        foreach (var o in vistos.Where(o => o.GetComponent<Text>() == null && o.GetComponent<Image>() == null && o.GetComponent<Slider>() == null))
        {
            var orden = o.GetComponent<SpriteRenderer>();
            s.Append(FormattableString.Invariant($"{o.name} ({o.transform.position.x:0.00}, {o.transform.position.y:0.00})"));
            s.AppendLine(orden == null ? "" : " orden " + orden.sortingOrder);
        }
        foreach (var t in vistos.Select(o => o.GetComponent<Text>()).Where(t => t != null))
            s.AppendLine($"{t.gameObject.name}: \"{t.text.Replace("\n", "\\n")}\"");

        var c = Controlador.instancia;
        // instancia is static and can still point at a Controlador from a scene that has since
        // been replaced. It is used only while its object is in the current scene.
        if (c != null && Engine.objects.Contains(c.gameObject))
        {
            s.AppendLine("balas: " + string.Join(" ", c.B.Select(b => b.GetComponent<Image>().enabled ? "o" : "-")));
            s.AppendLine("patos: " + string.Join(" ", c.P.Select(p => Icono(p.GetComponent<Image>()))));
            s.AppendLine("limite: " + c.silderLimite.value);
        }
        // Paused or finished sources are left out, since isPlaying is false for them.
        var sonidos = vistos.SelectMany(o => o.GetComponents<AudioSource>()).Where(a => a.isPlaying);
        return s.AppendLine("sonidos: " + string.Join(", ", sonidos.Select(a => a.clip.name))).ToString();
    }

    /// <summary>
    /// Hidden icons print "-", red ones "r", and any other colour "w".
    /// </summary>
    static string Icono(Image i) => !i.enabled ? "-" : i.color == Color.red ? "r" : "w";
}
