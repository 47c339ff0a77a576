using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary> Each test gets the example's scene, loaded online, with fresh PlayerPrefs. </summary>
public abstract class SceneTest : IDisposable
{
    protected GameObject root;

    protected SceneTest()
    {
        Global.IS_ONLINE = true;
        Application.persistentDataPath = Path.Combine(Directory.CreateTempSubdirectory().FullName, "persistent");
        Reload();
    }

    protected void Reload()
    {
        Engine.Unload();
        root = Scene.Build();
        Engine.Load(root, typeof(MainPageControl).Assembly);
    }

    /// <summary> Typed lines, as the example reads them, with a frame after each. </summary>
    protected void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Play(root, line);
            Engine.Frame();
        }
    }

    protected GameObject Find(string name)
    {
        return Program.Find(root, name);
    }

    protected static void RunUntil(Func<bool> done)
    {
        for (int i = 0; i < 250 && !done(); i++)
        {
            Engine.Run(Engine.FrameStep);
        }
    }

    public virtual void Dispose()
    {
        Engine.Unload();
        Global.IS_ONLINE = true;
    }
}
