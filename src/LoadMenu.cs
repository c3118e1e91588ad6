/*
 * Lists six save slots, an autosave and five numbered files in the "MyGame" storage container, and
 * loads the one chosen. Update first makes sure a storage device exists. If
 * ScreenManager.StorageDevice is missing or disconnected, it asks the Guide to show the device
 * selector, whose callback stores the chosen device. Once a connected device is seen, Reload fills
 * no0 to no5 from the files and storageReady is set. Each save file holds a label line and then a
 * level-number line. Pressing A reads the selected file into Game1.levelNumber and Game1.maxLevel
 * and starts the Outro or a new Game1 component; B returns to the Menu.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace CrazyWizard
{
    /// <summary>
    /// This is a game component that implements IUpdateable.
    /// </summary>
    public class LoadMenu : Microsoft.Xna.Framework.DrawableGameComponent
    {
        #region Declarations

        SpriteBatch spriteBatch;
        SpriteFont spFont;
        Texture2D greenTexture;
        /// <summary>
        /// no0 is the autosave row and no1 to no5 the numbered slots; each holds the full text Draw
        /// prints for that row.
        /// </summary>
        String no0;
        String no1;
        String no2;
        String no3;
        String no4;
        String no5;
        /// <summary>
        /// True once Reload has run against a connected device; A does nothing until then, and a
        /// lost device clears it again.
        /// </summary>
        bool storageReady = false;
        /// <summary>
        /// 0 selects the autosave row and 1 to 5 the numbered slots. The value 1 here only lasts
        /// until MakeReady sets 0.
        /// </summary>
        int selected = 1 /*no0-no5*/;

        bool dpadFlag = false;
        bool pressFlag = false;
        #endregion

        public LoadMenu(Game game)
            : base(game)
        {
            // Starting as empty strings means Draw shows blank rows, rather than passing null to
            // DrawString, before Reload succeeds.
            no0 = "";
            no1 = "";
            no2 = "";
            no3 = "";
            no4 = "";
            no5 = "";
        }

        void StorageCompletedCallback(IAsyncResult result)
        {
            // Runs when the selector closes. Update reads the stored device on a later frame and
            // checks IsConnected before reading any files.
            ScreenManager.StorageDevice = Microsoft.Xna.Framework.GamerServices.Guide.EndShowStorageDeviceSelector(result);
        }

        /// <summary>
        /// Builds each row as a prefix plus the file's first line and a level summary. For example,
        /// a file with lines "Wizard" and "5" gives "1. Wizard Level 5". If the level equals
        /// Game1.finalLevel + 1, the summary becomes "Game complete!" instead. A missing file
        /// leaves just the prefix. All six reads share one try, so an exception stops the remaining
        /// slots and leaves their earlier text in place.
        /// </summary>
        public void Reload()
        {
            try
            {
                // A container is opened and disposed for each slot, so each read stands alone.
                using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("MyGame"))
                {
                    string filename = "autosave.txt";
                    filename = System.IO.Path.Combine(container.Path, filename);

                    no0 = "AutoSave: ";
                    if (System.IO.File.Exists(filename))
                        using (System.IO.StreamReader reader = new System.IO.StreamReader(filename))
                        {
                            no0 += reader.ReadLine();
                            // Convert.ToInt16 returns 0 for a null string, so a file with only one
                            // line shows "Level 0". A value that is not a number, or lies outside
                            // short range, throws and ends Reload.
                            int loadlevelnumber = Convert.ToInt16(reader.ReadLine());
                            if (loadlevelnumber == Game1.finalLevel + 1)
                                no0 += " Game complete!";
                            else
                                no0 += " Level "+ loadlevelnumber;
                        }
                }

                using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("MyGame"))
                {
                    string filename = "1.txt";
                    filename = System.IO.Path.Combine(container.Path, filename);

                    no1 = "1. ";
                    if (System.IO.File.Exists(filename))
                        using (System.IO.StreamReader reader = new System.IO.StreamReader(filename))
                        {
                            no1 += reader.ReadLine();
                            int loadlevelnumber = Convert.ToInt16(reader.ReadLine());
                            if (loadlevelnumber == Game1.finalLevel + 1)
                                no1 += " Game complete!";
                            else
                                no1 += " Level " + loadlevelnumber;
                        }
                }

                using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("MyGame"))
                {
                    string filename = "2.txt";
                    filename = System.IO.Path.Combine(container.Path, filename);

                    no2 = "2. ";
                    if (System.IO.File.Exists(filename))
                        using (System.IO.StreamReader reader = new System.IO.StreamReader(filename))
                        {
                            no2 += reader.ReadLine();
                            int loadlevelnumber = Convert.ToInt16(reader.ReadLine());
                            if (loadlevelnumber == Game1.finalLevel + 1)
                                no2 += " Game complete!";
                            else
                                no2 += " Level " + loadlevelnumber;
                        }
                }

                using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("MyGame"))
                {
                    string filename = "3.txt";
                    filename = System.IO.Path.Combine(container.Path, filename);

                    no3 = "3. ";
                    if (System.IO.File.Exists(filename))
                        using (System.IO.StreamReader reader = new System.IO.StreamReader(filename))
                        {
                            no3 += reader.ReadLine();
                            int loadlevelnumber = Convert.ToInt16(reader.ReadLine());
                            if (loadlevelnumber == Game1.finalLevel + 1)
                                no3 += " Game complete!";
                            else
                                no3 += " Level " + loadlevelnumber;
                        }
                }

                using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("MyGame"))
                {
                    string filename = "4.txt";
                    filename = System.IO.Path.Combine(container.Path, filename);

                    no4 = "4. ";
                    if (System.IO.File.Exists(filename))
                        using (System.IO.StreamReader reader = new System.IO.StreamReader(filename))
                        {
                            no4 += reader.ReadLine();
                            int loadlevelnumber = Convert.ToInt16(reader.ReadLine());
                            if (loadlevelnumber == Game1.finalLevel + 1)
                                no4 += " Game complete!";
                            else
                                no4 += " Level " + loadlevelnumber;
                        }
                }

                using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("MyGame"))
                {
                    string filename = "5.txt";
                    filename = System.IO.Path.Combine(container.Path, filename);

                    no5 = "5. ";
                    if (System.IO.File.Exists(filename))
                        using (System.IO.StreamReader reader = new System.IO.StreamReader(filename))
                        {
                            no5 += reader.ReadLine();
                            int loadlevelnumber = Convert.ToInt16(reader.ReadLine());
                            if (loadlevelnumber == Game1.finalLevel + 1)
                                no5 += " Game complete!";
                            else
                                no5 += " Level " + loadlevelnumber;
                        }
                }

            }
            catch { }


        }
        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);

            Color autosaveColor;
            Color slot1Color;
            Color slot2Color;
            Color slot3Color;
            Color slot4Color;
            Color slot5Color;

            autosaveColor = Color.White;
            slot1Color = Color.White;
            slot2Color = Color.White;
            slot3Color = Color.White;
            slot4Color = Color.White;
            slot5Color = Color.White;

            // Only the selected row is drawn in cyan; every other row stays white.
            switch (selected)
            {
                case 0:
                    autosaveColor = Color.Cyan;
                    break;
                case 1:
                    slot1Color = Color.Cyan;
                    break;
                case 2:
                    slot2Color = Color.Cyan;
                    break;
                case 3:
                    slot3Color = Color.Cyan;
                    break;
                case 4:
                    slot4Color = Color.Cyan;
                    break;
                case 5:
                    slot5Color = Color.Cyan;
                    break;
            }
            
            spriteBatch.DrawString(spFont, "LOAD GAME - Press A to select, B to go back",new Vector2(320, 72), Color.Yellow);
            
            // Rows start at y 180 and are spaced 86.4 apart, down to y 612 for slot 5.
            spriteBatch.DrawString(spFont, no0,new Vector2(320, 180), autosaveColor);
            spriteBatch.DrawString(spFont, no1, new Vector2(320, 266.4f), slot1Color);
            spriteBatch.DrawString(spFont, no2, new Vector2(320, 352.8f), slot2Color);
            spriteBatch.DrawString(spFont, no3, new Vector2(320, 439.2f), slot3Color);
            spriteBatch.DrawString(spFont, no4, new Vector2(320, 525.6f), slot4Color);
            spriteBatch.DrawString(spFont, no5, new Vector2(320, 612), slot5Color);
            
            spriteBatch.End();
            base.Draw(gameTime);
        }
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            ContentManager Content;
            Content = Game.Content;
            spFont = Content.Load<SpriteFont>("Lindsey");
            greenTexture = Content.Load<Texture2D>("Images\\greenpixel");
            base.LoadContent();
        }
        public override void Initialize()
        {
            base.Initialize();
        }
        public override void Update(GameTime gameTime)
        {
            if (!Microsoft.Xna.Framework.GamerServices.Guide.IsVisible)
            {
                // Checked every frame until storage is ready, so the selector result is picked up
                // as soon as the callback has stored it.
                if (!storageReady)
                {
                    if (ScreenManager.StorageDevice != null && ScreenManager.StorageDevice.IsConnected)
                    {
                        Reload();
                        storageReady = true;
                    }
                    else
                    {
                        try
                        {
                            // Exceptions are swallowed, so a request the Guide refuses is simply
                            // retried on a later frame. While the selector is open, the IsVisible
                            // check above stops repeat requests.
                            Microsoft.Xna.Framework.GamerServices.Guide.BeginShowStorageDeviceSelector(
                                StorageCompletedCallback, null);
                        }
                        catch { }
                    }
                }
                // If the device goes away after loading, this forces the next frame to ask for
                // storage again and blocks A in the meantime.
                if (ScreenManager.StorageDevice == null || !ScreenManager.StorageDevice.IsConnected)
                    storageReady = false;

                GamePadState currentState = GamePad.GetState(Game1.player); //New gamepad

                if (!dpadFlag)
                {
                    if (currentState.DPad.Down == ButtonState.Pressed || currentState.ThumbSticks.Left.Y < -0.5)
                    {
                        dpadFlag = true;
                        // Down steps through 0, 1, 2, 3, 4, 5 and wraps from 5 back to 0, the
                        // autosave row.
                        switch (selected)
                        {
                            case 0:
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
                                selected = 0;
                                break;
                        }
                    }
                    else if (currentState.DPad.Up == ButtonState.Pressed || currentState.ThumbSticks.Left.Y > 0.5)
                    {
                        dpadFlag = true;
                        // Up is the reverse, wrapping from 0 to 5.
                        switch (selected)
                        {
                            case 0:
                                selected = 5;
                                break;
                            case 1:
                                selected = 0;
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
                        }
                    }
                }
                else if (currentState.DPad.Up != ButtonState.Pressed && currentState.DPad.Down != ButtonState.Pressed && 
                    currentState.ThumbSticks.Left.Y < 0.5 && (currentState.ThumbSticks.Left.Y > -0.5))
                    dpadFlag = false;

                if (!pressFlag)
                {

                    // Requiring storageReady means the slot files are only read after a connected
                    // device has been confirmed.
                    if (currentState.Buttons.A == ButtonState.Pressed && storageReady)
                    {
                        // Stays false when the selected file does not exist or the container
                        // cannot be opened, so the screen stays up and nothing starts.
                        bool success = false;
                        switch (selected)
                        {
                            case 0:
                                try
                                {
                                    using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("MyGame"))
                                    {
                                        string filename = "autosave.txt";
                                        filename = System.IO.Path.Combine(container.Path, filename);

                                        if (System.IO.File.Exists(filename))
                                            using (System.IO.StreamReader reader = new System.IO.StreamReader(filename))
                                            {
                                                success = true;
                                                //Eat first line
                                                reader.ReadLine();
                                                //Set up game
                                                Game1.levelNumber = Convert.ToInt16(reader.ReadLine());
                                                // Setting maxLevel to the loaded level also limits
                                                // which levels LoadLevel unlocks afterwards.
                                                Game1.maxLevel = Game1.levelNumber;
                                            }
                                    }

                                }
                                catch { }
                                break;
                            case 1:
                                try
                                {
                                    using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("MyGame"))
                                    {
                                        string filename = "1.txt";
                                        filename = System.IO.Path.Combine(container.Path, filename);

                                        if (System.IO.File.Exists(filename))
                                            using (System.IO.StreamReader reader = new System.IO.StreamReader(filename))
                                            {
                                                success = true;
                                                //Eat first line
                                                reader.ReadLine();
                                                //Set up game
                                                Game1.levelNumber = Convert.ToInt16(reader.ReadLine());
                                                Game1.maxLevel = Game1.levelNumber;
                                            }
                                    }

                                }
                                catch { }
                                break;
                            case 2:
                                try
                                {
                                    using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("MyGame"))
                                    {
                                        string filename = "2.txt";
                                        filename = System.IO.Path.Combine(container.Path, filename);

                                        if (System.IO.File.Exists(filename))
                                            using (System.IO.StreamReader reader = new System.IO.StreamReader(filename))
                                            {
                                                success = true;
                                                //Eat first line
                                                reader.ReadLine();
                                                //Set up game
                                                Game1.levelNumber = Convert.ToInt16(reader.ReadLine());
                                                Game1.maxLevel = Game1.levelNumber;
                                            }
                                    }

                                }
                                catch { }
                                break;
                            case 3:
                                try
                                {
                                    using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("MyGame"))
                                    {
                                        string filename = "3.txt";
                                        filename = System.IO.Path.Combine(container.Path, filename);

                                        if (System.IO.File.Exists(filename))
                                            using (System.IO.StreamReader reader = new System.IO.StreamReader(filename))
                                            {
                                                success = true;
                                                //Eat first line
                                                reader.ReadLine();
                                                //Set up game
                                                Game1.levelNumber = Convert.ToInt16(reader.ReadLine());
                                                Game1.maxLevel = Game1.levelNumber;
                                            }
                                    }

                                }
                                catch { }
                                break;
                            case 4:
                                try
                                {
                                    using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("MyGame"))
                                    {
                                        string filename = "4.txt";
                                        filename = System.IO.Path.Combine(container.Path, filename);

                                        if (System.IO.File.Exists(filename))
                                            using (System.IO.StreamReader reader = new System.IO.StreamReader(filename))
                                            {
                                                success = true;
                                                //Eat first line
                                                reader.ReadLine();
                                                //Set up game
                                                Game1.levelNumber = Convert.ToInt16(reader.ReadLine());
                                                Game1.maxLevel = Game1.levelNumber;
                                            }
                                    }

                                }
                                catch { }
                                break;
                            case 5:
                                try
                                {
                                    using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("MyGame"))
                                    {
                                        string filename = "5.txt";
                                        filename = System.IO.Path.Combine(container.Path, filename);

                                        if (System.IO.File.Exists(filename))
                                            using (System.IO.StreamReader reader = new System.IO.StreamReader(filename))
                                            {
                                                success = true;
                                                //Eat first line
                                                reader.ReadLine();
                                                //Set up game
                                                Game1.levelNumber = Convert.ToInt16(reader.ReadLine());
                                                Game1.maxLevel = Game1.levelNumber;
                                            }
                                    }

                                }
                                catch { }
                                break;
                        }

                        // Any slot that loaded hides this screen before starting play, so both
                        // screens never update at once.
                        if (success)
                        {
                            this.Enabled = false;
                            this.Visible = false;

                            // A saved level one past Game1.finalLevel marks a finished game, so
                            // the Outro at Components[9] is shown instead of gameplay.
                            if (Game1.levelNumber == Game1.finalLevel + 1)
                            {
                                Outro outro = (Outro)Game.Components[9];
                                outro.MakeReady();
                            }
                            else
                            {
                                // As in LoadLevel, a new gameplay component is added each time,
                                // drawn with DrawOrder 1.
                                Game1 game1 = new Game1(Game);
                                game1.DrawOrder = 1;
                                Game.Components.Add(game1);
                            }
                        }

                    }

                }
                // pressFlag is cleared only after A is released, which keeps the press that opened
                // this screen from loading a slot at once.
                if (currentState.Buttons.A == ButtonState.Released)
                    pressFlag = false;

                // B is not gated by storageReady or pressFlag, so the player can leave even while
                // no storage device is chosen.
                if (currentState.Buttons.B == ButtonState.Pressed)
                {
                    this.Enabled = false;
                    this.Visible = false;
                    Menu menu = (Menu)Game.Components[0];
                    menu.MakeReady();
                }
            }
            base.Update(gameTime);
        }

        internal void MakeReady()
        {
            // Clearing this makes the next Update check the device and call Reload, so saves
            // written since the last visit appear in the list.
            storageReady = false;
            Enabled = true;
            Visible = true;
            pressFlag = true;
            // Opening the screen highlights the autosave row first.
            selected = 0;
        }
    }
}
