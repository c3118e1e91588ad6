/*
 * Shows a two-item overlay, CONTINUE and MENU, as text and drives it from the gamepad of
 * Game1.player. Nothing is read while the Guide is visible. Up or down moves the selection, and A
 * acts on it. CONTINUE calls MakeReady on the Game1 at Components[12]. MENU stops the music,
 * removes that Game1 and calls MakeReady on the Menu at Components[0]. Start also continues, and
 * MakeReady must be called to enable and show the overlay again.
 */
using System.Collections.Generic;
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
    public class SmallMenu : Microsoft.Xna.Framework.DrawableGameComponent
    {
        SpriteBatch spriteBatch;
        SpriteFont spFont;

        /// <summary>
        /// 1 is CONTINUE and 2 is MENU, and Draw paints the chosen one cyan.
        /// </summary>
        int selected = 1;

        /// <summary>
        /// Latches a direction so that holding it moves the selection only once, until both d-pad
        /// directions are released and the stick is back inside the dead zone.
        /// </summary>
        bool dpadFlag = false;
        /// <summary>
        /// Set by MakeReady so that a Start press still held when the overlay opens does not close
        /// it at once.
        /// </summary>
        bool startFlag = false;

        public SmallMenu(Game game) : base(game) { }

        /// <summary>
        /// Resets the selection to CONTINUE each time the overlay is reopened.
        /// </summary>
        internal void MakeReady()
        {
            startFlag = true;
            this.Enabled = true;
            this.Visible = true;
            selected = 1;
        }

        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            Color continueColor = Color.White;
            Color menuColor = Color.White;
            // Any value other than 1 or 2 leaves both labels white.
            switch (selected)
            {
                case 1:
                    continueColor = Color.Cyan; break;
                case 2:
                    menuColor = Color.Cyan; break;
            }
            spriteBatch.DrawString(spFont, "CONTINUE", new Vector2(576, 144), continueColor);
            spriteBatch.DrawString(spFont, "MENU", new Vector2(576, 288), menuColor);
            spriteBatch.End();
            base.Draw(gameTime);
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            ContentManager content = Game.Content;
            spFont = content.Load<SpriteFont>("Kootenay");
            base.LoadContent();
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            if (!Guide.IsVisible)
            {
                GamePadState gps = GamePad.GetState(Game1.player);

                if (!dpadFlag)
                {
                    // With two items, Down and Up both toggle, so from 2 either one gives 1.
                    if (gps.DPad.Down == ButtonState.Pressed || gps.ThumbSticks.Left.Y < -0.5)
                    {
                        dpadFlag = true;
                        switch (selected)
                        {
                            case 1:
                                selected = 2; break;
                            case 2:
                                selected = 1; break;
                        }
                    }
                    else if (gps.DPad.Up == ButtonState.Pressed || gps.ThumbSticks.Left.Y > 0.5)
                    {
                        dpadFlag = true;
                        switch (selected)
                        {
                            case 1:
                                selected = 2; break;
                            case 2:
                                selected = 1; break;
                        }
                    }
                }
                else
                {
                    // The bounds are strict, so a stick resting at exactly 0.5 or -0.5 keeps the
                    // latch set.
                    if (gps.DPad.Up == ButtonState.Released && gps.DPad.Down == ButtonState.Released &&
                        gps.ThumbSticks.Left.Y > -0.5 && gps.ThumbSticks.Left.Y < 0.5)
                        dpadFlag = false;
                }

                // A is tested before Start, so pressing both acts on the selection.
                if (gps.Buttons.A == ButtonState.Pressed)
                {
                    this.Enabled = false;
                    this.Visible = false;
                    Game1 game1 = (Game1)Game.Components[12];
                    Menu menu = (Menu)Game.Components[0];
                    switch (selected)
                    {
                        case 1:
                            game1.MakeReady();
                            break;
                        case 2:
                            MediaPlayer.Stop();
                            // With MENU, that Game1 is removed from Components, so any later
                            // Components[12] lookup sees whatever is there next.
                            Game.Components.Remove(game1);
                            menu.MakeReady();
                            break;
                    }
                }
                else if (gps.Buttons.Start == ButtonState.Pressed && !startFlag)
                {
                    this.Enabled = false;
                    this.Visible = false;
                    Game1 game1 = (Game1)Game.Components[12];
                    game1.MakeReady();
                }

                // This runs after the Start branch, so the press that was held on opening only
                // counts once it has been released.
                if (gps.Buttons.Start == ButtonState.Released)
                    startFlag = false;
            }
            base.Update(gameTime);
        }
    }
}
