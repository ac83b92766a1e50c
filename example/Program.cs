// The start: plays the Unity host's part once. It opens scene 0 (Logo) as the scene holds it,
// steps the player loop frame by frame in real time, and answers each scene load the game asks for
// by building that scene's root object. Scenes and prefabs are host data and are not written.
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using QUADABEX;

public static class Program
{
    /// <summary>
    /// Each scene's root class, then the parts the scene holds under it (TREE keys them by the
    /// number that leads each child's name).
    /// </summary>
    private static readonly Dictionary<SceneList, string[]> _sceneRoots = new Dictionary<SceneList, string[]>
    {
        { SceneList.Logo, new[] { "FENNODEX.LogoUIRoot", "FENNODEX.LogoView" } },
        { SceneList.Login, new[] { "FENNODEX.LoginUIRoot", "FENNODEX.LoginView" } },
        { SceneList.Loading, new[] { "FENNODEX.Loading" } },
        { SceneList.StartUp, new[] { "FENNODEX.StartUpUIRoot", "FENNODEX.StartUpView" } },
        { SceneList.Synopsis, new[] { "FENNODEX.SynopsisUIRoot", "FENNODEX.SynopsisView" } },
    };

    public static int Main(string[] args)
    {
        int maxFrames = args.Length > 0 ? int.Parse(args[0]) : 300;
        SceneManager.onSceneLoad = OpenScene;
        SceneManager.LoadScene((int)SceneList.Logo);

        int frames = 0;
        while (frames < maxFrames && PlayerLoop.quitRequested == false)
        {
            PlayerLoop.Step();
            frames++;
            Thread.Sleep(TimeSpan.FromSeconds(PlayerLoop.frameTime));
        }

        Console.WriteLine("[Start] stopped after " + frames + " frames" + (PlayerLoop.quitRequested ? ": the game called Application.Quit." : "."));
        return 0;
    }

    private static void OpenScene(int buildIndex)
    {
        var scene = (SceneList)buildIndex;
        string[] roots;
        Type[] types = _sceneRoots.TryGetValue(scene, out roots) ? Array.ConvertAll(roots, FindType) : null;
        if (types == null || Array.IndexOf(types, null) >= 0)
        {
            Console.WriteLine("[Start] the game asked for scene " + scene + "; its root is not in the build.");
            return;
        }

        Console.WriteLine("[Start] opening scene " + scene + ": " + string.Join(", ", roots)
            + (types.Length > 1 ? " (the parts' own children are prefab data and are not built; a view that looks them up stops there)" : ""));
        var root = new GameObject(types[0].Name);
        for (int i = 1; i < types.Length; i++)
        {
            var part = new GameObject((i - 1) + "_" + types[i].Name);
            part.transform.SetParent(root.transform);
            part.AddComponent(types[i]);
        }

        root.AddComponent(types[0]);
    }

    private static Type FindType(string name)
    {
        return typeof(SceneChanger).Assembly.GetType(name);
    }
}
