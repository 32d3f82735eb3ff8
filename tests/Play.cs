using System;
using System.IO;
using System.Reflection;
using Doped;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the real Game1 in this process, one frame a call, with the pad stand-in's buttons.
/// </summary>
sealed class Play : IDisposable
{
    public const int A = 0, B = 1, X = 2, Y = 3, Back = 4, Start = 6, LB = 9, RB = 10, Up = 11, Down = 12, Left = 13, Right = 14;
    public const int LT = 4, RT = 5;

    public static readonly string Storage = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
    /// <summary>
    /// The storage container's folder, the one folder the game makes in the storage stand-in.
    /// </summary>
    public static string Folder { get { return Directory.GetDirectories(Storage)[0]; } }

    public readonly Game1 Game;
    readonly object platform;
    readonly MethodInfo pump;

    /// <summary>
    /// Starts a game; with fresh, the storage folder is emptied first.
    /// </summary>
    public Play(bool fresh = true)
    {
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Storage);
        if (fresh && Directory.Exists(Storage))
            Directory.Delete(Storage, true);
        Guide.SimulateTrialMode = true;
        Game = new Game1();
        Game.IsFixedTimeStep = false;
        platform = typeof(Microsoft.Xna.Framework.Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game);
        pump = platform.GetType().GetMethod("SdlRunLoop", BindingFlags.NonPublic | BindingFlags.Instance);
        Frames(1);
    }

    /// <summary>
    /// A game at its main menu whose billing stand-in this test's own call has set to paid.
    /// </summary>
    public static Play Paid()
    {
        var play = new Play();
        Guide.SimulateTrialMode = false;
        return play.ToMenu();
    }

    public int State { get { return Game.gamestate; } }

    public void Frames(int count, bool draw = true)
    {
        for (int i = 0; i < count; i++)
        {
            pump.Invoke(platform, null);
            if (!draw)
                Game.SuppressDraw();
            Game.RunOneFrame();
        }
    }

    /// <summary>
    /// Presses and lets go of one button of the pad stand-in, a few frames each.
    /// </summary>
    public void Press(int button)
    {
        KeyboardPad.Hold(button, true);
        Frames(3);
        KeyboardPad.Hold(button, false);
        Frames(3);
    }

    public void Pull(int trigger)
    {
        KeyboardPad.Pull(trigger, true);
        Frames(3);
        KeyboardPad.Pull(trigger, false);
        Frames(3);
    }

    public void Press(params int[] buttons)
    {
        foreach (int button in buttons)
            Press(button);
    }

    /// <summary>
    /// A character typed on the keyboard, as the window hands it on.
    /// </summary>
    public void Type(string text)
    {
        foreach (char c in text)
        {
            var args = new TextInputEventArgs(c, Keys.None);
            typeof(GameWindow).GetMethod("OnTextInput", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Game.Window, new object[] { args });
        }
        Frames(2);
    }

    /// <summary>
    /// From the intro through the title, sign-in and storage device to the main menu; the intro's
    /// frames, which the start test draws, are not drawn here.
    /// </summary>
    public Play ToMenu()
    {
        KeyboardPad.Hold(A, true);
        while (State == 0)
            Frames(1, false);
        KeyboardPad.Hold(A, false);
        while (State == 1)
            Frames(1, false);
        Press(A);
        Frames(5);
        Assert.Equal(3, State);
        return this;
    }

    public T Get<T>(string field)
    {
        return (T)Field(field).GetValue(Game);
    }

    public void Set(string field, object value)
    {
        Field(field).SetValue(Game, value);
    }

    /// <summary>
    /// A field of one of the game's objects, such as stock[2] or Gamemaster.
    /// </summary>
    static T Of<T>(object owner, string field)
    {
        return (T)owner.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
    }

    public Stock Stock(int index)
    {
        return Get<Stock[]>("stock")[index];
    }

    public Master Master { get { return Get<Master>("Gamemaster"); } }

    public Game1.ShovePersonal Profile { get { return Get<Game1.ShovePersonal>("ShoveProfile"); } }

    public bool Popup { get { return Get<Controls>("POPcontrol").active; } }

    public bool Help { get { return Get<Controls>("Tutcontrol").active; } }

    public bool Exiting { get { return Of<int>(platform, "_isExiting") > 0; } }

    public string ProfileFile { get { return Path.Combine(Folder, Environment.UserName + ".sav"); } }

    public string PublicFile { get { return Path.Combine(Folder, "Public.sav"); } }

    /// <summary>
    /// From the main menu: New Game, the mode's entry, its high score table, A; the help page that
    /// opens the first game is closed with B, or with A to take the tutorial.
    /// </summary>
    public Play NewGame(int mode, bool tutorial = false)
    {
        Press(A);
        for (int i = 0; i < mode; i++)
            Press(Down);
        Press(A, A);
        if (Help)
            Press(tutorial ? A : B);
        return this;
    }

    /// <summary>
    /// Buys (or sells) the most of the highlighted good from an office list, back on the list.
    /// </summary>
    public void Trade(bool buy)
    {
        Press(A);
        if (!buy)
            Press(Right);
        Press(A, Start, B);
    }

    static FieldInfo Field(string name)
    {
        return typeof(Game1).GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
    }

    public void Dispose()
    {
        Game.Dispose();
        // The disposed game closed OpenAL; the next game's sounds open it again.
        FieldInfo audio = typeof(SoundEffect).GetField("_systemState", BindingFlags.NonPublic | BindingFlags.Static);
        audio.SetValue(null, Enum.ToObject(audio.FieldType, 0));
    }
}
