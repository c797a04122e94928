using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game from play/'s scene table in a fresh directory, driven by typed commands
/// as a player drives it.
/// </summary>
public sealed class Session : IDisposable
{
    public readonly string Dir;
    readonly string oldDir;
    public string Screen;

    public Session()
    {
        Dir = Path.Combine(Path.GetTempPath(), "jianghu-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Dir);
        oldDir = Directory.GetCurrentDirectory();
        Directory.SetCurrentDirectory(Dir);
        Console.SetError(TextWriter.Null);
        Program.RegisterScenes();
        UnityEngine.Random.InitState(0);
        Screen = Player.Start("PreLoad");
    }

    /// <summary>Types the commands; the game's code must throw nothing along the way.</summary>
    public string Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Screen = Player.Command(command);
            Assert.Empty(Player.Errors);
            Assert.False(Screen.StartsWith("! "), command + "\n" + Screen);
        }
        return Screen;
    }

    /// <summary>Quits (the player saves the prefs) and launches again in the same directory.</summary>
    public string Relaunch()
    {
        PlayerPrefs.Save();
        UnityEngine.Random.InitState(0);
        Screen = Player.Start("PreLoad");
        return Screen;
    }

    /// <summary>The first launch's path: the new-character form filled in and confirmed, on to Map.</summary>
    public string NewCharacter(string family = "令狐", string own = "冲", int career = 0, bool female = false)
    {
        Do("wait 1");
        string form = "View/RoleSetting(Clone)/";
        if (female) Do("click " + form + "femaleBtn");
        return Do("type " + form + "familyNameText " + family, "type " + form + "ownNameText " + own,
            "pick " + form + "careerList " + career, "click " + form + "sureBtn", "wait 1.2");
    }

    public void Dispose()
    {
        Directory.SetCurrentDirectory(oldDir);
        try { Directory.Delete(Dir, true); } catch (IOException) { }
    }
}
