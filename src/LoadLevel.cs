/*
 * Lets the player pick a level from a list of titles laid out in columns of 15, then starts it.
 * Draw shows a title only for levels up to Game1.maxLevel and, in trial mode, up to
 * Game1.trialMaxLevel; other entries show just their number. Update moves the 1-based selected
 * index with d-pad or left-stick input, taking one step per push. On A it writes Game1.levelNumber
 * and either shows the Outro at Components[9] or adds a new Game1 component; B returns to the
 * Menu. MakeReady resets the selection and blocks the A press that opened this screen.
 */
using System;
using System.Collections.Generic;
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
    public class LoadLevel : Microsoft.Xna.Framework.DrawableGameComponent
    {
        #region Declarations

        Texture2D greenTexture;
        SpriteBatch spriteBatch;
        SpriteFont spFont;
        /// <summary>
        /// Holds the 1-based level number that the list labels show, so levels[selected - 1] is its
        /// title.
        /// </summary>
        int selected = 1;
        /// <summary>
        /// Set when a move is taken and cleared only once the stick and d-pad are back near
        /// neutral, so holding a direction moves just one step.
        /// </summary>
        bool dpadFlag = false;
        /// <summary>
        /// While true, A is ignored until the button has been seen released once.
        /// </summary>
        bool pressFlag = false;

        /// <summary>
        /// Index 0 holds level 1's title; the list length fixes how many entries Draw lays out.
        /// </summary>
        List<String> levels = new List<string>();
        #endregion

        public LoadLevel(Game game)
            : base(game)
        {
            //0
            levels.Add("Creepy place!");
            //1
            levels.Add("Monsters!");
            //2
            levels.Add("Eek! Bats!");
            //3
            levels.Add("Spiral!");
            //4
            levels.Add("BOSS - Gargle!");

            //5
            levels.Add("Ghosts!");
            //6
            levels.Add("Oh no, they can shoot!");
            //7
            levels.Add("BOSS - Slimeball!");

            //8
            levels.Add("Pumpkins!");
            //9
            levels.Add("BOSS - Mega Pumpkin!");

            //10
            levels.Add("Getting hot!");
            //11
            levels.Add("Patience!");
            //12
            levels.Add("Cannons!");
            //13
            levels.Add("BOSS - Mega Cannon!");

            //14
            levels.Add("No room!");
            //15
            levels.Add("Dragons!");
            //16
            levels.Add("Musical Doors!");
            //17
            levels.Add("BOSS - Fire Monster!");

            //18
            levels.Add("This is hard!");
            //19
            levels.Add("Scythes!");            
            //20
            levels.Add("Almost there!");
            //21
            levels.Add("BOSS - Grim Reaper!");
            //22
            levels.Add("Get out!");
            //23
            levels.Add("Ending!");
        }
        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);

            if (!Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
                spriteBatch.DrawString(spFont, "LOAD LEVEL - Press A to select, B to go back", new Vector2(192, 72), Color.Yellow);
            else
            {
                spriteBatch.DrawString(spFont, "LOAD LEVEL - Press A to select, B to go back (Trial only goes to level 3.)", new Vector2(192, 72), Color.Yellow);
            }
            // i is the level number, and the column and row are derived from it. For example, i =
            // 16 gives movement 15 / 15 = 1, offset 450 and yoffset 16 % 15 = 1, which is the
            // first row of the second column. i = 15 gives movement 0 and yoffset 0, which is
            // forced to 15, so it becomes the last row of the first column.
            for (int i = 1; i <= levels.Count; i++)
            {
                int offset = 0;
                int movement = 0;
                movement = (i - 1) / 15;
                offset = movement * 450;
                int yoffset = i % 15;
                if (yoffset == 0) yoffset = 15;
                if (i <= Game1.maxLevel)
                {
                    // In trial mode, unlocked levels past trialMaxLevel still show only their
                    // number and are never highlighted.
                    if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode &&
                        i >= Game1.trialMaxLevel + 1)
                    {
                        // The y position is (yoffset * 0.5 + 1) * 72, so row 1 sits at y 108 and
                        // row 15 at y 612.
                        spriteBatch.DrawString(spFont, i + ".", new Vector2(192 + offset, (yoffset * 0.5f + 1) * 0.1f * 720), Color.White);
                    }
                    else
                    {
                        if (i == selected)
                            spriteBatch.DrawString(spFont, i + ". " + levels[i - 1], new Vector2(192 + offset, (yoffset * 0.5f + 1) * 0.1f * 720), Color.Cyan);
                        else
                            spriteBatch.DrawString(spFont, i + ". " + levels[i - 1], new Vector2(192 + offset, (yoffset * 0.5f + 1) * 0.1f * 720), Color.White);
                    }
                }
                else
                    spriteBatch.DrawString(spFont, i + ".", new Vector2(192 + offset, (yoffset * 0.5f + 1) * 0.1f * 720), Color.White);
            }
            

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
            // Input is ignored while the Guide overlay is showing.
            if (!Microsoft.Xna.Framework.GamerServices.Guide.IsVisible)
            {
                GamePadState currentState = GamePad.GetState(Game1.player); //New gamepad
                if (!dpadFlag)
                {
                    if (currentState.DPad.Down == ButtonState.Pressed || currentState.ThumbSticks.Left.Y < -0.5)
                    {
                        dpadFlag = true;
                        selected++;
                        // Moving down past the last allowed level wraps to 1. In trial mode that
                        // limit is trialMaxLevel as well as maxLevel.
                        if (selected > Game1.maxLevel || (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode && selected > Game1.trialMaxLevel))
                            selected = 1;
                    }
                    else if (currentState.DPad.Up == ButtonState.Pressed || currentState.ThumbSticks.Left.Y > 0.5)
                    {
                        dpadFlag = true;
                        selected--;
                        if (selected < 1)
                        {
                            // Moving up from level 1 wraps to the last allowed level:
                            // trialMaxLevel in trial mode when it is below maxLevel, otherwise
                            // maxLevel.
                            if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode && Game1.maxLevel > Game1.trialMaxLevel)
                                selected = Game1.trialMaxLevel;
                            else
                                selected = Game1.maxLevel;
                        }
                    }
                    else if (currentState.DPad.Left == ButtonState.Pressed || currentState.ThumbSticks.Left.X < -0.5)
                    {
                        dpadFlag = true;
                        // Left jumps one column back only if the result stays at 1 or more. For
                        // example, 18 becomes 3, while 10 stays put.
                        if (selected - 15 >= 1)
                            selected -= 15;
                    }
                    else if (currentState.DPad.Right == ButtonState.Pressed || currentState.ThumbSticks.Left.X > 0.5)
                    {
                        dpadFlag = true;
                        // Right jumps one column forward only if the target is unlocked and, in
                        // trial mode, within the trial limit. For example, with maxLevel 20, 3
                        // becomes 18, while 6 stays because 21 exceeds 20.
                        if (selected + 15 <= Game1.maxLevel &&
                            (!Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode || (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode && selected + 15 <= Game1.trialMaxLevel)))
                            selected += 15;
                    }

                }
                else if (currentState.DPad.Up != ButtonState.Pressed && currentState.DPad.Down != ButtonState.Pressed &&
                    currentState.ThumbSticks.Left.Y < 0.5 && (currentState.ThumbSticks.Left.Y > -0.5) && 
                    currentState.ThumbSticks.Left.X < 0.5 && currentState.ThumbSticks.Left.X > -0.5)
                    dpadFlag = false;



                if (!pressFlag)
                {
                    if (currentState.Buttons.A == ButtonState.Pressed)
                    {
                        this.Enabled = false;
                        this.Visible = false;
                        Game1.levelNumber = selected;
                        // A level number one past Game1.finalLevel means the game is finished, so
                        // the Outro is shown instead of gameplay.
                        if (Game1.levelNumber == Game1.finalLevel + 1)
                        {
                            Outro outro = (Outro)Game.Components[9];
                            outro.MakeReady();
                        }
                        else
                        {
                            // Each start adds a fresh gameplay component to the game, drawn with
                            // DrawOrder 1.
                            Game1 game1 = new Game1(Game);
                            game1.DrawOrder = 1;
                            Game.Components.Add(game1);
                        }
                    }
                }
                // Clearing pressFlag only on release means a held A cannot start a level when this
                // screen is reopened.
                if (currentState.Buttons.A == ButtonState.Released)
                    pressFlag = false;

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
            Enabled = true;
            Visible = true;
            // Set here because the A press that opened this screen is usually still down on its
            // first Update.
            pressFlag = true;
            selected = 1; // Level 1
        }
    }
}
