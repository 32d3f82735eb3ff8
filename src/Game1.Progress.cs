/*
 * Runs one play-through of a trading game from setup to score and keeps it on a storage device.
 * freshgame sets the chosen mode's cash, day count, goal and rules, then moves to the news page.
 * Each NewDay call advances the clock, checks the mode's end condition, charges debt and, while
 * play continues, rerolls seven stocks; it sets gameend and Hiscoretype for Scoretest to read.
 * Scoretest files the result into a six-by-six high score table and sets Award flags. ShovePrep
 * copies state between live fields and the serializable ShoveProfile and ShoveHighScore objects,
 * ShoveIt reads or writes those objects as XML files, SaveSetup must size their arrays first, and
 * runtest chooses between loading and first-time creation of both files.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;
using System.IO;
#endregion

namespace Doped
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        #region Local Function
        /// <summary>
        /// Start a new game of given game type
        /// </summary>
        public void freshgame(int gamtype)
        {
            // Marks the run as a standard mode. Scoretest files a high score table entry only when
            // iscustom is false, and only a custom run counts toward the custom-game milestones.
            iscustom = false;
            // Values 0 to 5 each pick a mode. Any other value matches no case, so the mode globals
            // keep their previous values, but the store, state and Setup lines after the switch
            // still run.
            switch (gamtype)
            {
                case 0:
                    presence = GamerPresenceMode.ArcadeMode;
                    ShoveProfile.ModeName = "Quick Play";
                    // The time limit is checked after each NewDay decrement. A value of 31 ends
                    // Quick Play on the 31st NewDay call, when dayleft reaches 0.
                    dayleft = 31;
                    cash = 200;
                    debt = 0;
                    daypast = 0;
                    Gamemaster.Swing = false;
                    Gamemaster.pagesel = 0;
                    Gamemaster.Survive = false;
                    Gamemaster.surviveamt = 0;
                    Gamemaster.rent = true;
                    Gamemaster.Cops = false;
                    actcop = 0;
                    scorepass = 0;
                    Gamemaster.GoalType = 0;
                    Gamemaster.GoalLimit = 0;
                    SpaceUsed = 0;
                    // The trial build starts from a different news selection than the full game.
                    if (Guide.IsTrialMode)
                    {
                        Gamemaster.newspick = 107;
                    }
                    else
                    {
                        Gamemaster.newspick = 100;
                    }
                    Gamemaster.FreshNews();
                    defaults();
                    break;

                case 1:
                    presence = GamerPresenceMode.CampaignMode;
                    ShoveProfile.ModeName = "Career";
                    dayleft = 50;
                    cash = 100;
                    debt = 0;
                    daypast = 0;
                    Gamemaster.Swing = true;
                    Gamemaster.pagesel = 0;
                    Gamemaster.Survive = false;
                    Gamemaster.surviveamt = 0;
                    Gamemaster.rent = true;
                    Gamemaster.Cops = true;
                    actcop = 3;
                    scorepass = 0;
                    Gamemaster.GoalType = 0;
                    Gamemaster.GoalLimit = 0;
                    SpaceUsed = 0;
                    Gamemaster.newspick = 101;
                    Gamemaster.FreshNews();
                    defaults();
                    break;

                case 2:
                    presence = GamerPresenceMode.TimeAttack;
                    ShoveProfile.ModeName = "Dollar Dash";
                    // Dollar Dash uses GoalType 1, and NewDay never reads dayleft for that goal
                    // type. Starting at 0 lets it count below zero without ending the run; only
                    // reaching GoalLimit cash ends it.
                    dayleft = 0;
                    cash = 200;
                    debt = 0;
                    daypast = 0;
                    Gamemaster.Swing = true;
                    Gamemaster.pagesel = 0;
                    Gamemaster.Survive = false;
                    Gamemaster.surviveamt = 0;
                    Gamemaster.rent = true;
                    Gamemaster.Cops = true;
                    actcop = 1;
                    scorepass = 0;
                    // Cash goal: NewDay ends the run once cash is at least 10000, and the score is
                    // the number of days taken.
                    Gamemaster.GoalType = 1;
                    Gamemaster.GoalLimit = 10000;
                    SpaceUsed = 0;
                    Gamemaster.newspick = 102;
                    Gamemaster.FreshNews();
                    defaults();
                    break;

                case 3:
                    presence = GamerPresenceMode.ScenarioMode;
                    ShoveProfile.ModeName = "Swingin' Twenties";
                    dayleft = 20;
                    cash = 200;
                    debt = 0;
                    daypast = 0;
                    Gamemaster.Swing = true;
                    Gamemaster.pagesel = 0;
                    Gamemaster.Survive = false;
                    Gamemaster.surviveamt = 0;
                    Gamemaster.rent= true;
                    Gamemaster.Cops = true;
                    actcop = 99;
                    scorepass = 0;
                    Gamemaster.GoalType = 0;
                    Gamemaster.GoalLimit = 0;
                    SpaceUsed = 0;
                    Gamemaster.newspick = 103;
                    Gamemaster.FreshNews();
                    defaults();
                    break;

                case 4:
                    presence = GamerPresenceMode.ChallengeMode;
                    ShoveProfile.ModeName = "Brewster's Billions";
                    // Brewster's Billions runs in reverse. It starts with 100000 cash and no rent,
                    // and the GoalType 2 check ends the run once cash plus holdings falls to 1000
                    // or less. It also opens store index 2 rather than 0.
                    dayleft = 0;
                    cash = 100000;
                    debt = 0;
                    daypast = 0;
                    Gamemaster.Swing = true;
                    Gamemaster.pagesel = 2;
                    Gamemaster.Survive = false;
                    Gamemaster.surviveamt = 0;
                    Gamemaster.rent = false;
                    Gamemaster.Cops = false;
                    actcop = 0;
                    scorepass = 0;
                    Gamemaster.GoalType = 2;
                    Gamemaster.GoalLimit = 1000;
                    SpaceUsed = 0;
                    Gamemaster.newspick = 104;
                    Gamemaster.FreshNews();
                    defaults();
                    break;

                case 5:
                    presence = GamerPresenceMode.SurvivalMode;
                    ShoveProfile.ModeName = "Survival";
                    dayleft = 7;
                    cash = 400;
                    debt = 0;
                    daypast = 0;
                    Gamemaster.Swing = true;
                    Gamemaster.pagesel = 0;
                    Gamemaster.Survive = true;
                    // Survival charges surviveamt each time the 7-day countdown runs out. NewDay
                    // quadruples the charge after every deadline that is met.
                    Gamemaster.surviveamt = 100;
                    Gamemaster.rent = true;
                    Gamemaster.Cops = false;
                    actcop = 0;
                    scorepass = 0;
                    Gamemaster.GoalType = 0;
                    Gamemaster.GoalLimit = 0;
                    SpaceUsed = 0;
                    // This case clears tutdone after showing the tutorial, so the check after the
                    // switch skips it. The popup therefore shows at most once per call.
                    if(tutdone == true)
                    {
                        TutorialPopup((int)help.Tutorialselect);
                        tutdone = false;
                    }
                    Gamemaster.newspick = 105;
                    Gamemaster.FreshNews();
                    defaults();
                    break;
            }
            storeown[Gamemaster.pagesel] = 1;  //open initial store
            gamestate = (int)state.newspage;
            // NewDay copies nextpagesel into pagesel at the start of each day. Seeding it here
            // keeps the player at the opening store on day one.
            Gamemaster.nextpagesel = Gamemaster.pagesel;
            if(tutdone == true)
            {
                TutorialPopup((int)help.Tutorialselect);
                tutdone = false;
            }
            // Setup runs last so it sees the mode values set above.
            Setup();
        }

        /// <summary>
        /// Advances one day in four steps in a fixed order: clock and store, goal check, debt
        /// charge, then stock reroll. Each later step is skipped once an earlier step sets gameend.
        /// Net worth is always cash plus owned times value summed over stocks 0 to 6. The debt step
        /// also subtracts debt from that sum.
        /// </summary>
        public void NewDay()
        {
            // Clears the guard so that Scoretest can process the outcome reached on this day.
            Scoredone = false;
            adreturn = (int)state.mainmenu;
            dayleft = dayleft - 1;
            daypast = daypast + 1;
            Gamemaster.pagesel = Gamemaster.nextpagesel;  //load next key

            // Net worth is built up in a long, so owned times value summed over seven stocks is
            // added in long arithmetic.
            long evaltemp;
            switch (Gamemaster.GoalType)   //check type game
            {
                case 0:  //time limit
                    if (Gamemaster.Survive == true)  //check Survival
                    {
                        // The deadline charge comes out of cash before net worth is measured. For
                        // example, with cash 150, stock worth 60, debt 0 and a charge of 100, cash
                        // drops to 50 and net worth is 110, so the deadline is survived.
                        if (dayleft <= 0)  //reset count;
                        {
                            cash = cash - Gamemaster.surviveamt;
                            evaltemp = cash;
                            for (int i = 0; i <= 6; i++)
                            {
                                evaltemp = evaltemp + stock[i].owned * stock[i].value;
                            }
                            evaltemp = evaltemp - debt;
                            if (evaltemp > 0)
                            {
                                msgpop(false, "DEADLINE", "Grim Reaper takes", "$" + Gamemaster.surviveamt, 0);
                                // The charge grows 100, 400, 1600, 6400 on successive deadlines,
                                // and the countdown restarts at 7 days.
                                Gamemaster.surviveamt = Gamemaster.surviveamt * 4;
                                dayleft = 7;
                            }
                            else
                            {
                                // A failed deadline ends the run with Hiscoretype 2, so Scoretest
                                // files the score, which is the number of days survived.
                                gamestate = (int)state.Input;
                                Hiscoretype = 2;
                                scorepass = daypast;
                                gameend = true;
                                msgpop(false, "Time's Up.", "Let's see if your measly", daypast.ToString() + "days earn your legacy", 0);
                            }
                        }
                    }
                    else
                    {
                        if (dayleft <= 0)
                        {
                            // When the time runs out without Survival, the score is cash plus
                            // stock holdings. Debt is not subtracted here.
                            evaltemp = cash;
                            for (int i = 0; i <= 6; i++)
                            {
                                evaltemp = evaltemp + stock[i].owned * stock[i].value;
                            }
                            scorepass = evaltemp;
                            gameend = true;
                            gamestate = (int)state.Input;
                            Hiscoretype = 2;
                        }
                    }
                    break;

                case 1:  //cash goal
                    // For example, with GoalLimit 10000, cash of 10250 on day 14 ends the run with
                    // scorepass 14. A lower count ranks higher in Scoretest for this goal type.
                    if (cash >= Gamemaster.GoalLimit)
                    {
                        scorepass = daypast;
                        gameend = true;
                        gamestate = (int)state.Input;
                        Hiscoretype = 2;
                    }
                    break;

                case 2: //networth goal
                    evaltemp = cash;
                    for (int i = 0; i <= 6; i++)
                    {
                        evaltemp = evaltemp + stock[i].owned * stock[i].value;
                    }
                    // The run ends when cash plus holdings has been spent down to GoalLimit or
                    // below. The score is the number of days, where fewer is better.
                    if (evaltemp <= Gamemaster.GoalLimit)
                    {
                        scorepass = daypast;
                        gameend = true;
                        gamestate = (int)state.Input;
                        Hiscoretype = 2;
                    }
                    break;
            }
            
            //Collect debt
            if ((Gamemaster.rent == true) && (gameend == false))  //if rent on for scenario and time left
            {
                // Each day with rent on, the full debt is weighed against cash plus holdings. For
                // example, with cash 50, stock worth 200 and debt 100, net worth is 150, so the
                // player survives and cash becomes -50. The debt amount itself is left unchanged.
                evaltemp = cash;
                for (int i = 0; i <= 6; i++)
                {
                    evaltemp = evaltemp + stock[i].owned * stock[i].value;
                }
                evaltemp = evaltemp - debt;
                if (evaltemp < 0)//if stocks cover debt, no lose
                {
                    // Losing to debt sets Hiscoretype 3, which Scoretest's table step skips, and
                    // jumps straight to the Highscore state. scorepass keeps whatever value it
                    // already had.
                    gameend = true;
                    gamestate = (int)state.Highscore;  //Set state
                    Hiscoretype = 3;
                }
                else
                {
                    cash = cash - debt;  //sub debt and return
                }
            }

            //randomize
            if (gameend == false)
            {
                // Each movestore row keeps seven past moves for one stock, with the newest in slot
                // 0. Copying from slot 5 down to 0 moves every value up one place before it is
                // overwritten, and the old slot 6 is dropped. For example, 3,1,2,… becomes
                // new,3,1,2,….
                for (int i = 0; i <= 6; i++) //load movement
                {
                    for (int p = 5; p >= 0; p--)
                    {
                        movestore[i, p + 1] = movestore[i, p];
                    }
                    stock[i].randomize();
                    movestore[i, 0] = stock[i].move;
                }
                gamestate = (int)state.Cops; //On to newspaper
            }
            else
            {
                // After a run ends, tips cycles through 0 to 6 and wraps back to 0.
                tips = tips + 1;
                if (tips > 6)
                {
                    tips = 0;
                }
            }
            // Both the ended and ongoing paths rebuild with Setup and release the player's held
            // input.
            Setup();
            player.release();
        }

        /// <summary>
        /// Call system popup message
        /// </summary>
        /// <param name="message">First line</param>
        /// <param name="option1">Option 1</param>
        /// <param name="option2">Option 2</param>
        public void msgpop(bool buttons, string message, string option1, string option2, int fontsize)
        {
            // Hands input to the popup. The player's controller is released and deactivated while
            // POPcontrol takes over. POPreturn is reset to 0 and the cursor set to 1 so no earlier
            // answer carries over. The three strings fill POPtext slots 0 to 2.
            POPchoice = buttons;
            player.release();
            player.active = false;
            POPcontrol.active = true;
            POPcontrol.test(ControllingPlayer);
            POPreturn = 0;
            POPselect = 1;
            POPtext[0] = message;
            POPtext[1] = option1;
            POPtext[2] = option2;
            POPfont = fontsize;
            POPcontrol.release();
        }

        /// <summary>
        /// Storage entry point, taking a shovetype: LoadProfile, SaveProfile, LoadPublic or
        /// SavePublic. Any failure sets FAIL and shows a popup naming the prompt for a
        /// new device. An unknown code opens and leaves the container without reading or writing.
        /// </summary>
        public void ShoveIt(int Shove)
        {
            // Every path that fails sets FAIL and raises a popup, and none of them throws to the
            // caller.
            string filepath = null;
            if (Shovebox.IsConnected)
            {
                try
                {
                    // This container is used by all four cases, and each case disposes it on both
                    // success and failure.
                    StorageContainer container = Shovebox.OpenContainer("MoonShine");
                    switch ((shovetype)Shove)
                    {
                        // personal load
                        case shovetype.LoadProfile:
                            try
                            {
                                // The profile file is named after GamerTag, so each signed-in
                                // gamer has a separate save, while Public.sav is shared.
                                filepath = Path.Combine(container.Path, GamerTag + ".sav");
                                using FileStream fs = File.Open(filepath, FileMode.Open, FileAccess.Read);
                                XmlSerializer Shoveload = new XmlSerializer(typeof(ShovePersonal));
                                ShoveProfile = ( ShovePersonal)Shoveload.Deserialize(fs);
                                fs.Close();
                                container.Dispose();
                            }
                            catch
                            {
                                container.Dispose();
                                FAIL = true;
                                msgpop(false, "Load Error", "New Storage Device", "Will Be Selected", 0);
                            }
                            // This copy runs whether or not the load succeeded. On failure, Award
                            // takes the milestones that ShoveProfile already held, so Milestones
                            // must have at least 11 entries, as SaveSetup allocates.
                            for (int i = 0; i <= 10; i++)
                            {
                                Award[i] = ShoveProfile.Milestones[i];
                            }
                            break;
                        //public load
                        case shovetype.LoadPublic:
                            try
                            {
                                filepath = Path.Combine(container.Path, "Public.sav");
                                using FileStream fs = File.Open(filepath, FileMode.Open, FileAccess.Read);
                                XmlSerializer Shoveload = new XmlSerializer(typeof(ShovePublic));
                                ShoveHighScore = (ShovePublic)Shoveload.Deserialize(fs);
                                fs.Close();
                                container.Dispose();
                                // The file holds the table as flat 36-entry arrays. prep.Load
                                // unpacks them into the HighScoreName and HighScoreNumber grids
                                // that Scoretest uses.
                                ShovePrep((int)prep.Load);
                            }
                            catch
                            {
                                container.Dispose();
                                FAIL = true;
                                msgpop(false, "Load Error", "New Storage Device", "Will Be Selected", 0);
                            }
                            break;
                        //personal save
                        case shovetype.SaveProfile: 
                            try
                            {
                                filepath = Path.Combine(container.Path, GamerTag + ".sav");
                                // FileMode.Create replaces any existing file, so each save
                                // rewrites the whole profile from ShoveProfile as it stands in
                                // memory.
                                FileStream fs = File.Open(filepath, FileMode.Create);
                                XmlSerializer Shovesave = new XmlSerializer(typeof(ShovePersonal));
                                Shovesave.Serialize(fs, ShoveProfile);
                                fs.Close();
                                container.Dispose();
                            }
                            catch
                            {
                                container.Dispose();
                                FAIL = true;
                                msgpop(false, "Save Error", "New Storage Device", "Will Be Selected", 0);
                            }
                            break;
                        //public save: 
                        case shovetype.SavePublic: 
                            try
                            {
                                filepath = Path.Combine(container.Path, "Public.sav");
                                FileStream fs = File.Open(filepath, FileMode.Create);
                                XmlSerializer Shovesave = new XmlSerializer(typeof(ShovePublic));
                                Shovesave.Serialize(fs, ShoveHighScore);
                                fs.Close();
                                container.Dispose();
                            }
                            catch
                            {
                                container.Dispose();
                                FAIL = true;
                                msgpop(false, "Save Error", "New Storage Device", "Will Be Selected", 0);
                            }
                            break;
                    }
                }
                catch
                {
                    // This is reached when the container cannot be opened. The popup then reads
                    // "Load Error" even for the save codes.
                    FAIL = true;
                    msgpop(false, "Load Error", "New Storage Device", "Will Be Selected", 0);
                }
            }
            else
            {
                // With no connected device, nothing is opened and FAIL is set at once.
                FAIL = true;
                msgpop(false, "Device Failed", "New Storage Device", "Will Be Selected", 0);
            }
        }

        /// <summary>
        /// Files the finished run into the high score table and updates milestone Award flags. The
        /// Scoredone guard limits this to one run per game end; NewDay clears it.
        /// </summary>
        public void Scoretest()
        {
            if (Scoredone == false)
            {
                // Only standard runs that reached a scoring end (Hiscoretype 2) enter the table,
                // in the row picked by hiscoreshow. Slots 0 to 4 are the ranked places and slot 5
                // takes scores that miss the top five.
                if (iscustom == false && Hiscoretype == 2) //test Custom
                {
                    bool itdone = false;
                    // This is an insertion sort from the bottom. Each entry the new score beats
                    // moves down one slot. For example, 21000 against
                    // 28000,25000,20000,15000,10000 moves three entries and lands in slot 2,
                    // pushing 10000 into slot 5.
                    int i = 5;
                    while (itdone == false) //check HighScore
                    {
                        if (Gamemaster.GoalType == 0) //time goal
                        {
                            // With a time goal, a larger scorepass is better. A tie does not move
                            // up, so an earlier entry keeps its place.
                            if (scorepass > HighScoreNumber[hiscoreshow, i-1])  //higher score moves up
                            {
                                HighScoreName[hiscoreshow, i] = HighScoreName[hiscoreshow, i - 1];
                                HighScoreNumber[hiscoreshow, i] = HighScoreNumber[hiscoreshow, i - 1];
                                i = i - 1;
                            }
                            else
                            {
                                HighScoreName[hiscoreshow, i] = playername;
                                HighScoreNumber[hiscoreshow, i] = (int)scorepass;
                                itdone = true;
                            }
                        }
                        else  //$ based goal
                        {
                            // With the cash and net worth goals, scorepass is a day count and a
                            // smaller count is better.
                            if (scorepass < HighScoreNumber[hiscoreshow, i-1])
                            {
                                HighScoreName[hiscoreshow, i] = HighScoreName[hiscoreshow, i - 1];
                                HighScoreNumber[hiscoreshow, i] = HighScoreNumber[hiscoreshow, i - 1];
                                i = i - 1;
                            }
                            else
                            {
                                HighScoreName[hiscoreshow, i] = playername;
                                HighScoreNumber[hiscoreshow, i] = (int)scorepass;
                                itdone = true;
                            }
                        }
                        // Reaching slot 0 means every entry was beaten. The new score is written
                        // at the top and the loop stops before i-1 could index -1.
                        if (i==0) //new first place
                             {
                                 HighScoreName[hiscoreshow, i] = playername;
                                 HighScoreNumber[hiscoreshow, i] = (int)scorepass;
                                 itdone = true;
                             }
                    }
                    // If i is still 5, the score landed in the sixth slot, outside the top five.
                    // Hiscoretype 3 records that it did not place.
                    if (i == 5)  //not in top five
                    {
                        Hiscoretype = 3;
                    }
                    // The table is flattened into ShoveHighScore before ShoveIt serializes it, so
                    // this order must be kept.
                    ShovePrep((int)prep.Save);
                    ShoveIt((int)shovetype.SavePublic);
                }
                // Milestones match on the mode name text set in freshgame. These strings must stay
                // the same in both places. The comparison direction follows each mode's scoring:
                // the day-count goal modes use <=. A Dollar Dash lost to debt keeps scorepass 0 and
                // earns nothing.
                if(ShoveProfile.ModeName == "Quick Play" && scorepass >= milelimit[0])
                {
                    Award[0] = true;
                }
                if (ShoveProfile.ModeName == "Career" && scorepass >= milelimit[1])
                {
                    Award[1] = true;
                }
                if (ShoveProfile.ModeName == "Dollar Dash" && scorepass > 0 && scorepass <= milelimit[2])
                {
                    Award[2] = true;
                } 
                if (ShoveProfile.ModeName == "Swingin' Twenties" && scorepass >= milelimit[3])
                {
                    Award[3] = true;
                }
                if (ShoveProfile.ModeName == "Brewster's Billions" && scorepass <= milelimit[4])
                {
                    Award[4] = true;
                }
                if (ShoveProfile.ModeName == "Survival" && scorepass >= milelimit[5])
                {
                    Award[5] = true;
                }
                // Any custom run earns Award 6.
                if (iscustom == true) //first custom
                {
                    Award[6] = true;
                }
                // Custom runs are counted up to a cap of 15.
                if ((iscustom == true) && (ShoveProfile.totalcustom < 15))
                {
                    ShoveProfile.totalcustom++;
                }
                // Award 7 needs the count of 15 and is granted when a standard run is scored.
                if ((iscustom == false) && (ShoveProfile.totalcustom >= 15))
                {
                    Award[7] = true;
                }
                // Award 8 requires that no row among the six still has the placeholder name "ZZZ"
                // in first place. In other words, every row's top score has been replaced.
                bool chk = true;
                for (int i = 0; i <= 5; i++)
                {
                    if (HighScoreName[i, 0] == "ZZZ")
                    {
                        chk = false;
                    }
                }
                if (chk == true)
                {
                    Award[8] = true;
                }
                chk = true;
                // Award 10 is granted only when flags 0 to 9 are all set. Flag 9 is never set in
                // this method.
                for (int i = 0; i < 10; i++)
                {
                    if (Award[i] == false)
                    {
                        chk = false;
                    }
                }
                if (chk == true) // All hi scores
                {
                    Award[10] = true;
                }

                Scoredone = true;
            }
        }
        #endregion
        


        #region Media Handling
        private void GetText(IAsyncResult result)
        {
            // EndShowKeyboardInput returns null when the player cancels the on-screen keyboard, so
            // a default name is used instead.
            playername = Guide.EndShowKeyboardInput(result);
            if (playername == null)
            {
                playername = "Player";
            }
        }

        private void Getstore(IAsyncResult result)
        {
            // The device selector can come back with no device or a disconnected one. In that case
            // Setup runs again, and FAIL and failcount are left as they were.
            Shovebox = Guide.EndShowStorageDeviceSelector(result);
            if (Shovebox != null && Shovebox.IsConnected)
            {
                FAIL = false;
                Isdone = true;
                failcount = 0;
            }
            else
            {
                Setup(); //setup again
            }
        }
        #endregion
        #region Save Data Handling

        /// <summary>
        /// Allocates every array the save objects carry and zeroes the scalar fields. The sizes
        /// match the loops that index them: 11 milestones (0 to 10), 9 stores (0 to 8), 7 entries
        /// per stock, 106 news flags (0 to 105), and 36 high score slots for six rows of six. It
        /// must run before ShovePrep or ShoveIt touch these objects.
        /// </summary>
        public void SaveSetup()
        {
            ShoveProfile.totalcustom = 0;
            ShoveProfile.ModeName = null;
            ShoveProfile.Milestones = new bool[11];
            ShoveProfile.cash = 0;
            ShoveProfile.QuickSaveExists = false;
            ShoveProfile.Storeown = new int[9];
            ShoveProfile.Absolutemax = new int[7];
            ShoveProfile.Absolutemin = new int[7];
            ShoveProfile.avgprice = new int[7];
            ShoveProfile.max = new int[7];
            ShoveProfile.min = new int[7];
            ShoveProfile.move = new int[7];
            ShoveProfile.movedir = new int[7];
            ShoveProfile.movemax = new int[7];
            ShoveProfile.owned = new int[7];
            ShoveProfile.seenmax = new int[7];
            ShoveProfile.seenmin = new int[7];
            ShoveProfile.value = new int[7];
            ShoveProfile.rating = new string[7];
            ShoveProfile.momentum = new int[7];
            ShoveProfile.target = new int[7];
            ShoveHighScore.HighScoreName = new string[36];
            ShoveHighScore.HighScoreNumber = new int[36];
            ShoveProfile.Cops = false;
            ShoveProfile.dayleft = 0;
            ShoveProfile.daypast = 0;
            ShoveProfile.GoalLimit = 0;
            ShoveProfile.GoalType = 0;
            ShoveProfile.Iscustom = false;
            ShoveProfile.newsdone = new bool[106];
            ShoveProfile.newspage = 0;
            ShoveProfile.movestore0 = new int[7];
            ShoveProfile.movestore1 = new int[7];
            ShoveProfile.movestore2 = new int[7];
            ShoveProfile.movestore3 = new int[7];
            ShoveProfile.movestore4 = new int[7];
            ShoveProfile.movestore5 = new int[7];
            ShoveProfile.movestore6 = new int[7];
            ShoveProfile.nextpagesel = 0;
            ShoveProfile.pagesel = 0;
            ShoveProfile.rent = false;
            ShoveProfile.Survive = false;
            ShoveProfile.surviveamt = 0;
            ShoveProfile.Swing = false;
        }

        /// <summary>
        /// Prepare save package
        /// InitialiseProfile: First play
        /// InitialisePublic: Set default Hi Scores
        /// Load: Hipscores from data
        /// Save: Hi Scores to Data
        /// Quicksave: Game to Save
        /// QuickLoad: From Save
        /// </summary>
        public void ShovePrep(int Preptype)
        {
            // Each case copies one way only. Quicksave, Save and InitialisePublic fill the save
            // objects, while Load and QuickLoad fill the live fields. None of the cases writes to
            // storage.
            switch ((prep)Preptype)
            {
                case prep.InitialiseProfile: //First play
                    // Clears the 11 milestone flags for a new profile. The Milestones array must
                    // already exist, as SaveSetup creates it.
                    for (int i = 0; i <= 10; i++)
                    {
                        ShoveProfile.Milestones[i] = false;
                    }
                    ShoveProfile.QuickSaveExists = false;
                    break;
                // Seeds every row with "ZZZ". Scoretest's Award 8 check looks for this name.
                case prep.InitialisePublic: //default hi scores
                    for (int i = 0; i <= 5; i++)
                    {
                        for (int j = 0; j <= 5; j++)
                        {
                            HighScoreName[i, j] = "ZZZ";
                        }
                    }
                    // Rows 2 and 4 are in ascending order, the order Scoretest keeps when GoalType
                    // is not 0. The other rows descend. Only slots 0 to 4 get a number.
                    HighScoreNumber[0, 0] = 28000;
                    HighScoreNumber[0, 1] = 25000;
                    HighScoreNumber[0, 2] = 20000;
                    HighScoreNumber[0, 3] = 15000;
                    HighScoreNumber[0, 4] = 10000;
                    HighScoreNumber[1, 0] = 190000;
                    HighScoreNumber[1, 1] = 175000;
                    HighScoreNumber[1, 2] = 150000;
                    HighScoreNumber[1, 3] = 125000;
                    HighScoreNumber[1, 4] = 100000;
                    HighScoreNumber[2, 0] = 20;
                    HighScoreNumber[2, 1] = 30;
                    HighScoreNumber[2, 2] = 35;
                    HighScoreNumber[2, 3] = 45;
                    HighScoreNumber[2, 4] = 60;
                    HighScoreNumber[3, 0] = 1200;
                    HighScoreNumber[3, 1] = 750;
                    HighScoreNumber[3, 2] = 500;
                    HighScoreNumber[3, 3] = 250;
                    HighScoreNumber[3, 4] = 100;
                    HighScoreNumber[4, 0] = 40;
                    HighScoreNumber[4, 1] = 45;
                    HighScoreNumber[4, 2] = 50;
                    HighScoreNumber[4, 3] = 55;
                    HighScoreNumber[4, 4] = 60;
                    HighScoreNumber[5, 0] = 34;
                    HighScoreNumber[5, 1] = 26;
                    HighScoreNumber[5, 2] = 12;
                    HighScoreNumber[5, 3] = 6;
                    HighScoreNumber[5, 4] = 1;

                    // A row j, slot i entry goes to flat index j*6+i. For example, row 2, slot 3
                    // goes to index 15. Load and Save use the same mapping.
                    for (int j = 0; j <= 5; j++)
                    {
                        for (int i = 0; i <= 5; i++)
                        {
                            ShoveHighScore.HighScoreName[j * 6 + i] = HighScoreName[j, i];
                            ShoveHighScore.HighScoreNumber[j*6+i] = HighScoreNumber[j,i];
                        }
                    }
                    break;
                case prep.Load: //load hi scores
                    for (int j = 0; j <= 5; j++)
                    {
                        for (int i = 0; i <= 5; i++)
                        {
                            HighScoreName[j, i] = ShoveHighScore.HighScoreName[j*6 + i];
                            HighScoreNumber[j, i] = ShoveHighScore.HighScoreNumber[j*6 + i];
                        }
                    }
                    break;
                case prep.Save: //save hi scores
                    for (int j = 0; j <= 5; j++)
                    {
                        for (int i = 0; i <= 5; i++)
                        {
                            ShoveHighScore.HighScoreName[j * 6 + i] = HighScoreName[j, i];
                            ShoveHighScore.HighScoreNumber[j * 6 + i] = HighScoreNumber[j, i];
                        }
                    }
                    break;
                case prep.Quicksave: // Game To save
                    // The snapshot only fills ShoveProfile in memory. A SaveProfile call through
                    // ShoveIt is needed to put it on the device.
                    ShoveProfile.cash = (int)cash;
                    ShoveProfile.QuickSaveExists = true;
                        // One loop serves two sizes because both are 7. i runs over the stocks for
                        // the per-stock fields and over the history slots for movestore, so
                        // movestoreK holds stock K's seven past moves.
                        for (int i = 0; i <= 6; i++)
                        {
                            ShoveProfile.Absolutemax[i] = stock[i].Absolutemax;
                            ShoveProfile.Absolutemin[i] = stock[i].Absolutemin;
                            ShoveProfile.avgprice[i] = stock[i].avgprice;
                            ShoveProfile.max[i] = stock[i].max;
                            ShoveProfile.min[i] = stock[i].min;
                            ShoveProfile.move[i] = stock[i].move;
                            ShoveProfile.movedir[i] = stock[i].movedir;
                            ShoveProfile.owned[i] = (int)stock[i].owned;
                            ShoveProfile.seenmax[i] = stock[i].seenmax;
                            ShoveProfile.seenmin[i] = stock[i].seenmin;
                            ShoveProfile.value[i] = stock[i].value;
                            ShoveProfile.rating[i] = stock[i].rating;
                            ShoveProfile.momentum[i] = stock[i].momentum;
                            ShoveProfile.target[i] = stock[i].target;
                            ShoveProfile.movestore0[i] = movestore[0, i];
                            ShoveProfile.movestore1[i] = movestore[1, i];
                            ShoveProfile.movestore2[i] = movestore[2, i];
                            ShoveProfile.movestore3[i] = movestore[3, i];
                            ShoveProfile.movestore4[i] = movestore[4, i];
                            ShoveProfile.movestore5[i] = movestore[5, i];
                            ShoveProfile.movestore6[i] = movestore[6, i];
                        }
                        // Store ownership covers indices 0 to 8, matching the nine entries
                        // SaveSetup allocates.
                        for (int i = 0; i <= 8; i++)
                        {
                            ShoveProfile.Storeown[i] = storeown[i];
                        }
                        ShoveProfile.Cops = Gamemaster.Cops;
                        ShoveProfile.dayleft = dayleft;
                        ShoveProfile.daypast = daypast;
                        ShoveProfile.GoalLimit = Gamemaster.GoalLimit;
                        ShoveProfile.GoalType = Gamemaster.GoalType;
                        ShoveProfile.Iscustom = iscustom;
                        for (int i = 0; i <= 105; i++)
                        {
                            ShoveProfile.newsdone[i] = Gamemaster.newsdone[i];
                        }
                        // The saved newspage field holds the newspick value, and QuickLoad
                        // restores it into newspick.
                        ShoveProfile.newspage = Gamemaster.newspick;
                        ShoveProfile.nextpagesel = Gamemaster.nextpagesel;
                        ShoveProfile.pagesel = Gamemaster.pagesel;
                        ShoveProfile.rent = Gamemaster.rent;
                        ShoveProfile.Survive = Gamemaster.Survive;
                        ShoveProfile.surviveamt = Gamemaster.surviveamt;
                        ShoveProfile.Swing = Gamemaster.Swing;
                    break;
                case prep.QuickLoad: //From Save
                    cash = ShoveProfile.cash;
                    // Loading clears QuickSaveExists in memory. The flag only stays cleared on the
                    // device if the profile is saved again.
                    ShoveProfile.QuickSaveExists = false;
                    for (int i = 0; i <= 6; i++)
                    {
                        stock[i].Absolutemax = ShoveProfile.Absolutemax[i];
                        stock[i].Absolutemin = ShoveProfile.Absolutemin[i];
                        stock[i].avgprice = ShoveProfile.avgprice[i];
                        stock[i].max = ShoveProfile.max[i];
                        stock[i].min = ShoveProfile.min[i];
                        stock[i].move = ShoveProfile.move[i];
                        stock[i].movedir = ShoveProfile.movedir[i];
                        stock[i].owned = ShoveProfile.owned[i];
                        stock[i].seenmax = ShoveProfile.seenmax[i];
                        stock[i].seenmin = ShoveProfile.seenmin[i];
                        stock[i].value = ShoveProfile.value[i];
                        stock[i].rating = ShoveProfile.rating[i];
                        stock[i].momentum = ShoveProfile.momentum[i];
                        stock[i].target = ShoveProfile.target[i];
                        movestore[0, i] = ShoveProfile.movestore0[i];
                        movestore[1, i] = ShoveProfile.movestore1[i];
                        movestore[2, i] = ShoveProfile.movestore2[i];
                        movestore[3, i] = ShoveProfile.movestore3[i];
                        movestore[4, i] = ShoveProfile.movestore4[i];
                        movestore[5, i] = ShoveProfile.movestore5[i];
                        movestore[6, i] = ShoveProfile.movestore6[i];
                    }
                    for (int i = 0; i <= 8; i++)
                    {
                        storeown[i] = ShoveProfile.Storeown[i];
                    }
                    Gamemaster.Cops = ShoveProfile.Cops;
                    dayleft = ShoveProfile.dayleft;
                    daypast = ShoveProfile.daypast;
                    Gamemaster.GoalLimit = ShoveProfile.GoalLimit;
                    Gamemaster.GoalType = ShoveProfile.GoalType;
                    iscustom = ShoveProfile.Iscustom;
                    for (int i = 0; i <= 105; i++)
                    {
                        Gamemaster.newsdone[i] = ShoveProfile.newsdone[i];
                    }
                    Gamemaster.newspick = ShoveProfile.newspage;
                    Gamemaster.nextpagesel = ShoveProfile.nextpagesel;
                    Gamemaster.pagesel = ShoveProfile.pagesel;
                    Gamemaster.rent = ShoveProfile.rent;
                    Gamemaster.Survive = ShoveProfile.Survive;
                    Gamemaster.surviveamt = ShoveProfile.surviveamt;
                    Gamemaster.Swing = ShoveProfile.Swing;
                    break;
            }
        }
        #endregion
        
        //Storage File Access error testing
        public void runtest()
        {
            // The outer catch covers the first container open. The inner catch covers the file
            // checks, the second open and the calls made between them.
            try
            {
                StorageContainer container = Shovebox.OpenContainer("MoonShine");
                string filepath = Path.Combine(container.Path, GamerTag + ".sav");
                try
                {
                    // An existing profile file is loaded. Otherwise a fresh profile is initialised
                    // and written, so the next start finds it.
                    if (File.Exists(filepath))  //load personal data
                    {
                        // The container is disposed before each ShoveIt call, because ShoveIt
                        // opens its own container on the same device.
                        container.Dispose();
                        ShoveIt((int)shovetype.LoadProfile);
                    }
                    else  //new personal data
                    {
                        container.Dispose();
                        ShovePrep((int)prep.InitialiseProfile);
                        ShoveIt((int)shovetype.SaveProfile);
                    }
                    // The container is reopened to check for the shared high score file, because
                    // the first one was disposed above.
                    container = Shovebox.OpenContainer("MoonShine");
                    filepath = Path.Combine(container.Path, "Public.sav");
                    if (File.Exists(filepath)) //Load public
                    {
                        container.Dispose();
                        ShoveIt((int)shovetype.LoadPublic);
                    }
                    else
                    {
                        container.Dispose();
                        ShovePrep((int)prep.InitialisePublic);
                        ShoveIt((int)shovetype.SavePublic);
                    }
                }
                catch
                {
                    // An exception may come after the container was already disposed, so it is
                    // disposed only if still open.
                    if (container.IsDisposed != true)
                    {
                        container.Dispose();
                    }
                    // Any failure here sends the game back to the intro wait with NeedLoad set.
                    gamestate = (int)state.introwait;
                    NeedLoad = true;
                }
            }
            catch
            {
                gamestate = (int)state.introwait;
                NeedLoad = true;
            }
        }
    }
}
