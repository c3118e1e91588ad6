/*
 * Lets the player save progress into one of five slots, kept as files 1.txt to 5.txt in the MyGame
 * storage container. Each save file holds two lines, a timestamp and the Game1.maxLevel value, and
 * Reload turns every file into the slot label that Draw shows. Update first makes sure a storage
 * device is chosen, asking for one through the Guide and reloading the labels once a connected
 * device appears. It then handles stick and D-pad movement, A to save and B to go back. Saving
 * into an occupied slot opens a Yes/No overwrite dialog, which takes over navigation and A/B until
 * it closes.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using System.IO;

namespace CrazyWizard
{
    /// <summary>
    /// This is a game component that implements IUpdateable.
    /// </summary>
    public class SaveMenu : Microsoft.Xna.Framework.DrawableGameComponent
    {
        SpriteBatch spriteBatch;

        SpriteFont spFont;
        /// <summary>
        /// Drawn stretched as the backing of the overwrite dialog.
        /// </summary>
        static Texture2D blackTexture;

        Texture2D greenTexture;

        /// <summary>
        /// Slot labels built by Reload and drawn in slot order. They stay empty until storage is
        /// ready and Reload has run.
        /// </summary>
        string no1;
        string no2;
        string no3;
        string no4;
        string no5;

        /// <summary>
        /// True once a connected device has been found and the labels loaded. Update clears it
        /// whenever the device goes missing, which triggers a new device request and a reload.
        /// </summary>
        bool storageReady = false;

        /// <summary>
        /// Highlighted slot from 1 to 5. It is also the file number, so slot 3 saves to 3.txt.
        /// </summary>
        int selected = 1;

        /// <summary>
        /// Dialog choice, 1 for Yes and 2 for No. It isn't reset when the dialog opens, so it keeps
        /// the last choice made.
        /// </summary>
        int overwriteChoice = 1;

        /// <summary>
        /// dpadFlag blocks further moves until the stick and D-pad return to centre, and pressFlag
        /// blocks A and B until both are released. Holding a control therefore acts only once.
        /// </summary>
        bool dpadFlag = false;
        bool pressFlag = false;
        /// <summary>
        /// True while the overwrite dialog is showing for the selected slot.
        /// </summary>
        bool overwrite = false;
        
        public SaveMenu(Game game)
            : base(game)
        {
            no1 = "";
            no2 = "";
            no3 = "";
            no4 = "";
            no5 = "";

        }
        /// <summary>
        /// Rebuilds each label as the slot number, followed by the file's first line if the file
        /// exists, then either Game complete! when the stored level equals Game1.finalLevel + 1, or
        /// Level and the number. A file holding a timestamp and 3 in slot 2 gives 2. followed by
        /// that timestamp and Level 3; a missing file leaves just 2. as the label.
        /// </summary>
        public void Reload()
        {
            // One try covers all five slots. Any storage or parse failure stops the reload at that
            // point, and the error is discarded.
            try
            {
                using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("MyGame"))
                {
                    string filename = @"1.txt";
                    filename = Path.Combine(container.Path, filename);

                    // The label is reset before the existence check, so a deleted file shows as an
                    // empty slot.
                    no1 = "1. ";
                    if (File.Exists(filename))
                    {
                        using (StreamReader fIn = new StreamReader(filename))
                        {
                            no1 += fIn.ReadLine();
                            // A missing second line converts to 0. A non-numeric line throws, and
                            // the shared catch ends the reload, leaving the later slots with their
                            // previous labels.
                            int levelNum = Convert.ToInt16(fIn.ReadLine());
                            if (levelNum == Game1.finalLevel + 1)
                                no1 += " Game complete!";
                            else
                                no1 += " Level " + levelNum;
                            
                        }
                    }
                }

                using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("MyGame"))
                {
                    string filename = @"2.txt";
                    filename = Path.Combine(container.Path, filename);

                    no2 = "2. ";
                    if (File.Exists(filename))
                    {
                        using (StreamReader fIn = new StreamReader(filename))
                        {
                            no2 += fIn.ReadLine();
                            int levelNum = Convert.ToInt16(fIn.ReadLine());
                            if (levelNum == Game1.finalLevel + 1)
                                no2 += " Game complete!";
                            else
                                no2 += " Level " + levelNum;

                        }
                    }
                }

                using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("MyGame"))
                {
                    string filename = @"3.txt";
                    filename = Path.Combine(container.Path, filename);

                    no3 = "3. ";
                    if (File.Exists(filename))
                    {
                        using (StreamReader fIn = new StreamReader(filename))
                        {
                            no3 += fIn.ReadLine();
                            int levelNum = Convert.ToInt16(fIn.ReadLine());
                            if (levelNum == Game1.finalLevel + 1)
                                no3 += " Game complete!";
                            else
                                no3 += " Level " + levelNum;

                        }
                    }
                }

                using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("MyGame"))
                {
                    string filename = @"4.txt";
                    filename = Path.Combine(container.Path, filename);

                    no4 = "4. ";
                    if (File.Exists(filename))
                    {
                        using (StreamReader fIn = new StreamReader(filename))
                        {
                            no4 += fIn.ReadLine();
                            int levelNum = Convert.ToInt16(fIn.ReadLine());
                            if (levelNum == Game1.finalLevel + 1)
                                no4 += " Game complete!";
                            else
                                no4 += " Level " + levelNum;

                        }
                    }
                }

                using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("MyGame"))
                {
                    string filename = @"5.txt";
                    filename = Path.Combine(container.Path, filename);

                    no5 = "5. ";
                    if (File.Exists(filename))
                    {
                        using (StreamReader fIn = new StreamReader(filename))
                        {
                            no5 += fIn.ReadLine();
                            int levelNum = Convert.ToInt16(fIn.ReadLine());
                            if (levelNum == Game1.finalLevel + 1)
                                no5 += " Game complete!";
                            else
                                no5 += " Level " + levelNum;

                        }
                    }
                }
            }

            catch { }
        }

        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);

            Color slot1Color = Color.White;
            Color slot2Color = Color.White;
            Color slot3Color = Color.White;
            Color slot4Color = Color.White;
            Color slot5Color = Color.White;

            Color yesColor = Color.White;
            Color noColor = Color.White;

            // Only the selected slot is drawn in cyan.
            switch (selected) { case 1: slot1Color = Color.Cyan; break; case 2: slot2Color = Color.Cyan; break; case 3: slot3Color = Color.Cyan;  break; case 4: slot4Color = Color.Cyan; break; case 5: slot5Color = Color.Cyan; break; }

            spriteBatch.DrawString(spFont, "SAVE GAME - Press A to select, B to go back", new Vector2(320, 72), Color.Yellow);
            spriteBatch.DrawString(spFont, no1, new Vector2(320, 180), slot1Color);
            spriteBatch.DrawString(spFont, no2, new Vector2(320, 288), slot2Color);
            spriteBatch.DrawString(spFont, no3, new Vector2(320, 396), slot3Color);
            spriteBatch.DrawString(spFont, no4, new Vector2(320, 504), slot4Color);
            spriteBatch.DrawString(spFont, no5, new Vector2(320, 612), slot5Color);

            // The dialog is drawn last so it covers the slot list, with the current choice in
            // cyan.
            if (overwrite)
            {
                spriteBatch.Draw(blackTexture, new Rectangle(540, 360, 300, 200), Color.White);

                spriteBatch.DrawString(spFont, "Overwrite", new Vector2(640, 360), Color.Red);

                switch (overwriteChoice) { case 1: yesColor = Color.Cyan; break; case 2: noColor = Color.Cyan; break; }

                spriteBatch.DrawString(spFont, "Yes", new Vector2(640, 432), yesColor);
                spriteBatch.DrawString(spFont, "No", new Vector2(640, 504), noColor); 
            }

            spriteBatch.End();

            base.Draw(gameTime);
        }

        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            ContentManager content = Game.Content;

            spFont = content.Load<SpriteFont>("Lindsey");
            
            blackTexture = content.Load<Texture2D>(@"Images\blackpixel");
            greenTexture = content.Load<Texture2D>(@"Images\greenpixel");
            
            base.LoadContent();
        }
        /// <summary>
        /// Allows the game component to perform any initialization it needs to before starting
        /// to run.  This is where it can query for any required services and load content.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Allows the game component to update itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Update(GameTime gameTime)
        {
            // All handling pauses while the Guide is visible, including while the storage selector
            // opened below is on screen.
            if (!Guide.IsVisible)
            {
                if (!storageReady)
                {
                    // With a connected device, the labels are loaded once. Otherwise the device
                    // selector is requested, and StorageCompletedCallback stores the chosen device
                    // so a later Update can pick it up here.
                    if (ScreenManager.StorageDevice != null && ScreenManager.StorageDevice.IsConnected)
                    {
                        Reload();
                        storageReady = true;
                    }
                    else
                    {
                        try
                        {
                            // Failures to show the selector are discarded; the request is repeated
                            // on a later frame while no device is available.
                            Guide.BeginShowStorageDeviceSelector(StorageCompletedCallback, null);
                        }
                        catch
                        {
                        }
                    }
                }
                // Checked every frame, so removing the device forces a new selection and a reload.
                if (ScreenManager.StorageDevice == null || !ScreenManager.StorageDevice.IsConnected)
                    storageReady = false;

                GamePadState padCurrent = GamePad.GetState(Game1.player);

                if (!dpadFlag)
                {
                    // Down, or the stick below -0.5, moves down one slot, wrapping from 5 to 1.
                    // With the dialog open, both directions just toggle between Yes and No.
                    if ((padCurrent.DPad.Down == ButtonState.Pressed) || (padCurrent.ThumbSticks.Left.Y < -0.5f))
                    {
                        dpadFlag = true;

                        if (!overwrite)
                        {
                            switch (selected)
                            {
                                case 1: selected = 2; break;
                                case 2: selected = 3; break;
                                case 3: selected = 4; break;
                                case 4: selected = 5; break;
                                case 5: selected = 1; break;
                            }
                        }
                        else
                        {
                            switch (overwriteChoice)
                            {
                                case 1: overwriteChoice = 2; break;
                                case 2: overwriteChoice = 1; break;
                            }
                        }
                    }
                    else if ((padCurrent.DPad.Up == ButtonState.Pressed) || (padCurrent.ThumbSticks.Left.Y > 0.5f))
                    {
                        // Up moves up one slot, wrapping from 1 to 5.
                        dpadFlag = true;
                        if (!overwrite)
                        {
                            switch (selected)
                            {
                                case 1: selected = 5; break;
                                case 2: selected = 1; break;
                                case 3: selected = 2; break;
                                case 4: selected = 3; break;
                                case 5: selected = 4; break;
                            }
                        }
                        else
                        {
                            switch (overwriteChoice)
                            {
                                case 1: overwriteChoice = 2; break;
                                case 2: overwriteChoice = 1; break;
                            }
                        }
                    }
                }
                else
                {
                    // Movement is re-armed only when both D-pad directions are released and the
                    // stick is back inside the -0.5 to 0.5 dead zone.
                    if ((padCurrent.DPad.Up == ButtonState.Released) && (padCurrent.DPad.Down == ButtonState.Released) && (padCurrent.ThumbSticks.Left.Y < 0.5f) && (padCurrent.ThumbSticks.Left.Y > -0.5f))
                        dpadFlag = false;
                }

                if (!pressFlag)
                {
                    if (padCurrent.Buttons.A == ButtonState.Pressed)
                    {
                        pressFlag = true;

                        // Without the dialog, A saves only when storage is ready. An empty slot is
                        // written at once, while an existing file opens the overwrite dialog
                        // instead.
                        if (!overwrite)
                        {
                            if (storageReady)
                            {
                                try
                                {
                                    using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("MyGame"))
                                    {
                                        string filename = selected + ".txt";
                                        filename = Path.Combine(container.Path, filename);
                                        //Check to see whether the save exists.
                                        if (!File.Exists(filename))
                                        {
                                            using (StreamWriter fOut = new StreamWriter(filename))
                                            {
                                                // This is the layout Reload reads back: the current
                                                // time as text, then Game1.maxLevel.
                                                fOut.WriteLine(DateTime.Now.ToString());
                                                fOut.WriteLine(Game1.maxLevel);
                                            }
                                        }
                                        else
                                        {
                                            overwrite = true;
                                            
                                        }
                                    }
                                }
                                catch
                                {
                                }
                                // The labels are reloaded after every save attempt, so a new save
                                // shows immediately.
                                Reload();
                            }
                        }
                        else
                        {
                            // Yes rewrites the file with the same two lines, replacing its old
                            // contents. Either choice closes the dialog.
                            if ((overwriteChoice == 1) && storageReady)
                            {
                                try
                                {
                                    using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("MyGame"))
                                    {
                                        string filename = selected + ".txt";
                                        filename = Path.Combine(container.Path, filename);

                                        using (StreamWriter fOut = new StreamWriter(filename))
                                        {
                                            fOut.WriteLine(DateTime.Now.ToString());
                                            fOut.WriteLine(Game1.maxLevel);
                                        }
                                    }
                                }
                                catch
                                {
                                }
                                Reload();
                            }
                            overwrite = false;
                        }
                    }
                }
                // pressFlag is shared by A and B, so both must be up before either acts again.
                if ((padCurrent.Buttons.A == ButtonState.Released) && (padCurrent.Buttons.B == ButtonState.Released))
                    pressFlag = false;

                // B closes the dialog if it is open. Otherwise it returns to the Menu, which must
                // be the first entry of Game.Components for the cast to succeed.
                if ((padCurrent.Buttons.B == ButtonState.Pressed) && (pressFlag == false))
                {
                    pressFlag = true;
                    if (!overwrite)
                    {
                        this.Enabled = false;
                        this.Visible = false;
                        Menu menu = (Menu)Game.Components[0];
                        menu.MakeReady();
                    }
                    else
                        overwrite = false;
                }
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// Completion of the Guide selector started in Update. The device it returns goes into the
        /// shared ScreenManager.StorageDevice, which the rest of this class reads.
        /// </summary>
        void StorageCompletedCallback(IAsyncResult result)
        {
            ScreenManager.StorageDevice = Guide.EndShowStorageDeviceSelector(result);
        }

        /// <summary>
        /// Prepares the screen each time it opens. Clearing storageReady makes the next Update
        /// reload the labels from the current files, pressFlag ignores the button still held from
        /// the menu, and the highlight returns to slot 1.
        /// </summary>
        internal void MakeReady()
        {
            storageReady = false;
            this.Enabled = true;
            this.Visible = true;
            pressFlag = true;
            selected = 1;
        }
    }
}
