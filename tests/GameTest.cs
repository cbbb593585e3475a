// The test base: each test starts from clean saved settings, the game's static state as at first load, and a fresh scene
// built through the player; what the game logs is captured.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    static readonly List<(FieldInfo field, object value)> initial = typeof(GameSetting).Assembly.GetTypes()
        .Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .Select(f => (f, f.GetValue(null))).ToList();

    readonly TextWriter console = Console.Out;
    protected readonly StringWriter log = new StringWriter();
    protected readonly GamePlayer player = new GamePlayer();

    protected GameTest()
    {
        Console.SetOut(log);
        Restart(true);
    }

    public void Dispose()
    {
        Host.Reset();
        Console.SetOut(console);
    }

    // As if the game were started again: no objects, the statics as at first load, settings read back from the file.
    protected static void Restart(bool clearSaved = false)
    {
        Host.Reset(clearSaved);
        foreach ((FieldInfo field, object value) in initial)
        {
            object fresh = value is Dictionary<string, int> d ? new Dictionary<string, int>(d) : value;
            if (field.FieldType == field.DeclaringType && value != null)
                fresh = Activator.CreateInstance(field.FieldType, true);
            field.SetValue(null, fresh);
        }
    }

    protected void Run(params string[] commands)
    {
        foreach (string command in commands)
            player.Execute(command);
    }

    protected void Open(string scene) => player.Start(scene);

    // The way a user comes home: through the splash screen, which starts the network checker.
    protected void Home()
    {
        Open("SplashScreen");
        Run("key Escape", "wait 0.1");
    }

    protected static GameObject Obj(string name) => Host.objects.First(go => go.name == name);

    protected static bool Shown(string name) => Obj(name).activeInHierarchy;

    protected static string Text(string name) => Obj(name).GetComponent<UnityEngine.UI.Text>().text;

    protected static string Scene => Application.loadedLevelName;

    // The dot is lit as part of the hint.
    protected static bool Hinted(DotBall ball) => ball.GetComponent<Animator>().GetBool("isHighlight");

    protected string Log => log.ToString();

    // Free play or level play past the tutorial, with the board painted by colour(x, y) and its groups found again.
    protected GamePlayManager Play(string scene, Func<int, int, int> colour)
    {
        GameSetting.isFirstFreePlay = 0;
        GameSetting.isFirstLevelPlay = 0;
        GameSetting.playMode = scene == "LevelPlay" ? GameSetting.PlayMode.levelplay : GameSetting.PlayMode.freeplay;
        Home();
        Open(scene);
        Run("wait 0.2");
        GamePlayManager game = GamePlayManager.instance;
        foreach (DotBall ball in game.dotballs)
            ball.colorType = (DotBall.BallColorType)colour(ball.xNumber, ball.yNumber);
        game.GenerateBallGroup();
        return game;
    }

    // No two neighbours share a colour, and none do after a column drops by two.
    protected static int NoGroups(int x, int y) => (x + 2 * y) % 5;

    // As NoGroups, with one pair at the bottom of the first column.
    protected static int OnePair(int x, int y) => x == 0 && y == 1 ? 0 : NoGroups(x, y);
}
