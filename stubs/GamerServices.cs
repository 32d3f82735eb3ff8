// Stand-in for the XNA 3.1 console services of Microsoft.Xna.Framework.GamerServices (Xbox LIVE
// sign-in, the Guide's dialogs and the marketplace), which no package serves. Only the members the
// game calls are here. The Guide's dialogs complete in GamerServicesComponent.Update, on the game's
// thread, as XNA did; the billing side always answers unpaid.
using System;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum GamerPresenceMode
    {
        ArcadeMode,
        CampaignMode,
        ChallengeMode,
        DifficultyMedium,
        EditingLevel,
        InGameStore,
        Outnumbered,
        PlayingWithFriends,
        PuzzleMode,
        ScenarioMode,
        Score,
        SurvivalMode,
        TimeAttack,
        TryingForRecord,
        WaitingForPlayers,
        WaitingInLobby,
        WastingTime,
        WatchingCredits
    }

    public class GamerPresence
    {
        public GamerPresenceMode PresenceMode { get; set; }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get { return true; } }
    }

    public class SignedInGamerCollection
    {
        readonly SignedInGamer[] gamers = new SignedInGamer[4];

        public SignedInGamer this[PlayerIndex index]
        {
            get { return gamers[(int)index]; }
            internal set { gamers[(int)index] = value; }
        }
    }

    public abstract class Gamer
    {
        static readonly SignedInGamerCollection signedIn = new SignedInGamerCollection();

        public static SignedInGamerCollection SignedInGamers { get { return signedIn; } }

        public string Gamertag { get; internal set; }
    }

    public class SignedInGamer : Gamer
    {
        readonly GamerPresence presence = new GamerPresence();
        readonly GamerPrivileges privileges = new GamerPrivileges();

        public GamerPresence Presence { get { return presence; } }

        public GamerPrivileges Privileges { get { return privileges; } }
    }

    /// <summary>
    /// The result a Guide dialog hands to its callback and End... call.
    /// </summary>
    class GuideResult : IAsyncResult
    {
        public object AsyncState { get; set; }
        public object Value;
        public WaitHandle AsyncWaitHandle { get { return new ManualResetEvent(true); } }
        public bool CompletedSynchronously { get { return false; } }
        public bool IsCompleted { get { return true; } }
    }

    public static class Guide
    {
        enum Dialog { None, SignIn, StorageDevice, Keyboard }

        static Dialog open = Dialog.None;
        static AsyncCallback pending;
        static object pendingState;
        static readonly StorageDevice device = new StorageDevice();

        /// <summary>
        /// The text the on-screen keyboard holds while it is open.
        /// </summary>
        static string KeyboardText;
        static string keyboardTitle;
        static string gameTitle;

        // MonoGame gives the window its first title in SDL alone, so Window.Title is null until set.
        [DllImport(KeyboardPad.Sdl)]
        static extern IntPtr SDL_GetWindowTitle(IntPtr window);

        /// <summary>
        /// Trial unless a test's own call clears it. Nothing in the game or its start sets it.
        /// </summary>
        public static bool SimulateTrialMode { get; set; } = true;

        public static bool IsTrialMode { get { return SimulateTrialMode; } }

        public static bool IsVisible { get { return open != Dialog.None; } }

        static void Open(Dialog dialog, AsyncCallback callback, object state)
        {
            if (IsVisible)
                throw new InvalidOperationException("The Guide is already open.");
            open = dialog;
            pending = callback;
            pendingState = state;
        }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            Open(Dialog.SignIn, null, null);
        }

        /// <summary>
        /// The marketplace cannot be reached here: nothing opens and nothing is bought.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            Open(Dialog.StorageDevice, callback, state);
            return null;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return (StorageDevice)((GuideResult)result).Value;
        }

        public static IAsyncResult BeginShowKeyboardInput(PlayerIndex player, string title, string description, string defaultText, AsyncCallback callback, object state)
        {
            Open(Dialog.Keyboard, callback, state);
            keyboardTitle = title;
            KeyboardText = defaultText ?? "";
            return null;
        }

        public static string EndShowKeyboardInput(IAsyncResult result)
        {
            return (string)((GuideResult)result).Value;
        }

        internal static bool KeyboardOpen { get { return open == Dialog.Keyboard; } }

        /// <summary>
        /// A character typed while the on-screen keyboard is open: Backspace deletes, Enter ends it
        /// with the text, Escape cancels it.
        /// </summary>
        internal static void Type(char character)
        {
            if (!KeyboardOpen)
                return;
            if (character == '\r')
                Close(KeyboardText);
            else if (character == (char)27)
                Close(null);
            else if (character == '\b')
            {
                if (KeyboardText.Length > 0)
                    KeyboardText = KeyboardText.Substring(0, KeyboardText.Length - 1);
            }
            else if (!char.IsControl(character))
                KeyboardText += character;
        }

        static void Close(object value)
        {
            var callback = pending;
            var result = new GuideResult { AsyncState = pendingState, Value = value };
            open = Dialog.None;
            pending = null;
            if (callback != null)
                callback(result);
        }

        /// <summary>
        /// Completes the sign-in and device dialogs; the keyboard waits for Enter or Escape.
        /// </summary>
        internal static void Update(GameWindow window)
        {
            switch (open)
            {
                case Dialog.SignIn:
                    if (Gamer.SignedInGamers[PlayerIndex.One] == null)
                        Gamer.SignedInGamers[PlayerIndex.One] = new SignedInGamer { Gamertag = Environment.UserName };
                    Close(null);
                    break;
                case Dialog.StorageDevice:
                    Close(device);
                    break;
            }
            // The window's title shows the keyboard's prompt and text while it is open.
            if (KeyboardOpen)
            {
                if (gameTitle == null)
                    gameTitle = Marshal.PtrToStringUTF8(SDL_GetWindowTitle(window.Handle));
                window.Title = keyboardTitle + ": " + KeyboardText;
            }
            else if (gameTitle != null)
            {
                window.Title = gameTitle;
                gameTitle = null;
            }
        }
    }

    /// <summary>
    /// Runs the Guide's dialogs and the keyboard-driven pad stand-in each frame.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        KeyboardPad pad;

        public GamerServicesComponent(Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            pad = new KeyboardPad();
            Game.Window.TextInput += (sender, e) => Guide.Type(e.Character);
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            Guide.Update(Game.Window);
            pad.Update(Guide.KeyboardOpen);
            base.Update(gameTime);
        }
    }
}
