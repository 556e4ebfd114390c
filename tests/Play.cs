using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the player's scenes and commands as the program joins them.</summary>
static class Play
{
    /// <summary>Loads the level as at a fresh launch and runs its first frame.</summary>
    public static void Load(int level)
    {
        Scenes.Register();
        typeof(WorkPanel).GetField("arEnabled", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
        SceneToLoad.sceneToLoad = 1;
        Engine.LoadLevel(level);
        Engine.RunFrame(Program.FrameStep);
    }

    /// <summary>Runs the player's commands and gives what they printed.</summary>
    public static string Do(params string[] lines)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            foreach (string line in lines)
                Assert.True(Program.Execute(line), line);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    public static T Get<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    public static Vector3 At(string name)
    {
        return GameObject.Find(name).transform.position;
    }
}
