/*
 * Drives the full game through Play, which runs Game1 one frame per call and feeds button presses
 * and trigger pulls, and after each step checks gamestate and the game's fields. Each test builds
 * its Play in a using block, so one game is disposed before the next test starts. Most tests start
 * at the main menu through ToMenu and then NewGame with a mode index. The expected state numbers
 * come from the order of presses: 17 after a new game, 10 after one right-trigger pull, and 3 back
 * at the menu. LastDay is shared by the two tests that end a Quick Play run with a score.
 */
using System.IO;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

/// <summary>
/// Jobs 9 to 18, 23 and 24 of shared/JOBS.md: a game from its start to its score.
/// </summary>
public class GameTests
{
    [Fact]
    public void Job09_NewQuickPlayGameStartsOnTheNewsWithItsRules()
    {
        // Mode 0 is the first entry under New Game. A fresh run should start with 200 cash and 31
        // days, rent on, cops off, and storage slot 0 already held.
        using (var play = new Play().ToMenu().NewGame(0))
        {
            Assert.Equal(17, play.State);
            Assert.Equal(200, play.Game.cash);
            Assert.Equal(31, play.Game.dayleft);
            Assert.True(play.Master.rent);
            Assert.False(play.Master.Cops);
            Assert.Equal(1, play.Game.storeown[0]);
        }
    }

    [Fact]
    public void Job09_InTrialCareerLeadsToThePurchaseScreen()
    {
        using (var play = new Play().ToMenu())
        {
            // A opens New Game, Down moves to the second mode, and A on it reaches state 18 while
            // Play's constructor keeps trial simulated. B then goes to state 4, not straight back
            // to the menu's 3.
            play.Press(Play.A, Play.Down, Play.A);
            Assert.Equal(18, play.State);
            play.Press(Play.B);
            Assert.Equal(4, play.State);
        }
    }

    [Fact]
    public void Job10_NewsShowsTheDaysPaperAndRightTriggerOpensTheOffice()
    {
        using (var play = new Play().ToMenu().NewGame(0))
        {
            // The private newspic array is read by reflection, so the sprite on the news screen
            // can be compared by reference with the picture at Master.newspick.
            var newspic = play.Get<Microsoft.Xna.Framework.Graphics.Texture2D[]>("newspic");
            Assert.Same(newspic[play.Master.newspick], play.Get<Doped.sprite>("newsdraw").picture);
            play.Pull(Play.RT);
            Assert.Equal(10, play.State);
        }
    }

    [Fact]
    public void Job11_OfficeListCursorFollowsTheGoodsAndShowsTheSpace()
    {
        using (var play = new Play().ToMenu().NewGame(0))
        {
            play.Pull(Play.RT);
            // Two Downs from the top give stocktrack 2. The cursor sprite, entry 5 of auxsprite,
            // then sits at 51 percent of the viewport height, truncated to int.
            play.Press(Play.Down, Play.Down);
            Assert.Equal(2, play.Game.stocktrack);
            var cursor = play.Get<Doped.sprite[]>("auxsprite")[5];
            Assert.Equal((int)(0.51f * play.Game.GraphicsDevice.Viewport.Height), cursor.size.Y);
            // scribble shows space used over space held: 0 of 100 before anything is bought.
            Assert.Equal("0/ 100", play.Game.scribble);
            // Three Ups from 2 give 1, then 0, then 6, so moving up past the top wraps to the last
            // index, 6.
            play.Press(Play.Up, Play.Up, Play.Up);
            Assert.Equal(6, play.Game.stocktrack);
        }
    }

    [Fact]
    public void Job12_BuyingAndSellingMoveCashAndHeldGoods()
    {
        using (var play = new Play().ToMenu().NewGame(0))
        {
            play.Pull(Play.RT);
            // The price is read before buying so the cap can be worked out. With 200 cash the most
            // is 200 / value in integer division; a price of 30 would give 6.
            int value = play.Stock(0).value;
            play.Press(Play.A, Play.A);
            Assert.Equal(8, play.State);
            long most = play.Game.transmax;
            Assert.Equal(200 / value, most);
            // After Right and A the test expects transamount to equal ten times transmax. Left and
            // A must then leave the game on state 8.
            play.Press(Play.Right, Play.A);
            Assert.Equal(most * 10, play.Game.transamount);
            play.Press(Play.Left, Play.A);
            Assert.Equal(8, play.State);
            // Y then A completes the purchase at state 14. Owned becomes most, and cash drops by
            // most times value.
            play.Press(Play.Y, Play.A);
            Assert.Equal(14, play.State);
            Assert.Equal(most, play.Stock(0).owned);
            Assert.Equal(200 - most * value, play.Game.cash);
            // Right, A and Start sell the whole holding on the same day at the same price, so cash
            // returns to exactly 200.
            play.Press(Play.Right, Play.A, Play.Start);
            Assert.Equal(0, play.Stock(0).owned);
            Assert.Equal(200, play.Game.cash);
            play.Pull(Play.RT);
            Assert.Equal(1, play.Game.stocktrack);
        }
    }

