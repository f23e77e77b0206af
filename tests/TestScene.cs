using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads a scene as the player does, with its printed lines kept for the test.</summary>
static class TestScene
{
    public static StringWriter Output;

    /// <summary>A fresh data folder unless keepData; then the scene, built and run one frame.</summary>
    public static StringWriter Load(string scene, bool keepData = false, params string[] args)
    {
        if (!keepData)
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
        }
        Output = new StringWriter();
        Debug.Out = Output;
        Player.Load(scene, args);
        return Output;
    }

    public static void Do(params string[] lines)
    {
        foreach (string line in lines) Player.Do(line);
    }

    public static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }
}
