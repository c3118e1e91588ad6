/*
 * Plays the ending sequence as a timed state machine: storySection picks the stage and storyIndex
 * counts seconds within it. Each frame Update advances the time, slides and animates the wizard
 * sprite leftwards, and moves to the next section when a stage's time runs out. Sections 3 to 5
 * reveal a line of text one character at a time, then wait for A. A skips the opening animation or
 * finishes the current line, and B leaves at once. Section 6 stops the music and hands control to
 * the menu at component index 0. Draw reads the same section to choose the castle, explosion
 * frames, a cross-fade or the plain background, and MakeReady must run before each showing.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CrazyWizard
{
    //Displays end story 
    public class Outro : Microsoft.Xna.Framework.DrawableGameComponent
    {
        // Constants

        private const float story0Time = 0.5f; // time the first story segment lasts to print out
        /// <summary>
        /// Length of section 1, the explosion. Draw spaces its five frames using story0Time
        /// instead, and both values are 0.5 s.
        /// </summary>
        private const float story1Time = 0.5f; // time the second story segment lasts to print out
        /// <summary>
        /// Pixels per second; a 16 ms frame moves the wizard 12.8 pixels.
        /// </summary>
        private const int HEROSPEED = 800; // the speed the wizard runs off the screen
        private const float story2Time = 2.0f; // time the third story segment lasts to print out
        private const float story3Time = 2.0f; // time the fourth story segment lasts to print out
        private const float story4Time = 1.0f;  // time the fifth story segment lasts to print out
        private const float story5Time = 4.5f; // time the sixth story segment lasts to print out
        private const float story6Time = 1.0f; // time the seventh story segment lasts to print out
        /// <summary>
        /// The story text is drawn 4 pixels below this height, under the picture.
        /// </summary>
        private const int backgroundHeight = 500; // the height of the background image
        /// <summary>
        /// Upper bound of the second of four 0.1 s run frames; the other bounds are written inline
        /// as .1, .3 and .4.
        /// </summary>
        private const float switchTime = 0.2f; // switching time for the wizard running animation

        // Song and Sounds
        Song introMusic;
        SoundEffect explosionSound;

        // Textures
        Texture2D greenTexture;
        Texture2D background;
        Texture2D background2;
        Texture2D castle;
        Texture2D explosion1;
        Texture2D explosion2;
        Texture2D explosion3;
        Texture2D explosion4;
        Texture2D explosion5;

        // Wizard
        Vector2 wizardPosition;
        Texture2D wizardTexture1;
        Texture2D wizardTexture2;
        Texture2D wizardTexture3;
        Texture2D wizardTexture4;
        Texture2D currentWizardTexture;

        /// <summary>
        /// True once a text line has fully appeared. It stops storyIndex from advancing until A
        /// moves on to the next section.
        /// </summary>
        bool waiting = false;
        /// <summary>
        /// Starts true so A must be released first, and a press carried over from the previous
        /// screen is not taken as a skip.
        /// </summary>
        bool pressFlag = true;

        SoundEffect dagNabbit;
        /// <summary>
        /// Seconds into the 0.4 s run cycle; it wraps to 0.
        /// </summary>
        float wizardCounter = 0;


        SpriteBatch spriteBatch;
        SpriteFont spFont;
        /// <summary>
        /// Reset to 0 at each section change, except when A fast-forwards a text line by setting it
        /// to that line's reveal time.
        /// </summary>
        float storyIndex = 0; // how much time is in the story
        int storySection = 0; // the section of the story
        string story1 = "You have rescued Odoriza from evil!";
        string story2 = "But for how long?";
        string story3 = "In any case, the people can rest assured that the Crazy Wizard will be \nthere to fight the evil when it returns.";

        /// <summary>
        /// The visible prefix of the line being typed. It keeps its last text through section 6.
        /// </summary>
        string displayString = "";

        public Outro(Game game)
            : base(game)
        {

        }

        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);

            if (storySection == 0)
            {
                spriteBatch.Draw(background2, new Rectangle(0, 0, 1280, backgroundHeight), Color.White);
                spriteBatch.Draw(castle, new Rectangle(550, 200, 228, 300), Color.White);
            }

            else if (storySection == 1)
            {
                spriteBatch.Draw(background2, new Rectangle(0, 0, 1280, backgroundHeight), Color.White);
                spriteBatch.Draw(castle, new Rectangle(550, 200, 228, 300), Color.White);

                // Splits the 0.5 s into five frames. For example, storyIndex 0.23 gives (int)(5 *
                // 0.23 / 0.5) = 2, which is explosion3. Update leaves section 1 as soon as
                // storyIndex reaches 0.5, so Draw does not see the value 5 here.
                int currentTexture = (int)(5 * storyIndex / story0Time);

                // Each explosion frame is a fifth of the 1280 x 500 background: 256 x 100.
                int expScale = 5;

                switch (currentTexture)
                {
                    case 0:
                        spriteBatch.Draw(explosion1, new Rectangle(550, 300, 1280 / expScale, backgroundHeight / expScale), Color.White);
                        break;
                    case 1:
                        spriteBatch.Draw(explosion2, new Rectangle(550, 300, 1280 / expScale, backgroundHeight / expScale), Color.White);
                        break;
                    case 2:
                        spriteBatch.Draw(explosion3, new Rectangle(550, 300, 1280 / expScale, backgroundHeight / expScale), Color.White);
                        break;
                    case 3:
                        spriteBatch.Draw(explosion4, new Rectangle(550, 300, 1280 / expScale, backgroundHeight / expScale), Color.White);
                        break;
                    case 4:
                        spriteBatch.Draw(explosion5, new Rectangle(550, 300, 1280 / expScale, backgroundHeight / expScale), Color.White);
                        break;
                }
            }

            else if (storySection == 2)
            {
                // Fraction of the 2 s cross-fade done, clamped to 1. At 0.5 s it is 0.25, so the
                // new background has alpha 63 and the old one 191.
                float time = storyIndex / story2Time;

                if (time > 1)
                    time = 1;

                Color backgroundColor = Color.White;
                Color background2Color = Color.White;

                backgroundColor.A = (byte)(time * 255);
                background2Color.A = (byte)(255 - time * 255);

                spriteBatch.Draw(  // draws the fading out background
                    background2,
                    new Rectangle(0, 0,
                        1280, backgroundHeight),
                     background2Color
                );

                spriteBatch.Draw(  // draws the fading in background
                    background,
                    new Rectangle(0, 0,
                        1280, backgroundHeight),
                    backgroundColor
                );


            }
            else
            {
                spriteBatch.Draw(  // draws the background
                    background,
                    new Rectangle(0, 0,
                        1280, backgroundHeight),
                    Color.White
                );

            }

            // Text sits just below the 500 pixel picture area, at x = 128.
            spriteBatch.DrawString(spFont, displayString, new Vector2(128, (backgroundHeight + 4)), Color.White);

            spriteBatch.DrawString(spFont, "Press A to continue", new Vector2(768, 612), Color.Yellow);

            // and the current wizard texture
            spriteBatch.Draw(currentWizardTexture, wizardPosition, null, Color.White, 0,
                Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);

            spriteBatch.End();
            base.Draw(gameTime);
        }

        // loads all the game files
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            ContentManager content = Game.Content;

            // load all the files
            explosionSound = content.Load<SoundEffect>("Sounds\\explosion");
            // The frames are loaded in reverse file order, so explosion1, shown first, is pink5.
            explosion1 = content.Load<Texture2D>("Images\\pink5");
            explosion2 = content.Load<Texture2D>("Images\\pink4");
            explosion3 = content.Load<Texture2D>("Images\\pink3");
            explosion4 = content.Load<Texture2D>("Images\\pink2");
            explosion5 = content.Load<Texture2D>("Images\\pink1");
            wizardTexture1 = content.Load<Texture2D>("Images\\wizard1");
            wizardTexture2 = content.Load<Texture2D>("Images\\wizard2");
            wizardTexture3 = content.Load<Texture2D>("Images\\wizard3");
            wizardTexture4 = content.Load<Texture2D>("Images\\wizard4");
            greenTexture = content.Load<Texture2D>("Images\\greenpixel");
            spFont = content.Load<SpriteFont>("Arial");
            background = content.Load<Texture2D>("Images\\landscape");
            background2 = content.Load<Texture2D>("Images\\landscape2");
            castle = content.Load<Texture2D>("Images\\castle");
            dagNabbit = content.Load<SoundEffect>("Sounds\\dagnabbit");
            introMusic = content.Load<Song>("Sounds\\intro");
            // Gives Draw a wizard texture before Update first runs.
            currentWizardTexture = wizardTexture1;

            base.LoadContent();
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            // The whole sequence, including timers and input, is paused while the Guide is open.
            if (!Guide.IsVisible)
            {
                // figure out the time in the level
                float seconds = (float)gameTime.ElapsedGameTime.Milliseconds / 1000;

                // move the wizard across the screen
                if (wizardPosition.X > -100)
                    wizardPosition.X -= HEROSPEED * seconds;

                // add to the wizard counter to animate
                wizardCounter += seconds;

                // Wrapping at 0.4 s gives four 0.1 s frames: at 0.05 s wizard1, 0.15 s wizard2,
                // 0.25 s wizard3 and 0.35 s wizard4. The animation keeps running after the wizard
                // stops at X = -100.
                if (wizardCounter >= .4f)
                    wizardCounter = 0;

                // Animate the wizard running
                if (wizardCounter < .1f)
                    currentWizardTexture = wizardTexture1;
                else if (wizardCounter < switchTime)
                    currentWizardTexture = wizardTexture2;
                else if (wizardCounter < .3f)
                    currentWizardTexture = wizardTexture3;
                else
                    currentWizardTexture = wizardTexture4;

                GamePadState gamepadState = GamePad.GetState(Game1.player);

                // While waiting, storyIndex stays at its end value, so the whole line remains
                // shown.
                if (!waiting)
                    storyIndex += seconds;

                switch (storySection)
                {
                    // 'story 0' the castle stands
                    // lasts for story0Time seconds
                    case 0:
                        // The explosion sound plays once, at the change into section 1, if sound
                        // effects are on.
                        if (storyIndex >= story0Time)
                        {
                            if (Options.soundEffects)
                                explosionSound.Play();

                            storyIndex = 0;
                            storySection = 1;


                        }

                        break;

                    // 'story 1' the castle explodes
                    // lasts for story1Time seconds
                    case 1:
                        if (storyIndex >= story1Time)
                        {

                            storyIndex = 0;
                            storySection = 2;

                        }

                        break;

                    // 'story 2' the background fades over
                    // lasts for story2Time seconds
                    case 2:
                        if (storyIndex >= story2Time)
                        {

                            storyIndex = 0;
                            storySection = 3;

                        }

                        break;

                    // 'story 3' first line of text
                    // last until the user presses a button
                    case 3:
                        // Seconds per character: the 35-character line is revealed over story2Time
                        // (2 s), so a new character appears about every 0.057 s.
                        float displayTime = story2Time / story1.Length;

                        if (storyIndex >= story2Time)
                        {
                            waiting = true;
                        }

                        int number = (int)(storyIndex / displayTime);

                        // The clamp keeps Substring in range once storyIndex passes the reveal
                        // time, for example after A sets it to the end value.
                        if (number > story1.Length)
                            number = story1.Length;

                        displayString = story1.Substring(0, number);

                        break;

                    // 'story 4' second line of text
                    // last until the user presses a button
                    case 4:
                        // story2 has 17 characters revealed over 1 s, about one every 0.059 s.
                        displayTime = story4Time / story2.Length;

                        if (storyIndex >= story4Time)
                        {
                            waiting = true;
                        }

                        number = (int)(storyIndex / displayTime);

                        if (number > story2.Length)
                            number = story2.Length;

                        displayString = story2.Substring(0, number);

                        break;

                    // 'story 5' third line of text
                    // last until the user presses a button
                    case 5:
                        // The "\n" inside story3 counts as one character and breaks the text onto
                        // a second line when it is reached.
                        displayTime = story5Time / story3.Length;

                        if (storyIndex >= story5Time)
                        {
                            waiting = true;
                        }

                        number = (int)(storyIndex / displayTime);

                        if (number > story3.Length)
                            number = story3.Length;

                        displayString = story3.Substring(0, number);

                        break;

                    // 'story 6' finishing up stuff
                    // lasts for story6Time seconds
                    case 6:
                        // Section 6 is reached only by A after section 5 has waited. After 1 s it
                        // stops the music and hands over to the menu; once Enabled is false,
                        // Update no longer runs, so this happens once.
                        if (storyIndex >= story6Time)
                        {

                            MediaPlayer.Stop();

                            Enabled = false;
                            Visible = false;

                            Menu menu = (Menu)Game.Components[0];
                            menu.MakeReady();
                        }

                        break;
                }

                // The release is handled before the press test, so a single released frame is
                // enough to make A count again.
                if (gamepadState.Buttons.A == ButtonState.Released)
                {
                    pressFlag = false;
                }

                // B takes priority over A and ends the outro from any section.
                if (gamepadState.Buttons.B == ButtonState.Pressed)
                {
                    MediaPlayer.Stop();

                    Enabled = false;
                    Visible = false;

                    Menu menu = (Menu)Game.Components[0];

                    menu.MakeReady();
                }
                else if (gamepadState.Buttons.A == ButtonState.Pressed && !pressFlag)
                {
                    pressFlag = true;

                    // After a fully shown line, A moves to the next section; leaving section 5
                    // also plays the dagNabbit sound if sound effects are on.
                    if (waiting)
                    {
                        if (storySection == 5 && Options.soundEffects)
                            dagNabbit.Play();

                        storyIndex = 0;

                        storySection++;
                        waiting = false;
                    }
                    else
                    {
                        // During sections 0 to 2, A jumps straight to section 3, skipping the
                        // explosion and fade. In a text section, A sets storyIndex to the reveal
                        // time so the full line shows and waiting turns on the next frame. In
                        // section 6 no case matches, so A does nothing.
                        switch (storySection)
                        {
                            case 0:
                                storyIndex = 0;
                                storySection = 3;
                                break;
                            case 1:
                                storyIndex = 0;
                                storySection = 3;
                                break;
                            case 2:
                                storyIndex = 0;
                                storySection = 3;
                                break;
                            case 3:
                                storyIndex = story2Time;
                                break;
                            case 4:
                                storyIndex = story4Time;
                                break;
                            case 5:
                                storyIndex = story5Time;
                                break;

                        }
                    }
                }
            }

            base.Update(gameTime);
        }

        internal void MakeReady()
        {
            // reset the story index
            Enabled = true;
            Visible = true;
            // Resets every field the sequence changes so the outro can play again from the start.
            storyIndex = 0;
            storySection = 0;
            waiting = false;
            pressFlag = true;

            // reset the wizard animation and positition
            wizardCounter = 0;
            displayString = "";
            // Start position over the castle area; Update slides it left until X passes -100.
            wizardPosition = new Vector2(550, 400);

            // Music starts only if the option is on; both B and section 6 stop it.
            if (Options.music)
            {
                MediaPlayer.Play(introMusic);
            }
        }
    }
}
