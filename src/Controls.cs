/*
 * Turns raw gamepad polling into one-frame press events. Each two-slot array keeps the previous
 * poll in slot 0 and the latest in slot 1. test shifts slot 1 into slot 0, reads the pad again,
 * then sets the public flags and direction strings only where a control went from released to
 * pressed. Callers read the public fields after test, because the next test clears them. reset
 * wipes both history and outputs, while release clears only the outputs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Doped
{
    class Controls
    {
        public bool active = false;
        /// <summary>
        /// Left stick axes, with slot 0 as the previous poll and slot 1 as the latest; every
        /// two-slot array below uses the same layout.
        /// </summary>
        float[] TSY = new float[2];
        float[] TSX = new float[2];
        bool[] Dup = new bool[2];
        bool[] Ddown = new bool[2];
        bool[] Dleft = new bool[2];
        bool[] Dright = new bool[2];
        bool[] Apres = new bool[2];
        bool[] Bpres = new bool[2];
        bool[] Xpres = new bool[2];
        bool[] Ypres = new bool[2];
        bool[] LBpres = new bool[2];
        bool[] RBpres = new bool[2];
        /// <summary>
        /// Trigger depth as read from the pad, kept as float so the edge test can compare it
        /// against exactly zero.
        /// </summary>
        float[] Lpres = new float[2];
        float[] Rpres = new float[2];
        bool[] Strt = new bool[2];
        /// <summary>
        /// Set to "Up", "Down", "Left" or "Right" on a new press, and "Null" otherwise.
        /// </summary>
        public string sticky;
        public string stickx;
        public string dpad;
        /// <summary>
        /// Each flag is true only for the poll in which its control was first pressed.
        /// </summary>
        public bool Abutton = false, Bbutton = false, Rtrig = false, Ltrig = false, Start = false, Xbutton = false, Ybutton = false, LB = false, RB = false;

        /// <summary>
        /// Clears outputs and both history slots, so a button already held at the next test counts
        /// as a fresh press.
        /// </summary>
        public void reset()
        {
            sticky = "Null";
            stickx = "Null";
            dpad = "Null";
            active = false;
            Abutton = false;
            Bbutton = false;
            Rtrig = false;
            Ltrig = false;
            Start = false;
            Xbutton = false;
            Ybutton = false;
            LB = false;
            RB = false;

            for (int ii = 0; ii <= 1; ii++)
            {
                TSY[ii] = 0;
                TSX[ii] = 0;
                Dup[ii] = false;
                Ddown[ii] = false;
                Dleft[ii] = false;
                Dright[ii] = false;
                Apres[ii] = false;
                Bpres[ii] = false;
                Lpres[ii] = 0;
                Rpres[ii] = 0;
                Strt[ii] = false;
                Xpres[ii] = false;
                Ypres[ii] = false;
                LBpres[ii] = false;
                RBpres[ii] = false;

            }


        }

        /// <summary>
        /// Clears only the outputs; the history arrays keep the last poll, so a button still held
        /// at the next test does not fire again.
        /// </summary>
        public void release()
        {

            sticky = "Null";
            stickx = "Null";
            dpad = "Null";
            Start = false;
            Abutton = false;
            Bbutton = false;
            Rtrig = false;
            Ltrig = false;
            Xbutton = false;
            Ybutton = false;
            LB = false;
            RB = false;
        }

        public void test(PlayerIndex pad)
        {
            // Shift the latest reading into the previous slot before polling; without this step
            // every held control would count as new on each frame.
            TSY[0] = TSY[1];
            TSX[0] = TSX[1];
            Dup[0] = Dup[1];
            Ddown[0] = Ddown[1];
            Dleft[0] = Dleft[1];
            Dright[0] = Dright[1];
            Apres[0] = Apres[1];
            Bpres[0] = Bpres[1];
            Lpres[0] = Lpres[1];
            Rpres[0] = Rpres[1];
            Strt[0] = Strt[1];
            Xpres[0] = Xpres[1];
            Ypres[0] = Ypres[1];
            LBpres[0] = LBpres[1];
            RBpres[0] = RBpres[1];
            // Clear the latest slot so any control not found pressed below stays released.
            TSY[1] = 0;
            TSX[1] = 0;
            Dup[1] = false;
            Ddown[1] = false;
            Dleft[1] = false;
            Dright[1] = false;
            Apres[1] = false;
            Bpres[1] = false;
            Lpres[1] = 0;
            Rpres[1] = 0;
            Strt[1] = false;
            Xpres[1] = false;
            Ypres[1] = false;
            LBpres[1] = false;
            RBpres[1] = false;
            TSY[1] = GamePad.GetState(pad).ThumbSticks.Left.Y;
            TSX[1] = GamePad.GetState(pad).ThumbSticks.Left.X;
            if (GamePad.GetState(pad).DPad.Up == ButtonState.Pressed)
                Dup[1] = true;
            if (GamePad.GetState(pad).DPad.Down == ButtonState.Pressed)
                Ddown[1] = true;
            if (GamePad.GetState(pad).DPad.Right == ButtonState.Pressed)
                Dright[1] = true;
            if (GamePad.GetState(pad).DPad.Left == ButtonState.Pressed)
                Dleft[1] = true;
            if (GamePad.GetState(pad).Buttons.A == ButtonState.Pressed)
                Apres[1] = true;
            if (GamePad.GetState(pad).Buttons.B == ButtonState.Pressed)
                Bpres[1] = true;
            if (GamePad.GetState(pad).Buttons.Start == ButtonState.Pressed)
                Strt[1] = true;
            if (GamePad.GetState(pad).Buttons.X == ButtonState.Pressed)
                Xpres[1] = true;
            if (GamePad.GetState(pad).Buttons.Y == ButtonState.Pressed)
                Ypres[1] = true;
            if (GamePad.GetState(pad).Buttons.LeftShoulder == ButtonState.Pressed)
                LBpres[1] = true;
            if (GamePad.GetState(pad).Buttons.RightShoulder == ButtonState.Pressed)
                RBpres[1] = true;

            Lpres[1] = GamePad.GetState(pad).Triggers.Left;
            Rpres[1] = GamePad.GetState(pad).Triggers.Right;

            // Outputs are cleared on each poll, so a flag lasts for one call only.
            sticky = "Null";
            stickx = "Null";
            dpad = "Null";
            Abutton = false;
            Bbutton = false;
            Rtrig = false;
            Ltrig = false;
            Start = false;
            Xbutton = false;
            Ybutton = false;
            LB = false;
            RB = false;
            // The stick fires only when the previous reading was exactly 0, so moving from 0 to
            // 0.1 reports "Up" but moving from 0.2 to 0.9 reports nothing.
            if (TSY[1] > 0)
            {
                if (TSY[0] == 0)
                    sticky = "Up";
            }
            if (TSY[1] < 0)
            {
                if (TSY[0] == 0)
                    sticky = "Down";
            }
            if (TSX[1] > 0)
            {
                if (TSX[0] == 0)
                    stickx = "Right";
            }
            if (TSX[1] < 0)
            {
                if (TSX[0] == 0)
                    stickx = "Left";
            }
            // The pad directions are checked in the order Up, Down, Left, Right, and later matches
            // overwrite dpad; if Up and Right go down in the same poll, dpad ends as "Right".
            if (Dup[1])
            {
                if (!Dup[0])
                    dpad = "Up";
            }
            if (Ddown[1])
            {
                if (!Ddown[0])
                    dpad = "Down";
            }
            if (Dleft[1])
            {
                if (!Dleft[0])
                    dpad = "Left";
            }
            if (Dright[1])
            {
                if (!Dright[0])
                    dpad = "Right";
            }
            if (Apres[1])
            {
                if (!Apres[0])
                    Abutton = true;
            }
            if (Bpres[1])
            {
                if (!Bpres[0])
                    Bbutton = true;
            }
            // A trigger counts as pressed at any depth above zero, and only when its previous
            // depth was exactly zero.
            if (Lpres[1] > 0)
            {
                if (Lpres[0] == 0)
                    Ltrig = true;
            }
            if (Rpres[1] > 0)
            {
                if (Rpres[0] == 0)
                    Rtrig = true;
            }
            if (Strt[1])
            {
                if (!Strt[0])
                    Start = true;
            }
            if (Xpres[1])
            {
                if (!Xpres[0])
                    Xbutton = true;
            }
            if (Ypres[1])
            {
                if (!Ypres[0])
                    Ybutton = true;
            }
            if (LBpres[1])
            {
                if (!LBpres[0])
                    LB = true;
            }
            if (RBpres[1])
            {
                if (!RBpres[0])
                    RB = true;
            }
        }




    }
}
