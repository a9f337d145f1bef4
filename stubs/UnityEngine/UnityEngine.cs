// Platzhalter für die Unity-Engine: nur die Teile, die die Skripte und der Start in example/ aufrufen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector3
{
    public float x;
    public float y;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
    }
}

public class Transform
{
    public Vector3 position;
}

public class GameObject
{
    public string name;
    public string tag;
    public bool activeSelf = true;
    public Transform transform = new Transform();

    public GameObject(string name, params Component[] components)
    {
        this.name = name;
        foreach (var component in components)
        {
            component.gameObject = this;
        }
    }

    public void SetActive(bool value)
    {
        activeSelf = value;
    }
}

public class Component
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
}

public class MonoBehaviour : Component
{
    private List<(float time, string method)> invokes = new List<(float, string)>();

    public void Invoke(string methodName, float time)
    {
        invokes.Add((Time.time + time, methodName));
    }

    // ruft die fälligen Invoke-Aufrufe auf, auch wenn das Objekt deaktiviert ist
    public void RunInvokes()
    {
        foreach (var due in invokes.FindAll(invoke => invoke.time <= Time.time))
        {
            invokes.Remove(due);
            SendMessage(due.method);
        }
    }

    // ruft eine (auch private) Methode des Skripts auf
    public void SendMessage(string methodName, object value = null)
    {
        var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        // Only this script is called, and a missing method throws, because GetMethod gives null;
        // Unity sends the message to every MonoBehaviour on the GameObject and logs an error
        // instead.
        GetType().GetMethod(methodName, flags).Invoke(this, value == null ? null : new[] { value });
    }
}

public class Collision2D
{
    public GameObject gameObject;
}

public class AudioSource : Component
{
    // statt der Lautsprecher: der Name des Tons auf der Standardausgabe
    public void Play()
    {
        Console.WriteLine("Ton: " + gameObject.name);
    }
}

public static class Time
{
    public static float deltaTime;
    public static float time;
}

public static class Input
{
    // die Werte der Achsen, vom Start gesetzt
    public static Dictionary<string, float> axes = new Dictionary<string, float>();

    public static float GetAxis(string axisName)
    {
        return axes.GetValueOrDefault(axisName);
    }
}

public static class Random
{
    public static float Range(float min, float max)
    {
        // max is never returned here, while Unity's float Range includes max.
        return min + (float)System.Random.Shared.NextDouble() * (max - min);
    }
}

public static class PlayerPrefs
{
    // Datei im Arbeitsverzeichnis, damit die Werte einen Neustart überdauern
    private const string file = "PlayerPrefs.txt";
    private static Dictionary<string, float> values;

    private static Dictionary<string, float> Values => values ??= File.Exists(file)
        ? File.ReadAllLines(file).Select(line => line.Split('=')).ToDictionary(parts => parts[0], parts => float.Parse(parts[1], CultureInfo.InvariantCulture))
        : new Dictionary<string, float>();

    public static bool HasKey(string key)
    {
        return Values.ContainsKey(key);
    }

    public static float GetFloat(string key)
    {
        // A missing key throws KeyNotFoundException here; Unity returns 0.
        return Values[key];
    }

    public static void SetFloat(string key, float value)
    {
        Values[key] = value;
    }

    public static void Save()
    {
        File.WriteAllLines(file, Values.Select(pair => pair.Key + "=" + pair.Value.ToString(CultureInfo.InvariantCulture)));
    }
}

public static class Application
{
    // beendet die Schleife des Starts
    public static bool quitting;

    public static void Quit()
    {
        quitting = true;
    }
}
