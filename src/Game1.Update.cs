/*
 * Runs once per frame and drives the whole game as a state machine keyed on gamestate. A pre-pass
 * retries storage selection, watches for a lost profile, steps or auto-advances the music and
 * opens Back help. Then the player, popup (POPcontrol) and tutorial (Tutcontrol) controllers poll
 * the ControllingPlayer pad. One switch case per screen reads those input flags, edits shared
 * fields such as menuselect, transamount and alpha, and usually calls Setup after changing
 * gamestate. Popup and tutorial input is handled after the switch, so screens see POPstep and
 * POPreturn changes on the next frame, and base.Update runs last.
 */
namespace Doped
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            // Holds the "who takes" label for the coin game's confirm popup; only the SecretGame
            // case assigns and reads it.
            string popmessage;

            // While FAIL is set and the Guide is closed, the storage device selector is requested
            // again on every frame, with Getstore as the completion callback. The Guide check
            // keeps it from being requested while another Guide screen is up, and the empty catch
            // discards any exception from the request so the rest of the frame still runs.
            if (Microsoft.Xna.Framework.GamerServices.Guide.IsVisible != true && FAIL == true)
            {
                try
                {
                    Microsoft.Xna.Framework.GamerServices.Guide.BeginShowStorageDeviceSelector(Getstore, "WhoCares");
                }
                catch
                { }
            }
            // The controlling profile counts as lost only from mainmenu upward and only while
            // the Guide is closed. SignIn (profile load) also counts on every frame, so
            // failcount keeps growing there.
            if ((gamestate >= (int)state.mainmenu && (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ControllingPlayer] == null && Microsoft.Xna.Framework.GamerServices.Guide.IsVisible != true)) || gamestate == (int)state.SignIn)
            {
                // One is added per qualifying frame, and nothing in this method sets failcount
                // back, so the count carries over from frame to frame until it passes 100.
                failcount = failcount + 1;
                // The switch happens on the first frame the count is above 100, that is after 101
                // counted frames, so a profile that is missing only briefly does not trigger it.
                if(failcount >100)
                {
                    // The current state is kept in Prosavereturn so that the save page
                    // (SelectStorage) can return the player to it after sign-in; counting on in
                    // SignIn itself keeps the state it came from.
                    if (gamestate != (int)state.SignIn) Prosavereturn = gamestate;
                    // Setup runs straight after the change, so the profile-load page is prepared
                    // before its case runs on the next frame.
                    gamestate = (int)state.SignIn;
                    Setup();
                }
            }
            // LB steps the music back one track. The comparison relies on the declaration order of
            // the state enum: every state declared after introwait accepts the bumpers, so the
            // intro screens never change the music. Reordering the enum would change which screens
            // allow it, and the same holds for the mainmenu comparison above.
            if (player.LB == true && gamestate > (int)state.introwait)
            {
                // 99 means "music off" (set from the jukebox, AudioPage). Stepping back from off
                // starts at the last track, 6. Otherwise the track steps down by one and wraps
                // from 0 to 6.
                if (TrackNumber == 99) TrackNumber = 6; else TrackNumber = TrackNumber - 1;
                // Example: on track 0, LB gives -1, which wraps to 6; if Milestones[10] is not
                // set, the line below then turns 6 into 5.
                if (TrackNumber <0) TrackNumber = 6;
                // Until Milestones[10] is set, track 6 is skipped in every direction: LB lands on
                // 5, while RB and auto-advance wrap to 0.
                if (!ShoveProfile.Milestones[10] && TrackNumber == 6) TrackNumber = 5;
                // The playing cue is stopped at once and a new cue is fetched by name, so the
                // sound bank must hold cues named Track0 to Track6. The cue field then refers to
                // the new cue, which the auto-advance check below watches.
                cue.Stop(Microsoft.Xna.Framework.Audio.AudioStopOptions.Immediate);
                cue = soundBank.GetCue("Track" + TrackNumber.ToString());
                cue.Play();
            }
            // RB steps forward with the same wrap. From music off (99) it gives 100, which the
            // wrap below turns into 0, so RB restarts the music at the first track while LB
            // restarts it at the last.
            if (player.RB == true && gamestate > (int)state.introwait)
            {
                TrackNumber = TrackNumber + 1;
                if (TrackNumber > 6) TrackNumber = 0;
                // Example: on track 5 without Milestones[10], RB gives 6, which this line sends to
                // 0.
                if (!ShoveProfile.Milestones[10] && TrackNumber == 6) TrackNumber = 0;
                cue.Stop(Microsoft.Xna.Framework.Audio.AudioStopOptions.Immediate);
                cue = soundBank.GetCue("Track" + TrackNumber.ToString());
                cue.Play();
            }
            // When the current cue has finished, the next track starts under the same wrap and
            // lock rules as RB. TrackNumber 99 is excluded, so once the jukebox's X has stopped
            // the music, nothing restarts it until LB, RB or a jukebox pick.
            if(cue.IsStopped && TrackNumber !=99)
            {
                TrackNumber = TrackNumber + 1;
                if (TrackNumber > 6) TrackNumber = 0;
                if (!ShoveProfile.Milestones[10] && TrackNumber == 6) TrackNumber = 0;
                // No Stop call is needed here because the old cue has already stopped.
                cue = soundBank.GetCue("Track" + TrackNumber.ToString());
                cue.Play();
            }

            // The audio engine is updated once per frame, after all the cue changes above, so that
            // cue playback and states such as IsStopped keep advancing.
            audioEngine.Update();
       
            // Back opens the help page for the current screen, but only when no tutorial is
            // already up. The page numbers match the tutorial chains handled at the end of this
            // method. The three office stock lists share Main1.
            if (Microsoft.Xna.Framework.Input.GamePad.GetState(ControllingPlayer).Buttons.Back == Microsoft.Xna.Framework.Input.ButtonState.Pressed && Tutcontrol.active != true)
            {
   
                // Back is read straight from the ControllingPlayer pad state rather than through
                // player, so it is not gated by player.active. Screens not listed have no help
                // page, and Back does nothing on them.
                switch ((state)gamestate)
                {
                    case state.newspage:
                        TutorialPopup((int)help.News);
                        break;
                    case state.Stockpage:
                        TutorialPopup((int)help.Stock1);
                        break;
                    case state.transaction:
                        TutorialPopup((int)help.Trans1);
                        break;
                    case state.Property:
                        TutorialPopup((int)help.Prop1);
                        break;
                    case state.pricespagedodgy:
                        TutorialPopup((int)help.Main1);
                        break;
                    case state.Pricespagegood:
                        TutorialPopup((int)help.Main1);
                        break;
                    case state.Pricespagemed:
                        TutorialPopup((int)help.Main1);
                        break;
                    case state.Nextday:
                        TutorialPopup((int)help.Endday);
                        break;
                }
               
            }
            // Each controller refreshes its flags only while active, and only from the
            // ControllingPlayer pad. The screen cases below read player, while the blocks at the
            // end of the method read POPcontrol and Tutcontrol, so input goes to whichever of them
            // is active.
            if(player.active ==true)
            {
                player.test(ControllingPlayer);
            }
            if (Tutcontrol.active == true)
            {
                Tutcontrol.test(ControllingPlayer);
            }
            if (POPcontrol.active == true)
            {
                POPcontrol.test(ControllingPlayer);
            }




            // Main screen switch. A typical transition sets gamestate, calls Setup to prepare the
            // new screen and calls player.release(). A few transitions skip Setup, so the target
            // screen then starts from whatever state the previous one left.
            switch ((state)gamestate)
            {
                // Patch is reached from main-menu item 5. A, B or Start returns to the main
                // menu.
                case state.Patch:
                    // mainmenu enters Patch without calling Setup, and leaving it calls Setup for
                    // the main menu.
                    if(player.Abutton == true || player.Bbutton == true || player.Start == true)
                    {
                        gamestate = (int)state.mainmenu;
                        Setup();
                    }


                    break;
                // SecretGame is the hidden coin-taking game. Each turn a player takes 1 to 3 coins
                // from Secretremain. POPstep 0 means choosing; POPstep 1 means the confirm popup
                // was answered.
                case state.SecretGame:
                    // The popup handler at the end of Update raises POPstep to 1 when the popup is
                    // answered with A, so a take is applied on the frame after the answer.
                    if (POPstep == 0)
                    {
                        // On HALBERT's turn the computer picks once per turn, guarded by
                        // HALBERTdone. It then sets player.Abutton itself, so its take goes
                        // through the same A handling and confirm popup as a human move.
                        if (SecretAI == true && Secretplayer == false && Secretremain > 0)
                        {
                            if (HALBERTdone != true)
                            {
                                // The strategy, worked through with the clamps below: with 1 to 3
                                // coins left it takes them all; with 4 it asks for 4, which is
                                // clamped to 3 and leaves 1; with 5 to 7 it takes enough to leave
                                // exactly 4; with 8 or more it takes a random 1 or 2.
                                if (Secretremain <= 4) secretselect = Secretremain;
                    
                                if (Secretremain > 4 && Secretremain < 8) secretselect = Secretremain - 4;
                    
                                // Random.Next excludes its upper bound, so this yields 1 or 2,
                                // never 3.
                                if (Secretremain >= 8) secretselect = randomizer.Next(1, 3);
                    
                                player.Abutton = true;
                                HALBERTdone = true;
                            }
                            
                        }
                        else
                        {
                            // A human chooses the count with the stick or d-pad, right for more
                            // and left for fewer; the clamps below keep the result legal.
                            if (player.stickx == "Right") { secretselect++;player.release(); };
                            if (player.stickx == "Left") { secretselect--; player.release(); }
                            if (player.dpad == "Right") { secretselect++; player.release(); };
                            if (player.dpad == "Left") { secretselect--; player.release(); }
                        }
                        // The clamps run for both sides. The count is forced into 1 to 3 and then
                        // to no more than the coins left. Example: with 2 left and 3 selected it
                        // becomes 2; with 0 left it becomes 1 and then 0.
                        if (secretselect < 1) secretselect = 1;
                    if (secretselect > 3) secretselect = 3;
                    if (secretselect > Secretremain) secretselect = Secretremain;

                    popmessage = null;
                        // Secretplayer true means player 1 is on turn; otherwise the label names
                        // HALBERT in the AI game or player 2 in the two-player game.
                        if (Secretplayer == true)
                        {
                            popmessage = "PLAYER 1 TAKES";
                        }
                        else
                        {
                            if(SecretAI ==true)
                            {
                                popmessage = "HALBERT TAKES";
                            }
                            else
                            popmessage = "PLAYER 2 TAKES";
                        }
                    if (player.Abutton == true)
                    {
                            // With coins left, A asks for confirmation of the take. With none
                            // left, A ends the round and returns to the mode screen (SecretTitle).
                            if (Secretremain > 0)
                            {
                                player.release();
                                // The take is not applied here. The popup shows the label and the
                                // count, for example "PLAYER 2 TAKES" and "2 COINS", and the
                                // answer comes back through POPstep and POPreturn.
                                msgpop(false, "", popmessage, secretselect.ToString() + " COINS", 0);
                            }
                            else
                            {
                                // A with no coins left means the round is over. Secretplayer is
                                // set back to true so that SecretTitle opens on its first set of
                                // choices.
                                player.release();
                                alpha = 0;
                                Secretplayer = true;
                                gamestate = (int)state.SecretTitle;
                                // Only a finished game against HALBERT can show the awards page
                                // (MileStoneAward). milereturn sends it back to SecretTitle
                                // afterwards. alpha was zeroed above because MileStoneAward uses
                                // it as the award index.
                                if(SecretAI ==true)
                                {
                                    // Award 9 comes from winning the AI game, and Award 10 from
                                    // holding all of awards 0 to 9. If both are new, both branches
                                    // set the same target, and the award page steps through every
                                    // index anyway.
                                    if(Award[9] == true && ShoveProfile.Milestones[9] != true)
                                    {
                                        milereturn = (int)state.SecretTitle;
                                        gamestate = (int)state.MileStoneAward;
                                    }
                                    if (Award[10] == true && ShoveProfile.Milestones[10] != true)
                                    {
                                        milereturn = (int)state.SecretTitle;
                                        gamestate = (int)state.MileStoneAward;
                                    }
                                }
                                
                            }
                            
                    }
                    }
                    else
                    {
                        if (POPreturn == 1)//if PLAYER1 was selected
                        {
                            player.release();
                            // The confirmed count leaves the pile, the turn passes to the other
                            // side, and the next selection is preset to 1, or to the whole pile
                            // when 3 or fewer remain. Example: with 5 left and 2 taken, 3 remain,
                            // so the next side starts with 3 selected.
                            Secretremain = Secretremain - secretselect;
                            Secretplayer = !Secretplayer;
                            secretselect = 1;
                            if (Secretremain <= 3) secretselect = Secretremain;
                            // Secretplayer has already flipped, so false here means player 1 made
                            // this take. Taking the last coin against HALBERT therefore wins Award
                            // 9.
                            if (Secretremain == 0 && SecretAI == true && Secretplayer == false)
                            {
                                Award[9] = true;
                                bool pause2 = true;
                                // After Award 9 is set, awards 0 to 9 are checked, and Award 10 is
                                // granted only when all ten are true.
                                for (int pause1 = 0; pause1 <= 9; pause1++)
                                {
                                    
                                    if (Award[pause1] == false) pause2 = false;
                                }
                                if (pause2 == true)
                                {
                                    Award[10] = true;
                                }
                            }

                            // Back to choosing; clearing HALBERTdone lets the computer pick again
                            // on its next turn.
                            POPstep = 0;
                            HALBERTdone = false;
                        }
                        else
                        {
                            // Any answer other than 1 drops the take, and the same side chooses
                            // again.
                            POPstep = 0;
                            HALBERTdone = false;
                        }
                    }
                    break;
                // SecretTitle is the mode screen of the hidden game. With Secretplayer true, A moves
                // on, X shows help, and B leaves for credits (Credits). With Secretplayer false, A
                // starts two-player, X starts against HALBERT, and B goes back.
                case state.SecretTitle:
                    // The checks below read the same buttons one after another, and the first
                    // matching one flips Secretplayer, so later checks in this case test the new
                    // value on the same frame. Each flip is followed at once by player.release(),
                    // before those later reads.
                    if(player.Abutton ==true && Secretplayer == true)
                    {
                        Secretplayer = false;
                        player.release();
                    }
                    if(player.Xbutton == true && Secretplayer ==true)
                    {
                        player.release();
                        // X on the first set opens the Thanks1 help page, which the triggers page
                        // through to Thanks3 in the tutorial block at the end.
                        TutorialPopup((int)help.Thanks1);
                    }
                    if (player.Bbutton == true && Secretplayer == false)
                    {
                        Secretplayer = true;
                        player.release();
                    }
                    if(player.Bbutton == true && Secretplayer ==true)
                    {
                        gamestate = (int)state.Credits;
                        player.release();
                    }
                    if(player.Abutton == true && Secretplayer == false)
                    {
                        // SecretAI decides whether the second side is HALBERT; Setup then prepares
                        // the coin game.
                        SecretAI = false;
                        gamestate = (int)state.SecretGame;
                        Setup();
                        player.release();
                    }
                    if (player.Xbutton == true && Secretplayer == false)
                    {
                        SecretAI = true;
                        gamestate = (int)state.SecretGame;
                        Setup();
                        player.release();
                    }



                    break;
                // intro is the intro animation. While pausetimer counts down, nothing moves.
                // Afterwards the two intro sprites advance each frame, and any pad may skip ahead.
                case state.intro:
                    //timer to show animation
                    if (pausetimer == 0)
                    {
                        // Once the countdown has finished, both intro sprites advance one step per
                        // frame. menuselect also grows by one on each of these frames, and this
                        // case does not read it.
                        auxsprite[(int)pic.moon].update(); //Moving
                        auxsprite[(int)pic.shack].update(); // Text Appears
                        menuselect++;


                        //wait for any button press
                        for (Microsoft.Xna.Framework.PlayerIndex temp = 0; temp <= Microsoft.Xna.Framework.PlayerIndex.Four; temp++)
                        {
                            if (Microsoft.Xna.Framework.Input.GamePad.GetState(temp).Buttons.A == Microsoft.Xna.Framework.Input.ButtonState.Pressed || Microsoft.Xna.Framework.Input.GamePad.GetState(temp).Buttons.Start == Microsoft.Xna.Framework.Input.ButtonState.Pressed)
                            {

                                gamestate = (int)state.intro2; //go to next screen prep
                                pausetimer = 0;
                                auxsprite[(int)pic.moon].intial(0f, -0.2f, 0f, -0.2f, 0f, 0f, 1f, 1f);//stop moving fast
                                auxsprite[(int)pic.shack].live = false;
                                Setup();
                                // This break leaves only the for loop, not the switch, so the
                                // end-of-animation check below still runs on this frame.
                                break;
                            }

                        }
                    }
                    else
                    {
                        // pausetimer counts down by one per frame. While it is above zero the
                        // sprites stay put and no pad is read.
                        pausetimer = pausetimer - 1;
                    }
                    //after animation is finished//don't wait for button press
                    if (auxsprite[(int)pic.moon].position.Y == auxsprite[(int)pic.moon].moveto.Y)
                    {
                        gamestate = (int)state.intro2;
                        Setup();
                    }
                    break;
                case state.intro2:

                    // The logo updates until its Y is no longer greater than moveto.Y. On the
                    // first frame that it is not, the wait screen starts; this case changes state
                    // without calling Setup.
                    if (auxsprite[(int)pic.Titlelogo].position.Y > auxsprite[(int)pic.Titlelogo].moveto.Y)
                    {//drop logo


                        auxsprite[(int)pic.Titlelogo].update();
                    }
                    else
                    {
                        gamestate = (int)state.introwait;
                        player.active = true;//allow normal input again //"Press Button to Start" appears
                        auxsprite[(int)pic.shack].live = false;//remove text
                    }
                    break;


                case state.introwait:
                    //Wait for  press then go to ProfileLoad screen
                    for (Microsoft.Xna.Framework.PlayerIndex temp = 0; temp <= Microsoft.Xna.Framework.PlayerIndex.Four; temp++)
                    {
                        if (Microsoft.Xna.Framework.Input.GamePad.GetState(temp).Buttons.A == Microsoft.Xna.Framework.Input.ButtonState.Pressed) //On any controller
                        {
                            NeedLoad = true;//used in Profile Load screen to try to load the profile
                            ControllingPlayer = temp; //set controller to one pressed
                            // The profile-load page (SignIn) then goes on to the save page
                            // (SelectStorage), which returns to Prosavereturn, the main menu.
                            Prosavereturn = (int)state.mainmenu;
                            gamestate = (int)state.SignIn;
                            Setup();
                            // mainmenu and newmenu count alpha down by one per frame, so this
                            // starts a fade of 256 frames.
                            alpha = 256;//for fade effect on next screen
                            break;
                        }
                    }
                    break;
                // mainmenu is the main menu. Stick and d-pad both step the selection, and it wraps
                // between 0 and menunumber.
                case state.mainmenu:
                    //menu
                    if(alpha >0)
                    {
                        // The fade value counts down to 0 and then stays there.
                        alpha = alpha - 1;
                    }
                    
                    // The stick and d-pad are read separately, so if both push the same way on one
                    // frame, the cursor moves two rows.
                    switch (player.sticky)
                    {
                        case "Up":
                            menuselect--;
                            break;
                        case "Down":
                            menuselect++;
                            break;
                    }

                    switch (player.dpad)
                    {
                        case "Up":
                            menuselect--;
                            break;
                        case "Down":
                            menuselect++;
                            break;
                    }
                    // The cursor wraps between the ends. Example with menunumber 5: Up on row 0
                    // gives -1, which becomes 5, and Down on row 5 gives 6, which becomes 0.
                    if (menuselect > menunumber) menuselect = 0;
                    if (menuselect < 0) menuselect = menunumber;

                    // Y resumes the quick save only when the profile has one and the device is
                    // connected. defaults() runs first and ShovePrep(QuickLoad) after it, and play
                    // resumes at the news page.
                    if (player.Ybutton == true && ShoveProfile.QuickSaveExists == true && Shovebox.IsConnected == true)
                    {
                        defaults();
                        ShovePrep((int)prep.QuickLoad);
                        gamestate = (int)state.newspage;
                        Setup();
                    }
                    // X opens the sign-in Guide with one pane, not limited to online profiles. It
                    // then sends the game through the save page, which returns here through
                    // Prosavereturn.
                    if (player.Xbutton == true)
                    {
                        Microsoft.Xna.Framework.GamerServices.Guide.ShowSignIn(1, false);
                        Prosavereturn = gamestate;
                        gamestate = (int)state.SelectStorage;
                        Setup();
                    }
                    if (player.Abutton == true)
                    {
                        // Row 0 opens mode select, and lastmenu[0] keeps the row.
                        if (menuselect == 0)
                        {
                            lastmenu[0] = menuselect;
                            gamestate = (int)state.newmenu;
                            Setup();
                            player.release();
                        }
                    }
                    if (player.Abutton == true)
                    {
                        // The last row asks to quit, and tryexit marks that the next popup answer
                        // belongs to this question.
                        if (menuselect == menunumber)
                        {
                            msgpop(true, "Really Quit?", "YES", "NO",3);
                            tryexit = true;
                        }
                    }
                    // The item order differs in trial mode. There, item 3 is credits and item 4
                    // the purchase screen (splashpage). In the full game, item 3 is Milestones and
                    // item 4 is credits.
                    if (player.Abutton == true)
                    {
                        // In trial mode ShowUpdate is cleared on every A press here, before the
                        // row is checked.
                        if(Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode ==true)
                        {
                            ShowUpdate = false;
                            if (menuselect == 1)
                            {
                                lastmenu[0] = menuselect;
                                gamestate = (int)state.howtoplay;
                                HTPreturn = (int)state.mainmenu;
                                Setup();
                                player.release();
                            }
                            if (menuselect == 2)
                            {
                                lastmenu[0] = menuselect;
                                gamestate = (int)state.Highscore;
                                adreturn = (int)state.mainmenu;
                                Hiscoretype = 0;
                                Setup();
                                player.release();
                            }
                            if (menuselect == 3)
                            {
                                lastmenu[0] = menuselect;
                                // Credits is entered here without Setup, unlike the other rows;
                                // the full-game credits row does the same.
                                gamestate = (int)state.Credits;
                                adreturn = (int)state.mainmenu;
                                player.release();
                            }
                            if (menuselect == 4)
                            {
                                lastmenu[0] = menuselect;
                                gamestate = (int)state.splashpage;
                                adreturn = (int)state.mainmenu;
                                Setup();
                                player.release();
                            }
                            if (menuselect == 5)
                            {
                                // Patch is entered without Setup or release.
                                gamestate = (int)state.Patch;
                            }
                        }
                        else
                        {
                            if (menuselect == 1)
                            {
                                lastmenu[0] = menuselect;
                                gamestate = (int)state.howtoplay;
                                HTPreturn = (int)state.mainmenu;
                                Setup();
                                player.release();
                            }
                            if (menuselect == 2)
                            {
                                lastmenu[0] = menuselect;
                                gamestate = (int)state.Highscore;
                                adreturn = (int)state.mainmenu;
                                Hiscoretype = 0;
                                Setup();
                                player.release();
                            }
                            if (menuselect == 3)
                            {
                                lastmenu[0] = menuselect;
                                gamestate = (int)state.Milestones;
                                adreturn = (int)state.mainmenu;
                                Setup();
                                player.release();
                            }
                            if (menuselect == 4)
                            {
                                lastmenu[0] = menuselect;
                                gamestate = (int)state.Credits;
                                adreturn = (int)state.mainmenu;
                                player.release();
                            }
                            if (menuselect == 5)
                            {
                                gamestate = (int)state.Patch;
                            }

                        }

                    }
                    // Every row is repainted black and the cursor row red on each frame, so
                    // menucolour must have at least menunumber + 1 entries.
                    for (int temp = 0; temp <= menunumber; temp++)
                    {
                        menucolour[temp] = Microsoft.Xna.Framework.Color.Black;

                    }
                    menucolour[menuselect] = Microsoft.Xna.Framework.Color.Red;
                    // The quit popup's answer arrives as POPstep 1. Answer 1 on the quit question
                    // exits in the full game. In trial mode it goes to the purchase screen with
                    // adreturn 0, which makes B there exit. Any other answer, or a popup that was
                    // not the quit question, just resets POPstep and tryexit.
                    if(POPstep == 1)
                    {
                        if(POPreturn == 1 && tryexit ==true)
                        {if(Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode ==true)
                            {
                                lastmenu[0] = menuselect;
                                gamestate = (int)state.splashpage;
                                adreturn = 0;
                                Setup();
                                player.release();
                                POPstep = 0;
                            }
                            else
                            {
                                Exit();
                            }
                        }
                        else
                        {
                            POPstep = 0;
                            tryexit = false;
                        }
                    }
                    break;
                // newmenu is mode select. Entries 0, 2 and 5 open their high-score screens in every
                // mode. Entries 1, 3 and 4 do so only in the full game; in trial mode they go to
                // the purchase screen. Entry 6 is the custom game.
                case state.newmenu:
                    // Same fade and wrapping navigation as the main menu.
                    if (alpha >0)
                    {
                        alpha = alpha - 1;
                    }
                    switch (player.sticky)
                    {
                        case "Up":
                            menuselect--;
                            break;
                        case "Down":
                            menuselect++;
                            break;
                    }
                    switch (player.dpad)
                    {
                        case "Up":
                            menuselect--;
                            break;
                        case "Down":
                            menuselect++;
                            break;
                    }
                    if (menuselect > menunumber) menuselect = 0;
                    if (menuselect < 0) menuselect = menunumber;

                    if (player.Bbutton == true)
                    {
                        gamestate = (int)state.mainmenu;
                        Setup();
                        player.release();
                    }
                    for (int temp = 0; temp <= menunumber; temp++)
                    {
                        menucolour[temp] = Microsoft.Xna.Framework.Color.Black;

                    }
                    menucolour[menuselect] = Microsoft.Xna.Framework.Color.Red;
                    // Hiscoretype 1 makes the high-score page start a game on A (see the Highscore
                    // case), and hiscoreshow records which mode's table to show. Rows above 6 do
                    // nothing.
                    if (player.Abutton == true )
                    {
                        ShowUpdate = false;
                        if (menuselect == 0)
                        {
                            
                            gamestate = (int)state.Highscore;
                            adreturn = (int)state.newmenu;
                            Hiscoretype = 1;
                            hiscoreshow = menuselect;
                            Setup();
                            player.release();
                        }
                        else
                        {
                            if (menuselect == 5)
                            {
                                
                                gamestate = (int)state.Highscore;
                                adreturn = (int)state.newmenu;
                                Hiscoretype = 1;
                                hiscoreshow = menuselect;
                                Setup();
                                player.release();
                            }
                            else
                            {
                                if (menuselect == 2)
                                {
                                    
                                    gamestate = (int)state.Highscore;
                                    adreturn = (int)state.newmenu;
                                    Hiscoretype = 1;
                                    hiscoreshow = menuselect;
                                    Setup();
                                    player.release();
                                }
                                else
                                {
                                    // Only entries 1, 3 and 4 reach here, because 0, 2 and 5 were
                                    // taken above, so menuselect < 5 covers exactly these three.
                                    if (menuselect < 5 && Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode == true)
                                    {
                                        
                                        gamestate = (int)state.splashpage;
                                        adreturn = (int)state.newmenu;
                                        Setup();
                                        player.release();
                                    }
                                    else
                                    {
                                        if (menuselect < 5 && Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode == false)
                                        {
                                            
                                            gamestate = (int)state.Highscore;
                                            adreturn = (int)state.newmenu;
                                            Hiscoretype = 1;
                                            hiscoreshow = menuselect;
                                            Setup();
                                            player.release();
                                        }
                                        else
                                        {
                                            // Entry 6 is the custom game; Customstep 0 starts its
                                            // wizard at the mode choice.
                                            if(menuselect == 6 && Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode == false)
                                            {
                                                
                                                gamestate = (int)state.custommenu;
                                                Customstep = 0;
                                                Setup();
                                                player.release(); 
                                            }
                                            else
                                            {
                                                if (menuselect == 6 && Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode == true)
                                                {
                                                    gamestate = (int)state.splashpage;
                                                    adreturn = (int)state.newmenu;
                                                    Setup();
                                                    player.release();
                                                }
                                            }
                                            
                                        }
                                    }
                                }
                            }


                        }
                        
                    }

                    break;
                // PricespageSelect is a dispatcher only. It sends the player to the office screen
                // (pricespagedodgy, Pricespagemed or Pricespagegood) for the office in
                // Gamemaster.pagesel, without waiting a frame.
                case state.PricespageSelect:
                    // SignedInGamers gives null for a pad with no profile, and the presence update
                    // is then skipped. The custom game wizard in this method assigns the presence
                    // value.
                    if(Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ControllingPlayer] != null)
                    {
                        Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ControllingPlayer].Presence.PresenceMode = presence;
                    }
                    

                    // Any other pagesel leaves gamestate unchanged, so the dispatcher runs again
                    // on the next frame.
                    switch (Gamemaster.pagesel)
                    {
                        case 0:
                            gamestate = (int)state.pricespagedodgy;
                            Setup();
                            break;
                        case 1:
                            gamestate = (int)state.Pricespagemed;
                            Setup();
                            break;
                        case 2:
                            gamestate = (int)state.Pricespagegood;
                            Setup();
                            break;
                    }

                    break;
                // pricespagedodgy, Pricespagemed and Pricespagegood are the same stock list drawn
                // for three offices. Only the cursor coordinates differ between them.
                case state.pricespagedodgy:
                    if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ControllingPlayer] != null)
                    {
                        Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ControllingPlayer].Presence.PresenceMode = presence;
                    }
                    switch (player.sticky)
                    {
                        case "Up":
                            menuselect--;
                            break;
                        case "Down":
                            menuselect++;
                            break;
                    }
                    switch (player.dpad)
                    {
                        case "Up":
                            menuselect--;
                            break;
                        case "Down":
                            menuselect++;
                            break;
                    }
                    if (menuselect > menunumber) menuselect = 0;
                    if (menuselect < 0) menuselect = menunumber;
                    // Each row from 0 to 6 places the cursor sprite at a fixed spot, 0.05 apart
                    // vertically; rows outside 0 to 6 leave it where it was.
                    switch (menuselect)
                    { 
                        //cursor for here
                        case 0:
                            auxsprite[(int)pic.curbarrel].intial(0.35f, 0.41f, 0f, 0f, 0f, 0f, 0.05f, 0.05f);
                            break;
                        case 1:
                            auxsprite[(int)pic.curbarrel].intial(0.35f, 0.46f, 0f, 0f, 0f, 0f, 0.05f, 0.05f);
                            break;
                        case 2:
                            auxsprite[(int)pic.curbarrel].intial(0.35f, 0.51f, 0f, 0f, 0f, 0f, 0.05f, 0.05f);
                            break;
                        case 3:
                            auxsprite[(int)pic.curbarrel].intial(0.35f, 0.56f, 0f, 0f, 0f, 0f, 0.05f, 0.05f);
                            break;
                        case 4:
                            auxsprite[(int)pic.curbarrel].intial(0.35f, 0.605f, 0f, 0f, 0f, 0f, 0.05f, 0.05f);
                            break;
                        case 5:
                            auxsprite[(int)pic.curbarrel].intial(0.35f, 0.65f, 0f, 0f, 0f, 0f, 0.05f, 0.05f);
                            break;
                        case 6:
                            auxsprite[(int)pic.curbarrel].intial(0.35f, 0.7f, 0f, 0f, 0f, 0f, 0.05f, 0.05f);
                            break;
                    }
                    // stocktrack follows the cursor on every frame, not only on A, so the
                    // highlighted stock is always the current one when a trade starts.
                    stocktrack = menuselect;//first item chosen becomes stock we are selling/buying
                    if (player.Abutton == true)
                    {
                        stocktrack = menuselect;
                        gamestate = (int)state.Stockpage;
                        Setup();
                        player.release();
                    }
                    // strtmnu remembers this screen, so resuming from the options menu returns
                    // here.
                    if (player.Start == true) //options menu
                    {
                        strtmnu = gamestate;
                        gamestate = (int)state.StartMenu;
                        Setup();
                        player.release();
                    }
                    // RT goes to the storage page and LT to the news page, each with Setup.
                    if (player.Rtrig == true) //news special to stocks
                    {
                        gamestate = (int)state.Property;
                        Setup();
                        player.release();
                    }
                    if (player.Ltrig == true) // MY store
                    {
                        gamestate = (int)state.newspage;
                        Setup();
                        player.release();
                    }



                    break;
                case state.Pricespagemed:
                    if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ControllingPlayer] != null)
                    {
                        Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ControllingPlayer].Presence.PresenceMode = presence;
                    }
                    switch (player.sticky)
                    {
                        case "Up":
                            menuselect--;
                            break;
                        case "Down":
                            menuselect++;
                            break;
                    }
                    switch (player.dpad)
                    {
                        case "Up":
                            menuselect--;
                            break;
                        case "Down":
                            menuselect++;
                            break;
                    }
                    if (menuselect > menunumber) menuselect = 0;
                    if (menuselect < 0) menuselect = menunumber;
                    switch (menuselect)
                    { 
                        //cursor for here
                        case 0:
                            auxsprite[(int)pic.curbarrel].intial(0.375f, 0.41f, 0f, 0f, 0f, 0f, 0.05f, 0.05f);
                            break;
                        case 1:
                            auxsprite[(int)pic.curbarrel].intial(0.375f, 0.46f, 0f, 0f, 0f, 0f, 0.05f, 0.05f);
                            break;
                        case 2:
                            auxsprite[(int)pic.curbarrel].intial(0.375f, 0.51f, 0f, 0f, 0f, 0f, 0.05f, 0.05f);
                            break;
                        case 3:
                            auxsprite[(int)pic.curbarrel].intial(0.375f, 0.56f, 0f, 0f, 0f, 0f, 0.05f, 0.05f);
                            break;
                        case 4:
                            auxsprite[(int)pic.curbarrel].intial(0.375f, 0.605f, 0f, 0f, 0f, 0f, 0.05f, 0.05f);
                            break;
                        case 5:
                            auxsprite[(int)pic.curbarrel].intial(0.375f, 0.65f, 0f, 0f, 0f, 0f, 0.05f, 0.05f);
                            break;
                        case 6:
                            auxsprite[(int)pic.curbarrel].intial(0.375f, 0.7f, 0f, 0f, 0f, 0f, 0.05f, 0.05f);
                            break;
                    }
                    stocktrack = menuselect;
                    if (player.Abutton == true)
                    {
                        stocktrack = menuselect;
                        gamestate = (int)state.Stockpage;
                        Setup();
                        player.release();
                    }
                    if (player.Start == true) //options menu
                    {
                        strtmnu = gamestate;
                        gamestate = (int)state.StartMenu;
                        Setup();
                        player.release();
                    }
                    if (player.Rtrig == true) 
                    {
                        gamestate = (int)state.Property;
                        Setup();
                        player.release();
                    }
                    if (player.Ltrig == true) 
                    {
                        gamestate = (int)state.newspage;
                        Setup();
                        player.release();
                    }
                    break;
                case state.Pricespagegood:
                    if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ControllingPlayer] != null)
                    {
                        Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ControllingPlayer].Presence.PresenceMode = presence;
                    }
                    switch (player.sticky)
                    {
                        case "Up":
                            menuselect--;
                            break;
                        case "Down":
                            menuselect++;
                            break;
                    }
                    switch (player.dpad)
                    {
                        case "Up":
                            menuselect--;
                            break;
                        case "Down":
                            menuselect++;
                            break;
                    }
                    if (menuselect > menunumber) menuselect = 0;
                    if (menuselect < 0) menuselect = menunumber;
                    switch (menuselect)
                    { 
                        //cursor for here
                        case 0:
                            // The rows on this office screen are spaced unevenly, from 0.36 down
                            // to 0.84.
                            auxsprite[(int)pic.curbarrel].intial(0.47f, 0.36f, 0f, 0f, 0f, 0f, 0.05f, 0.05f);
                            break;
                        case 1:
                            auxsprite[(int)pic.curbarrel].intial(0.47f, 0.44f, 0f, 0f, 0f, 0f, 0.05f, 0.05f);
                            break;
                        case 2:
                            auxsprite[(int)pic.curbarrel].intial(0.47f, 0.52f, 0f, 0f, 0f, 0f, 0.05f, 0.05f);
                            break;
                        case 3:
                            auxsprite[(int)pic.curbarrel].intial(0.47f, 0.61f, 0f, 0f, 0f, 0f, 0.05f, 0.05f);
                            break;
                        case 4:
                            auxsprite[(int)pic.curbarrel].intial(0.47f, 0.68f, 0f, 0f, 0f, 0f, 0.05f, 0.05f);
                            break;
                        case 5:
                            auxsprite[(int)pic.curbarrel].intial(0.47f, 0.76f, 0f, 0f, 0f, 0f, 0.05f, 0.05f);
                            break;
                        case 6:
                            auxsprite[(int)pic.curbarrel].intial(0.47f, 0.84f, 0f, 0f, 0f, 0f, 0.05f, 0.05f);
                            break;
                    }
                    stocktrack = menuselect;
                    if (player.Abutton == true)
                    {
                        stocktrack = menuselect;
                        gamestate = (int)state.Stockpage;
                        Setup();
                        player.release();
                    }
                    if (player.Start == true) //options menu
                    {
                        strtmnu = gamestate;
                        gamestate = (int)state.StartMenu;
                        Setup();
                        player.release();
                    }
                    if (player.Rtrig == true) 
                    {
                        gamestate = (int)state.Property;
                        Setup();
                        player.release();
                    }
                    if (player.Ltrig == true) 
                    {
                        gamestate = (int)state.newspage;
                        Setup();
                        player.release();
                    }
                    break;
                // Stockpage is the buy/sell choice for one stock. stockflick holds the neighbouring
                // stock indices for the trigger shortcuts, wrapping 0 to 6. For example,
                // stocktrack 0 gives 6 and 1.
                case state.Stockpage:
                    // The neighbours are computed on every frame from stocktrack, which assumes
                    // exactly seven stocks, 0 to 6. After LT or RT changes stocktrack, the next
                    // frame recomputes them.
                    stockflick[0] = stocktrack - 1;
                    stockflick[1] = stocktrack + 1;
                    if (stockflick[0] < 0) stockflick[0] = 6;
                    if (stockflick[1] > 6) stockflick[1] = 0;


                    // Left and right move between the two buttons, buy at row 0 and sell at row 1,
                    // with the usual wrap.
                    switch (player.stickx)
                    {
                        case "Left":
                            menuselect--;
                            break;
                        case "Right":
                            menuselect++;
                            break;
                    }
                    switch (player.dpad)
                    {
                        case "Left":
                            menuselect--;
                            break;
                        case "Right":
                            menuselect++;
                            break;
                    }
                    if (menuselect > menunumber) menuselect = 0;
                    if (menuselect < 0) menuselect = menunumber;
                    switch (menuselect)
                    {
                        case 0:
                            auxsprite[(int)pic.curbarrel].intial(0.3f, 0.8f, 0f, 0f, 0f, 0f, 0.09f, 0.09f);
                            break;
                        case 1:
                            auxsprite[(int)pic.curbarrel].intial(0.6f, 0.8f, 0f, 0f, 0f, 0f, 0.09f, 0.09f);
                            break;
                    
                    }
                    // stockbuy tells the trade screen which way the entered quantity applies.
                    if (player.Abutton == true)
                    {
                        if (menuselect == 0)
                        {
                            stockbuy = true;
                        }
                        else
                        {
                            stockbuy = false;
                        }
 
                        gamestate = (int)state.transaction;
                        Setup();
                        player.release();
                    }
                    // No Setup is called here; PricespageSelect calls it once it has picked an
                    // office.
                    if (player.Bbutton == true)
                    {
                        // Going back through the dispatcher (PricespageSelect) returns to whichever office
                        // screen the player owns.
                        gamestate = (int)state.PricespageSelect;
                        player.release();
                    }
                    // The triggers switch to the neighbouring stock in place, staying on this page
                    // without Setup.
                    if (player.Ltrig == true)
                    {
                        stocktrack = stockflick[0];
                        player.release();
                    }
                    if (player.Rtrig == true)
                    {
                        stocktrack = stockflick[1];
                        player.release();
                    }
                    if (player.Start == true) //options menu
                    {
                        strtmnu = gamestate;
                        gamestate = (int)state.StartMenu;
                        Setup();
                        player.release();
                    }
                    
                    break;
                // StartMenu is the in-game options menu. strtmnu holds the screen to return to.
                // Entry 6 saves, and the last entry quits to the main menu.
                case state.StartMenu:
                    switch (player.sticky)
                    {
                        case "Up":
                            menuselect--;
                            break;
                        case "Down":
                            menuselect++;
                            break;
                    }
                    switch (player.dpad)
                    {
                        case "Up":
                            menuselect--;
                            break;
                        case "Down":
                            menuselect++;
                            break;
                    }
                    if (menuselect > menunumber) menuselect = 0;
                    if (menuselect < 0) menuselect = menunumber;

                    // Row actions run only while no popup answer is pending (POPstep 0).
                    // lastmenu[1] keeps the chosen row, and each target's return field (HTPreturn
                    // or adreturn) is set to StartMenu so that B there comes back here.
                    if (player.Abutton == true && POPstep ==0)
                    {
                        switch (menuselect)
                        {
                            case 0:
                                lastmenu[1] = menuselect;
                                // Resume returns to the screen saved in strtmnu.
                                gamestate = strtmnu;
                                Setup();
                                player.release();
                                break;
                            case 1:
                                lastmenu[1] = menuselect;
                                gamestate = (int)state.howtoplay;
                                HTPreturn = (int)state.StartMenu;
                                Setup();
                                player.release();
                                break;
                            case 2:
                                lastmenu[1] = menuselect;
                                gamestate = (int)state.AudioPage;
                                adreturn = (int)state.StartMenu;
                                Setup();
                                player.release();
                                break;
                            case 3:
                                // In trial mode the Milestones row opens the purchase screen
                                // instead.
                                if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode == true)
                                {
                                    lastmenu[1] = menuselect;
                                    gamestate = (int)state.splashpage;
                                    adreturn = (int)state.StartMenu;
                                    Setup();
                                    player.release();
                                }
                                else
                                {
                                    lastmenu[1] = menuselect;
                                    gamestate = (int)state.Milestones;
                                    adreturn = (int)state.StartMenu;
                                    Setup();
                                    player.release();
                                }
                                break;
                            case 4:
                                lastmenu[1] = menuselect;
                                gamestate = (int)state.Highscore;
                                adreturn = (int)state.StartMenu;
                                // Hiscoretype 0 opens the high-score page in browse mode, where
                                // left and right flip between the six mode tables.
                                Hiscoretype = 0;
                                Setup();
                                player.release();
                                break;

                            case 5:
                                lastmenu[1] = menuselect;
                                gamestate = (int)state.Credits;
                                adreturn = (int)state.StartMenu;
                                Setup();
                                player.release();
                                break;
                            case 6:
                                // Quick save needs the device to be connected and QuickTest to be
                                // set. ShovePrep(Quicksave) runs before ShoveIt(SaveProfile), and
                                // the game returns to the main menu only if FAIL is still unset
                                // afterwards; otherwise the options menu stays open.
                                if (Shovebox.IsConnected && QuickTest == true)
                                {
                                    ShovePrep((int)prep.Quicksave);
                                    ShoveIt((int)shovetype.SaveProfile);
                                    if (FAIL != true)
                                    {
                                        gamestate = (int)state.mainmenu;
                                        Setup();
                                    }
                                }
                                else
                                {
                                    
                                    // The first failure shows "Device Failed" and clears
                                    // QuickTest, so later tries in this case show the second
                                    // message instead.
                                    if (QuickTest == true)
                                    {
                                        msgpop(false, "Device Failed", "      Saving Disabled", "", 0);
                                        QuickTest = false;
                                    }
                                    else
                                    {
                                        msgpop(false, "Save Disabled", "That will teach you not", "  to mess with the MU!", 0);
                                    }
                                }
                                break;

                        }
                    }
                    // B and Start both resume the game and clear the remembered row.
                    if (player.Bbutton == true)
                    {
                        lastmenu[1] = 0;
                        gamestate = strtmnu;
                        Setup();
                        player.release();
                    }
                    if (player.Start == true)
                    {
                        lastmenu[1] = 0;
                        gamestate = strtmnu;
                        Setup();//back to game
                        player.release();
                    }

                    if (player.Abutton == true)
                    {
                        // The break runs for any A press while POPstep is 0, not only on the last
                        // row, so on that frame A never reaches the colouring below.
                        if (POPstep == 0)
                        {
                            if (menuselect == menunumber)
                            {
                                msgpop(true, "Quit to Main Menu?", "Ok", "Cancel",3);
                            }
                            

                            
                            // This break leaves StartMenu at once, so on the frame the quit popup
                            // opens the POPstep handling and recolouring below do not run.
                            break;
                        }
                    }
                    // Answer 1 to the quit popup returns to the main menu with alpha 255 for its
                    // fade, and any other answer just clears POPstep. Row 6's save messages also
                    // raise POPstep when dismissed with A, and it is cleared here so that A works
                    // on the rows again.
                    if (POPstep == 1)
                    {
                        if (menuselect == menunumber)
                        {
                            if (POPreturn == 1)
                            {
                                lastmenu[0] = 0;
                                lastmenu[1] = 0;
                                gamestate = (int)state.mainmenu;
                                Setup();
                                player.release();
                                alpha = 255;
                                POPstep = 0;
                            }
                            else
                            {
                                POPstep = 0;
                            }
                        }
                        if (menuselect == 6)
                        {
                            POPstep = 0;
                        }


                    }
                    for (int temp = 0; temp <= menunumber; temp++)
                    {
                        menucolour[temp] = Microsoft.Xna.Framework.Color.Brown;

                    }
                    // Rows are repainted brown with the cursor in red; a menuselect of 99 is
                    // skipped so that it is never used as an index.
                    if (menuselect != 99)
                    {
                        menucolour[menuselect] = Microsoft.Xna.Framework.Color.Red;
                    }
                    break;
                // transaction is the quantity entry for a trade. The amount can come from the triggers,
                // the on-screen digit pad (0 to 9, 10 = delete, 11 = max, 12 = confirm) or a
                // chat-pad keyboard.
                case state.transaction:
                    switch (player.stickx)
                    {
                        case "Left":
                            menuselect--;
                            break;
                        case "Right":
                            menuselect++;
                            break;
                    }
                    switch (player.dpad)
                    {
                        case "Left":
                            menuselect--;
                            break;
                        case "Right":
                            menuselect++;
                            break;
                    }
                    // The analog step grows with the amount already entered: below 50 it is 1, 50
                    // to 199 gives 2, 200 to 499 gives 3, 500 to 749 gives 4, 750 to 999 gives 5,
                    // and 1000 or more gives 10.
                    int tempmult = 0;
                    if (transamount < 50)
                    {
                        tempmult = 1;
                    }
                    if (transamount < 200 && transamount >= 50)
                    {
                        tempmult = 2;
                    }
                    if (transamount < 500 && transamount >= 200)
                    {
                        tempmult = 3;
                    }
                    if (transamount < 750 && transamount >= 500)
                    {
                        tempmult = 4;
                    }
                    if (transamount < 1000 && transamount >= 750)
                    {
                        tempmult = 5;
                    }
                    if (transamount >= 1000)
                    {
                        tempmult = 10;
                    }

                    // A light pull, above 0 but below 0.2, counts frames in pausetimer and changes
                    // the amount by 1 on every tenth frame, for fine control. pausetimer is the
                    // same field the intro and splash screens use as their timer.
                    if (Microsoft.Xna.Framework.Input.GamePad.GetState(ControllingPlayer).Triggers.Right > 0 && Microsoft.Xna.Framework.Input.GamePad.GetState(ControllingPlayer).Triggers.Right < 0.2 && transamount < transmax)
                    {
                        pausetimer++;
                        if (pausetimer == 10)
                        {
                            pausetimer = 0;
                            transamount++;
                        }
                    }
                    if (Microsoft.Xna.Framework.Input.GamePad.GetState(ControllingPlayer).Triggers.Left > 0 && Microsoft.Xna.Framework.Input.GamePad.GetState(ControllingPlayer).Triggers.Left < 0.2 && transamount > 0)
                    {
                        pausetimer++;
                        if (pausetimer == 10)
                        {
                            pausetimer = 0;
                            transamount--;
                        }
                    }
                    // A firmer pull adds the trigger value times the tier on each frame,
                    // truncated, with a minimum of 1. Example: an amount of 300 gives tier 3; a
                    // 0.25 pull gives 0.75, truncated to 0, so 1 is added; a full pull adds 3. The
                    // result is capped at transmax.
                    if (Microsoft.Xna.Framework.Input.GamePad.GetState(ControllingPlayer).Triggers.Right >= 0.2 && transamount < transmax)
                    {
                        transamount = transamount + (int)(Microsoft.Xna.Framework.Input.GamePad.GetState(ControllingPlayer).Triggers.Right * tempmult);
                        if ((int)(Microsoft.Xna.Framework.Input.GamePad.GetState(ControllingPlayer).Triggers.Right * tempmult) < 1)
                        {
                            transamount++;
                        }
                        if (transamount > transmax)
                        {
                            transamount = transmax;
                        }
                    }
                    // The left trigger mirrors this downward and stops at 0.
                    if (Microsoft.Xna.Framework.Input.GamePad.GetState(ControllingPlayer).Triggers.Left >= 0.2 && transamount > 0)
                    {
                        transamount = transamount - (int)(Microsoft.Xna.Framework.Input.GamePad.GetState(ControllingPlayer).Triggers.Left * tempmult);
                        if ((int)(Microsoft.Xna.Framework.Input.GamePad.GetState(ControllingPlayer).Triggers.Left * tempmult) < 1)
                        {
                            transamount--;
                        }
                        if (transamount < 0)
                        {
                            transamount = 0;
                        }
                    }
                    if (menuselect > menunumber) menuselect = 0;
                    if (menuselect < 0) menuselect = menunumber;
                    // X drops the last digit by integer division; for example, 1234 becomes 123.
                    if (player.Xbutton == true)
                    {
                        transamount = transamount / 10;
                        player.release();
                    }
                    // Y fills in the maximum and moves the cursor to the confirm key (12), so one
                    // more A confirms.
                    if (player.Ybutton == true)
                    {
                        transamount = transmax;
                        player.release();
                        menuselect = 12;
                    }
                    // Start confirms a nonzero amount up to transmax. The stock's purchase or sell
                    // call runs first, and cash is then changed by the amount times
                    // stock[stocktrack].value as read after that call; both paths lead back to the
                    // buy/sell page.
                    if (player.Start == true && transamount <= transmax && transamount > 0 && stockbuy ==true)
                    {
                        stock[stocktrack].purchase((int)transamount);
                        cash = cash - (stock[stocktrack].value * transamount);
                        gamestate = (int)state.Stockpage;
                        Setup();
                    }
                    if (player.Start == true && transamount <= transmax && transamount > 0 && stockbuy ==false)
                    {
                        stock[stocktrack].sell((int)transamount);
                        cash = cash + (stock[stocktrack].value * transamount);
                        gamestate = (int)state.Stockpage;
                        Setup();
                    }
                    // Start with an amount of 0 leaves without a trade. With an amount above
                    // transmax, none of the three Start checks match and nothing happens.
                    if (player.Start == true && transamount == 0)
                    {
                        gamestate = (int)state.Stockpage;
                        Setup();
                        player.release();
                    }
                    if (player.Abutton == true)
                    {
                        // A on keys 0 to 9 appends that digit, so 12 followed by 3 becomes 123.
                        // The 17-digit check stops appending once the amount reaches that size, so
                        // the last append yields at most 18 digits.
                        if (menuselect <= 9 && transamount < 99999999999999999)
                        {
                            transamount = transamount * 10;
                            transamount = transamount + menuselect;
                            player.release();
                        }
                        // Key 10 deletes the last digit, and key 11 fills in transmax and moves to
                        // confirm, the same as X and Y.
                        if (menuselect == 10)
                        {
                            transamount = transamount / 10;
                            player.release();
                        }
                        if (menuselect == 11)
                        {
                            transamount = transmax;
                            player.release();
                            menuselect = 12;
                        }
                        // Key 12 confirms under the same rules as Start.
                        if (menuselect == 12 && transamount <= transmax && transamount > 0 && stockbuy == true)
                        {
                            stock[stocktrack].purchase((int)transamount);
                            cash = cash - (stock[stocktrack].value * transamount);
                            gamestate = (int)state.Stockpage;
                            Setup();
                        }
                        if (menuselect == 12 && transamount <= transmax && transamount > 0 && stockbuy == false)
                        {
                            stock[stocktrack].sell((int)transamount);
                            cash = cash + (stock[stocktrack].value * transamount);
                            gamestate = (int)state.Stockpage;
                            Setup();
                        }
                        if (menuselect == 12 && transamount == 0)
                        {
                            gamestate = (int)state.Stockpage;
                            Setup();
                            player.release();
                        }
                    }
                    
                    // The chat-pad digits use a latch. A key is accepted only while lastkey is
                    // None, and lastkey then blocks further keys until that key is up again, so
                    // holding a key enters one digit. Keys pressed together on one frame are
                    // appended in the order 0 to 9, then Back.
                    if (lastkey == Microsoft.Xna.Framework.Input.Keys.None)
                    {
                        // Digits typed on the keyboard are not held to the 17-digit check used by
                        // the on-screen pad.
                        if (Microsoft.Xna.Framework.Input.Keyboard.GetState(ControllingPlayer).IsKeyDown(Microsoft.Xna.Framework.Input.Keys.D0)) { transamount = transamount * 10; transamount = transamount + 0; lastkey = Microsoft.Xna.Framework.Input.Keys.D0; }
                        if (Microsoft.Xna.Framework.Input.Keyboard.GetState(ControllingPlayer).IsKeyDown(Microsoft.Xna.Framework.Input.Keys.D1)) { transamount = transamount * 10; transamount = transamount + 1; lastkey = Microsoft.Xna.Framework.Input.Keys.D1; }
                        if (Microsoft.Xna.Framework.Input.Keyboard.GetState(ControllingPlayer).IsKeyDown(Microsoft.Xna.Framework.Input.Keys.D2)) { transamount = transamount * 10; transamount = transamount + 2; lastkey = Microsoft.Xna.Framework.Input.Keys.D2; }
                        if (Microsoft.Xna.Framework.Input.Keyboard.GetState(ControllingPlayer).IsKeyDown(Microsoft.Xna.Framework.Input.Keys.D3)) { transamount = transamount * 10; transamount = transamount + 3; lastkey = Microsoft.Xna.Framework.Input.Keys.D3; }
                        if (Microsoft.Xna.Framework.Input.Keyboard.GetState(ControllingPlayer).IsKeyDown(Microsoft.Xna.Framework.Input.Keys.D4)) { transamount = transamount * 10; transamount = transamount + 4; lastkey = Microsoft.Xna.Framework.Input.Keys.D4; }
                        if (Microsoft.Xna.Framework.Input.Keyboard.GetState(ControllingPlayer).IsKeyDown(Microsoft.Xna.Framework.Input.Keys.D5)) { transamount = transamount * 10; transamount = transamount + 5; lastkey = Microsoft.Xna.Framework.Input.Keys.D5; }
                        if (Microsoft.Xna.Framework.Input.Keyboard.GetState(ControllingPlayer).IsKeyDown(Microsoft.Xna.Framework.Input.Keys.D6)) { transamount = transamount * 10; transamount = transamount + 6; lastkey = Microsoft.Xna.Framework.Input.Keys.D6; }
                        if (Microsoft.Xna.Framework.Input.Keyboard.GetState(ControllingPlayer).IsKeyDown(Microsoft.Xna.Framework.Input.Keys.D7)) { transamount = transamount * 10; transamount = transamount + 7; lastkey = Microsoft.Xna.Framework.Input.Keys.D7; }
                        if (Microsoft.Xna.Framework.Input.Keyboard.GetState(ControllingPlayer).IsKeyDown(Microsoft.Xna.Framework.Input.Keys.D8)) { transamount = transamount * 10; transamount = transamount + 8; lastkey = Microsoft.Xna.Framework.Input.Keys.D8; }
                        if (Microsoft.Xna.Framework.Input.Keyboard.GetState(ControllingPlayer).IsKeyDown(Microsoft.Xna.Framework.Input.Keys.D9)) { transamount = transamount * 10; transamount = transamount + 9; lastkey = Microsoft.Xna.Framework.Input.Keys.D9; }
                        if (Microsoft.Xna.Framework.Input.Keyboard.GetState(ControllingPlayer).IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Back)) { transamount = transamount / 10; lastkey = Microsoft.Xna.Framework.Input.Keys.Back; }

                    }
                    else
                    {
                        // Only the remembered key is watched, and the latch opens when it is
                        // released.
                        if (Microsoft.Xna.Framework.Input.Keyboard.GetState(ControllingPlayer).IsKeyUp(lastkey))
                        {
                            lastkey = Microsoft.Xna.Framework.Input.Keys.None;
                        }
                    }
                   
                    
                    // B cancels back to the buy/sell page without applying the amount.
                    if (player.Bbutton == true)
                    {
                        gamestate = (int)state.Stockpage;
                        Setup();
                        player.release();
                    }

                    for (int select = 0; select <= menunumber; select++)
                    {
                        menucolour[select] = Microsoft.Xna.Framework.Color.Brown;
                    }
                    menucolour[menuselect] = Microsoft.Xna.Framework.Color.Red;
                    // Digit keys 0 to 9 sit 0.05 apart, from x 0.055 to 0.505, while delete, max
                    // and confirm have their own x positions. Numberpad uses the same layout.
                    switch (menuselect)
                    {
                        case 0:
                            auxsprite[(int)pic.Abutton].intial(0.055f, 0.68f, 0f, 0f, 0f, 0f, 0.045f, 0.06f);
                            break;
                        case 1:
                            auxsprite[(int)pic.Abutton].intial(0.105f, 0.68f, 0f, 0f, 0f, 0f, 0.045f, 0.06f);
                            break;
                        case 2:
                            auxsprite[(int)pic.Abutton].intial(0.155f, 0.68f, 0f, 0f, 0f, 0f, 0.045f, 0.06f);
                            break;
                        case 3:
                            auxsprite[(int)pic.Abutton].intial(0.205f, 0.68f, 0f, 0f, 0f, 0f, 0.045f, 0.06f);
                            break;
                        case 4:
                            auxsprite[(int)pic.Abutton].intial(0.255f, 0.68f, 0f, 0f, 0f, 0f, 0.045f, 0.06f);
                            break;
                        case 5:
                            auxsprite[(int)pic.Abutton].intial(0.305f, 0.68f, 0f, 0f, 0f, 0f, 0.045f, 0.06f);
                            break;
                        case 6:
                            auxsprite[(int)pic.Abutton].intial(0.355f, 0.68f, 0f, 0f, 0f, 0f, 0.045f, 0.06f);
                            break;
                        case 7:
                            auxsprite[(int)pic.Abutton].intial(0.405f, 0.68f, 0f, 0f, 0f, 0f, 0.045f, 0.06f);
                            break;
                        case 8:
                            auxsprite[(int)pic.Abutton].intial(0.455f, 0.68f, 0f, 0f, 0f, 0f, 0.045f, 0.06f);
                            break;
                        case 9:
                            auxsprite[(int)pic.Abutton].intial(0.505f, 0.68f, 0f, 0f, 0f, 0f, 0.045f, 0.06f);
                            break;
                        case 10:
                            auxsprite[(int)pic.Abutton].intial(0.65f, 0.68f, 0f, 0f, 0f, 0f, 0.045f, 0.06f);
                            break;
                        case 11:
                            auxsprite[(int)pic.Abutton].intial(0.79f, 0.68f, 0f, 0f, 0f, 0f, 0.045f, 0.06f);
                            break;
                        case 12:
                            auxsprite[(int)pic.Abutton].intial(0.885f, 0.68f, 0f, 0f, 0f, 0f, 0.045f, 0.06f);
                            break;
                    }
                    break;
                // Nextday ends the day. A runs NewDay unless prevent is set.
                case state.Nextday:
                    if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ControllingPlayer] != null)
                    {
                        Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ControllingPlayer].Presence.PresenceMode = presence;
                    }
                    if (player.Start == true) //options menu
                    {
                        strtmnu = gamestate;
                        gamestate = (int)state.StartMenu;
                        Setup();
                        player.release();
                    }
                    // LT goes back to the storage page.
                    if (player.Ltrig == true)
                    {
                        gamestate = (int)state.Property;
                        Setup();
                        player.release();
                    }
                    if (player.Abutton == true && prevent == false)
                    {
                        // This case leaves the screen change to NewDay; it neither changes
                        // gamestate nor releases A itself.
                        NewDay();

                    }
                    break;
                case state.newspage:
                    if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ControllingPlayer] != null)
                    {
                        Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ControllingPlayer].Presence.PresenceMode = presence;
                    }
                    // RT goes through the office dispatcher to the player's stock list.
                    if (player.Rtrig == true)
                    {
                        gamestate = (int)state.PricespageSelect;
                        Setup();
                        player.release();
                    }
                    if (player.Start == true) //options menu
                    {
                        gamestate = (int)state.StartMenu;
                        strtmnu = (int)state.newspage;
                        Setup();
                        player.release();
                    }

                    break;
                // splashpage is the purchase/splash screen. adreturn 0 means it was reached from
                // quitting in trial mode, so B there exits the game. Outside trial mode the 0 is
                // turned into a return to mainmenu.
                case state.splashpage:
                    // Outside trial mode an adreturn of 0 is changed to mainmenu on every frame,
                    // so B cannot exit there. Because 0 is the exit marker, a state whose value is
                    // 0 cannot serve as a return target for this screen.
                    if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode != true && adreturn == 0) //if not in trial mode don't show the ad
                    {
                        adreturn = (int)state.mainmenu;
                    }
                    // Paging by hand restarts the 1000-frame auto-advance countdown.
                    if (player.Rtrig == true || player.dpad == "Right" || player.stickx == "Right")
                    {
                        splashtext = splashtext + 1;
                        pausetimer = 1000;
                    }
                    if (player.Ltrig == true || player.dpad == "Left" || player.stickx == "Left")
                    {
                        splashtext = splashtext - 1;
                        pausetimer = 1000;
                    }
                    // An adreturn of 0 makes B call Exit(); the return check below still runs on
                    // the same frame.
                    if (player.Bbutton == true && adreturn == 0)
                    {
                        Exit();
                    }
                    if (player.Bbutton == true)
                    {
                        gamestate = adreturn; Setup();
                        player.release();
                        alpha = 256;
                    }
                    // Every 1000 frames without paging, the text advances by one, and splashtext
                    // then wraps over 0 to 6. Example: 6 plus one gives 7, which wraps to 0.
                    if (pausetimer == 0)
                    {
                        splashtext = splashtext + 1;
                        pausetimer = 1000;
                    }
                    else
                    {
                        pausetimer = pausetimer - 1;
                    }
                    if (splashtext > 6)
                    {
                        splashtext = 0;
                    }
                    else
                        if (splashtext < 0)
                        {
                            splashtext = 6;
                        }
                    // A opens the marketplace only for a signed-in profile that is allowed to buy
                    // content; otherwise a popup asks for a suitable profile.
                    if (player.Abutton == true && Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode == true)
                    {
                        Microsoft.Xna.Framework.GamerServices.SignedInGamer gamer = Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ControllingPlayer];
                        if (gamer != null && gamer.Privileges.AllowPurchaseContent == true)
                        {
                            Microsoft.Xna.Framework.GamerServices.Guide.ShowMarketplace(ControllingPlayer);
                        }
                        else //show popup saying you can't purchase content
                        {
                            msgpop(false, "Please Sign In", "With An Unrestricted", "Profile to purchase",0);
                        }
                    }
                    // When that popup is answered with A, the sign-in Guide opens. If ShowSignIn
                    // throws, POPstep stays at 1 and the call is tried again on the next frame.
                    if(POPstep == 1)
                    {
                        try
                        {
                        Microsoft.Xna.Framework.GamerServices.Guide.ShowSignIn(1, false);
                        POPstep = 0;
                        }
                        catch
                        { POPstep = 1; }
                    }




                    break;
                case state.Property: //Storage rack
                    if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ControllingPlayer] != null)
                    {
                        Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ControllingPlayer].Presence.PresenceMode = presence;
                    }
                    // The totals are rebuilt on every frame from the nine stores 0 to 8: capacity
                    // is storeamt times count, risk is storisk times count, and debt is rentcost
                    // times count. Example: two of a store with storeamt 500 and rentcost 20 add
                    // 1000 space and 40 debt.
                    SpaceMax = 0;
                    coprisk = 0;
                    debt = 0;
                    for (int pausetemp = 0; pausetemp <= 8; pausetemp++)
                    {
                        if(storeown[pausetemp] >0)
                        {
                            SpaceMax = SpaceMax + (storeamt[pausetemp] * storeown[pausetemp]);
                            coprisk = coprisk + (storisk[pausetemp] * storeown[pausetemp]);
                            debt = debt + (rentcost[pausetemp] * storeown[pausetemp]);
                        }
                    }
                    // With rent off, space is a flat 37250 and there is no debt, while risk still
                    // comes from the loop.
                    if(Gamemaster.rent ==false)
                    {
                        SpaceMax = 37250;
                        debt = 0;
                    }
                    // scribble holds the "used/ max" space text for this page.
                    scribble = SpaceUsed.ToString() + "/ " + SpaceMax.ToString();
                    switch (player.sticky)
                    {
                        case "Up":
                            menuselect--;
                            break;
                        case "Down":
                            menuselect++;
                            break;
                    }
                    switch (player.dpad)
                    {
                        case "Up":
                            menuselect--;
                            break;
                        case "Down":
                            menuselect++;
                            break;
                    }
                    if (menuselect > menunumber) menuselect = 0;
                    if (menuselect < 0) menuselect = menunumber;
                    if (player.Start == true) //options menu

                    {
                        strtmnu = gamestate;
                        gamestate = (int)state.StartMenu;
                        Setup();
                        player.release();
                    }
                    // No Setup is called here; the office dispatcher prepares the list page.
                    if (player.Ltrig == true)
                    {
                        gamestate = (int)state.PricespageSelect;
                        player.release();
                    }
                    if (player.Rtrig == true)
                    {
                        gamestate = (int)state.Nextday;
                        Setup();
                        player.release();
                    }
                    for (int temp = 0; temp <= menunumber; temp++)
                    {
                        menucolour[temp] = Microsoft.Xna.Framework.Color.Brown;

                    }
                    menucolour[menuselect] = Microsoft.Xna.Framework.Color.Red;
                    // The second if has no braces of its own and belongs to the A check. Rows 0 to
                    // 2 are offices (only one is rented, tracked in Gamemaster.nextpagesel), rows
                    // 3 to 5 are stores that stack up to 25, and rows 6 and above are single items
                    // that are rented or returned.
                    if(player.Abutton ==true)
                    if (POPstep == 0)
                    {
                        
                        // Picking the office already held only shows a message.
                        if (menuselect < 3 && menuselect == Gamemaster.nextpagesel) { msgpop(false, "", "You are already renting", "the " + menuoptions[menuselect], 0); }
                        if (menuselect < 3 && menuselect != Gamemaster.nextpagesel && Gamemaster.rent == true) { msgpop(true, menuoptions[menuselect], "RENT", "CANCEL", 3); player.release(); }
                        if (menuselect < 3 && menuselect != Gamemaster.nextpagesel && Gamemaster.rent == false) { msgpop(false, "", "You can't change offices", "in this mode...", 0); player.release(); }
                    
                        if(menuselect >2 && menuselect <6 && Gamemaster.rent ==true) { msgpop(true, menuoptions[menuselect], "RENT", "VACATE", 3); }
                        if (menuselect > 2 && menuselect < 6 && Gamemaster.rent == false) { msgpop(false, "", "You can't rent this", "in this mode...", 0); }
                       
                       if(menuselect >5)
                            {
                            msgpop(true, menuoptions[menuselect], "RENT", "RETURN", 3);
                        }

                        

                    }
                    // With rent off, rows 0 to 5 only show messages, and clearing POPstep on every
                    // frame here means any answer to them is never acted on below.
                    if (menuselect < 6 && Gamemaster.rent == false) { POPstep = 0; }
                    if (POPstep ==1)
                    {
                       // Office 0 only needs room for the current stock and has no cost check. The
                       // space after the move is SpaceMax minus the current office's space plus
                       // the new office's. Example: SpaceMax 2000, current office 1000, new office
                       // 500 and 1200 used give 1500, which is enough.
                       if(menuselect == 0 && menuselect != Gamemaster.nextpagesel) //Office rent check for trial mode regular mode stock checks
                        {
                            if (POPreturn ==1)
                            {
                                if (SpaceMax - storeamt[Gamemaster.nextpagesel] + storeamt[menuselect] >= SpaceUsed)
                                {
                                    // The old office's count is cleared and the new one set.
                                    // Gamemaster.nextpagesel changes now, while the message tells
                                    // the player the move happens the next day.
                                    storeown[Gamemaster.nextpagesel] = 0;
                                    Gamemaster.nextpagesel = menuselect;
                                    storeown[menuselect] =1;
                                    msgpop(false, menuoptions[menuselect] + " rented", "You move in tommorow", "", 0);
                               
                                }
                                else
                                {
                                    msgpop(false, "You have too much", "stock to rent this. ", "Please sell some first.", 0);
                              
                                }
                           
                            }
                            else
                                if(POPreturn ==2)
                            { POPstep = 0; }
                        }
                        // Offices 1 and 2 also require that the player can afford the rent.
                        if(menuselect <3 && menuselect >0 && menuselect != Gamemaster.nextpagesel)
                        {
                            if (POPreturn == 1)//regular office rent check
                            {
                                // Worth is cash plus the value of every holding whose value is
                                // positive, minus the rent already owed. Example: cash 500,
                                // holdings 300 and debt 200 give 600, so a rent of up to 600 is
                                // allowed.
                                long paytemp = cash;
                                for (int temp = 0; temp <= 6; temp++)
                                {
                                    if(stock[temp].owned * stock[temp].value >0)
                                    {
                                        paytemp = paytemp + (stock[temp].owned * stock[temp].value);
                                    }
                                    
                                }
                                paytemp = paytemp - debt;

                                if (paytemp >= rentcost[menuselect] && SpaceMax - storeamt[Gamemaster.nextpagesel] + storeamt[menuselect] >= SpaceUsed)
                                {
                                    storeown[Gamemaster.nextpagesel] = 0;
                                    Gamemaster.nextpagesel = menuselect;
                                    storeown[menuselect] = 1;
                                    msgpop(false, menuoptions[menuselect] + " rented", "You move in tommorow", "",0);

                                }
                                else
                                {
                                    // When both checks fail, only the cost message is shown,
                                    // because the space message needs affordability to pass.
                                    if(paytemp < rentcost[menuselect])
                                    {
                                        msgpop(false, "You cannot afford", "to rent " + menuoptions[menuselect], "at the moment",0);

                                    }
                                    else
                                        
                                    if (SpaceMax - storeamt[Gamemaster.nextpagesel] + storeamt[menuselect] < SpaceUsed)
                                    {
                                        msgpop(false, "You have too much", "stock to rent this. ", "Please sell some first.",0);

                                    }
                                }

                            }
                            else
                                if (POPreturn == 2)
                            { POPstep = 0; }
                        }
                        // Choosing the current office again ends the popup sequence.
                        if (menuselect < 3 && menuselect == Gamemaster.nextpagesel) { POPstep = 0; }//do nothing if rented or renting
                        if(menuselect >2 && menuselect < 6)
                        {


                            if (POPreturn == 1)
                            {
                                // Each store type is capped at 25 units.
                                if (menuselect >2 && menuselect < 6 && storeown[menuselect] >= 25)
                                {
                                    msgpop(false, "", "You can't rent", "anymore " + menuoptions[menuselect] + "s", 0);
                                    
                                }
                                else
                                {
                                    // Same worth check as for offices; a new unit counts at once.
                                    long paytemp = cash;
                                    for (int temp = 0; temp <= 6; temp++)
                                    {
                                        if (stock[temp].owned * stock[temp].value > 0)
                                        {
                                            paytemp = paytemp + (stock[temp].owned * stock[temp].value);
                                        }

                                    }
                                    paytemp = paytemp - debt;
                                    if(paytemp >= rentcost[menuselect])
                                    {
                                        storeown[menuselect]++;
                                        msgpop(false, menuoptions[menuselect] + " rented","You can use it now and","be charged tommorow",0);
                                    }
                                    else
                                        if (paytemp < rentcost[menuselect])
                                    {
                                        msgpop(false, "You cannot afford", "to rent " + menuoptions[menuselect], "at the moment",0);
                                    }
                                }
                            }
                            else
                                if (POPreturn == 2)
                            {
                                // The second button vacates one unit, but only if one is held and
                                // the space left after removing it still covers the stock in use.
                                // Example: SpaceMax 3000, a 500 unit and 2600 used give 2500,
                                // which is too little.
                                if (storeown[menuselect] > 0 && SpaceMax - storeamt[menuselect] >= SpaceUsed)
                                {
                                    storeown[menuselect]--;
                                    msgpop(false, menuoptions[menuselect] + " vacated", "You will no longer", "be charged for it", 0);
                                }
                                else
                                {
                                    if (storeown[menuselect] == 0)
                                    {
                                        msgpop(false, "You aren't currently", "renting " + menuoptions[menuselect],"",0);
                                    }
                                    if(SpaceMax - storeamt[menuselect] < SpaceUsed)
                                    {
                                        msgpop(false, "You have too much", "stock to vacate this. ", "Please sell some first.", 0);

                                    }
                                }

                            }
                           
                        }
                        if(menuselect >5)
                        {
                            if (POPreturn == 1)
                            {
                                // Single items can be held only once, so renting needs none held.
                                // The worth sum here adds every holding without the positive-value
                                // filter.
                                if (storeown[menuselect] == 0)
                                {
                                    long paytemp = cash;
                                    for (int temp = 0; temp <= 6; temp++)
                                    {
                                        paytemp = paytemp + (stock[temp].owned * stock[temp].value);
                                    }
                                    paytemp = paytemp - debt;
                                    if (paytemp >= rentcost[menuselect])
                                    {
                                        storeown[menuselect]++;
                                        msgpop(false, menuoptions[menuselect] + " rented", "You can use it now and", "will be charged tommorow", 0);

                                    }
                                    else
                                    {
                                        msgpop(false, "You cannot afford", "to rent " + menuoptions[menuselect], "at the moment", 0);
                                    
                                    }
                                }
                                else
                                {
                                    msgpop(false, "You are already", "renting " + menuoptions[menuselect], "",0);
                                }
                            }
                            else
                                if(POPreturn ==2)
                            {
                                // Returning one needs exactly one held.
                                if(storeown[menuselect] == 0)
                                {
                                    msgpop(false, "You aren't currently", "renting any " + menuoptions[menuselect] + "s", "",0);
                                }
                                else if(storeown[menuselect] ==1)
                                {
                                    storeown[menuselect]--;
                                    msgpop(false, menuoptions[menuselect] + " returned", "", "",0);
                                
                                }
                            }
                        }
                        
                    }

                    // When a follow-up message is dismissed with A, the popup handler raises
                    // POPstep from 1 to 2, and it is cleared here to end the sequence.
                    if(POPstep ==2)
                    {
                        POPstep = 0;
                    }







                    break;

                case state.Highscore:
                    // Type 0 is browse mode: left or right steps Modenumber with a wrap over 0 to
                    // 5. Type 1 is start mode: A calls freshgame with the current menuselect.
                    switch (Hiscoretype)
                    {
                        case 0:
                            if (player.stickx == "Left") { Modenumber--; player.release(); }
                            if (player.dpad == "Left") { Modenumber--; player.release(); }
                            if (player.stickx == "Right") { Modenumber++; player.release(); }
                            if (player.dpad == "Right") { Modenumber++; player.release(); }
                            // Example: Right on 5 gives 6, which wraps to 0.
                            if (Modenumber > 5) { Modenumber = 0; }
                            if (Modenumber < 0) { Modenumber = 5; }
                            break;
                        case 1:

                            if (player.Abutton == true)
                            {
                                freshgame(menuselect);
                                player.release();
                            }

                            break;
                    }

                    
                    // B returns to the screen in adreturn, with alpha at 256 for that screen's
                    // fade.
                    if (player.Bbutton == true)
                    {
                        gamestate = adreturn;
                        alpha = 256;
                        Setup();
                        player.release();
                    }
                    break;
                case state.Credits:
                    if(Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ControllingPlayer] != null)
                    {
                        // Presence is set to watching credits on every frame while a profile is
                        // signed in.
                        Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ControllingPlayer].Presence.PresenceMode = Microsoft.Xna.Framework.GamerServices.GamerPresenceMode.WatchingCredits;
                    }
                    if (player.Bbutton == true)
                    {
                        gamestate = adreturn;
                        Setup();
                        alpha = 256;
                        player.release();
                    }
                    // In the full game, X opens the hidden coin game's mode screen, without
                    // calling release.
                    if(player.Xbutton == true && Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode !=true)
                    {
                        gamestate = (int)state.SecretTitle;
                        Setup();
                    }
                    break;
                case state.Milestones:
                    switch (player.sticky)
                    {
                        case "Up":
                            menuselect--;
                            break;
                        case "Down":
                            menuselect++;
                            break;
                    }
                    switch (player.dpad)
                    {
                        case "Up":
                            menuselect--;
                            break;
                        case "Down":
                            menuselect++;
                            break;
                    }
                    if (menuselect > menunumber) menuselect = 0;
                    if (menuselect < 0) menuselect = menunumber;
                    for (int temp = 0; temp <= menunumber; temp++)
                    {
                        menucolour[temp] = Microsoft.Xna.Framework.Color.Black;

                    }
                    // The Milestones rows highlight in pale violet red, and B goes back with alpha
                    // at 256.
                    menucolour[menuselect] = Microsoft.Xna.Framework.Color.PaleVioletRed;
                    if (player.Bbutton == true)
                    {
                        gamestate = adreturn;
                        Setup();
                        player.release();
                        alpha = 256;
                    }
                    break;
                // custommenu is the custom game wizard. Customstep runs 0 mode, 1 number (Numberpad),
                // 2 police level, 3 starting funds (Numberpad), 4 news, 5 rent, 6 confirm. The odd
                // steps are entered on the number screen, and its confirm adds one to Customstep.
                case state.custommenu:
                    //Custom Game setup menu
                    switch (player.sticky)
                    {
                        case "Up":
                            menuselect--;
                            break;
                        case "Down":
                            menuselect++;
                            break;
                    }
                    switch (player.dpad)
                    {
                        case "Up":
                            menuselect--;
                            break;
                        case "Down":
                            menuselect++;
                            break;
                    }
                    if (menuselect > menunumber) menuselect = 0;
                    if (menuselect < 0) menuselect = menunumber;
                    for (int temp = 0; temp <= menunumber; temp++)
                    {
                        menucolour[temp] = Microsoft.Xna.Framework.Color.Black;

                    }
                    menucolour[menuselect] = Microsoft.Xna.Framework.Color.Red;
                    // Rows 0 to 5 place the highlight bar at y 0.49 plus 0.06 per row; row 6 and
                    // above leave it in place.
                    if (menuselect == 0) { auxsprite[(int)pic.KeyripButton].intial(0.09f, 0.49f, 0f, 0f, 0f, 0f, 0.52f, 0.08f); } // cursor position
                    else
                    {
                        if (menuselect == 1) { auxsprite[(int)pic.KeyripButton].intial(0.09f, 0.55f, 0f, 0f, 0f, 0f, 0.52f, 0.08f); }
                        else
                        {
                            if (menuselect == 2) { auxsprite[(int)pic.KeyripButton].intial(0.09f, 0.61f, 0f, 0f, 0f, 0f, 0.52f, 0.08f); }
                            else
                            {
                                if (menuselect == 3) { auxsprite[(int)pic.KeyripButton].intial(0.09f, 0.67f, 0f, 0f, 0f, 0f, 0.52f, 0.08f); }
                                else
                                {
                                    if (menuselect == 4) { auxsprite[(int)pic.KeyripButton].intial(0.09f, 0.73f, 0f, 0f, 0f, 0f, 0.52f, 0.08f); }
                                    else
                                    {
                                        if (menuselect == 5) { auxsprite[(int)pic.KeyripButton].intial(0.09f, 0.79f, 0f, 0f, 0f, 0f, 0.52f, 0.08f); }
                                    }
                                }
                            }
                        }
                    }
                    // The captions describe the hovered option for the list steps 0, 2, 4, 5 and
                    // 6; the number steps 1 and 3 set none here.
                    switch (Customstep)
                    {
                        case 0:
                            if (menuselect == 0)
                            {
                                Caption[0] = "Make the most money possible";
                                Caption[1] = "in a given amount of time";
                            }
                            else
                            {
                                if (menuselect == 1)
                                {
                                    Caption[0] = "Make a particular amount in the";
                                    Caption[1] = "least amount of time";
                                }
                                else
                                {
                                    if (menuselect == 2)
                                    {
                                        Caption[0] = "Lose all your money as quickly";
                                        Caption[1] = "as possible";
                                    }
                                    else
                                    {
                                        if (menuselect == 3)
                                        {
                                            Caption[0] = "Survive for as long as possible";
                                            Caption[1] = "with ever increasing penalties";
                                        }
                                    }
                                }
                            }
                            break;
                        case 2:
                            
                                if (menuselect == 0)
                                {
                                    Caption[0] = "No police raids will ever occur";
                                    Caption[1] = "";
                                }
                                else
                                {
                                    if (menuselect == 1)
                                    {
                                        Caption[0] = "Police raids are easy to avoid";
                                        Caption[1] = "";
                                    }
                                    else
                                    {
                                        if (menuselect == 2)
                                        {
                                            Caption[0] = "Police raids are occur as normal";
                                            Caption[1] = "";
                                        }
                                        else
                                        {
                                            if (menuselect == 3)
                                            {
                                                Caption[0] = "Police raids are hard to avoid";
                                                Caption[1] = "";
                                            }
                                            else
                                            {
                                                if (menuselect == 4)
                                                {
                                                    Caption[0] = "Police raids occur every day";
                                                    Caption[1] = "";
                                                }
                                            }
                                        }
                                    }
                                }
                            break;
                        case 4:
                            if (menuselect == 0)
                            {
                                Caption[0] = "All news events and effects are";
                                Caption[1] = "possible";
                            }
                            else
                            {
                                if (menuselect == 1)
                                {
                                    Caption[0] = "Only a few events are possible";
                                    Caption[1] = "but none will effect prices";
                                }
                            }
                            break;
                        case 5:
                            if (menuselect == 0)
                            {
                                Caption[0] = "Rent is charged as per normal";
                                Caption[1] = "";
                            }
                            else
                            {
                                if (menuselect == 1)
                                {
                                    Caption[0] = "No rent is charged";
                                    Caption[1] = "";
                                }
                            }
                            break;
                        case 6:
                            if (menuselect == 0)
                            {
                                Caption[0] = "Start a new game with";
                                Caption[1] = "these settings";
                            }
                            else
                            {
                                if (menuselect == 1)
                                {
                                    Caption[0] = "Wipe selected settings";
                                    Caption[1] = "and start again";
                                }
                                else
                                {
                                    if (menuselect == 2)
                                    {
                                        Caption[0] = "Exit to Mode Select menu";
                                        Caption[1] = "";
                                    }
                                }
                            }
                            break;
                    }
                    if (player.Abutton == true)
                    {
                        if (Customstep == 0)
                        {
                            // surviveamt returns to 50 on every mode choice. It becomes the
                            // minimum starting funds for GoalType 0, and Survival overwrites it
                            // with the chosen penalty.
                            Gamemaster.surviveamt = 50;

                            // Time Limited next asks for a length of 2 to 365 days on the number
                            // screen, which sets dayleft.
                            if (menuselect == 0)
                            {
                                Gamemaster.GoalType = 0;
                                Gamemaster.Survive = false;
                                CustomMode = "Time Limited";
                                presence = Microsoft.Xna.Framework.GamerServices.GamerPresenceMode.DifficultyMedium;
                                hiscoreshow = 1;

                                Numbermin = 2;
                                Numbermax = 365;
                                Numberreason = "Select Game Duration";

                                Customstep++;
                                gamestate = (int)state.Numberpad;
                                Setup();
                                player.release();

                            }
                            // Dollar Dash next asks for a goal of 100 to 99999999, which sets
                            // Gamemaster.GoalLimit.
                            if (menuselect == 1)
                            {
                                Gamemaster.GoalType = 1;
                                Gamemaster.Survive = false;
                                CustomMode = "Dollar Dash";
                                presence = Microsoft.Xna.Framework.GamerServices.GamerPresenceMode.PlayingWithFriends;
                                hiscoreshow = 2;

                                Numbermin = 100;
                                Numbermax = 99999999;
                                Numberreason = "Select Goal Limit";

                                Customstep++;
                                gamestate = (int)state.Numberpad;
                                Setup();
                                player.release();
                            }
                            // Brewsters Billions skips the number screen and goes straight to the
                            // police step, with GoalLimit fixed at 1000.
                            if (menuselect == 2)
                            {
                                Gamemaster.GoalType = 2;
                                Gamemaster.Survive = false;
                                CustomMode = "Brewsters Billions";
                                presence = Microsoft.Xna.Framework.GamerServices.GamerPresenceMode.EditingLevel;
                                hiscoreshow = 4;

                                player.release();
                                Customstep = 2;
                                Setup();
                                Gamemaster.GoalLimit = 1000;
                            }
                            // Survival keeps GoalType 0 with Survive set, starts with 7 in
                            // dayleft, and asks for a starting penalty of 1 to 500, stored in
                            // surviveamt.
                            if (menuselect == 3)
                            {
                                Gamemaster.GoalType = 0;
                                Gamemaster.Survive = true;
                                dayleft = 7;
                                CustomMode = "Survival";
                                presence = Microsoft.Xna.Framework.GamerServices.GamerPresenceMode.InGameStore;
                                hiscoreshow = 5;


                                Numbermin = 1;
                                Numbermax = 500;
                                Numberreason = "Select Starting Penalty";

                                Customstep++;
                                gamestate = (int)state.Numberpad;
                                Setup();
                                player.release();
                            }
                        }
                        else
                        {
                            // The police choice also sets the bounds for the funds step that
                            // follows. Time Limited and Survival need at least surviveamt. Dollar
                            // Dash allows 50 up to one below the goal, so starting funds stay
                            // under it, for example 50 to 999 for a goal of 1000. Brewsters needs
                            // at least 1500.
                            if (Customstep == 2)
                            {
                                Numberreason = "Select Starting Funds";
                                if (Gamemaster.GoalType == 0)
                                {
                                    Numbermin = Gamemaster.surviveamt;
                                    Numbermax = 99999999;
                                    Numberreason = "Select Starting Funds";
                                }
                                if (Gamemaster.GoalType == 1)
                                {
                                    Numbermin = 50;
                                    Numbermax = Gamemaster.GoalLimit - 1;
                                    Numberreason = "Select Starting Funds";
                                }
                                if (Gamemaster.GoalType == 2)
                                {
                                    Numbermin = 1500;
                                    Numbermax = 99999999;
                                    Numberreason = "Select Starting Funds";
                                }
                                Coplevel = menuoptions[menuselect];//get text from chosen menu

                                // Row 0 turns the police off, and rows 1 to 4 turn them on with
                                // actcop 1, 5, 9 or 99 for rising levels. Coplevel keeps the row's
                                // text from menuoptions.
                                if (menuselect == 0)
                                {
                                    Gamemaster.Cops = false;
                                    Customstep++;
                                    gamestate = (int)state.Numberpad;
                                    Setup();
                                    player.release();
                                    
                                }
                                if (menuselect == 1)
                                {
                                    Gamemaster.Cops = true;
                                    actcop = 1;
                                    Customstep++;
                                    gamestate = (int)state.Numberpad;
                                    Setup();
                                    player.release();
                                    
                                }
                                if (menuselect == 2)
                                {
                                    Gamemaster.Cops = true;
                                    actcop = 5;
                                    Customstep++;
                                    gamestate = (int)state.Numberpad;
                                    Setup();
                                    player.release();
                                    
                                }
                                if (menuselect == 3)
                                {
                                    Gamemaster.Cops = true;
                                    actcop = 9;
                                    Customstep++;
                                    gamestate = (int)state.Numberpad;
                                    Setup();
                                    player.release();
                                    
                                }
                                if (menuselect == 4)
                                {
                                    Gamemaster.Cops = true;
                                    actcop = 99;
                                    Customstep++;
                                    gamestate = (int)state.Numberpad;
                                    Setup();
                                    player.release();
                                }
                            }
                            else
                            {
                                // The news choice sets Gamemaster.Swing on row 0 and clears it on
                                // row 1. Brewsters then forces Swing and rent to false and jumps
                                // to confirm, skipping the rent step.
                                if (Customstep == 4)
                                {
                                    if (menuselect == 0)
                                    {
                                        Gamemaster.Swing = true;
                                    }
                                    else
                                    {
                                        if (menuselect == 1)
                                        {
                                            Gamemaster.Swing = false;
                                        }
                                    }
                                    if (CustomMode != "Brewsters Billions")
                                    {
                                        Customstep++;
                                        Setup();
                                        player.release();
                                    }
                                    if (CustomMode == "Brewsters Billions")
                                    {
                                        Gamemaster.Swing = false;
                                        Gamemaster.rent = false;
                                        Customstep = 6;
                                        Setup();
                                        player.release();
                                    }

                                }
                                else
                                {
                                    if (Customstep == 5)
                                    {
                                        if (menuselect == 0)
                                        {
                                            Gamemaster.rent = true;
                                            Customstep++;
                                            Setup();
                                            player.release();
                                        }
                                        if (menuselect == 1)
                                        {
                                            Gamemaster.rent = false;
                                            Customstep++;
                                            Setup();
                                            player.release();
                                        }
                                    }
                                    else
                                    {
                                        if (Customstep == 6)
                                        {
                                            // Confirm resets these shared counters whichever row
                                            // is chosen, including the two rows that do not start
                                            // a game.
                                            stocktrack = 0; iscustom = true; daypast = 0; scorepass = 0;
                                            if (menuselect == 0)
                                            {
                                                //first News
                                                Gamemaster.newspick = 106;
                                                // newspick 106 is set before FreshNews, and
                                                // defaults() runs after it.
                                                Gamemaster.FreshNews();
                                                defaults();
                                                
                                                ShoveProfile.ModeName = "Custom";
                                                // The starting office is 0 with rent on and 2 with
                                                // rent off. Every store count is cleared and only
                                                // that office is held, and nextpagesel matches it so
                                                // that no move is pending.
                                                Gamemaster.pagesel = 0;
                                                if (Gamemaster.rent == false)
                                                {
                                                    Gamemaster.pagesel = 2;
                                                }
                                                for (int temp = 0; temp <= 8; temp++)
                                                {
                                                    storeown[temp] = 0;

                                                }
                                                storeown[Gamemaster.pagesel] = 1;
                                                gamestate = (int)state.newspage;
                                                Gamemaster.nextpagesel = Gamemaster.pagesel;
                                                // The tutorial question opens before Setup runs, and
                                                // A on it turns the tutorial on (see the tutorial
                                                // block at the end).
                                                TutorialPopup((int)help.Tutorialselect);
                                                Setup();
                                            }
                                            if (menuselect == 1)
                                            {
                                                Customstep = 0;
                                                Setup();
                                                player.release();
                                            }
                                            if (menuselect == 2)
                                            {
                                                gamestate = (int)state.newmenu;
                                                Setup();
                                                player.release();
                                            }
                                        }
                                    }
                                }

                            }
                        }
                        
                    }
                    // B steps back over the list steps only: 2 to 0, 4 to 2 and 5 to 4, while step
                    // 0 leaves for mode select. Step 6 has no B handling, and its row 1 restarts
                    // the wizard.
                    if (player.Bbutton == true)
                    {
                        if (Customstep == 0)
                        {
                            gamestate = (int)state.newmenu;
                            player.release();
                            Setup();
                        }
                        else
                        {
                            if (Customstep == 2)
                            {
                                Customstep = 0;
                                player.release();
                                Setup();
                            }
                            else
                            {
                                if (Customstep == 4)
                                {
                                    Customstep = 2;
                                    player.release();
                                    Setup();
                                }
                                else
                                {
                                    if (Customstep == 5)
                                    {
                                        Customstep = 4;
                                        player.release();
                                        Setup();
                                    }
                                }
                            }
                        }



                    }
                    break;
                // Numberpad is the number entry for custom setup, with the same digit pad and
                // keyboard rules as the trade screen. The result must lie within Numbermin to
                // Numbermax before it is accepted.
                case state.Numberpad: //number selection
                    switch (player.stickx)
                    {
                        case "Left":
                            menuselect--;
                            break;
                        case "Right":
                            menuselect++;
                            break;
                    }
                    switch (player.dpad)
                    {
                        case "Left":
                            menuselect--;
                            break;
                        case "Right":
                            menuselect++;
                            break;
                    }
                    if (menuselect > menunumber) menuselect = 0;
                    if (menuselect < 0) menuselect = menunumber;

                    if (player.Xbutton == true)
                    {
                        transamount = transamount / 10;
                        player.release();
                    }
                    if (player.Ybutton == true)
                    {
                        // Y fills in Numbermax but, unlike the trade screen, leaves the cursor
                        // where it is.
                        transamount = Numbermax;
                        player.release();
                    }
                    // A value is accepted only when it is above 0 and within Numbermin to
                    // Numbermax. Step 1 stores it by mode, step 3 stores it as cash, and
                    // Customstep then moves to the next list step. Example: Time Limited with 30
                    // gives dayleft 30 and step 2.
                    if (player.Start == true && transamount > 0 && transamount <= Numbermax && transamount >= Numbermin)
                    {
                        if (Customstep == 1)
                        {
                            // Brewsters never visits step 1, so only these three modes are matched
                            // here.
                            if (CustomMode == "Time Limited") dayleft = (int)transamount;
                            else
                            if (CustomMode == "Dollar Dash") Gamemaster.GoalLimit = (int)transamount;
                            else
                            if (CustomMode == "Survival") Gamemaster.surviveamt = (int)transamount;
                        }
                        else
                        {
                            if (Customstep == 3)
                            {
                                cash = transamount;
                            }
                        }
                        
                        gamestate = (int)state.custommenu;
                        Customstep++;
                        Setup();
                        player.release();
                    }

                    if (player.Abutton == true)
                    {
                        // Same digit, delete and max keys as the trade screen; key 12 confirms
                        // under the rules of Start above.
                        if (menuselect <= 9 && transamount < 99999999999999999)
                        {
                            transamount = transamount * 10;
                            transamount = transamount + menuselect;
                            player.release();
                        }
                        if (menuselect == 10)
                        {
                            transamount = transamount / 10;
                            player.release();
                        }
                        if (menuselect == 11)
                        {
                            transamount = Numbermax;
                            player.release();
                        }
                        if (menuselect == 12 && transamount > 0 && transamount <= Numbermax && transamount >= Numbermin)
                        {
                            if (Customstep == 1)
                            {
                                if (CustomMode == "Time Limited") dayleft = (int)transamount;
                                else
                                if (CustomMode == "Dollar Dash") Gamemaster.GoalLimit = (int)transamount;
                                else
                                if (CustomMode == "Survival") Gamemaster.surviveamt = (int)transamount;
                            }
                            else
                            {
                                if (Customstep == 3)
                                {
                                    cash = transamount;
                                }
                            }
                            
                            gamestate = (int)state.custommenu;
                            Customstep++;
                            Setup();
                            player.release();
                        }
                    }

                    // Same chat-pad latch as the trade screen.
                    if (lastkey == Microsoft.Xna.Framework.Input.Keys.None)
                    {
                        if (Microsoft.Xna.Framework.Input.Keyboard.GetState(ControllingPlayer).IsKeyDown(Microsoft.Xna.Framework.Input.Keys.D0)) { transamount = transamount * 10; transamount = transamount + 0; lastkey = Microsoft.Xna.Framework.Input.Keys.D0; }
                        if (Microsoft.Xna.Framework.Input.Keyboard.GetState(ControllingPlayer).IsKeyDown(Microsoft.Xna.Framework.Input.Keys.D1)) { transamount = transamount * 10; transamount = transamount + 1; lastkey = Microsoft.Xna.Framework.Input.Keys.D1; }
                        if (Microsoft.Xna.Framework.Input.Keyboard.GetState(ControllingPlayer).IsKeyDown(Microsoft.Xna.Framework.Input.Keys.D2)) { transamount = transamount * 10; transamount = transamount + 2; lastkey = Microsoft.Xna.Framework.Input.Keys.D2; }
                        if (Microsoft.Xna.Framework.Input.Keyboard.GetState(ControllingPlayer).IsKeyDown(Microsoft.Xna.Framework.Input.Keys.D3)) { transamount = transamount * 10; transamount = transamount + 3; lastkey = Microsoft.Xna.Framework.Input.Keys.D3; }
                        if (Microsoft.Xna.Framework.Input.Keyboard.GetState(ControllingPlayer).IsKeyDown(Microsoft.Xna.Framework.Input.Keys.D4)) { transamount = transamount * 10; transamount = transamount + 4; lastkey = Microsoft.Xna.Framework.Input.Keys.D4; }
                        if (Microsoft.Xna.Framework.Input.Keyboard.GetState(ControllingPlayer).IsKeyDown(Microsoft.Xna.Framework.Input.Keys.D5)) { transamount = transamount * 10; transamount = transamount + 5; lastkey = Microsoft.Xna.Framework.Input.Keys.D5; }
                        if (Microsoft.Xna.Framework.Input.Keyboard.GetState(ControllingPlayer).IsKeyDown(Microsoft.Xna.Framework.Input.Keys.D6)) { transamount = transamount * 10; transamount = transamount + 6; lastkey = Microsoft.Xna.Framework.Input.Keys.D6; }
                        if (Microsoft.Xna.Framework.Input.Keyboard.GetState(ControllingPlayer).IsKeyDown(Microsoft.Xna.Framework.Input.Keys.D7)) { transamount = transamount * 10; transamount = transamount + 7; lastkey = Microsoft.Xna.Framework.Input.Keys.D7; }
                        if (Microsoft.Xna.Framework.Input.Keyboard.GetState(ControllingPlayer).IsKeyDown(Microsoft.Xna.Framework.Input.Keys.D8)) { transamount = transamount * 10; transamount = transamount + 8; lastkey = Microsoft.Xna.Framework.Input.Keys.D8; }
                        if (Microsoft.Xna.Framework.Input.Keyboard.GetState(ControllingPlayer).IsKeyDown(Microsoft.Xna.Framework.Input.Keys.D9)) { transamount = transamount * 10; transamount = transamount + 9; lastkey = Microsoft.Xna.Framework.Input.Keys.D9; }
                        if (Microsoft.Xna.Framework.Input.Keyboard.GetState(ControllingPlayer).IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Back)) { transamount = transamount / 10; lastkey = Microsoft.Xna.Framework.Input.Keys.Back; }

                    }
                    else
                    {
                        if (Microsoft.Xna.Framework.Input.Keyboard.GetState(ControllingPlayer).IsKeyUp(lastkey))
                        {
                            lastkey = Microsoft.Xna.Framework.Input.Keys.None;
                        }
                    }
                    // B returns to the wizard one step back, from step 1 to 0 or from step 3 to 2.
                    if (player.Bbutton == true)
                    {
                        gamestate = (int)state.custommenu;
                        Customstep--;
                        Setup();
                        player.release();
                    }

                    for (int select = 0; select <= menunumber; select++)
                    {
                        menucolour[select] = Microsoft.Xna.Framework.Color.Brown;
                    }
                    menucolour[menuselect] = Microsoft.Xna.Framework.Color.Red;
                    switch (menuselect)
                    {
                        case 0:
                            auxsprite[(int)pic.Abutton].intial(0.055f, 0.68f, 0f, 0f, 0f, 0f, 0.045f, 0.06f);
                            break;
                        case 1:
                            auxsprite[(int)pic.Abutton].intial(0.105f, 0.68f, 0f, 0f, 0f, 0f, 0.045f, 0.06f);
                            break;
                        case 2:
                            auxsprite[(int)pic.Abutton].intial(0.155f, 0.68f, 0f, 0f, 0f, 0f, 0.045f, 0.06f);
                            break;
                        case 3:
                            auxsprite[(int)pic.Abutton].intial(0.205f, 0.68f, 0f, 0f, 0f, 0f, 0.045f, 0.06f);
                            break;
                        case 4:
                            auxsprite[(int)pic.Abutton].intial(0.255f, 0.68f, 0f, 0f, 0f, 0f, 0.045f, 0.06f);
                            break;
                        case 5:
                            auxsprite[(int)pic.Abutton].intial(0.305f, 0.68f, 0f, 0f, 0f, 0f, 0.045f, 0.06f);
                            break;
                        case 6:
                            auxsprite[(int)pic.Abutton].intial(0.355f, 0.68f, 0f, 0f, 0f, 0f, 0.045f, 0.06f);
                            break;
                        case 7:
                            auxsprite[(int)pic.Abutton].intial(0.405f, 0.68f, 0f, 0f, 0f, 0f, 0.045f, 0.06f);
                            break;
                        case 8:
                            auxsprite[(int)pic.Abutton].intial(0.455f, 0.68f, 0f, 0f, 0f, 0f, 0.045f, 0.06f);
                            break;
                        case 9:
                            auxsprite[(int)pic.Abutton].intial(0.505f, 0.68f, 0f, 0f, 0f, 0f, 0.045f, 0.06f);
                            break;
                        case 10:
                            auxsprite[(int)pic.Abutton].intial(0.65f, 0.68f, 0f, 0f, 0f, 0f, 0.045f, 0.06f);
                            break;
                        case 11:
                            auxsprite[(int)pic.Abutton].intial(0.79f, 0.68f, 0f, 0f, 0f, 0f, 0.045f, 0.06f);
                            break;
                        case 12:
                            auxsprite[(int)pic.Abutton].intial(0.885f, 0.68f, 0f, 0f, 0f, 0f, 0.045f, 0.06f);
                            break;
                    }
                    break;
                // AudioPage is the jukebox, where the menu index is the track number. Without
                // Milestones[10], the last entry (the bonus track) is skipped when moving and the
                // cursor wraps between 0 and 5.
                case state.AudioPage:
                    // With Milestones[10] unset, Up from row 0 wraps to 5 and Down past menunumber
                    // - 1 wraps to 0, so the last row is never reached. Example with menunumber 6:
                    // Down from 5 gives 6, which becomes 0. With it set, the usual wrap below
                    // applies.
                    switch (player.sticky)
                    {
                        case "Up":
                            menuselect--;
                            if (ShoveProfile.Milestones[10] != true)
                            {
                                if (menuselect >= 0) { }
                                else { menuselect = 5; }
                            }
                            break;
                        case "Down":
                            menuselect++;
                            if (ShoveProfile.Milestones[10] == true)
                            {
                            }
                            else
                            {
                                if (menuselect <= menunumber - 1) { }
                                else { menuselect = 0; }
                            }
                            break;
                    }
                    switch (player.dpad)
                    {
                        case "Up":
                            menuselect--;
                            if (ShoveProfile.Milestones[10] != true)
                            {
                                if (menuselect >= 0) { }
                                else { menuselect = 5; }
                            }
                            break;
                        case "Down":
                            menuselect++;
                            if (ShoveProfile.Milestones[10] == true)
                            {
                            }
                            else
                            {
                                if (menuselect <= menunumber - 1) { }
                                else { menuselect = 0; }
                            }
                            break;
                    }
                    // Once the bonus track is unlocked, this wrap covers every row from 0 to
                    // menunumber.
                    if (menuselect > menunumber) menuselect = 0;
                    if (menuselect < 0) menuselect = menunumber;
                    for (int temp = 0; temp <= menunumber; temp++)
                    {
                        menucolour[temp] = Microsoft.Xna.Framework.Color.Black;

                    }
                    if (menuselect != 99)
                    {
                        menucolour[menuselect] = Microsoft.Xna.Framework.Color.Red;
                    }
                    if (player.Bbutton == true)
                    {
                        gamestate = adreturn;
                        Setup();
                        player.release();
                    }
                    // A plays the chosen row's track unless it is already the current one; the row
                    // number is the cue number.
                    if (player.Abutton == true && TrackNumber != menuselect)
                    {
                        TrackNumber = menuselect;
                        cue.Stop(Microsoft.Xna.Framework.Audio.AudioStopOptions.Immediate);
                        cue = soundBank.GetCue("Track" + TrackNumber.ToString());
                        cue.Play();
                    }
                    // X stops the music and sets TrackNumber to 99, which the auto-advance at the
                    // top skips. LB then restarts at the last track and RB at track 0.
                    if (player.Xbutton == true)
                    {
                        TrackNumber = 99;
                        cue.Stop(Microsoft.Xna.Framework.Audio.AudioStopOptions.Immediate);
                    }
                    break;
                case state.Input: //Enter Player Name
                    // The name is accepted at up to 8 characters, then the game goes to the
                    // high-score screen with the name as default text. A longer name, or
                    // guideshown being unset, reruns Setup, which asks again.
                    if (playername != null && playername.Length < 9)
                    {
                        gamestate = (int)state.Highscore;
                        Setup();

                        
                             // defaulttext is assigned after Setup has already run for the
                             // high-score page.
                             defaulttext = playername;
                           
                           
                    }
                    if (playername != null && playername.Length > 8)//check for correct length
                    {
                        Setup();
                    }
                    // Setup is rerun on every frame until guideshown is set.
                    if (guideshown != true)
                    {Setup();}

                    break;

                case state.Cops:
                    if (player.Abutton == true)
                    {
                        // A goes on to the news page. GetNews runs before NewsEffect, and Setup
                        // runs last.
                        gamestate = (int)state.newspage;
                        Gamemaster.GetNews();
                        NewsEffect();
                        Setup();
                    }
                    if (player.Start == true) //options menu
                    {
                        strtmnu = gamestate;
                        gamestate = (int)state.StartMenu;
                        Setup();
                        player.release();
                    }
                    break;
                    //load page
                case state.SignIn:
                    // guideshown is set by Setup on this page. Once the profile is found, the
                    // gamertag is stored and the game moves on to the save page. Otherwise Setup
                    // is rerun each frame until a profile signs in.
                    if (guideshown == true)
                    {
                        Microsoft.Xna.Framework.GamerServices.SignedInGamer gamer = Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ControllingPlayer];
                        if (gamer != null)
                        {
                            GamerTag = gamer.Gamertag;
                            gamestate = (int)state.SelectStorage;
                            Setup();
                        }
                        else
                        {
                            guideshown = false;
                            Setup();
                        }
                    }
                    else { Setup(); }
                    break;
                    //Save page
                case state.SelectStorage:
                    // The save page is left for Prosavereturn once guideshown and Isdone are set
                    // and the Guide is closed. While guideshown is unset and the Guide is closed,
                    // Setup is rerun on every frame.
                    if(guideshown == true && Isdone == true && Microsoft.Xna.Framework.GamerServices.Guide.IsVisible !=true)
                    {
                        gamestate = Prosavereturn;
                        Setup();
                    }
                    if (guideshown != true && Microsoft.Xna.Framework.GamerServices.Guide.IsVisible != true)
                    { Setup(); }
                    break;
                // MileStoneAward shows new awards. alpha is reused as the award index 0 to 10. Awards
                // already matching the profile are skipped one per frame, and reaching 11 saves
                // and returns to milereturn.
                case state.MileStoneAward:
                    // The end check comes first, so index 11 is never read below. There is no
                    // break after this block, so the comparison below also runs on this frame with
                    // alpha 0.
                    if (alpha == 11)//Settings up Award number
                    {
                        ShoveIt((int)shovetype.SaveProfile);
                        alpha = 0;
                        gamestate = milereturn;
                        if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode ==true && trialmilestone)
                        {
                            TutorialPopup((int)help.MileStoneAlert);
                            trialmilestone = false;
                        }//Trial Mode Showing Award.


                    }
                    // On A, trialmilestone is set so that the trial alert shows once the last
                    // award has passed; the award is then copied into ShoveProfile.Milestones and
                    // alpha moves on.
                    if (ShoveProfile.Milestones[alpha] != Award[alpha]) //repeat for all unachieved Milestones//update mileshow
                    {
                        
                        Mileshow = true;
                        if (player.Abutton == true)//On press of A hide and set milestone
                        {
                            Mileshow = false;
                            trialmilestone = true;
                            ShoveProfile.Milestones[alpha] = true;
                            alpha++;
                            player.release();
                        }
                        // Each index loads its own ad sprite and caption, and the caption takes
                        // its number from milelimit where the goal has one.
                        switch (alpha)//set looping image position
                        {
                            //gets a sprite and makes it position at 0.3,0.3 and gets sprite size of 0.4,0.5 and sets it to live
                            //sets police text line 1 to String
                            case 0:
                                ads[(int)adnam.GoldenRemedy].intial(0.3f, 0.3f, 0f, 0f, 0f, 0f, 0.4f, 0.5f);
                                Policeupdate[0] = "  Earn at least $" + milelimit[0].ToString() + " in Quick Play mode.";
                                break;
                            case 1:
                                ads[(int)adnam.Ammonia].intial(0.3f, 0.3f, 0f, 0f, 0f, 0f, 0.4f, 0.5f);
                                Policeupdate[0] = "   Earn at least $" + milelimit[1].ToString() + " in Career mode.";
                                break;
                            case 2:
                                ads[(int)adnam.TypeWriter].intial(0.3f, 0.3f, 0f, 0f, 0f, 0f, 0.4f, 0.5f);
                                Policeupdate[0] = "    Complete Dollar Dash in under " +milelimit[2].ToString() + " days.";
                                break;
                            case 3:
                                ads[(int)adnam.Lactart].intial(0.3f, 0.3f, 0f, 0f, 0f, 0f, 0.4f, 0.5f);
                                Policeupdate[0] = "  Earn at least $" + milelimit[3].ToString() + " in Swingin' Twenties.";
                                break;
                            case 4:
                                ads[(int)adnam.HealtUnderwear].intial(0.3f, 0.3f, 0f, 0f, 0f, 0f, 0.4f, 0.5f);
                                Policeupdate[0] = "Complete Brewster's Billions in under " + milelimit[4].ToString() +" days.";
                                break;
                            case 5:
                                ads[(int)adnam.HEBE].intial(0.3f, 0.3f, 0f, 0f, 0f, 0f, 0.4f, 0.5f);
                                Policeupdate[0] = "          Last " + milelimit[5].ToString() + " days in Survival Mode.";
                                break;
                            case 6:
                                ads[(int)adnam.ChickenStock].intial(0.3f, 0.3f, 0f, 0f, 0f, 0f, 0.4f, 0.5f);
                                Policeupdate[0] = "         Play and complete a custom game.";
                                break;
                            case 7:
                                ads[(int)adnam.BicycleLamp].intial(0.3f, 0.3f, 0f, 0f, 0f, 0f, 0.4f, 0.5f);
                                Policeupdate[0] = "         Complete 15 non-custom games.";
                                break;
                            case 8:
                                ads[(int)adnam.MaltBfast].intial(0.3f, 0.3f, 0f, 0f, 0f, 0f, 0.4f, 0.5f);
                                Policeupdate[0] = "      Beat DRANORIX Highscore for each Mode.";
                                break;
                            case 9:
                                ads[(int)adnam.Power].intial(0.3f, 0.3f, 0f, 0f, 0f, 0f, 0.4f, 0.5f);
                                Policeupdate[0] = "       Find and beat the hidden game. (!?)";
                                break;
                            case 10:
                                ads[(int)adnam.Toothsoap].intial(0.3f, 0.3f, 0f, 0f, 0f, 0f, 0.4f, 0.5f);
                                Policeupdate[0] = "All Milestones achieved. Bonus song unlocked!";
                                break;

                        }
                    }
                    else
                    {
                        alpha = alpha + 1;
                    }
                    







                    break;
                // howtoplay is help, pages 0 to 7, clamped rather than wrapped.
                case state.howtoplay: //HTP menu
                    // The stick, d-pad and both triggers all step the page, each followed by
                    // release, and the page is clamped to 0 to 7.
                    switch (player.stickx)
                    { 
                        case "Left":
                            HTPselect--;
                            player.release();
                            break;
                        case "Right":
                            HTPselect++;
                            player.release();
                            break;
                    }
                    switch (player.dpad)
                    {
                        case "Left":
                            HTPselect--;
                            player.release();
                            break;
                        case "Right":
                            HTPselect++;
                            player.release();
                            break;
                    }
                    if (player.Ltrig == true)
                    {
                        HTPselect--;
                        player.release();
                    }
                    if (player.Rtrig == true)
                    {
                        HTPselect++;
                        player.release();
                    }
                    if (HTPselect > 7) { HTPselect = 7; }
                    if (HTPselect < 0) { HTPselect = 0; }
                    // B returns to HTPreturn without calling Setup.
                    if (player.Bbutton == true)
                    {
                        gamestate = HTPreturn;
                        player.release();
                    }
                    break;
            }
            // Popup input is handled after the screen switch, so answers reach screens on the next
            // frame. Left or right sets POPselect to answer 1 or 2. B closes with POPreturn 0 and
            // leaves POPstep alone, so the screen sees no answer. A stores POPselect in POPreturn
            // and raises POPstep by one.
            if(POPcontrol.active == true)
            {
                // A POPstep of 2 that FAILPOP flags is cleared here, before the popup input is
                // read.
                if(POPstep ==2 && FAILPOP ==true)
                {
                    POPstep = 0;
                    FAILPOP = false;
                }
                if (POPcontrol.stickx == "Left" || POPcontrol.dpad == "Left") { POPselect = 1; POPcontrol.release(); }
                if (POPcontrol.stickx == "Right" || POPcontrol.dpad == "Right") { POPselect = 2; POPcontrol.release(); }
                if (POPcontrol.Bbutton == true)
                {
                    POPcontrol.release();
                    POPcontrol.active = false;
                    // player is reactivated, polled again and released straight after the popup
                    // closes, so the press that closed it is released before player is read as
                    // screen input.
                    player.active = true;
                    player.test(ControllingPlayer);
                    player.release();
                    POPreturn = 0;
                }
                if (POPcontrol.Abutton == true)
                {
                    POPreturn = POPselect;
                    POPcontrol.release();
                    POPcontrol.active = false;
                    player.active = true;
                    player.test(ControllingPlayer);
                    player.release();
                    POPstep++;
                }
            }
            if(Tutcontrol.active ==true)
            {
                // B closes any tutorial page and hands input back to player.
                if (Tutcontrol.Bbutton == true)
                {
                    player.active = true;
                    Tutcontrol.release();
                    Tutcontrol.active = false;
                    player.test(ControllingPlayer);
                    player.release();
                }
                if(Tutcontrol.Abutton ==true)
                {
                    // A on Tutorialselect, shown when a new game starts, closes it and turns the
                    // tutorial on; B closes it without. The other pages close with B.
                    if(tutshow == (int)help.Tutorialselect)//Fib to continue tut
                    {
                        // Accepting sets all five tutorial flags, 0 to 4; A on other pages does
                        // nothing.
                        for (int i = 0; i <= 4; i++) { Tutorial[i] = true; }
                        player.active = true;
                        Tutcontrol.release();
                        Tutcontrol.active = false;
                        player.test(ControllingPlayer);
                        player.release();
                    }
                    
                }
                // The triggers page through linked tutorial chains: Thanks1 to Thanks3, Main1 to
                // Main2, Stock1 to Stock2, Trans1 to Trans2, and Prop1 to Prop4. Pages outside
                // these chains do not move.
                if (Tutcontrol.Rtrig == true)
                {
                    // RT steps forward and LT back within a chain, and each step calls
                    // TutorialPopup with the neighbouring page.
                    switch ((help)tutshow)
                    {
                        case help.Thanks1:
                            Tutcontrol.release();TutorialPopup((int)help.Thanks2);break;
                        case help.Thanks2:
                            Tutcontrol.release(); TutorialPopup((int)help.Thanks3); break;
                        case help.Main1:
                            Tutcontrol.release(); TutorialPopup((int)help.Main2); break;
                        case help.Stock1:
                            Tutcontrol.release(); TutorialPopup((int)help.Stock2); break;
                        case help.Trans1:
                            Tutcontrol.release(); TutorialPopup((int)help.Trans2); break;
                        case help.Prop1:
                            Tutcontrol.release(); TutorialPopup((int)help.Prop2); break;
                        case help.Prop2:
                            Tutcontrol.release(); TutorialPopup((int)help.Prop3); break;
                        case help.Prop3:
                            Tutcontrol.release(); TutorialPopup((int)help.Prop4); break;
                    }
                    
                }
                if(Tutcontrol.Ltrig ==true)
                {
                    switch ((help)tutshow)
                    {
                        case help.Thanks2:
                            Tutcontrol.release(); TutorialPopup((int)help.Thanks1); break;
                        case help.Thanks3:
                            Tutcontrol.release(); TutorialPopup((int)help.Thanks2); break;
                        case help.Main2:
                            Tutcontrol.release(); TutorialPopup((int)help.Main1); break;
                        case help.Stock2:
                            Tutcontrol.release(); TutorialPopup((int)help.Stock1); break;
                        case help.Trans2:
                            Tutcontrol.release(); TutorialPopup((int)help.Trans1); break;
                        case help.Prop2:
                            Tutcontrol.release(); TutorialPopup((int)help.Prop1); break;
                        case help.Prop3:
                            Tutcontrol.release(); TutorialPopup((int)help.Prop2); break;
                        case help.Prop4:
                            Tutcontrol.release(); TutorialPopup((int)help.Prop3); break;
                    }
                }
            }
            
            // base.Update lets the framework update any registered game components, after all of
            // this frame's game logic.
            base.Update(gameTime);
        }
    }
}
