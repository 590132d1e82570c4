using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the example's scenes with its own commands, as a player types them, and keeps the
/// printed lines. A script that throws fails the test.
/// </summary>
public abstract class Playing : IDisposable
{
    protected readonly List<string> printed = new List<string>();

    protected Playing()
    {
        Engine.Output = printed.Add;
        Scenes.Register();
    }

    protected void Play(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
        }
    }

    protected static GameObject Find(string name)
    {
        return Resources.FindObjectsOfTypeAll<GameObject>().FirstOrDefault(go => go.name == name);
    }

    protected static T Find<T>(string name) where T : Component
    {
        return Find(name).GetComponent<T>();
    }

    protected static GameObject Player
    {
        get { return GameObject.FindWithTag("Player"); }
    }

    /// <summary>
    /// Puts the player somewhere at once, as a teleport would.
    /// </summary>
    protected static void Put(float x, float y = 1.28f)
    {
        Player.transform.position = new Vector3(x, y, 0);
    }

    protected int Count(string line)
    {
        return printed.Count(p => p.EndsWith("] " + line));
    }

    public void Dispose()
    {
        Engine.Output = Console.WriteLine;
        Assert.DoesNotContain(printed, p => p.Contains("Exception"));
    }
}