    [Fact]
    public void Job13_RentingACrateAddsSpaceRentAndRisk()
    {
        using (var play = new Play().ToMenu().NewGame(0))
        {
            // The first pull leaves the news for the office list, and the second reaches the
            // storage screen at state 19.
            play.Pull(Play.RT);
            play.Pull(Play.RT);
            Assert.Equal(19, play.State);
            // Three Downs and A pick storage entry 3, which asks for confirmation in a popup
            // first.
            play.Press(Play.Down, Play.Down, Play.Down, Play.A);
            Assert.True(play.Popup);
            play.Press(Play.A);
            Assert.Equal(1, play.Game.storeown[3]);
            Assert.Equal("Crate rented", play.Game.POPtext[0]);
            // Once the popup is dismissed, the crate's effects show: SpaceMax rises from the 100
            // seen earlier to 200, debt reads 25 and coprisk reads 30.
            play.Press(Play.A);
            Assert.Equal(200, play.Game.SpaceMax);
            Assert.Equal(25, play.Game.debt);
            Assert.Equal(30, play.Game.coprisk);
            // A, Right and A on the same entry give the crate back, and storeown[3] returns to 0.
            play.Press(Play.A, Play.Right, Play.A);
            Assert.Equal(0, play.Game.storeown[3]);
        }
    }

    [Fact]
    public void Job14_EndingTheDayChargesRentAndBringsTheNextPaper()
    {
        using (var play = new Play().ToMenu().NewGame(0))
        {
            play.Pull(Play.RT);
            play.Pull(Play.RT);
            // The crate is rented as in the test before, so the day's charges include its 25.
            play.Press(Play.Down, Play.Down, Play.Down, Play.A, Play.A, Play.A);
            // A third pull reaches state 15, whose caption still counts the 31 days before the day
            // changes.
            play.Pull(Play.RT);
            Assert.Equal(15, play.State);
            Assert.Equal("You have 31 days to go", play.Game.Caption[0]);
            // Confirming ends the day: 30 days are left and cash is 175, which is 200 minus the
            // crate's 25. The next paper follows at state 17.
            play.Press(Play.A);
            Assert.Equal(17, play.State);
            Assert.Equal(30, play.Game.dayleft);
            Assert.Equal(175, play.Game.cash);
        }
    }

    [Fact]
    public void Job15_APoliceRaidTakesHeldGoods()
    {
        // Paid switches the simulated trial off before the menu is reached, and mode 3 is then
        // started from it.
        using (var play = Play.Paid())
        {
            play.NewGame(3);
            // The large cash sum leaves space as the only limit, so Trade buys the full 100 units.
            play.Game.cash = 100000;
            play.Pull(Play.RT);
            play.Trade(true);
            Assert.Equal(100, play.Stock(0).owned);
            play.Pull(Play.RT);
            play.Pull(Play.RT);
            // The test expects this first day change in mode 3 to bring a raid at state 24. Part
            // of the holding is taken, and Policeupdate starts with the confiscation line.
            play.Press(Play.A);
            Assert.Equal(24, play.State);
            Assert.True(play.Stock(0).owned < 100);
            Assert.StartsWith("The police have confiscated", play.Get<string[]>("Policeupdate")[0]);
            play.Press(Play.A);
            Assert.Equal(17, play.State);
        }
    }

    /// <summary>
    /// Plays Quick Play to its last day with the given cash, through the name entry.
    /// </summary>
    static void LastDay(Play play, long cash, string name)
    {
        play.NewGame(0);
        play.Game.cash = cash;
        // With dayleft forced to 1, the next day change is the last one.
        play.Game.dayleft = 1;
        play.Pull(Play.RT);
        play.Pull(Play.RT);
        play.Pull(Play.RT);
        // The last day ends at state 23 with the Guide keyboard open for the name.
        play.Press(Play.A);
        Assert.Equal(23, play.State);
        Assert.True(Guide.IsVisible);
        // Six backspaces clear up to six characters already in the input, and the carriage return
        // submits the name.
        play.Type("\b\b\b\b\b\b" + name + "\r");
    }

    [Fact]
    public void Job16_TheLastDayEntersTheNameInTheTableAndWritesIt()
    {
        using (var play = new Play().ToMenu())
        {
            // 20000 cash becomes scorepass 20000 and takes row 3 of the mode-0 table. The 15000
            // entry then sits at row 4, so the new score was inserted above it rather than
            // overwriting it.
            LastDay(play, 20000, "ACE");
            Assert.Equal(20000, play.Game.scorepass);
            Assert.Equal("ACE", play.Game.HighScoreName[0, 3]);
            Assert.Equal(15000, play.Game.HighScoreNumber[0, 4]);
            // The public save is rewritten with the new name, and the game moves on to state 27.
            Assert.Contains("<string>ACE</string>", File.ReadAllText(play.PublicFile));
            Assert.Equal(27, play.State);
        }
    }

