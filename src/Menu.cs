/*
 * Runs the title menu. It animates a wizard and a bat, draws the entries with the selected one in
 * cyan, moves the selection with the D-pad or left stick, and acts on A. Entries are coded 1 to 10
 * in selected, and trial mode changes both which entries are drawn and which neighbour tables are
 * used for movement. Choosing an entry usually hides this component and calls MakeReady on another
 * one found at a fixed index in Game.Components. Before A does anything, Update waits for a
 * connected storage device, loads options once and may start the menu song. MakeReady resets that
 * step each time the menu is shown again.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;

namespace CrazyWizard
{
    public class Menu : Microsoft.Xna.Framework.DrawableGameComponent
    {
        Texture2D wizardTexture1;
        Texture2D wizardTexture2;
        Texture2D wizardTexture3;
        Texture2D wizardTexture4;
        Texture2D currentWizardTexture;
        Texture2D titleTexture;
        Texture2D bat1Texture;
        Texture2D bat2Texture;
        Texture2D bat3Texture;
        Texture2D currentBatTexture;
        Texture2D greenTexture;
        Texture2D logo;
        SpriteBatch spriteBatch;
        SpriteFont spFont;

        /// <summary>
        /// Static, so the song is reachable without a reference to this component.
        /// </summary>
        internal static Song menuSong;

        /// <summary>
        /// Length of one bat frame in seconds. The bat cycle itself lasts switchTime.
        /// </summary>
        const float batChangeTime = 0.05f;
        float batCounter;
        /// <summary>
        /// Also serves as the wizard's second frame boundary and as the length of the bat cycle.
        /// </summary>
        const float switchTime = 0.2f;
        float wizardCounter;

        /// <summary>
        /// Set once options have been loaded after a storage device was found. Until then A is
        /// ignored.
        /// </summary>
        bool loadOptionsDone = false;

        /// <summary>
        /// Entry codes: 1 start, 2 load, 3 save, 4 load level, 5 options, 6 quit, 7 unlock, 8
        /// continue, 9 help, 10 credits. Codes 2 and 3 are drawn only in the full version, and 7
        /// only in trial mode.
        /// </summary>
        int selected = 1;
        /// <summary>
        /// dpadFlag holds a move until the stick and D-pad return to rest, so holding a direction
        /// moves the cursor one step.
        /// </summary>
        bool dpadFlag = false;
        /// <summary>
        /// pressFlag holds A until it is released, so a held button picks only one entry.
        /// </summary>
        bool pressFlag = false;

        public Menu(Game game)
            : base(game)
        {
        }

        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            Color startColor = Color.White;
            Color loadColor = Color.White;
            Color saveColor = Color.White;
            Color levelColor = Color.White;
            Color quitColor = Color.White;
            Color optionColor = Color.White;
            Color continueColor = Color.White;
            Color helpColor = Color.White;
            Color creditColor = Color.White;
            Color fullColor = Color.White;

            // Only the entry matching selected is recoloured. A code with no case leaves every
            // entry white.
            switch (selected)
            {
                case 1:
                    startColor = Color.Cyan;
                    break;
                case 2:
                    loadColor = Color.Cyan;
                    break;
                case 3:
                    saveColor = Color.Cyan;
                    break;
                case 4:
                    levelColor = Color.Cyan;
                    break;
                case 5:
                    optionColor = Color.Cyan;
                    break;
                case 6:
                    quitColor = Color.Cyan;
                    break;
                case 7:
                    fullColor = Color.Cyan;
                    break;
                case 8:
                    continueColor = Color.Cyan;
                    break;
                case 9:
                    helpColor = Color.Cyan;
                    break;
                case 10:
                    creditColor = Color.Cyan;
                    break;
            }
            // In the full version, CONTINUE and the four game entries form a left column at x 320,
            // and options, help, credits and quit form a right column at x 832, with rows 72
            // pixels apart. The movement tables in Update follow this layout.
            if (!Guide.IsTrialMode)
            {
                // CONTINUE is drawn only when maxLevel is above 1, matching the checks in Update
                // and MakeReady.
                if (Game1.maxLevel > 1) spriteBatch.DrawString(spFont, "CONTINUE", new Vector2(320, 288), continueColor);
                spriteBatch.DrawString(spFont, "START NEW GAME", new Vector2(320, 360), startColor);
                spriteBatch.DrawString(spFont, "LOAD GAME", new Vector2(320, 432), loadColor);
                spriteBatch.DrawString(spFont, "SAVE GAME", new Vector2(320, 504), saveColor);
                spriteBatch.DrawString(spFont, "LOAD LEVEL", new Vector2(320, 576), levelColor);
                spriteBatch.DrawString(spFont, "OPTIONS", new Vector2(832, 360), optionColor);
                spriteBatch.DrawString(spFont, "HELP", new Vector2(832, 432), helpColor);
                spriteBatch.DrawString(spFont, "CREDITS", new Vector2(832, 504), creditColor);
                spriteBatch.DrawString(spFont, "QUIT", new Vector2(832, 576), quitColor);
            }
            else
            {
                // The trial layout drops LOAD GAME and SAVE GAME and adds UNLOCK FULL GAME. START,
                // LOAD LEVEL and OPTIONS share rows with CREDITS, UNLOCK and QUIT.
                if (Game1.maxLevel > 1) spriteBatch.DrawString(spFont, "CONTINUE", new Vector2(320, 288), continueColor);
                spriteBatch.DrawString(spFont, "START NEW GAME", new Vector2(320, 360), startColor);
                spriteBatch.DrawString(spFont, "LOAD LEVEL", new Vector2(320, 432), levelColor);
                spriteBatch.DrawString(spFont, "OPTIONS", new Vector2(320, 504), optionColor);
                spriteBatch.DrawString(spFont, "HELP", new Vector2(320, 576), helpColor);
                spriteBatch.DrawString(spFont, "CREDITS", new Vector2(832, 360), creditColor);
                spriteBatch.DrawString(spFont, "UNLOCK FULL GAME", new Vector2(832, 432), fullColor);
                spriteBatch.DrawString(spFont, "QUIT", new Vector2(832, 504), quitColor);
            }
            // The wizard is drawn at its texture size, while the title, bat and logo are stretched
            // to fixed rectangles.
            Rectangle area = new Rectangle(640, 320, currentWizardTexture.Width, currentWizardTexture.Height);
            spriteBatch.Draw(currentWizardTexture, area, Color.White);
            Rectangle tarea = new Rectangle(480, 100, 409, 140);
            spriteBatch.Draw(titleTexture, tarea, Color.White);
            Rectangle barea = new Rectangle(840, 100, 100, 40);
            spriteBatch.Draw(currentBatTexture, barea, Color.White);
            Rectangle marea = new Rectangle(614, 245, 130, 50);
            spriteBatch.Draw(logo, marea, Color.White);
            spriteBatch.End();
            base.Draw(gameTime);
        }

        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            Microsoft.Xna.Framework.Content.ContentManager Content = Game.Content;
            greenTexture = Content.Load<Texture2D>("Images\\greenpixel");
            wizardTexture1 = Content.Load<Texture2D>("Images\\wizard1");
            wizardTexture2 = Content.Load<Texture2D>("Images\\wizard2");
            wizardTexture3 = Content.Load<Texture2D>("Images\\wizard3");
            wizardTexture4 = Content.Load<Texture2D>("Images\\wizard4");
            titleTexture = Content.Load<Texture2D>("Images\\crazywizard");
            logo = Content.Load<Texture2D>("Images\\SOLLENEX logo");
            menuSong = Content.Load<Song>("Sounds\\CM");
            bat1Texture = Content.Load<Texture2D>("Images\\bat1");
            bat2Texture = Content.Load<Texture2D>("Images\\bat2");
            bat3Texture = Content.Load<Texture2D>("Images\\bat3");
            // The first frames are set here because Draw needs a texture even before Update has
            // chosen one.
            currentBatTexture = bat1Texture;
            currentWizardTexture = wizardTexture1;
            spFont = Content.Load<SpriteFont>("Lindsey");
            base.LoadContent();
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        void StorageCompletedCallback(IAsyncResult result)
        {
            ScreenManager.StorageDevice = Guide.EndShowStorageDeviceSelector(result);
        }

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            // While a Guide overlay is visible the whole block is skipped, so animation, input and
            // the storage request all pause.
            if (!Guide.IsVisible)
            {
                if (!loadOptionsDone)
                {
                    // Options are loaded only once a connected device exists. The song starts at
                    // half volume only when music is on and the player is stopped, so an already
                    // playing song is not restarted.
                    if (ScreenManager.StorageDevice != null && ScreenManager.StorageDevice.IsConnected)
                    {
                        Options.loadOptions();
                        if (Options.music && MediaPlayer.State == MediaState.Stopped)
                        {
                            MediaPlayer.Volume = 0.5f;
                            MediaPlayer.Play(menuSong);
                        }
                        loadOptionsDone = true;
                    }
                    else
                    {
                        // Otherwise the storage selector is requested on each frame until the
                        // callback supplies a connected device. Exceptions from the request are
                        // ignored, and the request is tried again on the next frame.
                        try
                        {
                            Guide.BeginShowStorageDeviceSelector(StorageCompletedCallback, null);
                        }
                        catch
                        {
                        }
                    }
                }
                // CONTINUE (8) is hidden when maxLevel is 1, so the cursor moves to START NEW
                // GAME. This also covers the unlock entry, which sets 8 whether or not CONTINUE is
                // shown.
                if (Game1.maxLevel == 1 && selected == 8) selected = 1;
                // Milliseconds is only the millisecond part of the elapsed TimeSpan, which is the
                // whole value for frames under a second. A 16 ms frame adds 0.016.
                float elapsed = gameTime.ElapsedGameTime.Milliseconds / 1000.0f;
                wizardCounter += elapsed;
                batCounter += elapsed;

                // The wizard cycle lasts 0.4 s in four 0.1 s frames, so at 0.25 s frame 3 is
                // shown. Any overshoot past 0.4 is dropped by the reset.
                if (wizardCounter >= 0.4f)
                    wizardCounter = 0;
                if (wizardCounter < 0.1f)
                    currentWizardTexture = wizardTexture1;
                else if (wizardCounter < switchTime)
                    currentWizardTexture = wizardTexture2;
                else if (wizardCounter < 0.3f)
                    currentWizardTexture = wizardTexture3;
                else
                    currentWizardTexture = wizardTexture4;

                // The bat cycle runs to switchTime (0.2 s) with frames 1, 2, 3, 2 of 0.05 s each.
                // At 0.12 s bat3 is shown.
                if (batCounter > switchTime)
                    batCounter = 0;
                if (batCounter < batChangeTime)
                    currentBatTexture = bat1Texture;
                else if (batCounter < 0.1f)
                    currentBatTexture = bat2Texture;
                else if (batCounter < 0.15f)
                    currentBatTexture = bat3Texture;
                else
                    currentBatTexture = bat2Texture;

                // Only the pad recorded in Game1.player drives the menu. ControllerDetect sets
                // that value.
                GamePadState padState = GamePad.GetState(Game1.player);
                // A stick value beyond ±0.5 counts as a press. After a move, dpadFlag is cleared
                // only when all four D-pad directions are released and both stick axes are inside
                // ±0.5.
                if (!dpadFlag)
                {
                    if (padState.DPad.Down == ButtonState.Pressed || padState.ThumbSticks.Left.Y < -0.5)
                    {
                        dpadFlag = true;
                        // In the full layout, down walks the left column and then the right: 8, 1,
                        // 2, 3, 4, 5, 9, 10, 6. It then wraps to 8, or to 1 when CONTINUE is
                        // hidden.
                        if (!Guide.IsTrialMode)
                        {
                            switch (selected)
                            {
                                case 8:
                                    selected = 1;
                                    break;
                               case 1:
                                    selected = 2;
                                    break;
                                case 2:
                                    selected = 3;
                                    break;
                                case 3:
                                    selected = 4;
                                    break;
                                case 4:
                                    selected = 5;
                                    break;
                                case 5:
                                    selected = 9;
                                    break;
                                case 9:
                                    selected = 10;
                                    break;
                                case 10:
                                    selected = 6;
                                    break;
                                case 6:
                                    if (Game1.maxLevel > 1) selected = 8;
                                    else selected = 1;
                                    break;
                            }
                        }
                        else
                        {
                            // The trial order is 8, 1, 4, 5, 9, 10, 7, 6, then back to 8 or 1.
                            // Codes without a case leave the cursor where it is.
                            switch (selected)
                            {
                                case 8:
                                    selected = 1;
                                    break;
                                case 1:
                                    selected = 4;
                                    break;
                                case 4:
                                    selected = 5;
                                    break;
                                case 5:
                                    selected = 9;
                                    break;
                                case 9:
                                    selected = 10;
                                    break;
                                case 10:
                                    selected = 7;
                                    break;
                                case 7:
                                    selected = 6;
                                    break;
                                case 6:
                                    if (Game1.maxLevel > 1) selected = 8;
                                    else selected = 1;
                                    break;
                            }
                        }
                    }
                    else if (padState.DPad.Up == ButtonState.Pressed || padState.ThumbSticks.Left.Y > 0.5)
                    {
                        dpadFlag = true;
                        // Up reverses the down order. From START it goes to CONTINUE when that
                        // entry is shown, and otherwise wraps to QUIT.
                        if (!Guide.IsTrialMode)
                        {
                            switch (selected)
                            {
                                case 8:
                                    selected = 6;
                                    break;
                                case 1:
                                    if (Game1.maxLevel > 1) selected = 8;
                                    else selected = 6;
                                    break;
                                case 2:
                                    selected = 1;
                                    break;
                                case 3:
                                    selected = 2;
                                    break;
                                case 4:
                                    selected = 3;
                                    break;
                                case 5:
                                    selected = 4;
                                    break;
                                case 6:
                                    selected = 10;
                                    break;
                                case 9:
                                    selected = 5;
                                    break;
                                case 10:
                                    selected = 9;
                                    break;
                            }
                        }
                        else
                        {
                            switch (selected)
                            {
                                case 8:
                                    selected = 6;
                                    break;
                                case 1:
                                    if (Game1.maxLevel > 1) selected = 8;
                                    else selected = 6;
                                    break;
                                case 5:
                                    selected = 4;
                                    break;
                                case 4:
                                    selected = 1;
                                    break;
                                case 9:
                                    selected = 5;
                                    break;
                                case 10:
                                    selected = 9;
                                    break;
                                case 7:
                                    selected = 10;
                                    break;
                                case 6:
                                    selected = 7;
                                    break;
                            }
                        }
                    }
                    else if (padState.DPad.Left == ButtonState.Pressed || padState.ThumbSticks.Left.X < -0.5)
                    {
                        dpadFlag = true;
                        if (!Guide.IsTrialMode)
                        {
                            // Left and right jump between entries on the same row, pairing 5 with
                            // 1, 9 with 2, 10 with 3 and 6 with 4. CONTINUE has no partner, so it
                            // stays put.
                            switch (selected)
                            {
                                case 5:
                                    selected = 1;
                                    break;
                                case 9:
                                    selected = 2;
                                    break;
                                case 10:
                                    selected = 3;
                                    break;
                                case 6:
                                    selected = 4;
                                    break;
                            }
                        }
                        else
                        {
                            // Trial rows pair 10 with 1, 7 with 4 and 6 with 5. HELP and CONTINUE
                            // have no partner.
                            switch (selected)
                            {
                                case 10:
                                    selected = 1;
                                    break;
                                case 7:
                                    selected = 4;
                                    break;
                                case 6:
                                    selected = 5;
                                    break;
                            }
                        }
                    }
                    else if (padState.DPad.Right == ButtonState.Pressed || padState.ThumbSticks.Left.X > 0.5)
                    {
                        dpadFlag = true;
                        if (!Guide.IsTrialMode)
                        {
                            switch (selected)
                            {
                                case 1:
                                    selected = 5;
                                    break;
                                case 2:
                                    selected = 9;
                                    break;
                                case 3:
                                    selected = 10;
                                    break;
                                case 4:
                                    selected = 6;
                                    break;
                            }
                        }
                        else
                        {
                            switch (selected)
                            {
                                case 1:
                                    selected = 10;
                                    break;
                                case 4:
                                    selected = 7;
                                    break;
                                case 5:
                                    selected = 6;
                                    break;
                            }
                        }
                    }
                }
                else if (padState.DPad.Up == ButtonState.Released && padState.DPad.Down == ButtonState.Released && padState.DPad.Left == ButtonState.Released && padState.DPad.Right == ButtonState.Released
                    && padState.ThumbSticks.Left.Y < 0.5 && padState.ThumbSticks.Left.Y > -0.5 && padState.ThumbSticks.Left.X < 0.5 && padState.ThumbSticks.Left.X > -0.5)
                    dpadFlag = false;
                // A acts only on a fresh press, and only after options have loaded.
                if (!pressFlag)
                {
                    if (padState.Buttons.A == ButtonState.Pressed && loadOptionsDone)
                    {
                        switch (selected)
                        {
                            // Entries that open another screen hide this one and call MakeReady on
                            // the component at a fixed Game.Components index. Each cast throws if
                            // the registration order changes.
                            case 1: //Start new game
                                Enabled = false;
                                Visible = false;
                                Intro intro = (Intro)Game.Components[8];
                                intro.MakeReady();
                                break;
                            case 2: //Load Game
                                Enabled = false;
                                Visible = false;
                                LoadMenu loadMenu = (LoadMenu)Game.Components[2];
                                loadMenu.MakeReady();
                                break;
                            case 3: //Save Game
                                Enabled = false;
                                Visible = false;
                                SaveMenu saveMenu = (SaveMenu)Game.Components[3];
                                saveMenu.MakeReady();
                                break;
                            case 4: //Load Level
                                Enabled = false;
                                Visible = false;
                                LoadLevel loadLev = (LoadLevel)Game.Components[4];
                                loadLev.MakeReady();
                                break;
                            case 5: //Options
                                Enabled = false;
                                Visible = false;
                                Options options = (Options)Game.Components[5];
                                options.MakeReady();
                                break;
                            case 6: //Exit
                                // Quit ends the game straight away without hiding the menu.
                                Game.Exit();
                                break;
                            case 7: //Unlock game
                                // The signed-in gamer list is indexed by the menu's pad, and the
                                // null test covers a pad with no signed-in profile.
                                SignedInGamer player = Gamer.SignedInGamers[Game1.player];

                                // If we have an active profile with an authenticated gamertag 
                                // and an account that is permitted to purchase content
                                if ((player != null) &&
                                    (Guide.IsTrialMode) &&
                                    (player.Privileges.AllowPurchaseContent))
                                {
                                    // Prompt the user to purchase the full version
                                    Guide.ShowMarketplace(Game1.player);
                                }
                                else
                                {
                                    // Otherwise the sign-in screen opens with one pane and offers
                                    // online profiles only.
                                    Guide.ShowSignIn(1, true);
                                }
                                // After the unlock prompt the cursor goes to CONTINUE; if that
                                // entry is hidden, the check at the top of Update moves it to
                                // START NEW GAME. The menu stays up, so A is latched until it is
                                // released, or the same press would pick that entry too.
                                selected = 8;
                                pressFlag = true;
                                break;
                            case 8:
                                // Music stops before leaving. In the full version, a levelNumber
                                // one past finalLevel means every level is done, so the outro runs
                                // instead of play.
                                MediaPlayer.Stop();
                                Enabled = false;
                                Visible = false;
                                if (!Guide.IsTrialMode && Game1.levelNumber == Game1.finalLevel + 1)
                                {
                                    Outro outro = (Outro)Game.Components[9];
                                    outro.MakeReady();
                                }
                                else
                                {
                                    // Trial play is capped, so a level past trialMaxLevel is
                                    // pulled back to it. If trialMaxLevel were 3, level 5 would
                                    // become 3.
                                    if (Guide.IsTrialMode && Game1.levelNumber >= Game1.trialMaxLevel + 1)
                                    {
                                        Game1.levelNumber = Game1.trialMaxLevel;
                                    }
                                    // Each continue creates and adds a new Game1 component.
                                    // DrawOrder 1 sets where it draws relative to the other
                                    // components.
                                    Game1 game1 = new Game1(Game);
                                    game1.DrawOrder = 1;
                                    Game.Components.Add(game1);
                                }
                                break;
                            case 9: //Help
                                Enabled = false;
                                Visible = false;
                                Help help = (Help)Game.Components[6];
                                help.MakeReady();
                                break;
                            case 10: //Credits
                                Enabled = false;
                                Visible = false;
                                Credits credits = (Credits)Game.Components[7];
                                credits.MakeReady();
                                break;
                        }
                    }
                }
                // Releasing A clears the latch even on frames where the selection block was
                // skipped.
                if (padState.Buttons.A == ButtonState.Released)
                    pressFlag = false;
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// Resetting loadOptionsDone makes the next Update reload options, and possibly restart the
        /// song, and it blocks A until then. pressFlag starts latched so the A press that closed
        /// the previous screen does not also pick an entry. The cursor starts on CONTINUE whenever
        /// that entry is shown.
        /// </summary>
        internal void MakeReady()
        {
            loadOptionsDone = false;
            Enabled = true;
            Visible = true;
            pressFlag = true;
            selected = 1;
            if (Game1.maxLevel > 1) selected = 8;
        }
    }
}
