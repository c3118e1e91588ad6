/*
 * Holds a "Press any button to continue" screen until a storage device is connected and a gamepad
 * presses A, B, X, Y, Start or Back. That pad's index becomes Game1.player, and the component
 * removes itself. It then tries to read a saved level from autosave.txt in the device's container
 * and hands control to the Menu at Game.Components[0]. While no connected device is known, each
 * Update outside the Guide asks for one, and the asynchronous callback stores the answer in
 * ScreenManager.StorageDevice for later frames to test.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using System.IO;

namespace CrazyWizard
{
    public class ControllerDetect : Microsoft.Xna.Framework.DrawableGameComponent
    {
        SpriteBatch spriteBatch;
        SpriteFont spFont;

        public ControllerDetect(Microsoft.Xna.Framework.Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Runs when the storage selector closes. Update's null and IsConnected test then decides
        /// whether the selector is shown again.
        /// </summary>
        void StorageCompletedCallback(IAsyncResult result)
        {
            ScreenManager.StorageDevice = Guide.EndShowStorageDeviceSelector(result);
        }

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            // Nothing is polled and no selector is opened while a Guide overlay is up, so the
            // selector is not requested again while it is still on screen.
            if (!Guide.IsVisible)
            {
                if (ScreenManager.StorageDevice != null && ScreenManager.StorageDevice.IsConnected)
                {
                    // Pads are checked in order from One to Four. The first with a pressed button
                    // claims the game, and the break ends the scan.
                    for (PlayerIndex p = PlayerIndex.One; p <= PlayerIndex.Four; p++)
                    {
                        GamePadState padState = GamePad.GetState(p);
                        if (padState.Buttons.A == ButtonState.Pressed
                            || padState.Buttons.B == ButtonState.Pressed
                            || padState.Buttons.X == ButtonState.Pressed
                            || padState.Buttons.Y == ButtonState.Pressed
                            || padState.Buttons.Start == ButtonState.Pressed
                            || padState.Buttons.Back == ButtonState.Pressed)
                        {
                            Game1.player = p;
                            // The component is removed before the save is read, so it gets no
                            // further Update calls even if the read below fails.
                            Game.Components.Remove(this);
                            try
                            {
                                // The first line of the file is skipped and the second is parsed
                                // as a 16-bit number. A second line of 5 sets levelNumber and
                                // maxLevel to 5, which later makes the menu offer CONTINUE. Any
                                // exception here is caught and ignored, and both values stay as
                                // they were.
                                using (StorageContainer container = ScreenManager.StorageDevice.OpenContainer("MyGame"))
                                {
                                    string filename = "autosave.txt";
                                    filename = Path.Combine(container.Path, filename);
                                    if (File.Exists(filename))
                                    {
                                        using (StreamReader reader = new StreamReader(filename))
                                        {
                                            reader.ReadLine();
                                            Game1.levelNumber = Convert.ToInt16(reader.ReadLine());
                                            Game1.maxLevel = Game1.levelNumber;
                                        }
                                    }
                                }
                            } catch { }
                            // Index 0 is read after this component has been removed, so it refers
                            // to the list without it. The cast throws if another type sits at that
                            // index.
                            Menu menu = (Menu)Game.Components[0];
                            menu.MakeReady();
                            break;
                        }
                    }
                } else
                {
                    try
                    {
                        // Exceptions from requesting the selector are ignored, and the request is
                        // repeated on the next Update.
                        Guide.BeginShowStorageDeviceSelector(StorageCompletedCallback, null);
                    }
                    catch
                    {

                    }
                }
            }
            base.Update(gameTime);
        }

        public override void Draw(Microsoft.Xna.Framework.GameTime gameTime)
        {
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            spriteBatch.DrawString(spFont, "Press any button to continue", new Vector2(640, 400), Color.White);
            spriteBatch.End();
            base.Draw(gameTime);
        }

        internal void MakeReady()
        {
            Enabled = true;
            Visible = true;
        }

        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            Microsoft.Xna.Framework.Content.ContentManager Content = Game.Content;
            spFont = Content.Load<SpriteFont>("Lindsey");

            base.LoadContent();
        }
    }
}
