/*
 * Prepares whichever screen the current gamestate names. It resets POPstep, then branches on
 * gamestate: most cases place sprites through intial, fill menuoptions, set menunumber to the
 * highest index filled and set menuselect to the starting highlight. The stock-price cases derive
 * SpaceUsed, SpaceMax, coprisk and debt from the stock and store arrays, and the transaction and
 * raid screens depend on those fields staying current. Cops can switch gamestate to newspage and
 * call Setup again to build that screen, while Highscore can switch to MileStoneAward without
 * building it. The keyboard, sign-in and storage-selector dialogs open only when the Guide is not
 * visible, and guideshown records whether each one opened.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.IO.IsolatedStorage;
#endregion

namespace Doped
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Runs once each time gamestate changes, so everything a screen needs on entry is set
        /// here, not per frame. A gamestate with no matching case gets only the POPstep reset.
        /// </summary>
        public void Setup()
        {
            // Reset on every entry. The storage-selector screen (SelectStorage) only opens its
            // prompt while POPstep is 0.
            POPstep = 0;
            // The cast lets gamestate, stored as an int, be compared against the state enum names.
            switch ((state)gamestate)
            {
                case state.SecretTitle: Secretplayer = true; break;
                case state.SecretGame:
                    HALBERTdone = false;
                    // Next(1, 3) excludes the upper bound, so Random is 1 or 2 and exactly one of
                    // the two ifs below runs, which gives Secretplayer an even chance of being
                    // true or false.
                    int Random = randomizer.Next(1, 3);
                    if (Random == 1) { Secretplayer = true; }
                    if (Random == 2) { Secretplayer = false; }
                    // Starts a secret round with 20 remaining and the selection on 1.
                    Secretremain = 20;
                    secretselect = 1;
                    break;
                case state.intro: // SPLASH SCREEN 1
                    // alpha starts at 256 here, and the Highscore case resets it to 0 before
                    // MileStoneAward.
                    alpha = 256;
                    // SaveSetup runs on the first splash screen, before the main menu is reached.
                    SaveSetup();
                    auxsprite[(int)pic.moon].intial(0f, 0.2f, 0f, -0.2f, 0f, 24f, 1f, 1f); // blue
                    auxsprite[(int)pic.shack].intial(0f, 0.3f, 0f, 1f, 0f, 42f, 1f, 0.7f); // paper
                    // pausetimer starts at 410 here, while the ads splash page starts it at 0.
                    pausetimer = 410;
                    menuselect = 0; // none
                    break;

                case state.intro2: // SPLASH SCREEN 2
                    auxsprite[(int)pic.Titlelogo].intial(0.08f, 1.1f, 0.08f, 0.55f, 0f, 110f, 0.8f, 0.4f); // dped
                    auxsprite[(int)pic.Abutton].intial(0.255f, 0.855f, 0f, 0f, 0f, 0f, 0.045f, 0.06f); // license
                    auxsprite[(int)pic.extended].intial(0.57f, 0.62f, 0f, 0f, 0f, 0f, 0.12f, 0.15f); // logo
                    break;
                case state.mainmenu: // MAIN MENU
                    // SignedInGamers can return null for ControllingPlayer when no profile is
                    // signed in, so presence is set only when one is there.
                    if (Gamer.SignedInGamers[ControllingPlayer] != null) { Gamer.SignedInGamers[ControllingPlayer].Presence.PresenceMode = GamerPresenceMode.SurvivalMode; }
                    // NeedLoad makes runtest run only once: it is cleared straight after, so later
                    // visits to the main menu skip it.
                    if (NeedLoad) { runtest(); NeedLoad = false; }
                    auxsprite[(int)pic.Prohibition].intial(-0.05f, -0.1f, 0f, 0f, 0f, 0f, 1.1f, 0.8f); // wood
                    auxsprite[(int)pic.Titlelogo].intial(-0.2f, 0.3f, -0.2f, 0.3f, 0f, 0f, 1.8f, 0.9f); // mobster
                    auxsprite[(int)pic.Barrels].intial(0.55f, 0.5f, 0.55f, 0.5f, 0f, 0f, 0.5f, 0.7f); // paper
                    // Both editions keep seven entries, indices 0 to 6, so the same menunumber
                    // fits. The positions differ, though: index 3 is Credits in trial mode but
                    // Milestones in the full game, so whatever acts on menuselect must read the
                    // trial flag the same way.
                    if (Guide.IsTrialMode == true)
                        {
                            // lastmenu[0] holds the main menu's remembered highlight, so returning
                            // here puts the cursor back where it was.
                            menuselect = lastmenu[0];
                            menunumber = 6;
                            menuoptions[0] = "New Game";
                            menuoptions[1] = "How to Play";
                            menuoptions[2] = "High Scores";
                            menuoptions[3] = "Credits";
                            menuoptions[4] = "Purchase Game";
                            menuoptions[5] = "Recent Changes";
                            menuoptions[6] = "Quit To Library";
                        }
                        if (Guide.IsTrialMode == false)
                        {
                            menuselect = lastmenu[0];
                            menunumber = 6;
                            menuoptions[0] = "New Game";
                            menuoptions[1] = "How to Play";
                            menuoptions[2] = "High Scores";
                            menuoptions[3] = "Milestones";
                            menuoptions[4] = "Credits";
                            menuoptions[5] = "Recent Changes";
                            menuoptions[6] = "Quit To Library";
                        }
                    break;
                case state.newmenu: // SELECTMODE 
                    if (Gamer.SignedInGamers[ControllingPlayer] != null) { Gamer.SignedInGamers[ControllingPlayer].Presence.PresenceMode = GamerPresenceMode.SurvivalMode; }
                    auxsprite[(int)pic.Barrels].intial(0.55f, 0.5f, 0.55f, 0.5f, 0f, 0f, 0.5f, 0.7f); // paper
                    // In both editions every mode sits at the same index, 0 to 6, and trial mode
                    // only adds "(Locked)" to four labels. Code that acts on menuselect can
                    // therefore map indices to modes without checking the edition.
                    if (Guide.IsTrialMode == false)
                    {
                        menuselect = 0;
                        menunumber = 6;
                        menuoptions[0] = "Quick Play";
                        menuoptions[1] = "Career";
                        menuoptions[2] = "Dollar Dash";
                        menuoptions[3] = "Swingin' Twenties";
                        menuoptions[4] = "Brewster's Billions";
                        menuoptions[5] = "Survival";
                        menuoptions[6] = "Custom";
                    }
                    if (Guide.IsTrialMode == true)
                    {
                        // Only the trial edition draws these two extra sprites on the mode screen.
                        auxsprite[(int)pic.extended].intial(0.4f, 0.77f, 0f, 0f, 0f, 0f, 0.12f, 0.15f); // logo
                        auxsprite[(int)pic.ArrowLeft].intial(0.25f, 0.775f, 0f, 0f, 0f, 0f, 0.15f, 0.1f); // purchase

                        menuselect = 0;
                        menunumber = 6;
                        menuoptions[0] = "Quick Play";
                        menuoptions[1] = "Career (Locked)";
                        menuoptions[2] = "Dollar Dash";
                        menuoptions[3] = "Swingin' Twenties (Locked)";
                        menuoptions[4] = "Brewster's Billions(Locked)";
                        menuoptions[5] = "Survival";
                        menuoptions[6] = "Custom (Locked)";
                    }
                    break;
                case state.pricespagedodgy: // STOCK SUMMARY
                    // The tutorial popup shows once: its flag is cleared straight after
                    // TutorialPopup, so later visits skip it.
                    if(Tutorial[(int)tutor.Main] == true) { TutorialPopup((int)help.Main1); Tutorial[(int)tutor.Main] = false; }
                    auxsprite[(int)pic.CrapBack].intial(0f, 0f, 0f, 0f, 0f, 0f, 1f, 1f); // back
                    auxsprite[(int)pic.Keyriptrigger].intial(0.06f, 0.05f, 0f, 0f, 0f, 0f, 0.2f, 0.1f); // select
                    auxsprite[(int)pic.KeyripTriggerRev].intial(0.75f, 0.05f, 0f, 0f, 0f, 0f, 0.2f, 0.1f); // return

                    // stocktrack carries the last chosen stock, so the list opens highlighted on
                    // it.
                    menuselect = stocktrack;
                    menunumber = 6;

                    // SpaceUsed is rebuilt from zero as the total owned across the seven stocks,
                    // indices 0 to 6.
                    SpaceUsed = 0;
                    for (int a = 0; a <= 6; a++)
                    {
                        SpaceUsed = SpaceUsed + (int)stock[a].owned;
                    }

                    // These three totals are rebuilt from zero on every entry, so they always
                    // reflect current holdings rather than accumulating.
                    SpaceMax = 0;
                    coprisk = 0;
                    debt = 0;

                    // Each of the nine store types, indices 0 to 8, adds its per-unit figure times
                    // the count owned. For example, owning 2 of a store with storeamt 500 and
                    // rentcost 30 adds 1000 to SpaceMax and 60 to debt.
                    for (int a = 0; a <= 8; a++)
                    {
                        if (storeown[a] > 0)
                        {
                            SpaceMax = SpaceMax + (storeamt[a] * storeown[a]);
                            coprisk = coprisk + (storisk[a] * storeown[a]);
                            debt = debt + (rentcost[a] * storeown[a]);
                        }
                    }

                    // When rent is off, capacity is a fixed 37250 and debt is zero whatever is
                    // owned, but coprisk still keeps the total from owned stores.
                    if (Gamemaster.rent == false)
                    {
                        SpaceMax = 37250;
                        debt = 0;
                    }

                    // This builds the used-over-capacity label, for example "120/ 37250".
                    scribble = SpaceUsed.ToString() + "/ " + SpaceMax.ToString();
                    break;  

                case state.Pricespagemed: // stock bought
                    if (Tutorial[(int)tutor.Main] == true) { TutorialPopup((int)help.Main1); Tutorial[(int)tutor.Main] = false; }
                    // Same calculation as the stock summary; only the background sprite differs.
                    auxsprite[(int)pic.OkBack].intial(0f, 0f, 0f, 0f, 0f, 0f, 1f, 1f); // back
                    auxsprite[(int)pic.Keyriptrigger].intial(0.06f, 0.05f, 0f, 0f, 0f, 0f, 0.2f, 0.1f); // select
                    auxsprite[(int)pic.KeyripTriggerRev].intial(0.75f, 0.05f, 0f, 0f, 0f, 0f, 0.2f, 0.1f); // return

                    menuselect = stocktrack;
                    menunumber = 6;

                    SpaceUsed = 0;
                    for (int a = 0; a <= 6; a++)
                    {
                        SpaceUsed = SpaceUsed + (int)stock[a].owned;
                    }

                    SpaceMax = 0;
                    coprisk = 0;
                    debt = 0;

                    for (int a = 0; a <= 8; a++)
                    {
                        if (storeown[a] > 0)
                        {
                            SpaceMax = SpaceMax + (storeamt[a] * storeown[a]);
                            coprisk = coprisk + (storisk[a] * storeown[a]);
                            debt = debt + (rentcost[a] * storeown[a]);
                        }
                    }

                    if (Gamemaster.rent == false)
                    {
                        SpaceMax = 37250;
                        debt = 0;
                    }

                    scribble = SpaceUsed.ToString() + "/ " + SpaceMax.ToString();
                    break;

                case state.Pricespagegood: // stock sold
                    if (Tutorial[(int)tutor.Main] == true) { TutorialPopup((int)help.Main1); Tutorial[(int)tutor.Main] = false; }
                    // This page also uses CleanPage as its background and, unlike the other two
                    // price pages, computes networth.
                    auxsprite[(int)pic.CleanPage].intial(0.05f, 0.05f, 0f, 0f, 0f, 0f, 0.9f, 1f); // back
                    auxsprite[(int)pic.Keyriptrigger].intial(0.06f, 0.05f, 0f, 0f, 0f, 0f, 0.2f, 0.1f); // select
                    auxsprite[(int)pic.KeyripTriggerRev].intial(0.75f, 0.05f, 0f, 0f, 0f, 0f, 0.2f, 0.1f); // return

                    menuselect = stocktrack;
                    menunumber = 6;

                    SpaceUsed = 0;
                    // networth starts from cash and adds value times owned for each stock. For
                    // example, cash 500 plus 10 units at 20 gives 700.
                    networth = cash;
                    for (int a = 0; a <= 6; a++)
                    {
                        SpaceUsed = SpaceUsed + (int)stock[a].owned;
                        networth = networth + (stock[a].value * stock[a].owned);
                    }

                    SpaceMax = 0;
                    coprisk = 0;
                    debt = 0;

                    for (int a = 0; a <= 8; a++)
                    {
                        if (storeown[a] > 0)
                        {
                            SpaceMax = SpaceMax + (storeamt[a] * storeown[a]);
                            coprisk = coprisk + (storisk[a] * storeown[a]);
                            debt = debt + (rentcost[a] * storeown[a]);
                        }
                    }

                    if (Gamemaster.rent == false)
                    {
                        SpaceMax = 37250;
                        debt = 0;
                    }

                    scribble = SpaceUsed.ToString() + "/ " + SpaceMax.ToString();
                    break;

                case state.Stockpage: // Transfer Setup
                    // The stock tutorial flag is separate from the main one, so this popup shows
                    // once on its own.
                    if (Tutorial[(int)tutor.Stock] == true) { TutorialPopup((int)help.Stock1); Tutorial[(int)tutor.Stock] = false; }
                    auxsprite[(int)pic.Keyriptrigger].intial(0.06f, 0.07f, 0f, 0f, 0f, 0f, 0.2f, 0.1f); // select
                    auxsprite[(int)pic.KeyripTriggerRev].intial(0.75f, 0.07f, 0f, 0f, 0f, 0f, 0.2f, 0.1f); // return
                    auxsprite[(int)pic.Barrels].intial(-0.5f, -0.5f, 0f, 0f, 0f, 0f, 3f, 3f); // boring
                    // menunumber 1 gives two entries, with index 0 highlighted first.
                    menuselect = 0; // cash
                    menunumber = 1;
                    break;

                case state.StartMenu: // Pause
                    if (Gamer.SignedInGamers[ControllingPlayer] != null) { Gamer.SignedInGamers[ControllingPlayer].Presence.PresenceMode = GamerPresenceMode.TryingForRecord; }
                    if (Guide.IsTrialMode == true)
                    {
                        menuselect = lastmenu[1];
                        menunumber = 7;
                        menuoptions[0] = "Return To The Game";
                        menuoptions[1] = "How to Play";
                        menuoptions[2] = "Audio Options";
                        menuoptions[3] = "Purchase Game";
                        menuoptions[4] = "High Scores";
                        menuoptions[5] = "Credits";
                        menuoptions[6] = "Save & Quit";
                        menuoptions[7] = "Quit Game";
                    }
                    else
                    {
                        menuselect = lastmenu[1];
                        menunumber = 7;
                        menuoptions[0] = "Return To The Game";
                        menuoptions[1] = "How to Play";
                        menuoptions[2] = "Audio Options";
                        menuoptions[3] = "Milestones";
                        menuoptions[4] = "High Scores";
                        menuoptions[5] = "Credits";
                        menuoptions[6] = "Save & Quit";
                        menuoptions[7] = "Quit Game";
                    }
                    break;

                case state.transaction: // number input for transfer
                    if (Tutorial[(int)tutor.Trans] == true) { TutorialPopup((int)help.Trans1); Tutorial[(int)tutor.Trans] = false; }
                    auxsprite[(int)pic.WoodBench].intial(0f, 0f, 0f, 0f, 0f, 0f, 1f, 1f); // back

                    // transspace relies on SpaceMax and SpaceUsed left by the last price-page
                    // setup, because nothing in this case recomputes them.
                    transspace = SpaceMax - SpaceUsed;

                    // The keypad has 13 entries, 0 to 12: digits 0 to 9 at their own indices, then
                    // ERASE, MAX and OK. OK is highlighted first.
                    menuselect = 12; // ok
                    menunumber = 12;
                    menuoptions[0] = "0";
                    menuoptions[1] = "1";
                    menuoptions[2] = "2";
                    menuoptions[3] = "3";
                    menuoptions[4] = "4";
                    menuoptions[5] = "5";
                    menuoptions[6] = "6";
                    menuoptions[7] = "7";
                    menuoptions[8] = "8";
                    menuoptions[9] = "9";
                    menuoptions[10] = "ERASE";
                    menuoptions[11] = "MAX";
                    menuoptions[12] = "OK";
                    // For a purchase, the limit is what cash can afford, capped by free space and
                    // floored at zero. For example, cash 900 at value 30 gives 30; with transspace
                    // 20 it becomes 20; with transspace -5 it becomes -5 and is then raised to 0.
                    if (stockbuy == true)
                    {
                        transmax = cash / stock[stocktrack].value;
                        if (transmax > transspace)
                        {
                            transmax = transspace;
                        }
                        if (transmax < 0)
                        {
                            transmax = 0;
                        }
                    }
                    else
                    {
                        // For a sale, the limit is simply the quantity held of the selected stock.
                        transmax = stock[stocktrack].owned;
                    }
                    // The entry starts at the maximum, so pressing OK at once trades the whole
                    // allowed amount.
                    transamount = transmax;
                    break;

                case state.newspage: // New Days News
                    // All three backgrounds are initialised so any of them can be drawn, and the
                    // choice is left to Gamemaster.pagesel.
                    auxsprite[(int)pic.WoodBench].intial(0f, 0f, 0f, 0f, 0f, 0f, 1f, 1f); // back
                    auxsprite[(int)pic.leather].intial(0f, 0f, 0f, 0f, 0f, 0f, 1f, 1f); // back
                    auxsprite[(int)pic.marble].intial(0f, 0f, 0f, 0f, 0f, 0f, 1f, 1f); // back

                    // pagesel selects the headline sprite and its horizontal position, 0.44, 0.54
                    // or 0.64. A value outside 0 to 2 leaves the headline sprite as it was.
                    switch (Gamemaster.pagesel)
                    {
                        case 0: auxsprite[(int)pic.CrapBack].intial(0.44f, 0.2f, 0f, 0f, 0f, 0f, 0.5f, 0.5f); break; // headline
                        case 1: auxsprite[(int)pic.CleanPage].intial(0.54f, 0.2f, 0f, 0f, 0f, 0f, 0.5f, 0.5f); break; // headline
                        case 2: auxsprite[(int)pic.CleanPage].intial(0.64f, 0.2f, 0f, 0f, 0f, 0f, 0.5f, 0.5f); break; // headline
                    }

                    auxsprite[(int)pic.KeyripTriggerRev].intial(0.75f, 0.05f, 0f, 0f, 0f, 0f, 0.2f, 0.1f); // return
                    newsdraw.intial(0.04f, 0.02f, 0f, 0f, 0f, 0f, 0.65f, 0.91f); // newspaper
                    // newspick indexes newspic, so it must already have been set by GetNews before
                    // this screen is built, as the Cops path does.
                    newsdraw.picture = newspic[Gamemaster.newspick];
                    break;

                case state.Nextday: // Day Done
                    if (Tutorial[(int)tutor.EndDay] == true) { TutorialPopup((int)help.Endday); Tutorial[(int)tutor.EndDay] = false; }
                    auxsprite[(int)pic.Keyriptrigger].intial(0.06f, 0.05f, 0f, 0f, 0f, 0f, 0.2f, 0.1f); // select

                    // The day-end background follows the same pagesel choice as the news page.
                    switch (Gamemaster.pagesel)
                    {
                        case 0: auxsprite[(int)pic.WoodBench].intial(0f, 0f, 0f, 0f, 0f, 0f, 1f, 1f); break;
                        case 1: auxsprite[(int)pic.leather].intial(0f, 0f, 0f, 0f, 0f, 0f, 1f, 1f); break;
                        case 2: auxsprite[(int)pic.marble].intial(0f, 0f, 0f, 0f, 0f, 0f, 1f, 1f); break;
                    }

                    // prevent is cleared on each entry and set only by the rent warning below.
                    prevent = false;
                    // worth is recomputed in each branch below as cash plus value times owned
                    // across the seven stocks.
                    long worth;

                    switch (Gamemaster.GoalType)
                    {
                        case 0:
                            // With Survive on, the last day before a deadline checks whether
                            // holdings cover debt plus the penalty. For example, worth 5000, debt
                            // 2000 and surviveamt 3000 gives 0, which counts as failing and shows
                            // the warning.
                            if (Gamemaster.Survive == true)
                            {
                                if (dayleft == 1)
                                {
                                    worth = cash;
                                    for (int a = 0; a <= 6; a++)
                                    {
                                        worth += stock[a].owned * stock[a].value;
                                    }
                                    if (worth - (debt + Gamemaster.surviveamt) <= 0)
                                    {
                                        Caption[0] = "Warning! The reaper will take your soul";
                                        Caption[1] = "if you fail to free some funds!";
                                    }
                                    else
                                    {
                                        Caption[0] = "DeadLine! The grim reaper will be visiting tonight.";
                                        Caption[1] = "He will take $" + Gamemaster.surviveamt.ToString();
                                    }
                                }
                                else
                                {
                                    Caption[0] = "You have " + dayleft.ToString() + " days until the next deadline";
                                    Caption[1] = "The next penalty will be $" + Gamemaster.surviveamt.ToString();
                                    showtip = false;
                                }
                            }
                            else
                            {
                                // Without Survive, the final day ends the game and reports worth
                                // as the score.
                                if (dayleft == 1)
                                {
                                    worth = cash;
                                    for (int a = 0; a <= 6; a++)
                                    {
                                        worth += stock[a].owned * stock[a].value;
                                    }
                                    Caption[0] = "Game Over";
                                    Caption[1] = "This is your f inal day. Your score is " + worth.ToString();
                                    showtip = true;
                                }
                                else
                                {
                                    Caption[0] = "You have " + dayleft.ToString() + " days to go";
                                    Caption[1] = "";
                                    showtip = false;
                                }
                            }
                            break;
                        case 1:
                            // The goal check compares cash alone with GoalLimit, as NewDay does, and
                            // the remaining amount shown below uses cash too.
                            if (cash > Gamemaster.GoalLimit)
                            {
                                Caption[0] = "Congratulations";
                                // daypast + 1 counts the current day, so after 4 past days the
                                // message says 5.
                                Caption[1] = "You have reached the goal in " + (daypast + 1).ToString() + " days";
                                showtip = true;
                                
                            }
                            else
                            {
                                Caption[0] = "You have $" + (Gamemaster.GoalLimit - cash).ToString() + " left to reach the goal";
                                Caption[1] = "You have taken " + (daypast + 1).ToString() + " days so far";
                                showtip = false;
                            }
                            break;
                        case 2:
                            worth = cash;
                            for (int a = 0; a <= 6; a++)
                            {
                                worth += stock[a].owned * stock[a].value;
                            }
                            // In this goal type, the goal is met when worth drops below 100.
                            if(worth < 100)
                            {
                                Caption[0] = "Congratulations";
                                Caption[1] = "You have reached the goal in " + (daypast + 1).ToString() + " days";
                                showtip = true;
                                
                                
                            }
                            else
                            {
                                // Remain is made positive, so the amount shown is the distance
                                // from GoalLimit in either direction. For example, with GoalLimit
                                // 100 and worth 350, Remain is -250 and is shown as 250.
                                int Remain = Gamemaster.GoalLimit - (int)worth;
                                if (Remain < 0) { Remain = -Remain; }
                                Caption[0] = "You have $" + Remain.ToString() + " left to reach the goal";
                                Caption[1] = "You have taken " + (daypast + 1).ToString() + " days so far";
                                showtip = false;
                            }
                            break;
                    }
                    // This check runs after the goal captions and overwrites them whenever debt
                    // exceeds worth.
                    if (Gamemaster.rent == true)
                    {
                        worth = cash;
                        for (int a = 0; a <= 6; a++)
                        {
                            worth += stock[a].owned * stock[a].value;
                        }
                        // When worth is below debt, the result depends on worth. A positive worth,
                        // such as 800 against 1000 debt, only warns and sets prevent. A worth of 0
                        // or less shows GAME OVER.
                        if (worth - debt < 0)
                        {
                            Caption[0] = "GAME OVER";
                            Caption[1] = "You cannot pay your debts";
                            showtip = true;
                            if (worth > 0)
                            {
                                prevent = true;
                                showtip = false;
                                Caption[0] = "Warning";
                                Caption[1] = "You must reduce your debts to continue";
                            }
                        }
                    }
                    break;
                case state.splashpage: // ads
                    if (Gamer.SignedInGamers[ControllingPlayer] != null) { Gamer.SignedInGamers[ControllingPlayer].Presence.PresenceMode = GamerPresenceMode.WastingTime; }
                    // The four ads are placed at fixed screen positions, and the text counter and
                    // timer restart each visit.
                    ads[(int)adnam.Guns].intial(0.64f, 0f, 0f, 0f, 0f, 0f, 0.31f, 0.61f);
                    ads[(int)adnam.RBG].intial(0.04f, 0.04f, 0f, 0f, 0f, 0f, 0.6f, 0.7f);
                    ads[(int)adnam.Kondons].intial(0f, 0.74f, 0f, 0f, 0f, 0f, 0.64f, 0.22f);
                    ads[(int)adnam.Toothsoap].intial(0.63f, 0.6f, 0f, 0f, 0f, 0f, 0.31f, 0.35f);
                    auxsprite[(int)pic.Bbutton].intial(0.582f, 0.67f, 0f, 0f, 0f, 0f, 0.045f, 0.06f); // MULTI-MEDIA
                    splashtext = 7;
                    pausetimer = 0;
                    break;

                case state.Property: // MENU
                    if(Tutorial[(int)tutor.Prop] == true) { TutorialPopup((int)help.Prop1); Tutorial[(int)tutor.Prop] = false; }
                    auxsprite[(int)pic.Keyriptrigger].intial(0.06f, 0.05f, 0f, 0f, 0f, 0f, 0.2f, 0.1f); // select
                    auxsprite[(int)pic.KeyripTriggerRev].intial(0.75f, 0.05f, 0f, 0f, 0f, 0f, 0.2f, 0.1f); // return
                    // With cops active and actcop below 99, menunumber 8 exposes all nine entries.
                    // Otherwise menunumber 5 shows only the first six, and entries 6 to 8 are
                    // still filled but stay beyond the selectable range.
                    if (Gamemaster.Cops == true && actcop < 99) { menunumber = 8; }
                      else { menunumber = 5; }
                    menuselect = 0; // warehouse
                    menuoptions[0] = "Shack";
                    menuoptions[1] = "Store Room";
                    menuoptions[2] = "Office";
                    menuoptions[3] = "Crate";
                    menuoptions[4] = "Shed";
                    menuoptions[5] = "Warehouse";
                    menuoptions[6] = "Pets";
                    menuoptions[7] = "Bibles";
                    menuoptions[8] = "Tonics";
                    break;

                case state.Highscore: // SCORE
                    if (Gamer.SignedInGamers[ControllingPlayer] != null) { Gamer.SignedInGamers[ControllingPlayer].Presence.PresenceMode = GamerPresenceMode.PuzzleMode; }
                    // Scoretest runs before the table is shown, and hiscoreshow chooses which
                    // mode's table opens first.
                    Scoretest();
                    Modenumber = hiscoreshow;

                    // The leading spaces are part of each name, so the six mode titles line up
                    // when drawn.
                    Modename[0] = "     Quick Play";
                    Modename[1] = "       Career";
                    Modename[2] = "    Dollar Dash";
                    Modename[3] = "Swingin' Twenties";
                    Modename[4] = "Brewsters Billions";
                    Modename[5] = "      Survival";

                    // In Hiscoretype 2 the score screen is left straight away for MileStoneAward.
                    // milereturn records Highscore so that screen can come back here, and alpha is reset
                    // to 0.
                    if (Hiscoretype == 2) { alpha = 0; milereturn = (int)state.Highscore; gamestate = (int)state.MileStoneAward; } 
                    break;

                case state.Milestones: // milestones
                    if (Gamer.SignedInGamers[ControllingPlayer] != null) { Gamer.SignedInGamers[ControllingPlayer].Presence.PresenceMode = GamerPresenceMode.Score; }
                    menunumber = 9;
                    menuselect = 0;
                    // Ten milestones, 0 to 9, get a label each. Milestone 10 is read separately by
                    // the audio page.
                    for (int a = 0; a <= 9; a++)
                    {
                        if (ShoveProfile.Milestones[a] == true) { menuoptions[a] = "Awarded"; }
                        else { menuoptions[a] = "Locked"; }
                    }
                    break;

                case state.custommenu: // custom menu
                    if (Gamer.SignedInGamers[ControllingPlayer] != null) { Gamer.SignedInGamers[ControllingPlayer].Presence.PresenceMode = GamerPresenceMode.WaitingInLobby; }
                    Caption[0] = "";
                    Caption[1] = "";
                    auxsprite[(int)pic.Canvas].intial(0f, 0f, 0f, 0f, 0f, 0f, 1f, 1f); // lights
                    // Only Customstep values 0, 2, 4, 5 and 6 build a menu. Any other step only
                    // clears the captions and sets the canvas, so menuoptions keeps its previous
                    // contents.
                    switch (Customstep)
                    {
                        case 0:
                            menuselect = 0;
                            menunumber = 3;
                            menuoptions[0] = "Time Limited";
                            menuoptions[1] = "Dollar Dash";
                            menuoptions[2] = "Brewsters Billions";
                            menuoptions[3] = "Survival";
                            break;
                        case 2:
                            menuselect = 0;
                            menunumber = 4;
                            menuoptions[0] = "Never";
                            menuoptions[1] = "Rare";
                            menuoptions[2] = "Occasional";
                            menuoptions[3] = "Frequent";
                            menuoptions[4] = "Every Day";
                            break;
                        case 4:
                            menuselect = 0;
                            menunumber = 1;
                            menuoptions[0] = "All Events";
                            menuoptions[1] = "Limited";
                            break;
                        case 5:
                            menuselect = 0;
                            menunumber = 1;
                            menuoptions[0] = "Normal Cost";
                            menuoptions[1] = "Free";
                            break;
                        case 6:
                            menuselect = 0;
                            menunumber = 2;
                            menuoptions[0] = "Start New Game";
                            menuoptions[1] = "Clear Selections";
                            menuoptions[2] = "Exit Custom Menu";
                            break;
                    }
                    break;

                case state.Numberpad: // custom menu number entry
                    if (Tutorial[(int)tutor.Trans] == true) { TutorialPopup((int)help.Trans1); Tutorial[(int)tutor.Trans] = false; }
                    auxsprite[(int)pic.WoodBench].intial(0f, 0f, 0f, 0f, 0f, 0f, 1f, 1f); // back

                    // This keypad uses the same 13 entries as the transaction screen, but MAX is
                    // highlighted first and the entry starts at Numbermin rather than at a
                    // maximum.
                    menuselect = 11; // max
                    menunumber = 12;
                    menuoptions[0] = "0";
                    menuoptions[1] = "1";
                    menuoptions[2] = "2";
                    menuoptions[3] = "3";
                    menuoptions[4] = "4";
                    menuoptions[5] = "5";
                    menuoptions[6] = "6";
                    menuoptions[7] = "7";
                    menuoptions[8] = "8";
                    menuoptions[9] = "9";
                    menuoptions[10] = "ERASE";
                    menuoptions[11] = "MAX";
                    menuoptions[12] = "OK";
                    transamount = Numbermin;
                    break;
                case state.AudioPage: // Music Menu
                    if (Gamer.SignedInGamers[ControllingPlayer] != null) { Gamer.SignedInGamers[ControllingPlayer].Presence.PresenceMode = GamerPresenceMode.WaitingForPlayers; }
                    auxsprite[(int)pic.Canvas].intial(0f, 0f, 0f, 0f, 0f, 0f, 1f, 1f); // lights
                    // A TrackNumber of 99 falls back to the first row. Any other value becomes the
                    // highlighted row directly, so it is expected to lie within 0 to 6.
                    if (TrackNumber != 99) { menuselect = TrackNumber; }
                    else { menuselect = 0; }
                    menunumber = 6;
                    menuoptions[0] = "Give it up Daddy";
                    menuoptions[1] = "Smiles and Chuckles";
                    menuoptions[2] = "It's a long way to Tipperary";
                    menuoptions[3] = "Come Josephine";
                    menuoptions[4] = "The Yama Yama Man";
                    menuoptions[5] = "Black Bottom Stomp";
                    // The seventh track unlocks only when milestone 10 is set.
                    if (ShoveProfile.Milestones[10] == true) { menuoptions[6] = "Where Did You Sleep Last Night"; }
                    else { menuoptions[6] = "*Achieve all Milestones to Unlock*"; }
                    break;

                case state.Input: // popup name
                    // guideshown records whether the on-screen keyboard opened. GetText receives
                    // the result later, so playername stays null until then. The Guide can only
                    // show one dialog at a time, so nothing is attempted while it is visible.
                    playername = null;
                    guideshown = false;
                    if (Guide.IsVisible == false)
                    {
                        try
                        {
                            // always pass a custom state object that will be passed to callback at the end
                            Guide.BeginShowKeyboardInput(ControllingPlayer, "Please Enter Your Name", "Enter a name for the highscore list. 8 Letters Maximum", defaulttext, new AsyncCallback(GetText), "dontcare");
                            guideshown = true;
                        }
                        catch
                        {
                            guideshown = false;
                        }
                    }
                    break;

                case state.Cops: // raid
                    if (Gamer.SignedInGamers[ControllingPlayer] != null) { Gamer.SignedInGamers[ControllingPlayer].Presence.PresenceMode = GamerPresenceMode.Outnumbered; }
                    // Raids only happen when Gamemaster.Cops is on; otherwise the else branch
                    // below goes straight to the news.
                    if (Gamemaster.Cops == true)
                    {
                        int Rand;
                        Rand = 0;
                        // Rand is the range for a random draw, and a raid happens when the draw
                        // lands below coprisk. Each step of maxcop removes 200 from the range and
                        // so raises the chance. For example, maxcop 3 and coprisk 150 give Rand
                        // 1550, a chance of 150 in 1550. With actcop at 99, maxcop becomes 99 and
                        // the raid branch always runs.
                        if (actcop < 99) { Rand = 2000 - (200 * maxcop) + coprisk; } else { Rand = 1000; maxcop = actcop;  }
                        int Raidtime = randomizer.Next(0, Rand);
                        if ((Raidtime < coprisk) || (maxcop == 99))
                        {
                            // Next(0, 4) picks one of four police pictures, indices 0 to 3.
                            int which = randomizer.Next(0, 4);
                            newsdraw.picture = policepic[which];
                            // Each stock loses its owned count divided by a random divisor from 5
                            // to 24, using integer division. For example, 100 owned with a divisor
                            // of 8 loses 12, and any holding below the divisor loses nothing.
                            int thisdivide = randomizer.Next(5, 25);
                            int[] raidcount = new int[7];
                            int SecondC = 0;

                            for (int a = 0; a <= 6; a++)
                            {
                                // Messages are packed from slot 0 using SecondC, which never
                                // passes a. Clearing slot a before it can be written therefore
                                // never erases an earlier message.
                                Policeupdate[a] = "";
                                raidcount[a] = (int)stock[a].owned / thisdivide;
                                if (raidcount[a] > 0)
                                {
                                    Policeupdate[SecondC] = "The police have confiscated " + raidcount[a] + " " + stock[a].name;
                                    SecondC++;
                                    stock[a].owned = stock[a].owned - raidcount[a];
                                }
                            }
                            // If nothing was taken, slot 0 still gets a line, so the raid screen
                            // always has text.
                            if (SecondC == 0) { Policeupdate[0] = "But the police were unable to find any contraband."; }
                            // After a raid, maxcop steps down by one toward actcop.
                            if ((maxcop > actcop) && (actcop < 99)) { maxcop--; }
                        }
                        else
                        {
                            // Without a raid this goes straight to the news screen. The state is
                            // set before the recursive Setup so that call builds newspage. GetNews
                            // runs first so the news screen uses the new picture index.
                            gamestate = (int)state.newspage;
                            Gamemaster.GetNews();
                            NewsEffect();
                            // This recursive call resets POPstep again and builds the news screen.
                            // Afterwards control returns here, so the maxcop step below still
                            // runs.
                            Setup();
                        }
                        // In both branches maxcop then climbs by one toward actcop, so over
                        // repeated days it moves one step at a time toward actcop.
                        if (maxcop < actcop) { maxcop++; }
                    }
                    else
                    {
                        // With cops disabled, every day goes straight to the news screen in the
                        // same order: state, then GetNews, then NewsEffect, then Setup.
                        gamestate = (int)state.newspage;
                        Gamemaster.GetNews();
                        NewsEffect();
                        Setup();
                    }    
                    break;

                case state.SignIn: // cloudupdate
                    guideshown = false;
                    // An already signed-in profile counts as success, so guideshown is true
                    // without opening anything.
                    if (Gamer.SignedInGamers[ControllingPlayer] != null) { guideshown = true; }
                    else
                    {
                        // The sign-in prompt is only shown when no profile is signed in and the
                        // Guide is free. guideshown reports whether it opened.
                        if (Guide.IsVisible == false && Gamer.SignedInGamers[ControllingPlayer] == null)
                        {
                            try
                            {
                                // Shows the sign-in pane for one player and allows local profiles
                                // as well as online ones.
                                Guide.ShowSignIn(1, false);
                                guideshown = true;
                            }
                            catch
                            {
                                guideshown = false;
                            }
                        }
                    }
                    break;

                case state.SelectStorage: // cloudtest
                    guideshown = false;
                    // Isdone is cleared on entry so the storage flow restarts.
                    Isdone = false;
                    if (POPstep >= 2) { POPstep = 0; }
                    if (Guide.IsVisible == false && POPstep == 0)
                    {
                        try
                        {
                            // always pass a custom state object that will be passed to callback at the end
                            Guide.BeginShowStorageDeviceSelector(new AsyncCallback(Getstore), "WhoCares");
                            guideshown = true;
                        }
                        catch
                        {
                            guideshown = false;
                        }
                    }
                    break;

                case state.howtoplay: // how to play
                    // How to Play always opens on its first page.
                    HTPselect = 0;
                    break;

            }
        }

       
    }
}
