/*
 * Three tests on a paid game, each driving menus through Play and checking state numbers and game
 * or profile fields along the way. They cover the custom game wizard, the milestones list, and a
 * coin game won against HALBERT that earns award 9.
 */
using Xunit;

/// <summary>
/// Jobs 20 to 22 of shared/JOBS.md, behind the trial check: each test's own call sets the billing
/// stand-in to paid.
/// </summary>
public class FullTests
{
    [Fact]
    public void Job20_CustomGameWizardStartsTheChosenGameWithHelpPageThree()
    {
        using (var play = Play.Paid())
        {
            play.Press(Play.A, Play.Up, Play.A);
            // The first A, Up, A path reaches state 5, and a further A opens state 21 with
            // transamount 2.
            Assert.Equal(5, play.State);
            play.Press(Play.A);
            Assert.Equal(21, play.State);
            Assert.Equal(2, play.Game.transamount);
            play.Press(Play.Y, Play.Start);
            // Y then Start on the pad leave dayleft at 365 and move the wizard to step 2.
            Assert.Equal(365, play.Game.dayleft);
            Assert.Equal(2, play.Game.Customstep);
            play.Press(Play.Down, Play.Down, Play.A);
            Assert.Equal(21, play.State);
            Assert.Equal("Occasional", play.Game.Coplevel);
            play.Press(Play.Right, Play.Y, Play.A);
            // The pad's Right, Y, A entry ends with cash at 99999999.
            Assert.Equal(99999999, play.Game.cash);
            play.Press(Play.A, Play.Down, Play.A);
            Assert.Equal(6, play.Game.Customstep);
            Assert.False(play.Master.rent);
            play.Press(Play.A);
            // The last A starts the custom game in state 17 with help page 3 open. pagesel 2 is
            // one that Draw's office maps to marble.
            Assert.Equal(17, play.State);
            Assert.True(play.Game.iscustom);
            Assert.True(play.Help);
            Assert.Equal(3, play.Get<int>("tutshow"));
            Assert.Equal(2, play.Master.pagesel);
            Assert.Equal(5, play.Get<int>("actcop"));
        }
    }

    [Fact]
    public void Job21_MilestonesListsTenEntries()
    {
        using (var play = Play.Paid())
        {
            play.Press(Play.Down, Play.Down, Play.Down, Play.A);
            Assert.Equal(20, play.State);
            // menunumber 9 means ten entries, 0 to 9, as the inclusive loops that draw the list
            // expect.
            Assert.Equal(9, play.Game.menunumber);
            Assert.All(play.Game.menuoptions[..10], entry => Assert.Equal("Locked", entry));
            play.Press(Play.B);
            Assert.Equal(3, play.State);
        }
    }

    [Fact]
    public void Job22_BeatingHalbertAtTheCoinGameEarnsAwardNine()
    {
        using (var play = Play.Paid())
        {
            play.Press(Play.Up, Play.Up, Play.Up, Play.A, Play.X);
            Assert.Equal(28, play.State);
            play.Press(Play.A, Play.X);
            Assert.Equal(29, play.State);
            Assert.True(play.Get<bool>("SecretAI"));
            // The 40-turn cap ends the loop even if coins never run out, leaving the zero check
            // below to fail.
            for (int turn = 0; turn < 40 && play.Get<int>("Secretremain") > 0; turn++)
            {
                if (play.Get<bool>("Secretplayer"))
                {
                    // Leave HALBERT a multiple of four.
                    int remain = play.Get<int>("Secretremain");
                    // The next line chooses the take from remain modulo 4, or 1 when that is zero.
                    // For example, 10 left takes 2 to leave 8, and 8 left takes 1 to leave 7.
                    int take = remain % 4 == 0 ? 1 : remain % 4;
                    while (play.Get<int>("secretselect") < take) play.Press(Play.Right);
                    while (play.Get<int>("secretselect") > take) play.Press(Play.Left);
                    play.Press(Play.A);
                }
                // A popup follows every turn, the player's or HALBERT's, and A dismisses it.
                Assert.True(play.Popup);
                play.Press(Play.A);
            }
            Assert.Equal(0, play.Get<int>("Secretremain"));
            Assert.True(play.Get<bool[]>("Award")[9]);
            play.Press(Play.A);
            Assert.Equal(27, play.State);
            // Ten frames pass before Mileshow is expected to be set, and five more after A before
            // the profile's milestone 9 and state 28 are checked.
            play.Frames(10);
            Assert.True(play.Get<bool>("Mileshow"));
            play.Press(Play.A);
            play.Frames(5);
            Assert.True(play.Profile.Milestones[9]);
            Assert.Equal(28, play.State);
        }
    }
}
