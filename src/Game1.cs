/*
 * Holds the game's shared state as fields of one partial game class and prepares it at startup.
 * The constructor creates the graphics manager, sets the content root and adds the gamer services
 * component, and then base.Initialize leads the framework into LoadContent. LoadContent builds the
 * sprite and stock objects, runs Setup and the control resets, and loads every texture, font and
 * ad into fixed array slots. It then starts the XACT audio on the first track and seeds the menu,
 * milestone and tutorial fields. Each asset is reached only through its array slot, so the indexes
 * set here are what identify it.
 */
using System;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;

namespace Doped 
{
    /// <summary>
    /// This is the main type for your game.
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Created in the constructor, before the framework initializes, so that GraphicsDevice
        /// exists by the time LoadContent builds the SpriteBatch.
        /// </summary>
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        // Scribble text
        public string scribble;

        Texture2D boxart;

        public int pausetimer;
        public int menuselect;
        public int menunumber;

        // New game mode
        public string CustomMode;
        public string Coplevel;
        public string Numberreason;

        // Player name
        public string playername;

        // Audio.
        AudioEngine audioEngine;
        WaveBank waveBank;
        SoundBank soundBank;
        Cue cue;

        string defaulttext;
        Keys lastkey;
        PlayerIndex ControllingPlayer = PlayerIndex.One;
        
        /// <summary>
        /// cash is a long while debt is an int, so the two have different ranges and overflow at
        /// different sizes.
        /// </summary>
        public long cash=0;
        public int debt=0;
        public int SpaceUsed = 0;
        public int SpaceMax = 0;
        public StorageDevice Shovebox = null;
        public bool NeedLoad = false;

        // Risk variables
        public int coprisk = 0, maxcop = 0, actcop = 0;
        /// <summary>
        /// Has the same length of nine as storeamt, storeown and rentcost below.
        /// </summary>
        public int[] storisk = new int[9];

        // storage variables
        public int[] storeamt = new int[9];
        public int[] storeown = new int[9];
        public int[] rentcost = new int[9];

        public int gamestate;

        // End the game
        public bool gameend = false;
        public int adreturn = 0;
        public int milereturn = 0;

        // dates
        public int daypast = 0, dayleft = 0;
        /// <summary>
        /// Has the same 6 by 6 shape as HighScoreName, so any index valid in one is valid in the
        /// other.
        /// </summary>
        public int[,] HighScoreNumber = new int[6,6];
        public string[,] HighScoreName = new string[6,6];
        string GamerTag;

        /// <summary>
        /// Has 37 slots, indexes 0 to 36, and LoadContent creates every one and gives it the
        /// viewport size before it assigns textures by index.
        /// </summary>
        sprite[] auxsprite = new sprite[37];

        sprite[] ads = new sprite[14];
        /// <summary>
        /// Slot i holds the content asset named "News\\i", for i from 0 to 107.
        /// </summary>
        Texture2D[] newspic = new Texture2D[108];
        Texture2D[] policepic = new Texture2D[4];  

        sprite newsdraw = new sprite();
        sprite HELPdraw = new sprite();
        bool trialmilestone = false;
        SpriteFont[] font = new SpriteFont[10];
        Texture2D[] HTP = new Texture2D[8];
        /// <summary>
        /// Slots 0 to 2 hold the three thanks pages, and slots 3 to 16 hold the numbered help
        /// pages.
        /// </summary>
        Texture2D[] HLP = new Texture2D[17];
        bool ShowUpdate = false;
        public bool prevent = false;

        public string[] menuoptions = new string[13];
        public Color[] menucolour = new Color[13];
        Controls player = new Controls();

        public int alpha = 0;

        /// <summary>
        /// Holds seven stock objects, which LoadContent creates before Setup runs.
        /// </summary>
        Stock[] stock = new Stock[7];
        public int strtmnu = 0, stocktrack = 0;

        public bool stockbuy = false;
        public long transamount = 0, transmax = 0;
        public int transspace = 0;
        public int[] stockflick = new int[2];

        Master Gamemaster = new Master();
        public int splashtext = 0;
        public long scorepass = 0;
        Controls POPcontrol = new Controls();
        public int POPreturn = 0, POPselect = 0, POPstep = 0, POPfont = 0;
        public string[] POPtext = new string[3];
        public bool POPchoice = false;
        public int TrackNumber = 0, Hiscoretype = 0;

