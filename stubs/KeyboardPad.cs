// Stand-in for a game pad, which these machines lack: an SDL virtual game controller, attached in
// the SDL library MonoGame loaded, whose buttons follow the keyboard each frame, so that
// GamePad.GetState(PlayerIndex.One) reads it. A real pad, where one is connected, is left to work.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class KeyboardPad
    {
        internal const string Sdl = "libSDL2-2.0.so.0";

        [DllImport(Sdl)]
        static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);

        [DllImport(Sdl)]
        static extern IntPtr SDL_JoystickOpen(int deviceIndex);

        [DllImport(Sdl)]
        static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

        [DllImport(Sdl)]
        static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        // SDL_GameControllerButton numbers, and the keys that press them.
        static readonly Dictionary<Keys, int> buttons = new Dictionary<Keys, int>
        {
            { Keys.Enter, 0 }, { Keys.Escape, 1 }, { Keys.X, 2 }, { Keys.Y, 3 }, { Keys.Tab, 4 },
            { Keys.Space, 6 }, { Keys.Q, 9 }, { Keys.E, 10 },
            { Keys.Up, 11 }, { Keys.Down, 12 }, { Keys.Left, 13 }, { Keys.Right, 14 }
        };

        // SDL_GameControllerAxis numbers of the triggers, and their keys; a trigger axis at rest is
        // short.MinValue, which SDL reports as no pull.
        static readonly Dictionary<Keys, int> triggers = new Dictionary<Keys, int>
        {
            { Keys.Z, 4 }, { Keys.C, 5 }
        };

        /// <summary>
        /// SDL button and axis numbers a test holds down, besides the keyboard.
        /// </summary>
        static readonly HashSet<int> held = new HashSet<int>();

        IntPtr joystick;
        readonly HashSet<Keys> ignored = new HashSet<Keys>();

        public KeyboardPad()
        {
            if (GamePad.GetState(PlayerIndex.One).IsConnected)
                return;
            int index = SDL_JoystickAttachVirtual(1, 6, 15, 0);
            if (index >= 0)
                joystick = SDL_JoystickOpen(index);
        }

        /// <summary>
        /// A test's own press (down) or release of an SDL button number.
        /// </summary>
        public static void Hold(int button, bool down)
        {
            if (down) held.Add(button); else held.Remove(button);
        }

        /// <summary>
        /// A test's own pull (down) or release of an SDL trigger axis number, 4 or 5.
        /// </summary>
        public static void Pull(int axis, bool down)
        {
            Hold(100 + axis, down);
        }

        /// <summary>
        /// Sets the buttons from the keys held now. While the on-screen keyboard is open no key
        /// counts, and a key still held when it closes counts only once it has been let go.
        /// </summary>
        public void Update(bool keyboardOpen)
        {
            if (joystick == IntPtr.Zero)
                return;
            KeyboardState keys = Keyboard.GetState();
            ignored.RemoveWhere(key => keys.IsKeyUp(key));
            if (keyboardOpen)
                ignored.UnionWith(keys.GetPressedKeys());
            foreach (var pair in buttons)
                SDL_JoystickSetVirtualButton(joystick, pair.Value, (byte)(Down(keys, pair.Key) || held.Contains(pair.Value) ? 1 : 0));
            foreach (var pair in triggers)
                SDL_JoystickSetVirtualAxis(joystick, pair.Value, (short)(Down(keys, pair.Key) || held.Contains(100 + pair.Value) ? short.MaxValue : short.MinValue));
        }

        bool Down(KeyboardState keys, Keys key)
        {
            return keys.IsKeyDown(key) && !ignored.Contains(key);
        }
    }
}
