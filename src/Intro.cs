/*
 * Plays a timed intro story before a new game starts. Update advances storyIndex, the seconds
 * spent in the current section, through storySection 1 to 8. Sections 1, 2, 5, 6 and 7 type out
 * their text one character at a time, and sections 3 and 4 run picture fades. Draw reads the same
 * two fields to pick the backgrounds, the castle alpha and displayString. A finished text section
 * sets waiting, which freezes the clock until A moves on. MakeReady resets this state and starts
 * the music before the component is shown; B hands control back to the Menu at Game.Components[0],
 * and finishing section 8 adds a fresh Game1 component.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;

namespace CrazyWizard
{
    /// <summary>
    /// This is a game component that implements IUpdateable.
    /// </summary>
    public class Intro : Microsoft.Xna.Framework.DrawableGameComponent
    {
        SpriteBatch spriteBatch;
        SpriteFont spFont;
        Song introMusic;

        Texture2D greenTexture;
        Texture2D background;
        Texture2D background2;
        Texture2D castle;
        SoundEffect dagNabbit;

        /// <summary>
        /// Set once a text section shows its full string. While it is true, storyIndex stops
        /// advancing and the next A press moves to the following section instead of skipping ahead.
        /// </summary>
        bool waiting = false;
        /// <summary>
        /// Starts true so an A still held from the menu is ignored. It is cleared only after A is
        /// seen released, so each press acts once.
        /// </summary>
        bool pressFlag = true;

        /// <summary>
        /// Section durations in seconds. For text sections this is the time over which the whole
        /// string is typed; for sections 3, 4 and 8 it is the length of the fade or pause.
        /// </summary>
        const float story1Time = 10;
        const float story2Time = 3;
        const float story3Time = 2;
        const float story4Time = 2;
        const float story5Time = 8f;
        const float story6Time = 8f;
        /// <summary>
        /// Height of the picture area; the text is drawn just below it at y 504.
        /// </summary>
        const int backgroundHeight = 500;
        const float story7Time = 3f;
        const float story8Time = 0.7f;        

        /// <summary>
        /// Seconds elapsed in the current section, reset to 0 on every section change.
        /// </summary>
        float storyIndex = 0;
        /// <summary>
        /// Current stage from 1 to 8: 3 fades the castle in, 4 cross-fades the backgrounds, and 8
        /// is a short pause before the game starts.
        /// </summary>
        int storySection = 1;

        string story1 = "For 50 years, the land of Odoriza has enjoyed peace and prosperity, thanks " +
                        "\nto the Wizards. They destroyed all traces of ghosts, goblins and monsters. " +
                        "\nMagic has been all but forgotten...";
        
        string story2 = "But now... evil has befallen Odoriza again...";
        
        string story5 = "A strange castle has appeared, and the sky over Odoriza is covered " +
                        "\nwith a purple fog. And for the first time in 50 years, ghosts have been " +
                        "\nsighted. The locals attempt to destroy the castle, but it is shielded by magic.";

        string story6 = "Only one wizard still survives in Odoriza. The oddball simply known"+
                        "\n as Crazy Wizard. Supposedly a hero back in the day, Crazy Wizard " +
                        "\nnow spends his days keeping kids off his lawn and eating potato chips.";
        string story7 = "The people of Odoriza beg Crazy Wizard to investigate the castle.";
                        
        /// <summary>
        /// Prefix of the current story string that Draw shows; it stays empty during the fade
        /// sections.
        /// </summary>
        string displayString = "";

        public Intro(Game game)
            : base(game)
        {           }

        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);

            // The first landscape is drawn up to section 3, a cross-fade in section 4, and the
            // second landscape from section 5 on.
            if (storySection <= 3)
                spriteBatch.Draw(background, new Rectangle(0, 0, 1280, backgroundHeight), Color.White);
            else if (storySection == 4)
            {
                // Fade progress is clamped to 1 so an overshooting storyIndex cannot wrap the byte
                // alpha. At storyIndex 1 of story4Time 2, percent 0.5 gives alpha 127 to each
                // texture, so the first landscape fades out as the second fades in.
                float percent = storyIndex / story4Time;
                if (percent > 1f)
                    percent = 1f;
                Color color = Color.White;
                Color color2 = Color.White;
                color.A = (byte)(percent * 255);
                color2.A = (byte)(255 - percent * 255);

                spriteBatch.Draw(background, new Rectangle(0, 0, 1280, backgroundHeight), color2);
                spriteBatch.Draw(background2, new Rectangle(0, 0, 1280, backgroundHeight), color);
            }
            else
                spriteBatch.Draw(background2, new Rectangle(0, 0, 1280, backgroundHeight), Color.White);

            // The castle fades in over story3Time during section 3 and stays fully drawn from
            // section 4 on. It is drawn after the background so it sits on top.
            if (storySection == 3)
            {
                float percent = storyIndex / story3Time;
                if (percent > 1f)
                    percent = 1f;
                Color color = Color.White;
                color.A = (byte)(percent * 255);
                spriteBatch.Draw(castle, new Rectangle(550, 200, 228, 300), color);
            }
            else
                if (storySection >= 4)
                    spriteBatch.Draw(castle, new Rectangle(550, 200, 228, 300), Color.White);
            // The text and the prompt are drawn every frame, including the empty displayString
            // during the fades.
            spriteBatch.DrawString(spFont, displayString, new Vector2(128, 504), Color.White);
            spriteBatch.DrawString(spFont, "Press A to continue", new Vector2(768, 612), Color.Yellow);
            spriteBatch.End();
            base.Draw(gameTime);
        }
        protected override void LoadContent()
        {// Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            ContentManager content = Game.Content;
            greenTexture = content.Load<Texture2D>(@"Images\greenpixel");
            spFont = content.Load<SpriteFont>("Arial");
            background = content.Load<Texture2D>(@"Images\landscape"); 
            background2 = content.Load<Texture2D>(@"Images\landscape2");
            castle = content.Load<Texture2D>(@"Images\castle");
            dagNabbit = content.Load<SoundEffect>(@"Sounds\dagnabbit");
            // The song is only loaded here; MakeReady starts it.
            introMusic = content.Load<Song>(@"Sounds\intro");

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
            // Nothing advances while the Guide overlay is visible, so the story clock pauses with
            // it.
            if (!Guide.IsVisible)
            {
                // Frame time in seconds, taken from the Milliseconds component of the elapsed
                // time.
                float elapsed = (float)gameTime.ElapsedGameTime.Milliseconds / 1000;
                GamePadState padCurrent = GamePad.GetState(Game1.player);

                // The clock is frozen while waiting, which keeps storyIndex at or past the section
                // time so the full string stays shown.
                if (!waiting)
                    storyIndex += elapsed;

                switch (storySection)
                {
                    case 1:
                        {
                            // Seconds per character, so the string finishes typing exactly at the
                            // section time.
                            float length = story1Time / story1.Length;
                            if (storyIndex >= story1Time)
                            {
                                waiting = true;
                            }

                            // Characters shown so far. For story2 in case 2, 45 characters over 3
                            // s gives about 0.067 s each, so at storyIndex 1.5 the first 22 show.
                            // The clamp keeps Substring in range when storyIndex has passed the
                            // section time.
                            int number = (int)(storyIndex / length);
                            if (number > story1.Length)
                                number = story1.Length;
                            displayString = story1.Substring(0, number);

                        } break;
                    case 2:
                        {
                            float length = story2Time / story2.Length;
                            if (storyIndex >= story2Time)
                            {
                                waiting = true;
                            }

                            int number = (int)(storyIndex / length);
                            if (number > story2.Length)
                                number = story2.Length;
                            displayString = story2.Substring(0, number);

                        } break;
                    case 3:
                        {
                            // Sections 3 and 4 show no text and never set waiting; they advance on
                            // their own once their time is up.
                            displayString = "";
                            if (storyIndex >= story3Time)
                            {
                                storyIndex = 0;
                                storySection = 4;
                            }
                        } break;
                    case 4:
                        {
                            displayString = "";
                            if (storyIndex >= story4Time)
                            {
                                storyIndex = 0;
                                storySection = 5;
                            }
                        } break;
                    case 5:
                        {
                            float length = story5Time / story5.Length;
                            if (storyIndex >= story5Time)
                            {
                                waiting = true;
                            }

                            int number = (int)(storyIndex / length);
                            if (number > story5.Length)
                                number = story5.Length;
                            displayString = story5.Substring(0, number);

                        } break;
                    case 6:
                        {
                            float length = story6Time / story6.Length;
                            if (storyIndex >= story6Time)
                            {
                                waiting = true;
                            }

                            int number = (int)(storyIndex / length);
                            if (number > story6.Length)
                                number = story6.Length;
                            displayString = story6.Substring(0, number);
                        } break;
                    case 7:
                        {
                            float length = story7Time / story7.Length;
                            if (storyIndex >= story7Time)
                            {
                                waiting = true;
                            }

                            int number = (int)(storyIndex / length);
                            if (number > story7.Length)
                                number = story7.Length;
                            displayString = story7.Substring(0, number);
                        } break;
                    //exit and start
                    case 8:
                        {
                            // After the short pause, the intro switches itself off and starts a
                            // new game with Game1.levelNumber and Game1.maxLevel set to 1.
                            // Disabling the component first stops this Update from running again
                            // and adding a second Game1.
                            if (storyIndex >= story8Time)
                            {
                                this.Enabled = false;
                                this.Visible = false;
                                Game1.levelNumber = 1;
                                Game1.maxLevel = 1;
                                Game1 game1 = new Game1(Game);
                                game1.DrawOrder = 1;
                                Game.Components.Add(game1);
                            }
                        } break;

                }
                // Releasing A re-arms the press so the next A press is handled.
                if (padCurrent.Buttons.A == ButtonState.Released)
                {
                    pressFlag = false;
                }
                // B leaves from any section at once: the music stops, the component hides and the
                // Menu is reactivated. The Menu must be the first entry in Game.Components for the
                // cast to succeed.
                if (padCurrent.Buttons.B == ButtonState.Pressed)
                {
                    MediaPlayer.Stop();
                    this.Enabled = false;
                    this.Visible = false;
                    Menu menu = (Menu)Game.Components[0];
                    menu.MakeReady();
                }
                else if ((padCurrent.Buttons.A == ButtonState.Pressed) && (pressFlag == false))
                {
                    pressFlag = true;

                    //did we press a to skip to screen faster or go to next screen
                    if (!waiting)
                    {
                        // A pressed before a section finishes jumps storyIndex to the section's
                        // end, so the next Update shows the whole string and sets waiting. In the
                        // fade sections it skips straight to section 5.
                        switch (storySection)
                        {
                            case 1:
                                storyIndex = story1Time;
                                break;
                            case 2:
                                storyIndex = story2Time;
                                break;

                            case 3:
                                storyIndex = 0;
                                storySection = 5;
                                break;
                            case 4:
                                storyIndex = 0;
                                storySection = 5;
                                break;
                            case 5:
                                storyIndex = story5Time;
                                break;
                            case 6:
                                storyIndex = story6Time;
                                break;
                            case 7:
                                storyIndex = story7Time;
                                break;

                        }

                    }
                    else
                    {
                        // A pressed while waiting moves to the next section. Leaving section 7
                        // plays the sound effect when sound effects are enabled, and the increment
                        // leads into the section 8 pause.
                        if (storySection == 7 && Options.soundEffects)
                            dagNabbit.Play();
                        storyIndex = 0;
                        storySection++;
                        waiting = false;
                    }
                }
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// Restarts the story at section 1 and shows the component. pressFlag is set so the A that
        /// chose this screen in the menu isn't taken as a skip. The music plays only when
        /// Options.music is on.
        /// </summary>
        internal void MakeReady()
        {
            this.Enabled = true;
            this.Visible = true;

            storyIndex = 0;
            storySection = 1;
            waiting = false;
            pressFlag = true;

            if (Options.music)
            {
                MediaPlayer.Play(introMusic);
            }
        }
    }
}
