// Start des Spiels: spielt den Part der Unity-Engine (Szene, Frames, Eingaben, Bildschirm).
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class Program
{
    public Player player = new Player();
    public List<GameObject> things = new List<GameObject>();
    private List<MonoBehaviour> scripts = new List<MonoBehaviour>();
    private int frame;

    public static void Main()
    {
        new Program().Run();
    }

    public Program()
    {
        // German culture gives the comma decimal separator, both in the texts Player writes and in
        // the 0.00 coordinates of Print, so "0,2" rather than "0.2".
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Time.time = 0f;
        // Fixed timestep: Frames sets Time.time from the frame count, so 10 frames give Time.time
        // 0.2.
        Time.deltaTime = 0.02f;
        Application.quitting = false;
        // Szene: Spieler, Punkt, Gefahr und Plattform
        Add("Spieler", "Player", 0f, -4.4f, player);
        // The point gets no script and is only listed in things; Player reaches it through its win
        // field.
        player.win = Add("Punkt", "Win", 4f, -2.7f);
        Add("Gefahr", "Enemy", -4f, -1f, new Enemies());
        Add("Plattform", "Platform", 3f, 1f, new Platforms());
        // Texte und Töne, wie im Inspector in die Felder des Spielers gesetzt
        foreach (var field in typeof(Player).GetFields())
        {
            // The win field was set by hand just above; every other public field of Player gets a
            // new instance of its type.
            if (field.FieldType == typeof(GameObject)) continue;
            var component = (Component)Activator.CreateInstance(field.FieldType);
            // Each component gets its own GameObject named after the field, so an AudioSource
            // stored in a field named collect prints "Ton: collect" when played.
            new GameObject(field.Name, component);
            field.SetValue(player, component);
        }
        player.pointAmountDisplay.text = "0";
        player.lifeAmountDisplay.text = "3";
        player.timeDisplay.text = "Zeit: 0,0 sec";
        player.manual.text = "Lenke den schwarzen Spieler mit den Pfeiltasten.\nSammle grüne Punkte und vermeide rote Gefahren.\nBeim Betätigen einer beliebigen Taste startet das Spiel.";
        // Start is sent only once every field is assigned, in the order the scripts were added
        // (player, Enemies, Platforms); SendMessage finds it by reflection, so each of these
        // scripts needs a Start method.
        foreach (var script in scripts) script.SendMessage("Start");
    }

    /// <summary>
    /// With no script given, nothing is added to scripts; the object still appears in Print and can
    /// still be found by hit.
    /// </summary>
    private GameObject Add(string name, string tag, float x, float y, params MonoBehaviour[] script)
    {
        var thing = new GameObject(name, script);
        thing.tag = tag;
        thing.transform.position = new Vector3(x, y, 0f);
        things.Add(thing);
        scripts.AddRange(script);
        return thing;
    }

    public void Run()
    {
        Print();
        string line;
        // The loop ends at the end of input, where ReadLine gives null, or once Application.Quit
        // has set quitting.
        while (!Application.quitting && (line = Console.ReadLine()) != null)
        {
            // Words are split on single spaces, so "move 1  0 5" gives five words, misses the move
            // case and only prints the help.
            var words = line.Split(' ');
            switch (words[0])
            {
                // The axis values stay in Input.axes after the frames, until the next move sets
                // them again.
                case "move" when words.Length == 4 && int.TryParse(words[1], out var horz) && int.TryParse(words[2], out var vert) && int.TryParse(words[3], out var count):
                    Input.axes["Horizontal"] = horz;
                    Input.axes["Vertical"] = vert;
                    Frames(count);
                    break;
                // Find takes the first object with the tag; if no object has it, the pattern fails
                // and the default case prints the help.
                case "hit" when words.Length == 2 && things.Find(thing => thing.tag == words[1]) is GameObject other:
                    // statt der Physik: Zusammenstoß, nur wenn beide sichtbar sind
                    if (other.activeSelf && player.gameObject.activeSelf) player.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = other });
                    break;
                case "new":
                    player.onNewGameButtonClick();
                    break;
                case "delete":
                    player.onDeleteBestTimeButtonClick();
                    break;
                case "quit":
                    player.onCancelButtonClick();
                    break;
                default:
                    Console.WriteLine("Befehle: move H V N | hit Win|Enemy|Platform | new | delete | quit");
                    // continue skips the invoke pass and Print, so a wrong command draws no new
                    // screen.
                    continue;
            }
            // hit, new, delete and quit do not advance time, so only invokes already due at the
            // current Time.time run here.
            foreach (var script in scripts) script.RunInvokes();
            Print();
        }
    }

    // je Frame (0,02 s): Update der aktiven Skripte, dann die fälligen Invoke-Aufrufe
    public void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // frame keeps counting across calls, so two calls of 10 frames end at Time.time 0.4.
            Time.time = ++frame * Time.deltaTime;
            foreach (var script in scripts)
            {
                // Inactive objects get no Update, but their pending invokes still run in the loop
                // below.
                if (script.gameObject.activeSelf) script.SendMessage("Update");
            }
            foreach (var script in scripts) script.RunInvokes();
        }
    }

    private void Print()
    {
        foreach (var field in typeof(Player).GetFields())
        {
            // Only Text fields are printed, in the order GetFields returns them.
            if (field.GetValue(player) is Text text) Console.WriteLine("{0}: {1}", field.Name, text.text);
        }
        foreach (var thing in things)
        {
            Console.WriteLine("{0}: {1} bei ({2:0.00}; {3:0.00})", thing.name, thing.activeSelf ? "sichtbar" : "versteckt", thing.transform.position.x, thing.transform.position.y);
        }
        Console.WriteLine();
    }
}
