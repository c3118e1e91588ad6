/*
 * Shows a static help screen listing the controls on a black background. When B is pressed on the
 * controller of Game1.player, it hands control back to the menu. Update hides and disables this
 * component and reactivates the component at index 0 of Game.Components, cast to Menu. MakeReady
 * is the matching call that shows this screen again.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CrazyWizard
{
	public class Help : Microsoft.Xna.Framework.DrawableGameComponent
	{
		// the texture and font types
		SpriteBatch spriteBatch;
		SpriteFont spFont;
		Texture2D greenTexture;

		public Help(Game game)
			: base(game)
		{

		}

		public override void Draw(GameTime gameTime)
		{
			GraphicsDevice.Clear(Color.Black);
			spriteBatch.Begin();
			spriteBatch.DrawString(spFont, "Help - Press B to go back", new Vector2(320, 72), Color.Yellow);
			// Each "\n\n" pair leaves a blank line between instructions, so the whole block is
			// drawn by one DrawString call starting at y = 144, below the title.
			spriteBatch.DrawString(spFont, "Navigate Crazy Wizard through Creepy Castle! \n\nPress A to jump. \n\nPress X to fire. \n\nPress START to pause. \n\nFind the castle door to get to the next level!\n\nPress A to scroll through text.", new Vector2(320, 144), Color.White);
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

		public override void Update(GameTime gameTime)
		{
			// go back to the menu if they press b
			if (GamePad.GetState(Game1.player).Buttons.B == ButtonState.Pressed)
			{
				Enabled = false;
				Visible = false;
				// The cast relies on Components[0] being a Menu; ScreenManager adds its menu
				// before any other component, so index 0 is that instance.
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
