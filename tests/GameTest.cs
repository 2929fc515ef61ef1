using System;
using System.IO;
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One engine and one save folder at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets its own save folder and a clean console; the engine's objects are destroyed after.
/// </summary>
public abstract class EngineTest : IDisposable
{
    readonly TextWriter consoleOut = Console.Out, consoleError = Console.Error;
    readonly string saveFolder = Directory.CreateTempSubdirectory("idle-save").FullName;
    protected readonly StringWriter log = new StringWriter(), errors = new StringWriter();

    protected EngineTest()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", saveFolder);
        Console.SetOut(log);
        Console.SetError(errors);
        GMHZ_Show.IncentivizedAvailable = true;
        GMHZ_Show.CloseNextAdEarly = false;
    }

    public void Dispose()
    {
        EngineLoop.Shutdown();
        Console.SetOut(consoleOut);
        Console.SetError(consoleError);
        Directory.Delete(saveFolder, true);
    }

    protected void NoErrors()
    {
        Assert.Equal("", errors.ToString());
    }
}

/// <summary>
/// Plays through the start's scene and commands, as a player at the keyboard would.
/// </summary>
public abstract class GameTest : EngineTest
{
    protected Program game;

    protected GameTest()
    {
        game = new Program();
    }

    protected static BigInteger Gold
    {
        get { return PlayerData.instance.gold; }
        set { PlayerData.instance.gold = value; }
    }

    protected void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            game.Command(command);
        }
    }

    /// <summary>
    /// Ends the player, with or without quitting first, and starts it again on the same save.
    /// </summary>
    protected void Restart(bool quit = true, Action whileStopped = null)
    {
        if (quit)
        {
            Run("quit");
        }
        whileStopped?.Invoke();
        EngineLoop.Shutdown();
        game = new Program();
    }

    protected bool Shown(string name)
    {
        return game.scene.Find(name).activeInHierarchy;
    }

    protected string Text(string name)
    {
        return game.scene.Find(name).GetComponent<Text>().text;
    }

    protected bool Enabled(string name)
    {
        return game.scene.Find(name).GetComponent<Button>().interactable;
    }

    protected bool Playing(string name)
    {
        return game.scene.Find(name).GetComponent<AudioSource>().isPlaying;
    }

    // Rent would keep changing the gold while a raid or a spin is checked.
    protected static void NoRent()
    {
        foreach (HouseSetings house in PlayerData.instance.houseSet)
        {
            house.rent = "0";
        }
    }
}
