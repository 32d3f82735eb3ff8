/*
 * Checks the rules under the screens. Stock and Master are built and called without a running
 * game. The other tests run Game1 through Play, then either call NewsEffect, freshgame, NewDay and
 * Scoretest directly or drive the storage and trade screens. Fields are overwritten mid-game to
 * reach cases that would take many days of play. Scoredone is set back to false before each
 * further Scoretest call in the same game.
 */
using System.Collections.Generic;
using Doped;
using Xunit;

/// <summary>
/// The rules the jobs rest on: prices, news, the day change, the score tables, storage and trade
/// limits.
/// </summary>
public class RuleTests
{
    [Fact]
    public void StockLandsOnItsTargetKeepsAWeightedAverageAndRatesCheapPricesHigher()
    {
        // From 50 with target 55 and momentum 10, randomize lands exactly on 55 and records move
        // 5, the 55 minus 50.
        var good = new Stock { min = 0, max = 100, movemax = 10, value = 50, target = 55, momentum = 10 };
        good.randomize();
        Assert.Equal(55, good.value);
        Assert.Equal(5, good.move);

        // Ten units at 20 plus ten bought at 30 average to (200 + 300) / 20 = 25. Selling 5 keeps
        // 25, and selling the remaining 15 resets the average to 0.
        good.owned = 10;
        good.avgprice = 20;
        good.value = 30;
        good.purchase(10);
        Assert.Equal(25, good.avgprice);
        Assert.Equal(20, good.owned);
        good.sell(5);
        Assert.Equal(25, good.avgprice);
        good.sell(15);
        Assert.Equal(0, good.avgprice);

        var fresh = new Stock();
        // From these bounds the value comes out at 50, halfway between 0 and 100, rated three
        // stars.
        fresh.reset("Gin", 0, 100, 0, 100, 10);
        Assert.Equal(50, fresh.value);
        Assert.Equal("***", fresh.rating);
    }

    [Fact]
    public void GetNewsNeverRepeatsWithinItsWindow()
    {
        // A new Master gives 16 different picks from 0 to 19. After Swing is set and FreshNews is
        // called, 71 picks come from 1 to 98 with none repeated.
        var master = new Master();
        var seen = new HashSet<int>();
        for (int i = 0; i < 16; i++)
        {
            master.GetNews();
            Assert.InRange(master.newspick, 0, 19);
            Assert.True(seen.Add(master.newspick));
        }
        master.Swing = true;
        master.FreshNews();
        seen.Clear();
        for (int i = 0; i < 71; i++)
        {
            master.GetNews();
            Assert.InRange(master.newspick, 1, 98);
            Assert.True(seen.Add(master.newspick));
        }
    }

    [Fact]
    public void NewsEffectSlidesBandsIntoTheirLimitsClampsValuesAndCops()
    {
        using (var play = new Play().ToMenu().NewGame(0))
        {
            Stock whiskey = play.Stock(6), vodka = play.Stock(1);
            // Whiskey is set near its top and vodka near its bottom, then news 0 is applied with
            // actcop at 12.
            whiskey.min = 150; whiskey.max = 420; whiskey.value = 410; whiskey.move = 30;
            vodka.min = 0; vodka.max = 50; vodka.value = 3; vodka.move = -4;
            play.Master.newspick = 0;
            play.Set("actcop", 12);
            play.Game.NewsEffect();
            // Whiskey's band moves down 20 to 130..400, so its value is pulled from 410 to 400 and
            // move drops from 30 to 20. Vodka's band moves up 5 to 5..55, raising its value from 3
            // to 5 with move 2. actcop falls from 12 to 9.
            Assert.Equal(new[] { 130, 400, 400, 20, 2 }, new[] { whiskey.min, whiskey.max, whiskey.value, whiskey.move, whiskey.movedir });
            Assert.Equal(new[] { 5, 55, 5, 2, 1 }, new[] { vodka.min, vodka.max, vodka.value, vodka.move, vodka.movedir });
            Assert.Equal(9, play.Get<int>("actcop"));
        }
    }

    [Fact]
    public void NewDayEndsEachModeOnItsGoalAndOnDebts()
    {
        using (var play = Play.Paid())
        {
            Game1 game = play.Game;
            // Mode 2 with 10000 cash ends on the first NewDay at state 23, with Hiscoretype 2 and
            // scorepass 1.
            game.freshgame(2);
            game.cash = 10000;
            game.NewDay();
            Assert.Equal(new[] { 23, 2, 1 }, new[] { game.gamestate, game.Hiscoretype, (int)game.scorepass });
            // Escape closes the name keyboard before the next mode is started.
            play.Type("\u001b");

            game.freshgame(4);
            game.cash = 1000;
            game.NewDay();
            Assert.Equal(23, game.gamestate);
            play.Type("\u001b");

            game.freshgame(5);
            // Mode 5 with 300 cash passes its last day: the goal becomes 400 and 7 more days
            // follow. With 50 cash the next last day ends with scorepass 2.
            game.dayleft = 1;
            game.NewDay();
            Assert.Equal(new[] { 17, 300, 400, 7 }, new[] { game.gamestate, (int)game.cash, play.Master.surviveamt, game.dayleft });
            game.cash = 50;
            game.dayleft = 1;
            game.NewDay();
            Assert.Equal(new[] { 23, 2 }, new[] { game.gamestate, (int)game.scorepass });
            play.Type("\u001b");

            game.freshgame(0);
            // A debt of 500 in Quick Play goes to the high score view at state 7 with Hiscoretype
            // 3, and the table is left unchanged.
            game.debt = 500;
            var table = (int[,])game.HighScoreNumber.Clone();
            game.NewDay();
            Assert.Equal(new[] { 7, 3 }, new[] { game.gamestate, game.Hiscoretype });
            Assert.Equal(table, game.HighScoreNumber);
        }
    }

