/*
 * Shows a static credits screen, with a yellow header and white text over a black background, and
 * hands control back to the menu when B is pressed. Update polls the gamepad of Game1.player each
 * frame. On B it disables and hides this component and calls MakeReady on the Menu at
 * Game.Components[0]. MakeReady is how another screen brings this one back. LoadContent must run
 * before Draw, because Draw uses spriteBatch and spFont.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CrazyWizard
{
    /// <summary>
    /// This is a game component that implements IUpdateable.
    /// </summary>
    public class Credits : Microsoft.Xna.Framework.DrawableGameComponent
    {
        #region Declarations

        SpriteBatch spriteBatch;
        SpriteFont spFont;   
        Texture2D greenTexture;
        #endregion

        public Credits(Game game)
            : base(game)
        {
        }
        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);

            spriteBatch.DrawString(spFont, "Credits - Press B to go back", new Vector2(320, 72), Color.Yellow);
            spriteBatch.DrawString(spFont, "Programming and Music: Alex Doe", new Vector2(320, 144), Color.White);
            spriteBatch.DrawString(spFont, "Sound Effects: Soundsnap, http://www.soundsnap.com", new Vector2(320, 216), Color.White);
            // The embedded newlines let one DrawString call lay out several rows below y 302.4, so
            // adding a row here needs no new position.
            spriteBatch.DrawString(spFont, "Graphics:\n\nLead Artist and Animator - Sam Roe \nwww.artist-studio.example\n\nGraphicsFactory, http://www.GraphicsFactory.com \n\nPat Lee, http://www.illustrator.example", new Vector2(320, 302.4f), Color.White);
            
            spriteBatch.End();
            base.Draw(gameTime);
        }
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            ContentManager Content;
            Content = Game.Content;
            spFont = Content.Load<SpriteFont>("Arial");
            greenTexture = Content.Load<Texture2D>("Images\\greenpixel");
            base.LoadContent();
        }
        public override void Initialize()
        {
            base.Initialize();
        }
        public override void Update(GameTime gameTime)
        {
            GamePadState currentState = GamePad.GetState(Game1.player); //New gamepad
            // This check is not edge-triggered, but the component disables itself on the first
            // frame B is down, so Update stops running and the menu switch happens once.
            if (currentState.Buttons.B == ButtonState.Pressed)
            {
                this.Enabled = false;
                this.Visible = false;
                // The cast only holds while the Menu is the first component added to the game; any
                // other order throws InvalidCastException here.
                Menu menu = (Menu)Game.Components[0];
                menu.MakeReady();
            }
            base.Update(gameTime);
        }

        internal void MakeReady()
        {
            Enabled = true;
            Visible = true;
        }
    }
}