        public int Modenumber = 0;
        public string[] Modename = new string[6];
        public int Customstep = 0;
        public bool iscustom = false;

        public int Numbermax = 0, Numbermin = 0;
        public string[] Caption = new string[2];

        public int hiscoreshow = 0;

        bool guideshown = false;
        int[] lastmenu = new int[2];

        /// <summary>
        /// A single shared generator; new Random instances made in quick succession can get the
        /// same time-based seed.
        /// </summary>
        Random randomizer = new Random();
        string [] Policeupdate = new string[7];
        bool Isdone = false;
        int Prosavereturn = 0;

        ShovePersonal ShoveProfile = new ShovePersonal();
        ShovePublic ShoveHighScore = new ShovePublic();

        bool FAILPOP = false, FAIL = false, QuickTest = false;

        GamerPresenceMode presence = default(GamerPresenceMode);
        bool[] Award = new bool[11];

        bool Mileshow = false;
        int HTPselect = 0, HTPreturn = 0, failcount=0;
        bool Scoredone = false;
        int[] milelimit = new int[6];
        bool Secretplayer = false;
        int Secretremain = 0;
        bool SecretAI = false;
        int secretselect = 0;
        bool HALBERTdone = false;
        bool[] Tutorial = new bool[5];
        Controls Tutcontrol = new Controls();
        int tutshow = 0, tips = 0;
        bool showtip = false;
        bool tutdone = false;
        long networth = 0;
        int[,] movestore = new int[7, 7];

        bool tryexit = false;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            // Asset names given to Content.Load are resolved under this folder, so "Grafx\\Moon"
            // loads Content/Grafx/Moon.xnb.
            Content.RootDirectory = "Content";

