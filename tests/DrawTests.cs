/*
 * Walks a game from the main menu through a fixed list of presses and trigger pulls. After each
 * step it checks the state number and that a drawn frame holds more than 50 dark pixels. It then
 * does the same for the popup and help overlays.
 */
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Xunit;

/// <summary>
/// Game1.Draw over a short game: each screen renders and shows its text.
/// </summary>
public class DrawTests
{
    /// <summary>
    /// Draws the current screen into the back buffer and counts its near-black (text) pixels.
    /// </summary>
    static int TextPixels(Play play)
    {
        // Draw is protected, so it is fetched from the base Game by reflection. Invoke dispatches
        // virtually, so Game1's override runs.
        typeof(Microsoft.Xna.Framework.Game).GetMethod("Draw", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(play.Game, new object[] { new GameTime() });
        var pixels = new Color[play.Game.GraphicsDevice.Viewport.Width * play.Game.GraphicsDevice.Viewport.Height];
        play.Game.GraphicsDevice.GetBackBufferData(pixels);
        // A pixel counts only if all three channels are below 60. Cornflower blue (100, 149, 237)
        // fails that test, while black text passes.
        return pixels.Count(p => p.R < 60 && p.G < 60 && p.B < 60);
    }

    [Fact]
    public void EveryScreenOfAShortGameDrawsItsText()
    {
        using (var play = new Play().ToMenu())
        {
            // alpha 0 makes the main menu's black cover fully transparent; otherwise its dark
            // pixels would pass the count without any text.
            play.Game.alpha = 0;
            // Each entry lists the inputs to give, then the state expected after them. A negative
            // number is a trigger pull of that number negated.
            var walk = new[]
            {
                (new int[0], 3), (new[] { Play.A }, 4), (new[] { Play.A }, 7), (new[] { Play.A }, 17),
                (new[] { Play.B }, 17), (new[] { -Play.RT }, 10), (new[] { Play.A }, 14), (new[] { Play.A }, 8),
                (new[] { Play.B, Play.B }, 10), (new[] { -Play.RT }, 19), (new[] { Play.A }, 19),
                (new[] { Play.A, -Play.RT }, 15), (new[] { Play.Start }, 16), (new[] { Play.Up, Play.A }, 16),
            };
            foreach (var (buttons, state) in walk)
            {
                foreach (int button in buttons)
                {
                    if (button < 0) play.Pull(-button); else play.Press(button);
                }
                Assert.Equal(state, play.State);
                Assert.True(TextPixels(play) > 50, "screen " + state);
            }
            Assert.True(play.Popup);
            // Two B presses and Back lead from the open popup to the help overlay, which must also
            // draw text.
            play.Press(Play.B, Play.B, Play.Back);
            Assert.True(play.Help);
            Assert.True(TextPixels(play) > 50);
        }
    }
}
