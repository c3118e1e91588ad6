/*
 * Shows and edits two audio settings, sound effects and music. They are held in static fields that
 * other screens read, and are saved to a storage device. Update first waits for a connected
 * ScreenManager.StorageDevice, asking the Guide to show the device selector if there is none, then
 * loads the saved settings once; toggling is allowed only after that. Up or down swaps the
 * highlighted row, A toggles it and rewrites options.txt, and B hands control back to the menu.
 * dpadFlag and pressFlag make the player release the stick or button before the next input counts,
 * and MakeReady resets them along with the storage check.
 */
using System;
using System.IO;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace CrazyWizard
{
    public class Options : Microsoft.Xna.Framework.DrawableGameComponent
    {
        SpriteBatch spriteBatch;
        SpriteFont spFont;

        string no1 = "1. Ghosts";
        string no2;
        string no3;
        string no4;
        string no5;

        Texture2D greenTexture;
        bool storageReady = false;

        /// <summary>
        /// Static so other components, such as Outro reading Options.music, can use them without
        /// this instance. Both stay on until loadOptions reads a saved file.
        /// </summary>
        internal static bool music = true;
        internal static bool soundEffects = true;
        
        /// <summary>
        /// 1 is the sound effects row and 2 the music row; no other value is ever assigned.
        /// </summary>
        int selected = 1;

        /// <summary>
        /// Set while the stick or D-pad is held in a direction, so holding it moves the highlight
        /// once rather than every frame. It clears only when both pad directions are released and
        /// the stick Y is back inside -0.5 to 0.5.
        /// </summary>
        bool dpadFlag = false;
        bool pressFlag = false;

        public Options(Game game)
            : base(game)
        {

        }

        public override void Draw(GameTime gameTime)
        {
            Color soundEffectsColor = Color.White;
            Color musicColor = Color.White;
            // The highlighted row is drawn cyan; any value other than 1 highlights music.
            if (selected == 1)
                soundEffectsColor = Color.Cyan;
            else
                musicColor = Color.Cyan;

            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin();
            spriteBatch.DrawString(spFont, "Options - Press A to select, B to go back", new Vector2(320, 72), Color.Yellow);

            if (soundEffects)
                spriteBatch.DrawString(spFont, "Sound Effects  ON", new Vector2(320, 180), soundEffectsColor);
            else
                spriteBatch.DrawString(spFont, "Sound Effects  OFF", new Vector2(320, 180), soundEffectsColor);

            if (music)
                spriteBatch.DrawString(spFont, "Music ON", new Vector2(320, 288), musicColor);
            else
                spriteBatch.DrawString(spFont, "Music OFF", new Vector2(320, 288), musicColor);

            spriteBatch.End();
            base.Draw(gameTime);
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            ContentManager content = Game.Content;
            spFont = content.Load<SpriteFont>("Lindsey");
            greenTexture = content.Load<Texture2D>("Images\\greenpixel");
            
            base.LoadContent();
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        // Will make sure the player has a storage device before they try to save
        private void StorageCompletedCallback(IAsyncResult result)
        {
            // Runs when the Guide's device selector closes. The result goes into the shared static
            // so every screen uses the same device, and Update notices it on a later frame.
            ScreenManager.StorageDevice = Guide.EndShowStorageDeviceSelector(result);
        }

        public override void Update(GameTime gameTime)
        {
            // Nothing runs while the Guide is on screen, so Update does not ask for the device
            // selector again while it is already open.
            if (!Guide.IsVisible)
            {
                // make sure the player has a storage device
                if (!storageReady)
                {
                    if (ScreenManager.StorageDevice != null && ScreenManager.StorageDevice.IsConnected)
                    {
                        // load all the options
                        loadOptions();
                        // Set after loading so options.txt is read once each time storage becomes
                        // ready, not every frame.
                        storageReady = true;
                    }
                    else
                    {
                        // If the selector call throws, the exception is swallowed; storageReady
                        // stays false, so the request is tried again on a later frame.
                        try
                        {
                            // if we dont have one ask the user to select one
                            Guide.BeginShowStorageDeviceSelector(new AsyncCallback(StorageCompletedCallback), null);
                        }
                        catch
                        {
                        }
                    }
                }

                // if the player suddenly disconnects the storage device
                if (ScreenManager.StorageDevice == null || !ScreenManager.StorageDevice.IsConnected)
                    storageReady = false;

                // Read once per frame so every check below sees the same snapshot.
                GamePadState gamepadState = GamePad.GetState(Game1.player);

                // if the joystick or dpad isnt held down
                if (!dpadFlag)
                {
                    // check if its down or up and move the selected arrow accordingly
                    if (gamepadState.DPad.Down == ButtonState.Pressed || gamepadState.ThumbSticks.Left.Y < -.5f)
                    {
                        dpadFlag = true;

                        // With only two rows, down and up both flip between 1 and 2, so the
                        // highlight wraps either way.
                        if (selected == 1)
                            selected = 2;
                        else
                            selected = 1;

                    }
                    else if (gamepadState.DPad.Up == ButtonState.Pressed || gamepadState.ThumbSticks.Left.Y > .5f)
                    {
                        dpadFlag = true;

                        if (selected == 1)
                            selected = 2;
                        else
                            selected = 1;
                    }
                }
                else // if the directional thing is being held then we cant press up or down
                    if (gamepadState.DPad.Up == ButtonState.Released && gamepadState.DPad.Down == ButtonState.Released && gamepadState.ThumbSticks.Left.Y < .5f && gamepadState.ThumbSticks.Left.Y > -.5f)
                        dpadFlag = false;

                // if the a button isnt being held down
                if (!pressFlag)
                {
                    // if they press a
                    if (gamepadState.Buttons.A == ButtonState.Pressed && storageReady)
                    {
                        // Set before toggling so a held A flips the option only once; it clears
                        // further down when A is seen released.
                        pressFlag = true;

                        // switch the specific option
                        if (selected == 1)
                            soundEffects = !soundEffects;
                        else
                        {
                            // Turning music on starts Menu.menuSong right away; turning it off
                            // stops whatever MediaPlayer is playing.
                            music = !music;
                            if (!music)
                                MediaPlayer.Stop();
                            else
                                MediaPlayer.Play(Menu.menuSong);
                        }
                        
                        // save them again
                        try
                        {
                            // The file is rewritten in full on each toggle. Line one is sound
                            // effects and line two is music, each 1 for on and 0 for off, the
                            // order loadOptions reads back. Any storage failure is swallowed,
                            // leaving the setting changed in memory but unsaved.
                            using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("MyGame"))
                            {
                                string filename = "options.txt";

                                filename = Path.Combine(container.Path, filename);

                                using (StreamWriter wr = new System.IO.StreamWriter(filename))
                                {
                                    if (soundEffects)
                                        wr.WriteLine(1);
                                    else
                                        wr.WriteLine(0);

                                    if (music)
                                        wr.WriteLine(1);
                                    else
                                        wr.WriteLine(0);

                                }
                            }
                        }
                        catch
                        {

                        }

                        
                    }
                }

                // if the button isnt pressed anymore we dont hold down a
                if (gamepadState.Buttons.A != ButtonState.Pressed)
                    pressFlag = false;

                // B works even while storage is not ready. The menu is the component at index 0.
                if (gamepadState.Buttons.B == ButtonState.Pressed)
                {
                    Enabled = false;
                    Visible = false;
                    Menu menu = (Menu)Game.Components[0];
                    menu.MakeReady();
                }
            }

            base.Update(gameTime);
        }

        internal void MakeReady()
        {
            Enabled = true;
            Visible = true;
            // Starts true so an A press still held from picking this screen in the menu does not
            // toggle sound effects at once.
            pressFlag = true;
            selected = 1;
            // Forces the device check and loadOptions to run again on entry, so a device changed
            // while away is picked up.
            storageReady = false;
        }

        // load the saved player options
        internal static void loadOptions()
        {


            // Static and working only through ScreenManager.StorageDevice, so it can run without
            // an Options instance. A line reading 0 turns its option off, and any other number
            // turns it on. A missing second line converts as null to 0 and turns music off.
            // Non-numeric text throws, is swallowed, and leaves any value not yet read unchanged.
            try
            {
                using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("MyGame"))
                {

                    string filename = "options.txt";

                    // Combine the name of the container and the name of the file.
                    filename = Path.Combine(container.Path, filename);
                    // Without a saved file, both settings keep their current values.
                    if (File.Exists(filename))
                    using (StreamReader re = new StreamReader(filename))
                    {
                        // read each
                        if (Convert.ToInt16(re.ReadLine()) == 0)
                            soundEffects = false;
                        else
                            soundEffects = true;

                        if (Convert.ToInt16(re.ReadLine()) == 0)
                            music = false;
                        else
                            music = true;
                    }
                }
            }
            catch
            {
            }
        }
    }
}