    [Fact]
    public void Job17_PauseMenuReturnsAndQuitsToTheMenuOnConfirm()
    {
        using (var play = new Play().ToMenu().NewGame(0))
        {
            // Start opens the pause menu at state 16, whose fourth entry offers the purchase in
            // trial, and B resumes at 17.
            play.Press(Play.Start);
            Assert.Equal(16, play.State);
            Assert.Equal("Purchase Game", play.Game.menuoptions[3]);
            play.Press(Play.B);
            Assert.Equal(17, play.State);
            // Up from the first entry selects the last. Its popup has to be confirmed with A
            // before the menu at 3 returns.
            play.Press(Play.Start, Play.Up, Play.A);
            Assert.True(play.Popup);
            play.Press(Play.A);
            Assert.Equal(3, play.State);
        }
    }

    [Fact]
    public void Job18_SaveAndQuitThenYResumesTheGameAtTheNextStart()
    {
        using (var play = new Play().ToMenu().NewGame(0))
        {
            play.Pull(Play.RT);
            play.Trade(true);
            // Two Ups pick the second-last pause entry, which saves and quits to the menu. The
            // profile file then records that a quick save exists.
            play.Press(Play.Start, Play.Up, Play.Up, Play.A);
            Assert.Equal(3, play.State);
            Assert.Contains("<QuickSaveExists>true</QuickSaveExists>", File.ReadAllText(play.ProfileFile));
        }
        // Play(false) keeps the storage folder, so this start reads the files the first game
        // wrote.
        using (var play = new Play(false).ToMenu())
        {
            // Y on the menu resumes at state 17 with 20 units and 0 cash. That means the 200 was
            // spent at a price of 10 per unit, and the day count is still 31.
            play.Press(Play.Y);
            Assert.Equal(17, play.State);
            Assert.Equal(20, play.Stock(0).owned);
            Assert.Equal(0, play.Game.cash);
            Assert.Equal(31, play.Game.dayleft);
        }
    }

    [Fact]
    public void Job23_BackOpensTheScreensHelpPageAndTriggersPageThroughItsChain()
    {
        using (var play = new Play().ToMenu().NewGame(0))
        {
            // Back on the news opens help page 4, and B closes it.
            play.Press(Play.Back);
            Assert.True(play.Help);
            Assert.Equal(4, play.Get<int>("tutshow"));
            play.Press(Play.B);
            Assert.False(play.Help);
            // A pull after closing help moves to the office without reopening help there.
            play.Pull(Play.RT);
            Assert.False(play.Help);
            // On the office, Back opens its help, and RT moves to page 6 while the state stays 10.
            // LT steps back to page 5.
            play.Press(Play.Back);
            play.Pull(Play.RT);
            Assert.Equal(6, play.Get<int>("tutshow"));
            Assert.Equal(10, play.State);
            play.Pull(Play.LT);
            Assert.Equal(5, play.Get<int>("tutshow"));
            play.Press(Play.B);
            Assert.False(play.Help);
        }
    }

    [Fact]
    public void Job23_AOnPageThreeTakesTheTutorialItsPagesOpenOnceOverTheirScreens()
    {
        // The tutorial flag makes NewGame answer the first help page with A. After that, pages 5,
        // 11 and 15 open by themselves on the next three screens.
        using (var play = new Play().ToMenu().NewGame(0, true))
        {
            Assert.False(play.Help);
            foreach (int page in new[] { 5, 11, 15 })
            {
                play.Pull(Play.RT);
                Assert.True(play.Help);
                Assert.Equal(page, play.Get<int>("tutshow"));
                play.Press(Play.B);
            }
            // A on the day-end screen starts the second day at state 17.
            play.Press(Play.A);
            Assert.Equal(17, play.State);
            // On the second day the same screens are reached with no help shown, so each tutorial
            // page opens only once.
            play.Pull(Play.RT);
            play.Pull(Play.RT);
            Assert.Equal(19, play.State);
            Assert.False(play.Help);
        }
    }

    [Fact]
    public void Job24_ANewMilestoneIsShownAcceptedAndSavedThenTrialHelpFollows()
    {
        using (var play = new Play().ToMenu())
        {
            LastDay(play, 20000, "ACE");
            Assert.Equal(27, play.State);
            // Mileshow is set after the name is entered, and A accepts the milestone.
            Assert.True(play.Get<bool>("Mileshow"));
            play.Press(Play.A);
            // After twelve frames the trial flow has reached state 7 with help page 16 open.
            play.Frames(12);
            Assert.Equal(7, play.State);
            Assert.True(play.Help);
            Assert.Equal(16, play.Get<int>("tutshow"));
            // Carriage returns are removed so the match holds whatever line endings the writer
            // used.
            Assert.Contains("<Milestones>\n    <boolean>true</boolean>", File.ReadAllText(play.ProfileFile).Replace("\r", ""));
        }
    }
}