    [Fact]
    public void ScoretestRanksMoneyHighFirstAndDayCountsLowFirst()
    {
        using (var play = new Play().ToMenu())
        {
            Game1 game = play.Game;
            game.freshgame(0);
            // 26000 enters mode 0 at row 1 and pushes 25000 to row 2.
            game.Hiscoretype = 2; game.hiscoreshow = 0; game.scorepass = 26000; game.playername = "AAA";
            game.Scoretest();
            Assert.Equal("AAA", game.HighScoreName[0, 1]);
            Assert.Equal(25000, game.HighScoreNumber[0, 2]);

            play.Set("Scoredone", false);
            game.freshgame(2);
            // In mode 2 the 25 enters above 30, since a lower count ranks higher.
            game.Hiscoretype = 2; game.hiscoreshow = 2; game.scorepass = 25; game.playername = "BBB";
            game.Scoretest();
            Assert.Equal("BBB", game.HighScoreName[2, 1]);
            Assert.Equal(30, game.HighScoreNumber[2, 2]);

            play.Set("Scoredone", false);
            // 99 ranks nowhere, so Hiscoretype becomes 3 and the last entry stays 45.
            game.Hiscoretype = 2; game.scorepass = 99;
            game.Scoretest();
            Assert.Equal(3, game.Hiscoretype);
            Assert.Equal(45, game.HighScoreNumber[2, 4]);
        }
    }

    [Fact]
    public void StorageRackRefusesWhatCannotBePaidOrStoredAndCapsCrates()
    {
        using (var play = new Play().ToMenu().NewGame(0))
        {
            Game1 game = play.Game;
            play.Pull(Play.RT);
            play.Pull(Play.RT);
            // With 200 cash, Up from entry 0 selects entry 5, which cannot be afforded. Entry 0 is
            // already rented.
            play.Press(Play.Up, Play.A, Play.A);
            Assert.Equal("You cannot afford", game.POPtext[0]);
            Assert.Equal(0, game.storeown[5]);
            play.Press(Play.A, Play.Down, Play.A);
            Assert.Equal("You are already renting", game.POPtext[1]);
            // At 25 crates, renting one more is refused and the count stays at 25.
            game.storeown[3] = 25;
            play.Press(Play.A, Play.Down, Play.Down, Play.Down, Play.A, Play.A);
            Assert.Equal("You can't rent", game.POPtext[1]);
            Assert.Equal(25, game.storeown[3]);
            game.storeown[3] = 1;
            // With 150 in use, giving back the crate would shrink space from 200 to 100, so it is
            // refused.
            game.SpaceUsed = 150;
            play.Press(Play.A, Play.A, Play.Right, Play.A);
            Assert.Equal("You have too much", game.POPtext[0]);
            Assert.Equal(1, game.storeown[3]);
        }
    }

    [Fact]
    public void QuantityIsCappedByCashFreeSpaceAndHoldingAndZeroLeaves()
    {
        using (var play = new Play().ToMenu().NewGame(0))
        {
            Game1 game = play.Game;
            play.Pull(Play.RT);
            game.cash = 100000;
            // At 100000 cash, space limits the buy to 100 units; at 200 cash, 200 / value limits
            // it.
            play.Press(Play.A, Play.A);
            Assert.Equal(100, game.transmax);
            game.cash = 200;
            play.Press(Play.B, Play.A);
            Assert.Equal(200 / play.Stock(0).value, game.transmax);
            // X twice and Start finish at 14 with nothing owned, and a sale then allows 0 because
            // nothing is held.
            play.Press(Play.X, Play.X, Play.Start);
            Assert.Equal(14, game.gamestate);
            Assert.Equal(0, play.Stock(0).owned);
            play.Press(Play.Right, Play.A);
            Assert.Equal(0, game.transmax);
        }
    }

    [Fact]
    public void DayEndHoldsTheDayWhileDebtsExceedWorth()
    {
        using (var play = new Play().ToMenu().NewGame(0))
        {
            // An owned slot 5 is given without paying for it. The day end at 15 shows Warning with
            // prevent set, and A does not advance the day.
            play.Game.storeown[5] = 1;
            play.Pull(Play.RT);
            play.Pull(Play.RT);
            play.Pull(Play.RT);
            Assert.Equal(15, play.State);
            Assert.True(play.Game.prevent);
            Assert.Equal("Warning", play.Game.Caption[0]);
            play.Press(Play.A);
            Assert.Equal(15, play.State);
            Assert.Equal(31, play.Game.dayleft);
        }
    }
}