            // The component is initialized and updated along with the game, and the
            // Guide.IsTrialMode check in LoadContent needs gamer services running.
            Components.Add(new GamerServicesComponent(this));
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        /// 
        protected override void Initialize()
        {
            // In XNA, base.Initialize initializes the added components and then calls LoadContent,
            // so code placed before this line runs without loaded content.
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Trial status is read once, at load. ShowUpdate is raised only when the game runs as
            // a trial and otherwise keeps its false default.
            if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
            {
                ShowUpdate = true;
            }
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // The inclusive bound 36 covers every slot of the 37-element array. Each sprite gets
            // the viewport size before any picture is attached to it.
            for (int i = 0; i <= 36; i++)
            {
                auxsprite[i] = new sprite();
                auxsprite[i].viewset(graphics.GraphicsDevice.Viewport.Width, graphics.GraphicsDevice.Viewport.Height);
            }

            // The inclusive bound 13 matches the 14 ad slots, which are filled with pictures
            // further down.
            for (int i = 0; i <= 13; i++)
            {
                ads[i] = new sprite();
                ads[i].viewset(graphics.GraphicsDevice.Viewport.Width, graphics.GraphicsDevice.Viewport.Height);
            }

            // All seven stocks must exist before Setup runs below.
            for (int i = 0; i <= 6; i++)
            {
                stock[i] = new Stock();
            }

            // These two standalone sprites get the same viewport size as the arrays.
            newsdraw.viewset(graphics.GraphicsDevice.Viewport.Width, graphics.GraphicsDevice.Viewport.Height);
            HELPdraw.viewset(graphics.GraphicsDevice.Viewport.Width, graphics.GraphicsDevice.Viewport.Height);

            // By this point every sprite and stock object exists. The two control objects are
            // reset only after Setup returns.
            Setup();
            player.reset();
            POPcontrol.reset();

            // Grafix
            auxsprite[14].picture = Content.Load<Texture2D>("Grafx\\Scruffyback");
            // Slots are fixed by index, not by load order. Slot 14 is filled first, and slots 15
            // to 17 are loaded out of sequence after 13.
            auxsprite[0].picture = Content.Load<Texture2D>("Grafx\\Moon");
            auxsprite[1].picture = Content.Load<Texture2D>("Grafx\\shack");
            auxsprite[2].picture = Content.Load<Texture2D>("Grafx\\Titlelogo");
            auxsprite[3].picture = Content.Load<Texture2D>("Grafx\\Barrels");
            auxsprite[4].picture = Content.Load<Texture2D>("Grafx\\Prohibition");
            auxsprite[5].picture = Content.Load<Texture2D>("Grafx\\curbarrel");
            auxsprite[6].picture = Content.Load<Texture2D>("Grafx\\keyripnum");
            auxsprite[7].picture = Content.Load<Texture2D>("Grafx\\keyripbutton");
            auxsprite[8].picture = Content.Load<Texture2D>("Grafx\\keyriptrigger");
            auxsprite[9].picture = Content.Load<Texture2D>("Grafx\\keyriptriggerrev");
            auxsprite[10].picture = Content.Load<Texture2D>("Grafx\\keyripstrip");
            auxsprite[11].picture = Content.Load<Texture2D>("Grafx\\xboxControllerButtonA");
            auxsprite[12].picture = Content.Load<Texture2D>("Grafx\\xboxControllerButtonB");

            auxsprite[13].picture = Content.Load<Texture2D>("Grafx\\Wood");
            auxsprite[16].picture = Content.Load<Texture2D>("Grafx\\leather");
            auxsprite[17].picture = Content.Load<Texture2D>("Grafx\\marble");
            auxsprite[15].picture = Content.Load<Texture2D>("Grafx\\lined-paper");
            auxsprite[18].picture = Content.Load<Texture2D>("Grafx\\White");
            auxsprite[19].picture = Content.Load<Texture2D>("Grafx\\xboxControllerButtonX");

            auxsprite[20].picture = Content.Load<Texture2D>("Grafx\\xboxControllerButtonY");
            auxsprite[21].picture = Content.Load<Texture2D>("Grafx\\xboxControllerStart");
            auxsprite[22].picture = Content.Load<Texture2D>("Grafx\\Canvas");
            auxsprite[23].picture = Content.Load<Texture2D>("Grafx\\Gold");
            auxsprite[24].picture = Content.Load<Texture2D>("Grafx\\Lock");
            auxsprite[25].picture = Content.Load<Texture2D>("Grafx\\Radio");
            auxsprite[26].picture = Content.Load<Texture2D>("Grafx\\policebadge");

            auxsprite[28].picture = Content.Load<Texture2D>("Grafx\\ArrowUp");
            auxsprite[29].picture = Content.Load<Texture2D>("Grafx\\ArrowDown");
            auxsprite[30].picture = Content.Load<Texture2D>("Grafx\\Dash");
            auxsprite[31].picture = Content.Load<Texture2D>("Grafx\\Arrow");
            auxsprite[32].picture = Content.Load<Texture2D>("Grafx\\Blam");
            auxsprite[34].picture = Content.Load<Texture2D>("Grafx\\Bomb");
            auxsprite[33].picture = Content.Load<Texture2D>("Grafx\\Coin");
            auxsprite[35].picture = Content.Load<Texture2D>("Grafx\\Extended");
            auxsprite[36].picture = Content.Load<Texture2D>("Grafx\\ArrowLeft");

            HLP[0] = Content.Load<Texture2D>("HELP\\ThanksPage");
            HLP[1] = Content.Load<Texture2D>("HELP\\ThanksPage3");
            HLP[2] = Content.Load<Texture2D>("HELP\\ThanksPage2");

            // Maps asset i to slot i + 3, so "HELP\\0" lands in HLP[3] and "HELP\\13" in HLP[16],
            // the last of the 17 slots.
            for (int i = 0; i <= 13; i++)
            {
                HLP[i + 3] = Content.Load<Texture2D>("HELP\\"+i);
            }

            // The eight how-to-play pages fill HTP[0] to HTP[7] in the order of the numbers 1 to 8
            // in their names.
            HTP[0] = Content.Load<Texture2D>("HowToPlay\\Overview1");
            HTP[1] = Content.Load<Texture2D>("HowToPlay\\Controls2");
            HTP[2] = Content.Load<Texture2D>("HowToPlay\\World3");
            HTP[3] = Content.Load<Texture2D>("HowToPlay\\GameModes4");
            HTP[4] = Content.Load<Texture2D>("HowToPlay\\GameModes5");
            HTP[5] = Content.Load<Texture2D>("HowToPlay\\MileStones6");
            HTP[6] = Content.Load<Texture2D>("HowToPlay\\Save7");
            HTP[7] = Content.Load<Texture2D>("HowToPlay\\Secret8");

            policepic[0] = Content.Load<Texture2D>("Grafx\\Photo1");
            policepic[1] = Content.Load<Texture2D>("Grafx\\Photo2");
            policepic[2] = Content.Load<Texture2D>("Grafx\\Photo3");
            policepic[3] = Content.Load<Texture2D>("Grafx\\Photo4");

            // All 108 news pictures load at startup, one for every slot of newspic.
            for (int i = 0; i <= 107; i++)
            {
                newspic[i] = Content.Load<Texture2D>("News\\"+i);
            }

            //Text
            font[0] = Content.Load<SpriteFont>("Fonts\\Serioushead");
            font[1] = Content.Load<SpriteFont>("Fonts\\Serious");
            font[2] = Content.Load<SpriteFont>("Fonts\\scribblesmall");
            font[3] = Content.Load<SpriteFont>("Fonts\\scribblebig");
            font[4] = Content.Load<SpriteFont>("Fonts\\scribble");
            font[5] = Content.Load<SpriteFont>("Fonts\\ScribbleHuge");
            font[6] = Content.Load<SpriteFont>("Fonts\\Typewriter");
            font[7] = Content.Load<SpriteFont>("Fonts\\AndesSmall");
            font[8] = Content.Load<SpriteFont>("Fonts\\Giantserious");
            font[9] = Content.Load<SpriteFont>("Fonts\\Amerika");

            // Slot 13 is loaded between 7 and 8, and all 14 ad slots end up holding a picture.
            ads[0].picture = Content.Load<Texture2D>("Ads\\GunsforScouts");
            ads[1].picture = Content.Load<Texture2D>("Ads\\KonDons");
            ads[2].picture = Content.Load<Texture2D>("Ads\\lactart");
            ads[3].picture = Content.Load<Texture2D>("Ads\\ToothSoap");
            ads[4].picture = Content.Load<Texture2D>("Ads\\MoonShineAdB");
            ads[5].picture = Content.Load<Texture2D>("Ads\\Ammonia");
            ads[6].picture = Content.Load<Texture2D>("Ads\\bicycle lamp");
            ads[7].picture = Content.Load<Texture2D>("Ads\\Chickenstock");
            ads[13].picture = Content.Load<Texture2D>("Ads\\golden remedy");
            ads[8].picture = Content.Load<Texture2D>("Ads\\Health underwear");
            ads[9].picture = Content.Load<Texture2D>("Ads\\HEBE");
            ads[10].picture = Content.Load<Texture2D>("Ads\\MaltBreakfast");
            ads[11].picture = Content.Load<Texture2D>("Ads\\Powerfood");
            ads[12].picture = Content.Load<Texture2D>("Ads\\Typewriter");

            boxart = Content.Load<Texture2D>("Ads//BoxArtTemp");

            // Sounds
            audioEngine = new AudioEngine(@"Content/MoonShine.xgs");
            waveBank = new WaveBank(audioEngine, @"Content/Wave Bank.xwb");
            soundBank = new SoundBank(audioEngine, @"Content/Sound Bank.xsb");

            // GetCue returns a fresh cue, which is played at once. TrackNumber is set to 0 to
            // match the cue started here, Track0.
            cue = soundBank.GetCue("Track0");
            cue.Play();
            TrackNumber = 0;

            // Sets the fallback text held in defaulttext.
            defaulttext = "Player";

            // Both lastmenu entries start at 0.
            lastmenu[0] = 0;
            lastmenu[1] = 0;

            NeedLoad = true;

            // Fills six fixed values, one for each of the six milelimit slots, at load time.
            milelimit[0] = 3500;
            milelimit[1] = 250000;
            milelimit[2] = 20;
            milelimit[3] = 1500;
            milelimit[4] = 35;
            milelimit[5] = 36;

            Tutcontrol.reset();

            // Tutorial flags are cleared, and tutdone is set so the first new game offers the
            // tutorial on help page 3, where A turns the flags on.
            for (int i = 0; i <= 4; i++)
            { Tutorial[i] = false; }

            tutdone = true;
            // showtip and tryexit start false on every load, whatever their state was before.
            showtip = false;
            tryexit = false;
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }
    }
}
