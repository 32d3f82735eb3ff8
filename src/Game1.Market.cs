/*
 * Sets up and moves the drink market for a new or ongoing game, and defines the named values the
 * rest of Game1 uses for screens, pictures, fonts, help pages, save kinds and adverts. defaults()
 * fills the store tables and the seven stock records, and TutorialPopup pauses player input while
 * a help page is shown. NewsEffect turns the current news story number into one call of
 * newseffectdo, which shifts a stock's price band or value, or the police counts. It then pulls
 * every stock back inside its limits and refreshes its direction, seen range and star rating.
 * ShovePersonal and ShovePublic hold profile and public data for saving, and Program.Main runs the
 * game.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Doped
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        #region Enums
        /// <summary>
        /// Members take ordinals from zero in declaration order, so inserting or reordering a name
        /// changes the integer behind every member after it.
        /// </summary>
        public enum pic
        {
            moon,
            shack,
            Titlelogo,
            Barrels,
            Prohibition,
            curbarrel,
            Keyripnum,
            KeyripButton,
            Keyriptrigger,
            KeyripTriggerRev,
            KeyripStrip,
            Abutton,
            Bbutton,
            WoodBench,
            CrapBack,
            OkBack,
            leather,
            marble,
            CleanPage,
            Xbutton,
            Ybutton,
            StartButton,
            Canvas,
            Gold,
            padlock,
            Radio,
            Badge,
            HTP,
            ArrwUp,
            ArrwDn,
            Dash,
            Arrow,
            Blam,
            Coin,
            Bomb,
            extended,
            ArrowLeft
        }
        private enum TXT
        {
            SeriousHeader,
            Serious,
            ScribbleSmall,
            ScribbleBig,
            Scribble,
            ScribbleHuge,
            TypeWriter,
            AndesSmall,
            GiantSerious,
            Amerika,
            
        }
        public enum help
        {
            Thanks1,
            Thanks2,
            Thanks3,
            Tutorialselect,
            News,
            Main1,
            Main2,
            Stock1,
            Stock2,
            Trans1,
            Trans2,
            Prop1,
            Prop2,
            Prop3,
            Prop4,
            Endday,
            MileStoneAlert
        }


        public enum state
        {
            intro,
            intro2,
            introwait,
            mainmenu,
            newmenu,
            custommenu,
            howtoplay,
            Highscore,
            transaction,
            Credits,
            pricespagedodgy,
            PricespageSelect,
            Pricespagemed,
            Pricespagegood,
            Stockpage,
            Nextday,
            StartMenu,
            newspage,
            splashpage,
            Property,
            Milestones,
            Numberpad,
            AudioPage,
            Input,
            Cops,
            SignIn,
            SelectStorage,
            MileStoneAward,
            SecretTitle,
            SecretGame,
            Thankyou,

            Patch

        }

        public enum shovetype
        {
            LoadProfile,
            SaveProfile,
            LoadPublic,
            SavePublic
        }

        public enum prep
        {
            InitialiseProfile,
            InitialisePublic,
            Load,
            Save,
            Quicksave,
            QuickLoad
        }
        public enum adnam
        {
            Guns,
            Kondons,
            Lactart,
            Toothsoap,
            RBG,
            Ammonia,
            BicycleLamp,
            ChickenStock,
            HealtUnderwear,
            HEBE,
            MaltBfast,
            Power,
            TypeWriter,
            GoldenRemedy
        }

        public enum tutor
        {
            Main,
            Stock,
            Trans,
            Prop,
            EndDay
        }

        #endregion

        /// <summary>
        /// Resets per-game tables and stocks to their starting figures; actcop itself is left as it
        /// is.
        /// </summary>
        public void defaults()
        {
            // The police ceiling starts equal to the current police count.
            maxcop = actcop;
            QuickTest = true;
            stocktrack = 0;
            gameend = false;
            SpaceUsed = 0;

            // Nine store slots, 0 to 8, with rentcost, storeamt and storisk kept parallel by
            // index; slots 6 to 8 give no space (storeamt 0) and have the largest negative storisk
            // values.
            rentcost[0] = 0;
            storeamt[0] = 100;
            storisk[0] = 25;
            rentcost[1] = 100;
            storeamt[1] = 250;
            storisk[1] = 15;
            rentcost[2] = 500;
            storeamt[2] = 1000;
            storisk[2] = -10;
            rentcost[3] = 25;
            storeamt[3] = 100;
            storisk[3] = 5;
            rentcost[4] = 75;
            storeamt[4] = 350;
            storisk[4] = 15;
            rentcost[5] = 300;
            storeamt[5] = 1000;
            storisk[5] = 20;
            rentcost[6] = 50;
            storeamt[6] = 0;
            storisk[6] = -50;
            rentcost[7] = 150;
            storeamt[7] = 0;
            storisk[7] = -150;
            rentcost[8] = 250;
            storeamt[8] = 0;
            storisk[8] = -250;

            // Clears ownership for all nine store slots, matching the table bounds above.
            for (int a = 0; a <= 8; a++)
            {
                storeown[a] = 0;
            }

            // Seven stocks, indexes 0 to 6; every stock loop in this file walks exactly this
            // range.
            stock[0].reset("Moonshine", 10, 75, 5, 125, 10);
            stock[1].reset("Vodka", 10, 75, 5, 125, 10);
            stock[2].reset("Bourbon", 30, 100, 30, 120, 20);
            stock[3].reset("Beer", 50, 140, 25, 160, 30);
            stock[4].reset("Wine", 40, 120, 40, 170, 50);
            stock[5].reset("Rum", 90, 170, 20, 170, 50);
            stock[6].reset("Whiskey", 100, 300, 100, 400, 70);

            // Moonshine starts at its minimum with its seen range collapsed to that single value,
            // so its five-star rating agrees with what NewsEffect would compute for a value at the
            // bottom of a band wider than zero.
            stock[0].value = stock[0].min;
            stock[0].target = 25;
            stock[0].seenmin = stock[0].value;
            stock[0].seenmax = stock[0].value;
            stock[0].rating = "*****";
            stock[1].target = stock[1].value - 15;

            // Clears the 7 by 7 movestore grid, one row and column per stock index.
            for (int a = 0; a <= 6; a++)
            {
                for (int b = 0; b <= 6; b++)
                {
                    movestore[a, b] = 0;
                }
            }

            // The news picture is picked by Gamemaster.newspick, so that value must be a valid
            // index into newspic.
            newsdraw.picture = newspic[Gamemaster.newspick];
        }

        /// <summary>
        /// Opens tutorial page ShowScreen, which indexes HLP, at 90% of the screen with a 5%
        /// margin. player.reset() and Tutcontrol.release() come first, so any button still held
        /// does not dismiss the pop-up straight away; the player's control rests until it closes.
        /// </summary>
        public void TutorialPopup(int ShowScreen)
        {
            player.reset();
            player.active = false;
            tutshow = ShowScreen;
            Tutcontrol.active = true;
            Tutcontrol.test(ControllingPlayer);
            Tutcontrol.release();
            HELPdraw.intial(0.05f, 0.05f, 0f, 0f, 0f, 0f, 0.9f, 0.9f);
            HELPdraw.picture = HLP[ShowScreen];
        }

        /// <summary>
        /// Applies today's news to the market, then normalises every stock and the police counts;
        /// it runs the clamping even when no story matches.
        /// </summary>
        public void NewsEffect()
        {
            // Outside trial mode, a pick of 0 first asks Gamemaster for a story; in trial mode a 0
            // stays 0 and no branch below matches.
            if (!Guide.IsTrialMode && Gamemaster.newspick == 0)
            {
                Gamemaster.GetNews();
            }

            int news = Gamemaster.newspick;

            // Story ranges do not overlap, so at most one effect fires; stories below 21 or above
            // 105 have none. The first argument picks the target (0 to 6 one stock, 7 all stocks,
            // 8 police, 9 police plus all stocks) and the second the kind of change; for example
            // story 44 calls newseffectdo(0, 3), lowering stock 0's value by its movemax.
            if (news >= 21 && news <= 25) newseffectdo(7, 0);
            if (news >= 26 && news <= 30) newseffectdo(7, 1);
            if (news >= 31 && news <= 34) newseffectdo(0, 2);
            if (news >= 35 && news <= 38) newseffectdo(0, 1);
            if (news >= 39 && news <= 41) newseffectdo(0, 5);
            if (news >= 42 && news <= 43) newseffectdo(0, 0);
            if (news == 44) newseffectdo(0, 3);
            if (news == 45) newseffectdo(0, 4);
            if (news >= 46 && news <= 48) newseffectdo(1, 4);
            if (news >= 49 && news <= 50) newseffectdo(1, 5);
            if (news >= 51 && news <= 54) newseffectdo(2, 0);
            if (news >= 55 && news <= 57) newseffectdo(2, 1);
            if (news >= 58 && news <= 59) newseffectdo(2, 3);
            if (news == 60) newseffectdo(2, 4);
            if (news >= 61 && news <= 62) newseffectdo(3, 0);
            if (news >= 63 && news <= 64) newseffectdo(3, 1);
            if (news >= 65 && news <= 68) newseffectdo(4, 4);
            if (news >= 69 && news <= 70) newseffectdo(4, 0);
            if (news == 71) newseffectdo(4, 2);
            if (news >= 72 && news <= 75) newseffectdo(5, 5);
            if (news >= 76 && news <= 77) newseffectdo(5, 3);
            if (news >= 78 && news <= 79) newseffectdo(5, 0);
            if (news == 80) newseffectdo(6, 2);
            if (news == 81) newseffectdo(6, 3);
            if (news == 82) newseffectdo(6, 0);
            if (news == 83) newseffectdo(6, 1);
            if (news >= 84 && news <= 89) newseffectdo(8, 0);
            if (news >= 90 && news <= 93) newseffectdo(8, 2);
            if (news >= 94 && news <= 97) newseffectdo(8, 3);
            if (news >= 98 && news <= 99) newseffectdo(8, 1);
            if (news >= 100 && news <= 102) newseffectdo(9, 0);
            if (news >= 103 && news <= 105) newseffectdo(9, 1);

            for (int i = 0; i <= 6; i++)
            {
                // A band past Absolutemax is slid down whole, keeping its width: min 100, max 420,
                // Absolutemax 400 gives an overshoot of 20, so min 80, max 400.
                if (stock[i].max > stock[i].Absolutemax)
                {
                    stock[i].min = stock[i].min - (stock[i].max - stock[i].Absolutemax);
                    stock[i].max = stock[i].Absolutemax;
                }
                // The same slide upward when min falls below Absolutemin, again keeping the width.
                if (stock[i].min < stock[i].Absolutemin)
                {
                    stock[i].max = stock[i].max + (stock[i].Absolutemin - stock[i].min);
                    stock[i].min = stock[i].Absolutemin;
                }
                // The value is clamped into the band and move is reduced by the same amount, so
                // move still matches the value shown: value 130 with max 125 takes 5 off move.
                if (stock[i].value > stock[i].max)
                {
                    stock[i].move = stock[i].move - (stock[i].value - stock[i].max);
                    stock[i].value = stock[i].max;
                }
                if (stock[i].value < stock[i].min)
                {
                    stock[i].move = stock[i].move + (stock[i].min - stock[i].value);
                    stock[i].value = stock[i].min;
                }

                // Runs once per stock, but repeating it changes nothing. Counts from 10 to 98 are
                // capped at 9, while 99 and above are left alone, matching the actcop < 99 guard
                // in newseffectdo.
                if (actcop < 0)
                {
                    actcop = 0;
                }
                if (actcop > 9 && actcop < 99)
                {
                    actcop = 9;
                }
                if (maxcop < 0)
                {
                    maxcop = 0;
                }
                if (maxcop > 9 && maxcop < 99)
                {
                    maxcop = 9;
                }

                // Positive move gives movedir 2, zero gives 0, negative gives 1; after this step
                // move holds only the size of the change.
                if (stock[i].move > 0)
                {
                    stock[i].movedir = 2;
                }
                if (stock[i].move == 0)
                {
                    stock[i].movedir = 0;
                }
                if (stock[i].move < 0)
                {
                    stock[i].movedir = 1;
                    stock[i].move = -stock[i].move;
                }

                // Widens the recorded price range to include today's value.
                if (stock[i].value > stock[i].seenmax)
                {
                    stock[i].seenmax = stock[i].value;
                }
                if (stock[i].value < stock[i].seenmin)
                {
                    stock[i].seenmin = stock[i].value;
                }

                // Rating is one star plus one for each threshold the value is below, so cheaper
                // means more stars. With min 10 and max 60, step is 10; a value of 25 is below 50,
                // 40 and 30 but not 20, giving "****". If the band is narrower than 5, step is 0
                // and the rating is always "*".
                int step = (stock[i].max - stock[i].min) / 5;
                stock[i].rating = "*";
                for (int star = 4; star > 0; star--)
                {
                    if (stock[i].value < stock[i].min + step * star)
                    {
                        stock[i].rating = stock[i].rating + "*";
                    }
                }
            }
        }

        /// <summary>
        /// Carries out one news effect with no bounds checks; NewsEffect clamps afterwards. A stat
        /// above 9 or an unlisted effect changes nothing.
        /// </summary>
        public void newseffectdo(int stat, int effect)
        {
            if (stat <= 6)
            {
                switch (effect)
                {
                    // Effects 0 and 1 slide the band up or down by movemax, first setting target
                    // to the old max or min. Because target is assigned before the band moves, it
                    // takes the pre-shift value.
                    case 0:
                        stock[stat].target = stock[stat].max;
                        stock[stat].max = stock[stat].max + stock[stat].movemax;
                        stock[stat].min = stock[stat].min + stock[stat].movemax;
                        break;
                    case 1:
                        stock[stat].target = stock[stat].min;
                        stock[stat].max = stock[stat].max - stock[stat].movemax;
                        stock[stat].min = stock[stat].min - stock[stat].movemax;
                        break;
                    // Effects 2 and 3 nudge value by movemax and add the same change to move, so
                    // the next clamp can trim both together.
                    case 2:
                        stock[stat].value = stock[stat].value + stock[stat].movemax;
                        stock[stat].move = stock[stat].move + stock[stat].movemax;
                        break;
                    case 3:
                        stock[stat].value = stock[stat].value - stock[stat].movemax;
                        stock[stat].move = stock[stat].move - stock[stat].movemax;
                        break;
                    // Effects 4 and 5 jump the value to the band's top or bottom, adding the
                    // signed jump to move.
                    case 4:
                        stock[stat].move = stock[stat].move + (stock[stat].max - stock[stat].value);
                        stock[stat].value = stock[stat].max;
                        break;
                    case 5:
                        stock[stat].move = stock[stat].move - (stock[stat].value - stock[stat].min);
                        stock[stat].value = stock[stat].min;
                        break;
                }
            }

            // The same six effects applied to every stock, except that the band shifts leave
            // target unchanged.
            if (stat == 7)
            {
                switch (effect)
                {
                    case 0:
                        for (int i = 0; i <= 6; i++)
                        {
                            stock[i].max = stock[i].max + stock[i].movemax;
                            stock[i].min = stock[i].min + stock[i].movemax;
                        }
                        break;
                    case 1:
                        for (int i = 0; i <= 6; i++)
                        {
                            stock[i].max = stock[i].max - stock[i].movemax;
                            stock[i].min = stock[i].min - stock[i].movemax;
                        }
                        break;
                    case 2:
                        for (int i = 0; i <= 6; i++)
                        {
                            stock[i].value = stock[i].value + stock[i].movemax;
                            stock[i].move = stock[i].move + stock[i].movemax;
                        }
                        break;
                    case 3:
                        for (int i = 0; i <= 6; i++)
                        {
                            stock[i].value = stock[i].value - stock[i].movemax;
                            stock[i].move = stock[i].move - stock[i].movemax;
                        }
                        break;
                    case 4:
                        for (int i = 0; i <= 6; i++)
                        {
                            stock[i].move = stock[i].move + (stock[i].max - stock[i].value);
                            stock[i].value = stock[i].max;
                        }
                        break;
                    case 5:
                        for (int i = 0; i <= 6; i++)
                        {
                            stock[i].move = stock[i].move - (stock[i].value - stock[i].min);
                            stock[i].value = stock[i].min;
                        }
                        break;
                }
            }

            if (stat == 8)
            {
                // Police changes apply only while Cops is switched on and actcop is below 99.
                // Effects 0 and 1 set the ceiling to three above or below the current count.
                // Effects 2 and 3 step the count and keep maxcop no lower or no higher than it, so
                // for 2 the ceiling is never below the count and for 3 it is never above it.
                if (actcop < 99 && Gamemaster.Cops)
                {
                    switch (effect)
                    {
                        case 0:
                            maxcop = actcop + 3;
                            break;
                        case 1:
                            maxcop = actcop - 3;
                            break;
                        case 2:
                            actcop++;
                            if (maxcop < actcop)
                            {
                                maxcop = actcop;
                            }
                            break;
                        case 3:
                            actcop--;
                            if (maxcop > actcop)
                            {
                                maxcop = actcop;
                            }
                            break;
                    }
                }
            }

            // Combines a police ceiling change with a band shift on all stocks; unlike stat 8,
            // this branch does not check Gamemaster.Cops or actcop.
            if (stat == 9)
            {
                switch (effect)
                {
                    case 0:
                        maxcop = actcop + 3;
                        for (int i = 0; i <= 6; i++)
                        {
                            stock[i].max = stock[i].max + stock[i].movemax;
                            stock[i].min = stock[i].min + stock[i].movemax;
                        }
                        break;
                    case 1:
                        maxcop = actcop - 3;
                        for (int i = 0; i <= 6; i++)
                        {
                            stock[i].max = stock[i].max - stock[i].movemax;
                            stock[i].min = stock[i].min - stock[i].movemax;
                        }
                        break;
                }
            }
        }


        #region Structures
        /// <summary>
        /// This is the data that is saved per profile
        /// </summary>
        [Serializable()]
        public struct ShovePersonal
        {
            public int totalcustom;
            public bool[] Milestones;
            public bool QuickSaveExists;
            public string ModeName;
            
            /// <summary>
            /// The per-stock arrays below use the same names as the stock record fields that
            /// defaults and NewsEffect work on.
            /// </summary>
            public int cash;
            public int[] value;
            public int[] movemax;
            public int[] min;
            public int[] max;
            public int[] seenmin;
            public int[] seenmax;
            public int[] owned;
            public int[] avgprice;
            public int[] move;
            public int[] movedir;
            public int[] momentum;
            public int[] target;
            public int daypast;
            public int dayleft;
            public bool Iscustom;
            public int[] Absolutemin;
            public int[] Absolutemax;
            /// <summary>
            /// Shares its name with storeown, the nine-slot ownership table cleared in defaults.
            /// </summary>
            public int[] Storeown;
            public string[] rating;
            public int newspage;
           
            /// <summary>
            /// Seven arrays, matching by count the seven rows of the movestore grid cleared in
            /// defaults.
            /// </summary>
            public int[] movestore0;
            public int[] movestore1;
            public int[] movestore2;
            public int[] movestore3;
            public int[] movestore4;
            public int[] movestore5;
            public int[] movestore6;
            public int GoalType;
            public int GoalLimit;
            public bool rent;
            public bool Swing;
            public bool Cops;
            public bool[] newsdone;

            public bool Survive;
            public int surviveamt;

            public int nextpagesel;
            public int pagesel;
        }

        [Serializable()]
        public struct ShovePublic
        {
            /// <summary>
            /// HighScoreName and HighScoreNumber are parallel: entry i of each describes the same
            /// score.
            /// </summary>
            public string[] HighScoreName;
            public int[] HighScoreNumber;

        }
        #endregion
    }

    internal static class Program
    {

        /// <summary>
        /// The using block disposes the game once Run returns at exit.
        /// </summary>
        private static void Main(string[] args)
        {
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }
}
