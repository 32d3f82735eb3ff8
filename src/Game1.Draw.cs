/*
 * Renders one frame. It clears the screen, opens one sprite batch and draws the screen that
 * gamestate selects, using images, fonts and game fields. It then layers the popup box and the
 * help page on top and ends the batch. Three helpers do most of the drawing: show draws an
 * auxsprite by its pic slot, write places text at a position given as fractions of the viewport,
 * and options lists menuoptions in their menucolour. keypad and office build on these for the
 * number pad screens and the office backgrounds. Draw assigns no fields; it only reads state that
 * other code keeps.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace Doped
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Draws the screen of the current gamestate from what Setup and Update prepared for it,
        /// then the popup and the help page over it.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            // The clear runs every frame, so any area a screen leaves undrawn shows cornflower
            // blue.
            GraphicsDevice.Clear(Color.CornflowerBlue);
            // Every draw call up to End at the bottom goes into this one batch in call order, so a
            // later draw lies over an earlier one. That is why the popup and help overlays come
            // after the switch.
            spriteBatch.Begin();
            // gamestate is stored as an int and cast to the state enum here. A value that no case
            // matches draws only the clear colour and any active overlays.
            switch ((state)gamestate)
            {
                case state.intro:
                    // The shack is drawn after the moon, so where the two overlap the shack covers
                    // it.
                    show(pic.moon);
                    show(pic.shack);
                    break;
                case state.intro2:
                    show(pic.Titlelogo);
                    break;
                case state.introwait:
                    show(pic.Titlelogo);
                    show(pic.Abutton);
                    show(pic.extended);
                    write(TXT.Scribble, "Press A to start", 0.31f, 0.86f, Color.Black);
                    break;
                case state.SignIn:
                    write(TXT.Serious, "Waiting for a profile to sign in...", 0.1f, 0.45f, Color.Black);
                    break;
                case state.SelectStorage:
                    write(TXT.Serious, "Waiting for a storage device...", 0.1f, 0.45f, Color.Black);
                    break;
                case state.mainmenu:
                    show(pic.Prohibition);
                    show(pic.Titlelogo);
                    show(pic.Barrels);
                    options(0.6f, 0.52f, 0.06f);
                    // The two footer lines sit at different heights, 0.9 and 0.85, so both can
                    // show at once.
                    if (ShowUpdate)
                        write(TXT.ScribbleSmall, "This is the trial version", 0.05f, 0.9f, Color.Black);
                    if (ShoveProfile.QuickSaveExists)
                        write(TXT.ScribbleSmall, "Y: resume the saved game", 0.05f, 0.85f, Color.Black);
                    // The fade-in: black over the menu, clearing as alpha counts down from 256.
                    spriteBatch.Draw(auxsprite[(int)pic.CleanPage].picture, GraphicsDevice.Viewport.Bounds, Color.Black * (alpha / 256f));
                    break;
                case state.newmenu:
                    show(pic.Barrels);
                    // Guide.IsTrialMode returns SimulateTrialMode, which starts true. So these two
                    // images show unless some call has cleared it.
                    if (Guide.IsTrialMode)
                    {
                        show(pic.extended);
                        show(pic.ArrowLeft);
                    }
                    options(0.6f, 0.52f, 0.06f);
                    break;
                case state.custommenu:
                    show(pic.Canvas);
                    show(pic.KeyripButton);
                    options(0.1f, 0.5f, 0.06f);
                    write(TXT.Scribble, Caption[0], 0.1f, 0.2f, Color.Black);
                    write(TXT.Scribble, Caption[1], 0.1f, 0.27f, Color.Black);
                    // The summary of the chosen mode, police level and cash appears only at wizard
                    // step 6.
                    if (Customstep == 6)
                        write(TXT.ScribbleSmall, CustomMode + ", police: " + Coplevel + ", $" + cash, 0.1f, 0.37f, Color.Black);
                    break;
                case state.Numberpad:
                    show(pic.WoodBench);
                    keypad();
                    // This and the transaction screen share the same layout: the pad, a heading at
                    // 0.15, the value being typed in a huge font at 0.3, and a limits line at
                    // 0.45.
                    write(TXT.ScribbleBig, Numberreason, 0.1f, 0.15f, Color.Black);
                    write(TXT.ScribbleHuge, transamount.ToString(), 0.1f, 0.3f, Color.Black);
                    write(TXT.Scribble, "From " + Numbermin + " to " + Numbermax, 0.1f, 0.45f, Color.Black);
                    break;
                case state.howtoplay:
                    // HTPselect indexes the how-to-play pages directly; the label adds one, so
                    // page 0 reads "Page 1 of 8".
                    spriteBatch.Draw(HTP[HTPselect], GraphicsDevice.Viewport.Bounds, Color.White);
                    write(TXT.ScribbleSmall, "Page " + (HTPselect + 1) + " of 8", 0.8f, 0.92f, Color.Black);
                    break;
                case state.Highscore:
                    write(TXT.SeriousHeader, Modename[Modenumber], 0.3f, 0.08f, Color.Black);
                    // Five rows of the table for Modenumber, 0.09 apart: row 0 at 0.25 down to row
                    // 4 at 0.61. Names sit at x 0.25 and scores at x 0.6.
                    for (int i = 0; i <= 4; i++)
                    {
                        write(TXT.Serious, (i + 1) + ". " + HighScoreName[Modenumber, i], 0.25f, 0.25f + i * 0.09f, Color.Black);
                        write(TXT.Serious, HighScoreNumber[Modenumber, i].ToString(), 0.6f, 0.25f + i * 0.09f, Color.Black);
                    }
                    // Hiscoretype 1 offers to start the mode and 2 or more shows the player's
                    // score. Any lower value shows neither line.
                    if (Hiscoretype == 1)
                        write(TXT.Scribble, "A: start this mode", 0.25f, 0.75f, Color.Black);
                    if (Hiscoretype >= 2)
                        write(TXT.Scribble, "Your score: " + scorepass, 0.25f, 0.75f, Color.Black);
                    break;
                case state.Credits:
                    spriteBatch.Draw(HLP[(int)help.Thanks1], GraphicsDevice.Viewport.Bounds, Color.White);
                    break;
                case state.Patch:
                    spriteBatch.Draw(HLP[(int)help.Thanks2], GraphicsDevice.Viewport.Bounds, Color.White);
                    break;
                case state.transaction:
                    show(pic.WoodBench);
                    keypad();
                    // stockbuy picks the verb, for example "Buy" plus the name of
                    // stock[stocktrack] and "at $" plus its value.
                    write(TXT.ScribbleBig, (stockbuy ? "Buy " : "Sell ") + stock[stocktrack].name + " at $" + stock[stocktrack].value, 0.1f, 0.15f, Color.Black);
                    write(TXT.ScribbleHuge, transamount.ToString(), 0.1f, 0.3f, Color.Black);
                    write(TXT.Scribble, "Most: " + transmax + "   Cash: $" + cash, 0.1f, 0.45f, Color.Black);
                    break;
                case state.pricespagedodgy:
                case state.Pricespagemed:
                case state.Pricespagegood:
                    // The page's own state picks the backing: pricespagedodgy uses CrapBack,
                    // Pricespagemed uses OkBack and Pricespagegood uses CleanPage.
                    show(gamestate == (int)state.pricespagedodgy ? pic.CrapBack : gamestate == (int)state.Pricespagemed ? pic.OkBack : pic.CleanPage);
                    show(pic.Keyriptrigger);
                    show(pic.KeyripTriggerRev);
                    show(pic.curbarrel);
                    // One row per good at the height of the cursor that Update moves over it.
                    float[] rows = gamestate == (int)state.Pricespagegood ? new[] { 0.36f, 0.44f, 0.52f, 0.61f, 0.68f, 0.76f, 0.84f } : new[] { 0.41f, 0.46f, 0.51f, 0.56f, 0.605f, 0.65f, 0.7f };
                    write(TXT.ScribbleSmall, "Price   Held   Avg   Rating   Move", 0.55f, rows[0] - 0.06f, Color.Black);
                    // Seven goods, 0 to 6, one per entry of rows. The row whose index equals
                    // menuselect is drawn red.
                    for (int i = 0; i <= 6; i++)
                    {
                        float y = rows[i];
                        Color c = i == menuselect ? Color.Red : Color.Black;
                        write(TXT.ScribbleSmall, stock[i].name, 0.12f, y, c);
                        write(TXT.ScribbleSmall, "$" + stock[i].value, 0.55f, y, c);
                        write(TXT.ScribbleSmall, stock[i].owned.ToString(), 0.63f, y, c);
                        write(TXT.ScribbleSmall, stock[i].avgprice.ToString(), 0.71f, y, c);
                        write(TXT.ScribbleSmall, stock[i].rating, 0.78f, y, c);
                        // movedir 2 adds "+" and movedir 1 adds "-"; any other value shows the
                        // bare number. For example, movedir 1 with move 5 shows "-5".
                        write(TXT.ScribbleSmall, (stock[i].movedir == 2 ? "+" : stock[i].movedir == 1 ? "-" : "") + stock[i].move, 0.9f, y, c);
                    }
                    // daypast counts from zero, so daypast 0 reads "Day 1". The Space figure is
                    // the field scribble.
                    write(TXT.ScribbleSmall, "Cash $" + cash + "   Rent $" + debt + "   Space " + scribble + "   Day " + (daypast + 1), 0.06f, 0.92f, Color.Black);
                    // Only the good page adds the net worth line, just above the footer.
                    if (gamestate == (int)state.Pricespagegood)
                        write(TXT.ScribbleSmall, "Worth $" + networth, 0.06f, 0.87f, Color.Black);
                    break;
                case state.Stockpage:
                    show(pic.Barrels);
                    show(pic.Keyriptrigger);
                    show(pic.KeyripTriggerRev);
                    show(pic.curbarrel);
                    // The trigger labels name the goods stockflick[0] and stockflick[1], drawn at
                    // the left and right edges.
                    write(TXT.ScribbleSmall, "LT: " + stock[stockflick[0]].name, 0.07f, 0.19f, Color.Black);
                    write(TXT.ScribbleSmall, "RT: " + stock[stockflick[1]].name, 0.76f, 0.19f, Color.Black);
                    Stock good = stock[stocktrack];
                    write(TXT.SeriousHeader, good.name, 0.35f, 0.1f, Color.Black);
                    write(TXT.Scribble, "Price $" + good.value + "   Held " + good.owned + "   Avg $" + good.avgprice + "   Rating " + good.rating, 0.08f, 0.28f, Color.Black);
                    write(TXT.Scribble, "Seen $" + good.seenmin + " to $" + good.seenmax, 0.08f, 0.36f, Color.Black);
                    // The string starts as "Moves:" and gains one space-separated entry per column
                    // 0 to 6 of movestore's row for stocktrack.
                    string history = "Moves:";
                    for (int i = 0; i <= 6; i++)
                        history = history + " " + movestore[stocktrack, i];
                    write(TXT.Scribble, history, 0.08f, 0.44f, Color.Black);
                    write(TXT.Scribble, "Cash $" + cash, 0.08f, 0.52f, Color.Black);
                    // menuselect 0 reddens Buy and 1 reddens Sell. Any other value leaves both
                    // black.
                    write(TXT.ScribbleBig, "Buy", 0.4f, 0.8f, menuselect == 0 ? Color.Red : Color.Black);
                    write(TXT.ScribbleBig, "Sell", 0.7f, 0.8f, menuselect == 1 ? Color.Red : Color.Black);
                    break;
                case state.Nextday:
                    show(office());
                    show(pic.Keyriptrigger);
                    write(TXT.Scribble, Caption[0], 0.1f, 0.35f, Color.Black);
                    write(TXT.Scribble, Caption[1], 0.1f, 0.43f, Color.Black);
                    // prevent takes priority. Only when it is false does showtip choose between
                    // ending the game and ending the day.
                    write(TXT.Scribble, prevent ? "The day cannot end yet" : showtip ? "A: end the game" : "A: end the day", 0.1f, 0.6f, Color.Black);
                    break;
                case state.StartMenu:
                    write(TXT.SeriousHeader, "Paused", 0.1f, 0.08f, Color.Black);
                    options(0.1f, 0.25f, 0.08f);
                    break;
                case state.newspage:
                    show(office());
                    // The office picture goes first and the newspaper backing over it: CrapBack
                    // when pagesel is 0, CleanPage otherwise.
                    show(Gamemaster.pagesel == 0 ? pic.CrapBack : pic.CleanPage);
                    show(pic.KeyripTriggerRev);
                    newsdraw.draw(spriteBatch);
                    write(TXT.Scribble, "Day " + (daypast + 1), 0.72f, 0.3f, Color.Black);
                    // The days-left line appears only when GoalType is 0.
                    if (Gamemaster.GoalType == 0)
                        write(TXT.Scribble, dayleft + " days left", 0.72f, 0.37f, Color.Black);
                    write(TXT.Scribble, "Cash $" + cash, 0.72f, 0.44f, Color.Black);
                    write(TXT.ScribbleSmall, "RT: to the office", 0.76f, 0.17f, Color.Black);
                    break;
                case state.splashpage:
                    // Four adverts draw themselves in this order, so later ones cover earlier ones
                    // where they overlap.
                    ads[(int)adnam.Guns].draw(spriteBatch);
                    ads[(int)adnam.RBG].draw(spriteBatch);
                    ads[(int)adnam.Kondons].draw(spriteBatch);
                    ads[(int)adnam.Toothsoap].draw(spriteBatch);
                    show(pic.Bbutton);
                    // splashtext counts from zero, so 0 reads "Page 1 of 7".
                    write(TXT.Scribble, "Page " + (splashtext + 1) + " of 7", 0.05f, 0.02f, Color.Black);
                    break;
                case state.Property:
                    show(pic.Keyriptrigger);
                    show(pic.KeyripTriggerRev);
                    write(TXT.ScribbleSmall, "Owned   Rent   Space", 0.45f, 0.2f, Color.Black);
                    // Rows run 0 to menunumber inclusive, 0.065 apart from 0.26, so row 2 sits at
                    // 0.39. menuoptions, menucolour, storeown, rentcost and storeamt must each
                    // hold at least menunumber + 1 entries.
                    for (int i = 0; i <= menunumber; i++)
                    {
                        float y = 0.26f + i * 0.065f;
                        write(TXT.ScribbleSmall, menuoptions[i], 0.15f, y, menucolour[i]);
                        write(TXT.ScribbleSmall, storeown[i].ToString(), 0.45f, y, menucolour[i]);
                        write(TXT.ScribbleSmall, "$" + rentcost[i], 0.54f, y, menucolour[i]);
                        write(TXT.ScribbleSmall, storeamt[i].ToString(), 0.63f, y, menucolour[i]);
                    }
                    write(TXT.ScribbleSmall, "Space " + scribble + "   Rent $" + debt + "   Risk " + coprisk, 0.15f, 0.88f, Color.Black);
                    break;
                case state.Milestones:
                    write(TXT.SeriousHeader, "Milestones", 0.1f, 0.04f, Color.Black);
                    // Entry i is labelled i + 1 and placed at 0.16 + i * 0.08, so entry 9 sits at
                    // 0.88.
                    for (int i = 0; i <= menunumber; i++)
                        write(TXT.Scribble, "Milestone " + (i + 1) + ": " + menuoptions[i], 0.15f, 0.16f + i * 0.08f, menucolour[i]);
                    break;
                case state.AudioPage:
                    show(pic.Canvas);
                    write(TXT.SeriousHeader, "Jukebox", 0.1f, 0.04f, Color.Black);
                    options(0.1f, 0.2f, 0.08f);
                    break;
                case state.Input:
                    write(TXT.Serious, "Type your name; Enter ends it", 0.1f, 0.45f, Color.Black);
                    break;
                case state.Cops:
                    newsdraw.draw(spriteBatch);
                    // Seven lines of Policeupdate under the news page, 0.05 apart from 0.6 to 0.9.
                    for (int i = 0; i <= 6; i++)
                        write(TXT.ScribbleSmall, Policeupdate[i], 0.06f, 0.6f + i * 0.05f, Color.Black);
                    break;
                case state.MileStoneAward:
                    // Here alpha also picks the award picture, and nothing is drawn until it is
                    // down to 10 or below.
                    if (Mileshow && alpha <= 10)
                    {
                        // Eleven pictures for alpha 0 to 10. For example, alpha 3 shows Lactart.
                        adnam[] awardpic = { adnam.GoldenRemedy, adnam.Ammonia, adnam.TypeWriter, adnam.Lactart, adnam.HealtUnderwear, adnam.HEBE, adnam.ChickenStock, adnam.BicycleLamp, adnam.MaltBfast, adnam.Power, adnam.Toothsoap };
                        ads[(int)awardpic[alpha]].draw(spriteBatch);
                        write(TXT.Scribble, "Milestone awarded!", 0.35f, 0.15f, Color.Black);
                        write(TXT.Scribble, Policeupdate[0], 0.1f, 0.85f, Color.Black);
                    }
                    break;
                case state.SecretTitle:
                    write(TXT.SeriousHeader, "The Coin Game", 0.3f, 0.2f, Color.Black);
                    write(TXT.Scribble, Secretplayer ? "A: play   X: how to play   B: back" : "A: two players   X: against HALBERT   B: back", 0.15f, 0.5f, Color.Black);
                    break;
                case state.SecretGame:
                    // Secretplayer is checked first, so PLAYER 1 wins over the SecretAI check that
                    // chooses between HALBERT and PLAYER 2.
                    write(TXT.ScribbleBig, Secretplayer ? "PLAYER 1" : SecretAI ? "HALBERT" : "PLAYER 2", 0.1f, 0.08f, Color.Black);
                    for (int i = 0; i < Secretremain; i++)
                        spriteBatch.Draw(auxsprite[(int)pic.Coin].picture, new Rectangle((int)((0.05f + i * 0.045f) * GraphicsDevice.Viewport.Width), (int)(0.4f * GraphicsDevice.Viewport.Height), 30, 30), Color.Gold);
                    write(TXT.Scribble, Secretremain + " coins left", 0.1f, 0.55f, Color.Black);
                    write(TXT.ScribbleBig, "Take " + secretselect, 0.1f, 0.65f, Color.Red);
                    break;
            }

            // The popup box spans the middle fifth-to-four-fifths of the width and
            // third-to-two-thirds of the height. On 1280 by 720 that is the rectangle (256, 240,
            // 768, 240), tinted wheat.
            if (POPcontrol.active)
            {
                spriteBatch.Draw(auxsprite[(int)pic.CleanPage].picture, new Rectangle(GraphicsDevice.Viewport.Width / 5, GraphicsDevice.Viewport.Height / 3, GraphicsDevice.Viewport.Width * 3 / 5, GraphicsDevice.Viewport.Height / 3), Color.Wheat);
                // POPfont is an int cast to TXT, so it must be a valid index into font.
                write((TXT)POPfont, POPtext[0], 0.23f, 0.36f, Color.Black);
                // With POPchoice the two answers sit side by side at 0.47, and POPselect 1 or 2
                // turns one red. Without it they stack at 0.47 and 0.55, both black.
                write(TXT.Scribble, POPtext[1], 0.23f, 0.47f, POPchoice && POPselect == 1 ? Color.Red : Color.Black);
                write(TXT.Scribble, POPtext[2], POPchoice ? 0.55f : 0.23f, POPchoice ? 0.47f : 0.55f, POPchoice && POPselect == 2 ? Color.Red : Color.Black);
            }
            // Drawn after the popup, so the help page covers it where they overlap.
            if (Tutcontrol.active)
            {
                HELPdraw.draw(spriteBatch);
                write(TXT.ScribbleSmall, "Help page " + tutshow, 0.07f, 0.07f, Color.Black);
            }
            // End flushes the batch to the back buffer. Draw calls made after it would fail until
            // another Begin.
            spriteBatch.End();
            // The base Draw then draws any drawable game components, over this frame's sprites.
            base.Draw(gameTime);
        }

        void show(pic slot)
        {
            // The sprite draws itself with its own texture and placement; the pic value only
            // chooses the slot in auxsprite.
            auxsprite[(int)slot].draw(spriteBatch);
        }

        void write(TXT face, string text, float x, float y, Color colour)
        {
            // x and y are fractions of the viewport; on 1280 by 720, (0.1, 0.45) lands at pixel
            // (128, 324). The TXT value indexes font, so TXT's order must match font's. A null
            // text becomes "" so DrawString gets no null.
            spriteBatch.DrawString(font[(int)face], text ?? "", new Vector2(x * GraphicsDevice.Viewport.Width, y * GraphicsDevice.Viewport.Height), colour);
        }

        /// <summary>
        /// menuoptions 0 to menunumber in menucolour, one line each from top down.
        /// </summary>
        void options(float x, float top, float step)
        {
            // The loop includes menunumber, so menunumber 9 lists ten options. The third option of
            // the main menu, with top 0.52 and step 0.06, sits at 0.64.
            for (int i = 0; i <= menunumber; i++)
                write(TXT.Scribble, menuoptions[i], x, top + i * step, menucolour[i]);
        }

        /// <summary>
        /// The thirteen keys of the number pad above the cursor (11) that Update moves under them.
        /// </summary>
        void keypad()
        {
            show(pic.Abutton);
            // Keys 0 to 9 step 0.05 from 0.065, so key 9 sits at 0.515. Keys 10, 11 and 12 take
            // fixed spots at 0.64, 0.785 and 0.885, all on the row at 0.62. menuoptions and
            // menucolour need thirteen entries.
            for (int i = 0; i <= 12; i++)
                write(TXT.ScribbleSmall, menuoptions[i], i < 10 ? 0.065f + i * 0.05f : i == 10 ? 0.64f : i == 11 ? 0.785f : 0.885f, 0.62f, menucolour[i]);
        }

        /// <summary>
        /// The background of the office in use: wood, leather or marble by Gamemaster.pagesel.
        /// </summary>
        pic office()
        {
            // Any pagesel other than 0 or 1 falls through to marble.
            return Gamemaster.pagesel == 0 ? pic.WoodBench : Gamemaster.pagesel == 1 ? pic.leather : pic.marble;
        }
    }
}
