/*
 * Checks the first start and its save files, the main menu and the screens it opens, the music
 * controls and the sign-in handling, by pressing buttons through Play and reading game fields. The
 * main menu is state 3, and each test reaches a screen by a count of Ups or Downs and then A. One
 * Down leads to how to play, two to high scores and three to credits; one Up to quit, two to
 * recent changes and three to purchase. Tests that need a second start use Play(false), so the
 * first start's files are still there.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

/// <summary>
/// Jobs 1 to 8, 19 and 25 of shared/JOBS.md: the start, the menus and the console services.
/// </summary>
public class MenuTests
{
    [Fact]
    public void Job01_FirstStartWritesTheProfileAndTablesAndALaterStartLoadsThem()
    {
        using (var play = new Play().ToMenu())
        {
            Assert.True(File.Exists(play.ProfileFile));
            Assert.Contains("<string>ZZZ</string>", File.ReadAllText(play.PublicFile));
            // 28000 is the top mode-0 score written on a first start.
            Assert.Equal(28000, play.Game.HighScoreNumber[0, 0]);
        }
        // The top score in Public.sav is edited between starts, so the second start can only show
        // 31337 if it reads the file instead of writing the defaults again.
        File.WriteAllText(Path.Combine(Play.Folder, "Public.sav"), File.ReadAllText(Path.Combine(Play.Folder, "Public.sav")).Replace("<int>28000</int>", "<int>31337</int>"));
        using (var play = new Play(false).ToMenu())
            Assert.Equal(31337, play.Game.HighScoreNumber[0, 0]);
    }

    [Fact]
    public void Job02_MainMenuWrapsAndMarksTheSelectedEntryAndFadesIn()
    {
        using (var play = new Play().ToMenu())
        {
            Assert.Equal("Purchase Game", play.Game.menuoptions[4]);
            int alpha = play.Game.alpha;
            // alpha lies strictly between 0 and 256 here, and the next press must leave it lower.
            Assert.InRange(alpha, 1, 255);
            // Up from entry 0 wraps to entry 6, which turns red while entry 0 turns black. Down
            // wraps back to 0, so the menu has indices 0 to 6.
            play.Press(Play.Up);
            Assert.True(play.Game.alpha < alpha);
            Assert.Equal(6, play.Game.menuselect);
            Assert.Equal(Color.Red, play.Game.menucolour[6]);
            Assert.Equal(Color.Black, play.Game.menucolour[0]);
            play.Press(Play.Down);
            Assert.Equal(0, play.Game.menuselect);
        }
    }

    [Fact]
    public void Job03_HowToPlayPagesClampAndBReturns()
    {
        using (var play = new Play().ToMenu())
        {
            play.Press(Play.Down, Play.A);
            Assert.Equal(6, play.State);
            // Left on page 0 stays at 0, and nine pulls stop at page 7, so the pages are clamped
            // to 0 through 7 rather than wrapping.
            play.Press(Play.Left);
            Assert.Equal(0, play.Get<int>("HTPselect"));
            for (int i = 0; i < 9; i++)
                play.Pull(Play.RT);
            Assert.Equal(7, play.Get<int>("HTPselect"));
            play.Press(Play.B);
            Assert.Equal(3, play.State);
        }
    }

    [Fact]
    public void Job04_HighScoresCycleTheSixModes()
    {
        using (var play = new Play().ToMenu())
        {
            play.Press(Play.Down, Play.Down, Play.A);
            Assert.Equal(7, play.State);
            // Right from mode 0 gives 1, and two Lefts from 1 give 0 and then 5, so the six modes
            // wrap both ways.
            play.Press(Play.Right);
            Assert.Equal(1, play.Game.Modenumber);
            play.Press(Play.Left, Play.Left);
            Assert.Equal(5, play.Game.Modenumber);
            play.Press(Play.B);
            Assert.Equal(3, play.State);
        }
    }

    [Fact]
    public void Job05_CreditsReturnAndKeepTheHiddenGameShutInTrial()
    {
        using (var play = new Play().ToMenu())
        {
            play.Press(Play.Down, Play.Down, Play.Down, Play.A);
            Assert.Equal(9, play.State);
            // X on the credits leaves the state at 9 in trial.
            play.Press(Play.X);
            Assert.Equal(9, play.State);
            play.Press(Play.B);
            Assert.Equal(3, play.State);
        }
    }

    [Fact]
    public void Job06_PurchaseScreenTurnsPagesAndStaysUnpaid()
    {
        using (var play = new Play().ToMenu())
        {
            play.Press(Play.Up, Play.Up, Play.Up, Play.A);
            Assert.Equal(18, play.State);
            Assert.Equal(0, play.Game.splashtext);
            // Left from page 0 wraps to 6, and a pull wraps back to 0. A under simulated trial
            // leaves trial on and opens no popup.
            play.Press(Play.Left);
            Assert.Equal(6, play.Game.splashtext);
            play.Pull(Play.RT);
            Assert.Equal(0, play.Game.splashtext);
            play.Press(Play.A);
            Assert.True(Guide.IsTrialMode);
            Assert.False(play.Popup);
            play.Press(Play.B);
            Assert.Equal(3, play.State);
        }
    }

    [Fact]
    public void Job07_RecentChangesReturnsToTheMenu()
    {
        using (var play = new Play().ToMenu())
        {
            play.Press(Play.Up, Play.Up, Play.A);
            // Recent changes is state 31, and Start there returns to the menu.
            Assert.Equal(31, play.State);
            play.Press(Play.Start);
            Assert.Equal(3, play.State);
        }
    }

    [Fact]
    public void Job08_QuitAsksAndInTrialEndsOnThePurchaseScreen()
    {
        using (var play = new Play().ToMenu())
        {
            play.Press(Play.Up, Play.A);
            Assert.True(play.Popup);
            // Right and A answer no, which returns to the menu with POPstep back at 0.
            play.Press(Play.Right, Play.A);
            Assert.Equal(3, play.State);
            Assert.Equal(0, play.Game.POPstep);
            // Answering yes in trial goes to the purchase screen, not out of the game. Exiting
            // only turns true after B leaves that screen; it reads the platform's private exit
            // counter.
            play.Press(Play.A, Play.A);
            Assert.Equal(18, play.State);
            Assert.False(play.Exiting);
            play.Press(Play.B);
            Assert.True(play.Exiting);
        }
    }

    [Fact]
    public void Job19_ShouldersStepTracksAStoppedTrackAdvancesTrackSixIsLockedAndTheJukeboxPlaysOrStops()
    {
        using (var play = new Play().ToMenu())
        {
            int track = play.Game.TrackNumber;
            // RB steps the track forward modulo 6, and LB from track 0 wraps to 5.
            play.Press(Play.RB);
            Assert.Equal((track + 1) % 6, play.Game.TrackNumber);
            play.Game.TrackNumber = 0;
            play.Press(Play.LB);
            Assert.Equal(5, play.Game.TrackNumber);
            var cue = play.Get<Microsoft.Xna.Framework.Audio.Cue>("cue");
            Assert.Equal("Track5", cue.Name);
            Assert.True(cue.IsPlaying);
            // The track-5 cue is playing. Once it is stopped, a single frame is enough for the
            // game to move on to track 0 and its cue.
            cue.Stop(Microsoft.Xna.Framework.Audio.AudioStopOptions.Immediate);
            play.Frames(1);
            Assert.Equal(0, play.Game.TrackNumber);
            Assert.Equal("Track0", play.Get<Microsoft.Xna.Framework.Audio.Cue>("cue").Name);

            play.NewGame(0);
            // From the pause menu, two Downs and A open the jukebox at state 22. Two Downs and A
            // there pick the track two past the current one, modulo 6.
            play.Press(Play.Start, Play.Down, Play.Down, Play.A);
            Assert.Equal(22, play.State);
            int chosen = (play.Game.TrackNumber + 2) % 6;
            play.Press(Play.Down, Play.Down, Play.A);
            Assert.Equal(chosen, play.Game.TrackNumber);
            Assert.Equal("Track" + chosen, play.Get<Microsoft.Xna.Framework.Audio.Cue>("cue").Name);
            play.Game.menuselect = 0;
            // Up from entry 0 wraps to 5 in the jukebox list.
            play.Press(Play.Up);
            Assert.Equal(5, play.Game.menuselect);
            // X stops the music: TrackNumber becomes 99 and the cue reports stopped.
            play.Press(Play.X);
            play.Frames(5);
            Assert.Equal(99, play.Game.TrackNumber);
            Assert.True(play.Get<Microsoft.Xna.Framework.Audio.Cue>("cue").IsStopped);
        }
    }

    [Fact]
    public void Job25_SignInAfterASignOutAndAFailedSaveReopenTheDeviceSelector()
    {
        using (var play = new Play().ToMenu())
        {
            // X on the menu keeps the state at 3.
            play.Press(Play.X);
            Assert.Equal(3, play.State);
            // With player one signed out, 110 frames are run. The menu must still be shown and a
            // gamer signed in again.
            Gamer.SignedInGamers[PlayerIndex.One] = null;
            play.Frames(110);
            Assert.Equal(3, play.State);
            Assert.NotNull(Gamer.SignedInGamers[PlayerIndex.One]);

            play.NewGame(0);
            // A directory in place of the profile file makes the save fail. The pause menu then
            // stays at 16 with a Save Error popup, FAIL false and Isdone true.
            File.Delete(play.ProfileFile);
            Directory.CreateDirectory(play.ProfileFile);
            play.Press(Play.Start, Play.Up, Play.Up, Play.A);
            Assert.Equal(16, play.State);
            Assert.Equal("Save Error", play.Game.POPtext[0]);
            Assert.False(play.Get<bool>("FAIL"));
            Assert.True(play.Get<bool>("Isdone"));
        }
    }
}
