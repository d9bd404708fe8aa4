using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, from a clean engine and the game's statics as a new run has them.
/// </summary>
public abstract class GameTest
{
    readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(output);
        MyAudioSettings.soundEffects = MyAudioSettings.background = 1;
        InputControl.lockControls = InputControl.isPickable = IndicatorDistance.isShowingMap = false;
        Program.Start();
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines)
            Program.Do(line);
    }

    /// <summary>What was printed since the last call.</summary>
    protected string Printed()
    {
        string text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    protected static T Get<T>() where T : Component
    {
        return Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c);
    }

    protected static bool Shown(string name)
    {
        return GameObject.Find(name);
    }

    protected static void Menu()
    {
        Run("wait 0.2");
    }

    /// <summary>From the menu into a level, as a player picks it, the briefing skipped.</summary>
    protected static void Level(int index, string environment = "myjundle")
    {
        Run("wait 0.2", "click GUIEvents MenuStartButton_Click", "click MenuGUIManager " + environment,
            "click GUIlevelManager loadLevel " + index, "click GUIlevelManager OnSkipBriefing", "wait 0.2");
    }
}
