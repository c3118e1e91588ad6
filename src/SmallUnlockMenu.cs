/*
 * Shows the trial-expired screen with two options, unlocking the full game or returning to the
 * menu, and handles the gamepad input that moves between and chooses them. Update does nothing
 * while the Guide overlay is open. Once the game is no longer in trial mode, the screen hides
 * itself and restarts the Game1 component at index 12. Otherwise the pad of Game1.player moves the
 * selection, and A opens the Marketplace or sign-in, or returns to the Menu component at index 0.
 * MakeReady is the entry point that shows this screen again.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CrazyWizard
{
    public class SmallUnlockMenu : Microsoft.Xna.Framework.DrawableGameComponent
    {
        SpriteBatch spriteBatch;
        SpriteFont spFont, spFont2;

        /// <summary>
        /// 1 means Unlock Full Game and 2 means Back to Menu; Draw and Update recognise only these
        /// two values.
        /// </summary>
        int selected = 1;
        /// <summary>
        /// Set when a direction moves the selection, and cleared only when the D-pad and stick are
        /// back at neutral, so a held direction moves one step instead of one step per frame.
        /// </summary>
        bool dpadFlag = false;
        /// <summary>
        /// Starts true so an A press still held from the previous screen does not select at once;
        /// it clears only after A is seen released.
        /// </summary>
        bool pressFlag = true;
        public SmallUnlockMenu(Game game)
            : base(game)
        {
        }

        /// <summary>
        /// Re-shows the screen with Unlock selected, and re-arms pressFlag so the press that led
        /// here cannot trigger an option.
        /// </summary>
        internal void MakeReady()
        {
            this.Enabled = true;
            this.Visible = true;
            this.pressFlag = true;
            this.selected = 1;
        }

        /// <summary>
        /// The cast throws unless component 12 is a Game1; Initialize runs before the component is
        /// enabled, so it starts from fresh state.
        /// </summary>
        internal void gotoGame()
        {
            Enabled = false;
            Visible = false;
            Game1 game1 = (Game1)Game.Components[12];
            game1.Initialize();
            game1.Enabled = true;
            game1.Visible = true;
        }

        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Begin();

            Color color1 = Color.White;
            Color color2 = Color.White;

            string str1 = " Unlock Full Game ";
            string str1sel = "*Unlock Full Game*";

            string str2 = " Back to Menu ";
            string str2sel = "*Back to Menu*";

            SpriteFont font1 = spFont;
            SpriteFont font2 = spFont;

            string s1 = str1;
            string s2 = str2;

            // The chosen item is drawn in the bold font, in cyan and wrapped in asterisks; the
            // other keeps the regular font, white and padded with spaces.
            switch (selected)
            {
                case 1:
                    color1 = Color.Cyan;
                    font1 = spFont2;
                    s1 = str1sel;
                    break;
                case 2:
                    color2 = Color.Cyan;
                    font2 = spFont2;
                    s2 = str2sel;
                    break;
            }

            spriteBatch.DrawString(spFont2, "Trial Over! Unlock the full game to continue.\n(Press A to select)", new Vector2(384, 252), Color.Yellow);
            spriteBatch.DrawString(font1, s1, new Vector2(384, 396), color1);
            spriteBatch.DrawString(font2, s2, new Vector2(384, 504), color2);
            spriteBatch.End();

            base.Draw(gameTime);
        }
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(this.GraphicsDevice);

            ContentManager content = this.Game.Content;
            spFont = content.Load<SpriteFont>("Lindsey");
            spFont2 = content.Load<SpriteFont>("Bold");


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
                if (!Guide.IsTrialMode)
                {
                    gotoGame();
                }
                else
                {
                    GamePadState p1 = GamePad.GetState(Game1.player);

                    if (!dpadFlag)
                    {
                        // With only two items, up and down both toggle between 1 and 2, so the
                        // selection wraps either way; the stick counts beyond 0.5 in either
                        // direction.
                        if (p1.DPad.Down == ButtonState.Pressed || p1.ThumbSticks.Left.Y < -.5)
                        {
                            dpadFlag = true;
                            switch (selected)
                            {
                                case 1:
                                    selected = 2;
                                    break;
                                case 2:
                                    selected = 1;
                                    break;
                            }
                        }
                        else if (p1.DPad.Up == ButtonState.Pressed || p1.ThumbSticks.Left.Y > .5)
                        {
                            dpadFlag = true;
                            switch (selected)
                            {
                                case 1:
                                    selected = 2;
                                    break;
                                case 2:
                                    selected = 1;
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // Neutral means both D-pad directions are released and the stick is
                        // strictly between -0.5 and 0.5; only then can the next move register.
                        if (p1.DPad.Up == ButtonState.Released && p1.DPad.Down == ButtonState.Released
                            && p1.ThumbSticks.Left.Y < .5 && p1.ThumbSticks.Left.Y > -.5)
                            dpadFlag = false;
                    }
                    // pressFlag is set before acting so the same press is not handled again on the
                    // next frame; a released A clears it below.
                    if (p1.Buttons.A == ButtonState.Pressed && !pressFlag)
                    {
                        pressFlag = true;
                        Game1 game1 = (Game1)Game.Components[12];
                        Menu menu = (Menu)Game.Components[0];

                        switch (selected)
                        {
                            case 1:
                                // The Marketplace opens only if a gamer is signed in on this pad,
                                // the game is still a trial and purchases are allowed; otherwise a
                                // one-pane, online-only sign-in is shown.
                                SignedInGamer gamer = Gamer.SignedInGamers[Game1.player];
                                if (gamer != null && Guide.IsTrialMode && gamer.Privileges.AllowPurchaseContent)
                                {
                                    Guide.ShowMarketplace(Game1.player);
                                }
                                else
                                {
                                    Guide.ShowSignIn(1, true);
                                }
                                break;
                            case 2:
                                Enabled = false;
                                Visible = false;
                                // Going back stops the music, removes the game component from the
                                // collection and hands control to the menu.
                                MediaPlayer.Stop();
                                Game.Components.Remove(game1);
                                menu.MakeReady();
                                break;
                        }
                    }

                    else if (p1.Buttons.A == ButtonState.Released)
                        pressFlag = false;
                }
            }
            // Runs after input handling so the base component update still happens every frame.
            base.Update(gameTime);
        }
    }
}
