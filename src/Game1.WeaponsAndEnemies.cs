using System;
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
	public partial class Game1 : DrawableGameComponent
	{
		#region Properties
		#region Abstract classes
		private abstract partial class CollisionObject
		{
			protected int lifeDamage = 1;
			protected enum States { normal, damaged, dead }
			protected float changeDirectionTime = 3f;

			/// <summary>
			/// 0 is a signal meaning "pick a new direction" (see Update). It is not just a timer
			/// start.
			/// </summary>
			internal float changeCounter = 0f; // Counter determines whether a new direction is choosen
			internal int lifeLoss;
			internal int state = (int)States.normal;
			protected float flashCounter = 0f;

			// Checks the collision of the object with the brick mechanism (did the enemy bump into something or touch the fire or movingBricks).
			protected bool CheckCollision(Rectangle tempRectangle)
			{
				// Converts the pixel rectangle to grid cells. One extra cell in each direction and
				// the inclusive loop bounds cover the bricks that a partially overlapping
				// rectangle touches.
				int firstY = tempRectangle.Y / Game1.brickHeight;
				int firstX = tempRectangle.X / Game1.brickWidth;
				int width = tempRectangle.Width / Game1.brickWidth + 1;
				int height = tempRectangle.Height / Game1.brickHeight + 1;
				// Using the outer LevelArray to check whether it collides.
				for (int y = firstY;y <= firstY + height;y++)
				{
					for (int x = firstX;x <= firstX + width;x++)
					{
						// Cells outside the level array are skipped, so off-grid space counts as
						// empty.
						if (x >= 0 && x < levelWidth)
							if (y >= 0 && y < levelHeight)
								if ((theLevel[y, x] == 'X' || theLevel[y, x] == 'W' || theLevel[y, x] == 'c' ||
									theLevel[y, x] == 'd' || theLevel[y, x] == 'e' || theLevel[y, x] == 'f' ||
									theLevel[y, x] == 'g' || theLevel[y, x] == 'a' || theLevel[y, x] == 'b' ||
									theLevel[y, x] == 'q') || theLevel[y, x] == 'm')
								{
									Rectangle rectangle = new Rectangle(x * Game1.brickWidth, y * Game1.brickHeight,
																		Game1.brickWidth, Game1.brickHeight);
									if (tempRectangle.Intersects(rectangle))
										return true;
								}
					}
				}
				// Checking the collision with the inner arrays..
				foreach (FiringBrick firingBrick in firingBricks) // With firing bricks.
				{
					Rectangle rectangle = new Rectangle((int)firingBrick.position.X, (int)firingBrick.position.Y,
														Game1.brickWidth, Game1.brickHeight);
					if (rectangle.Intersects(tempRectangle))
						return true;
				}
				foreach (MovingBrick movingBrick in movingBricks) // With moving bricks.
				{
					// Enemy can't collide with itself :)
					if (movingBrick == this)
						continue;

					Rectangle rectangle = new Rectangle((int)movingBrick.position.X, (int)movingBrick.position.Y,
														Game1.brickWidth, Game1.brickHeight);
					if (rectangle.Intersects(tempRectangle))
						return true;
				}
				foreach (Pumpkin pumpkin in pumpkins) // With pumpkins.
				{
					Rectangle rectangle = new Rectangle((int)pumpkin.position.X, (int)pumpkin.position.Y,
													Game1.brickWidth, Game1.brickHeight);
					if (rectangle.Intersects(tempRectangle))
						return true;
				}
				return false;
			}
			#region Update methods
			// Moves the item.
			internal virtual void MoveObject(GameTime gameTime)
			{
				// ElapsedGameTime.Milliseconds is the millisecond part of the elapsed time only (0
				// to 999). The fraction is therefore seconds for frames shorter than one second.
				float fraction = gameTime.ElapsedGameTime.Milliseconds / 1000f;
				Rectangle tempRectangle = new Rectangle(0, 0, realWidth, realHeight);

				float differenceX = (float)(fraction * speed * Math.Cos(angle));
				float differenceY = (float)(fraction * speed * Math.Sin(angle));

				tempRectangle.X = (int)(position.X + differenceX);
				tempRectangle.Y = (int)(position.Y + differenceY);
				Vector2 collisionPosition = new Vector2(tempRectangle.X, tempRectangle.Y);

				// If the new rectangle intersects with bricks or is too far away, the flying
				// direction will have to be changed. (ChangeDirection decides, whether
				// switching the direction horizontaly or vertically)
				if (Vector2.Distance(collisionPosition, originalPosition) > range || CheckCollision(tempRectangle))
				{
					// A blocked or out-of-range move leaves position unchanged and sets
					// changeCounter to 0. Because Update checks for 0, the next frame picks a new
					// random angle.
					changeCounter = 0;
				}
				else
				{
					position.X += differenceX;
					position.Y += differenceY;

					// After changeDirectionTime seconds of free movement, the counter is also
					// reset to 0, which forces a new direction on the next Update.
					changeCounter += fraction;
					// The changeCounter controls whether a new direction is to be searched for.
					if (changeCounter >= changeDirectionTime)
						changeCounter = 0f;
				}
			}
			// Is called by the OnUpdate method to move the object around.
			internal virtual void Update(GameTime gameTime)
			{
				// ChangeDirection must run before MoveObject, so that a collision reported by the
				// last frame's move turns the object before it tries to move again.
				if (changeCounter == 0)
					ChangeDirection();
				MoveObject(gameTime);
				Flashing(gameTime);
			}
			// If code hits, the object flashes for a fraction of a second.
			protected void Flashing(GameTime gameTime)
			{
				float fraction = gameTime.ElapsedGameTime.Milliseconds / 1000f;
				// if object will be damaged
				if (state == (int)States.damaged)
				{
					flashCounter += fraction;
					// The damaged flash lasts flashTime seconds of game time, then the object
					// returns to normal.
					if (flashCounter >= flashTime)
					{
						// restore the normal state
						state = (int)States.normal;
						flashCounter = 0f;
					}
				}
			}
			// Chooses a random direction.
			protected virtual void ChangeDirection()
			{
				angle = (float)(2 * Math.PI * random.NextDouble());
			}

			// Checks whether the weaponitem hit the object. If yes, reduce the life.
			internal bool CheckWeaponCollision(Vector2 weaponPosition)
			{
				// Grid position of the weapon relative to the item.
				Vector2 d = weaponPosition - this.position;

				Rectangle weaponRectangle = new Rectangle((int)weaponPosition.X, (int)weaponPosition.Y, WEAPONWIDTH, WEAPONHEIGHT);
				Rectangle currentRectangle = new Rectangle((int)position.X, (int)position.Y, realWidth, realHeight);
				// Just check if it intersects first
				if (weaponRectangle.Intersects(currentRectangle))
				{
					for (int x = 0;x < WEAPONWIDTH;x++)
					{
						for (int y = 0;y < WEAPONHEIGHT;y++)
						{
							// Check the color of the weapon sprite where the pixels are almost
							// at the same place as the sprite
							int temp_x = x + (int)d.X;
							int temp_y = y + (int)d.Y;
							// Check whether the position lies inside the object.
							if (temp_x < 0 || temp_x >= realWidth || temp_y < 0 || temp_y >= realHeight)
								continue;
							// Maps a point in on-screen object space (realWidth x realHeight) to a
							// texel of the collision texture. With realWidth 80 and a 160-wide
							// texture, temp_x 40 reads texel column 80.
							int pixelX = temp_x * collisionTexture.Width / realWidth;
							int pixelY = temp_y * collisionTexture.Height / realHeight;
							Color c = collisionColor[pixelY * collisionTexture.Width + pixelX];
							if (c.A != 0) // There's a weaponItem here! The item is damaged!
							{
								this.life -= lifeDamage;
								// A negative lifeDamage would raise life, so it is capped at
								// maxLife.
								if (life > this.maxLife)
									this.life = this.maxLife;
								// The object only flashes if it survived the hit. At 0 or below it
								// is left for the caller to remove.
								if (life > 0)
								{
									DamageFlash();
								}
								// One opaque texel is enough. The method returns at the first one,
								// so a single shot deals damage only once.
								return true;
							}
						}
					}
				}
				return false;
			}
			// Changes state to flash :)
			private void DamageFlash()
			{
				state = (int)States.damaged;
			}
			#endregion
			#region Draw methods
			// Overriden by another draw method.
			internal virtual void Draw(SpriteBatch spriteBatch)
			{
				// "Correcting" difference between hero movement and background movement.
				Vector2 difference = wizardCenter - Game1.heroPosition;
				// Objects are stored in level coordinates. Adding wizardCenter - heroPosition
				// shifts them to the screen so that the hero stays centred.
				Rectangle rectangle = new Rectangle((int)(position.X + difference.X), (int)(position.Y + difference.Y),
													realWidth, realHeight);
				if (rectangle.Intersects(screenRectangle))
				{
					if (state == (int)States.damaged)
					{
						// Half alpha (127) makes the object look translucent while it is damaged.
						spriteBatch.Draw(currentTexture, rectangle, null, new Color(255, 255, 255, 127));
					}
					else
						spriteBatch.Draw(currentTexture, rectangle, Color.White);
				}
			}
			// Checks collision with hero. Takes away his life.
			internal virtual bool CheckHeroCollision(Rectangle heroRectangle)
			{
				Rectangle enemyRectangle = new Rectangle((int)position.X, (int)position.Y, realWidth, realHeight);
				if (enemyRectangle.Intersects(heroRectangle))
				{
					// GRID position of the hero relative to the enemy.
					Vector2 d = position - Game1.heroPosition;

					// For this rectangle, do a collision check pixel per pixel.
					// Iterate through the rectangle pixel for pixel.
					for (int y = 0;y < realHeight;y++)
					{
						for (int x = 0;x < realWidth;x++)
						{
							// Calculate where the enemy corresponds with the hero position.
							int temp_y = (int)(y + d.Y);
							int temp_x;
							// Especially calculate where the pixel corresponds with when the hero
							// looks to the other direction.
							if (Game1.heroDirection == (int)Direction.right)
								temp_x = (int)(x + d.X);
							else
								temp_x = (int)(wizardTexture1.Width - x - d.X);
							// If the colors can't be compared, skip this pixel.
							if (temp_y < 0 || temp_y >= wizardTexture1.Height || temp_x < 0 || temp_x >= wizardTexture1.Width)
								continue;

							Color heroColor = Game1.wizardColor[temp_y * Game1.wizardTexture1.Width + temp_x];
							// If the enemy isn't transparent and the hero isn't transparent.
							if (collisionColor[y * collisionTexture.Height / realHeight * collisionTexture.Width + x * collisionTexture.Width / realWidth].A != 0 && heroColor.A != 0)
							{
								// DAMAGE HERO!!!

								return true;
							}
						}
					}
				}
				return false;
			}
			#endregion
		}
		#endregion

		#region Classes
		#region Background classes
		private class BackgroundTile
		{
			private Vector2 position;
			private int width = 400;  // These values are just ones that seemed resonable to me.
			private int height = 400;

			public BackgroundTile(Vector2 position)
			{
				this.position = position;
			}
			#region Draw method
			internal void Draw(SpriteBatch spriteBatch)
			{
				// "Corrects" the difference between hero movement and background movement.
				Vector2 difference = wizardCenter - Game1.heroPosition;
				Rectangle rectangle = new Rectangle((int)(position.X + difference.X), (int)(position.Y + difference.Y), // Picking a position for the rectangle that is almost the same
													width, height);                                                    // as the one that the hero has.
				if (rectangle.Intersects(screenRectangle))
					spriteBatch.Draw(backgroundTexture, rectangle, null, Color.White); // With this value, the hero looks as if he is standing still
			}																			   // while the background is moving.
			#endregion
		}
		#endregion
		#region Hero weapon classes
		private class HeroWeapon
		{
			protected const int WEAPON_SPEED = 1000;
			protected Texture2D theTexture;
			internal Vector2 position;      // To-be-drawn position
			protected int direction;
			protected int speed;

			public HeroWeapon()
			{
				speed = WEAPON_SPEED;
				direction = Game1.heroDirection;
				theTexture = Game1.heroWeaponTexture;
				if (direction == (int)Direction.right)
					position = new Vector2(Game1.heroPosition.X + Game1.currentWizardTexture.Width * 0.9f,
											Game1.heroPosition.Y + Game1.currentWizardTexture.Height * 0.35f);
				else
					position = new Vector2(Game1.heroPosition.X, Game1.heroPosition.Y + Game1.currentWizardTexture.Height * 0.35f);
			}

			#region Draw methods
			internal void Draw(SpriteBatch spriteBatch)
			{
				// Correcting the difference between hero's and background's movement.
				Vector2 difference = wizardCenter - Game1.heroPosition;
				Rectangle rectangle = new Rectangle((int)(position.X + difference.X), (int)(position.Y + difference.Y), // The difference is "corrected" (nearly, really).
													WEAPONWIDTH, WEAPONHEIGHT);
				// Just checking if it has to be drawn at all.
				if (rectangle.Intersects(screenRectangle))
				{
					if (direction == (int)Direction.right) // Facing right.
						spriteBatch.Draw(theTexture, rectangle, null, Color.White);
					else // Facing left, so it has to be mirrored (by XNA).	
						spriteBatch.Draw(theTexture, rectangle, null, Color.White, 0, Vector2.Zero,
														SpriteEffects.FlipHorizontally, 0);
				}
			}
			#endregion
			#region Update methods
			internal void Update(GameTime gameTime)
			{
				float fraction = gameTime.ElapsedGameTime.Milliseconds / 1000f;
				if (direction == (int)Direction.right)
					position.X += fraction * speed;
				else
					position.X -= fraction * speed;
			}
			// Checking if the weapon hit something.
			internal bool CheckCollision()
			{
				// The test point is about the centre of the weapon sprite. Only this single point
				// is checked against walls.
				float sx = position.X + 14f; // The weapon is longer than it is high,
				float sy = position.Y + 7.5f; // therefore sy is two times smaller.
				// py and px index theLevel without a bounds check, so the weapon must be removed
				// before it leaves the level grid.
				int py = (int)(sy / Game1.brickHeight); // py converted into grid system, px likewise.
				int px = (int)(sx / Game1.brickWidth);

				// Checks whether the level collides with the weapon.
				if ((Game1.theLevel[py, px] == 'X' || Game1.theLevel[py, px] == 'c' ||
					Game1.theLevel[py, px] == 'd' || Game1.theLevel[py, px] == 'e' || Game1.theLevel[py, px] == 'f' ||
					Game1.theLevel[py, px] == 'g' || Game1.theLevel[py, px] == 'a' || Game1.theLevel[py, px] == 'b' ||
					Game1.theLevel[py, px] == 'q') || Game1.theLevel[py, px] == 'm')
				{
					// Create the rectangle that would then intersect with the grid
					// and check whether it really intersects.
					Rectangle rectangle = new Rectangle(px * Game1.brickWidth, py * Game1.brickHeight,
														Game1.brickWidth, Game1.brickHeight);
					if (rectangle.Contains((int)sx, (int)sy))
						return true;
				}
				else // If it doesn't, check the bricks.
				{
					foreach (FiringBrick firingBrick in firingBricks) // With firing bricks.
					{
						Rectangle rectangle = new Rectangle((int)firingBrick.position.X, (int)firingBrick.position.Y,
															Game1.brickWidth, Game1.brickHeight);
						if (rectangle.Contains((int)sx, (int)sy))
							return true;
					}
					foreach (MovingBrick movingBrick in movingBricks) // With moving bricks.
					{
						Rectangle rectangle = new Rectangle((int)movingBrick.position.X, (int)movingBrick.position.Y,
															Game1.brickWidth, Game1.brickHeight);
						if (rectangle.Contains((int)sx, (int)sy))
							return true;
					}
					foreach (Pumpkin pumpkin in pumpkins) // With pumpkins.
					{
						Rectangle rectangle = new Rectangle((int)pumpkin.position.X, (int)pumpkin.position.Y,
															Game1.brickWidth, Game1.brickHeight);
						if (rectangle.Contains((int)sx, (int)sy))
							return true;
					}
					foreach (Scythe scythe in scythes) // With scythes.
					{
						// The scythe position is treated as its centre, with a fixed 50x50 box
						// around it.
						Rectangle rectangle = new Rectangle((int)scythe.position.X - 25, (int)scythe.position.Y - 25,
															SCYTHEWIDTH, SCYTHEHEIGHT); // Let remain at that, with the rotation its fine enough.
						if (rectangle.Contains((int)sx, (int)sy))
							return true;
					}
				}
				return false;
			}
			#endregion
		}
		private class EnemyWeapon : HeroWeapon
		{
			internal int lifeLoss = 2;
			/// <summary>
			/// The base constructor runs first and sets position and direction from the hero. Those
			/// values are then overwritten here.
			/// </summary>
			public EnemyWeapon(Vector2 position, int direction)
			{
				this.position = position;
				theTexture = enemyWeaponTexture;
				this.direction = direction;

				// Enemy weapons travel at 500 pixels per second instead of WEAPON_SPEED.
				speed = 500;
			}
		}
		#endregion
		#region Enemy classes
		#region Spear
		private class Spear : CollisionObject
		{
			protected const int spearWidth = 30;
			protected const int spearHeight = 240;
			private const float downTime = 0.5f;
			private const float upTime = 1f;
			private const float stayUpTime = 2f;
			private const float stayDownTime = 2f;
			protected float counter = 0f;
			protected float fraction = 0f;
			public Spear(Vector2 position)
			{
				this.position = position;
				currentTexture = spearTexture;
				collisionTexture = spearTexture;
				realWidth = spearWidth;
				realHeight = spearHeight;
				collisionColor = spearColor;
				lifeLoss = 1;
			}
			#region Update methods
			internal override void Update(GameTime gameTime)
			{
				float elapsed = gameTime.ElapsedGameTime.Milliseconds / 1000f;
				if (state == (int)States.normal) // Normal state, where the spear is inside the ground.
				{
					this.fraction = 0.1f;
					counter += elapsed; // Counter counts until spear goes upwards.
					if (counter >= stayDownTime)
					{
						counter = 0f;
						state = (int)States.damaged;
					}
				}
				else if (state == (int)States.damaged) // Going outwards.
				{
					// Grows from 0.1 to 1.0 over downTime. With counter 0.25 and downTime 0.5,
					// fraction is 0.1 + 0.9 * 0.5 = 0.55, so 55% of the spear shows.
					this.fraction = 0.1f + 0.9f * counter / downTime;
					counter += elapsed;
					if (counter >= downTime)
					{
						counter = 0f;
						state = (int)States.dead;
					}
				}
				else if (state == (int)States.dead)
				{
					this.fraction = 1f;
					counter += elapsed;
					if (counter >= stayUpTime)
					{
						counter = 0f;
						// The spear reuses state as a four-phase cycle: normal (down), damaged
						// (rising), dead (up) and 3 (sinking). The states do not mean hurt or dead
						// here, and Flashing is never called because Update is fully overridden.
						state = 3; // Using the fourth state: it goes back into the ground.
					}
				}
				else // Using the fourth state: it goes back into the ground.
				{
					// Shrinks from 1.0 back to 0.1 over upTime. With counter 0.5 and upTime 1,
					// fraction is 1 - 0.45 = 0.55.
					this.fraction = 1f - 0.9f * counter / upTime;
					counter += elapsed;
					if (counter >= upTime)
					{
						counter = 0f;
						state = (int)States.normal;
					}
				}
			}
			#endregion
			#region Draw methods
			internal override void Draw(SpriteBatch spriteBatch)
			{
				// Only the top fraction of the texture height is taken from the bottom of the
				// source, so the visible part is the spear tip. The destination height is scaled
				// by the same fraction.
				Rectangle sourceRectangle = new Rectangle(0, (int)((1f - fraction) * currentTexture.Height), currentTexture.Width,
															(int)(fraction * currentTexture.Height));
				Vector2 difference = wizardCenter - heroPosition;
				Rectangle rectangle = new Rectangle((int)(position.X + difference.X), (int)(position.Y + difference.Y), realWidth,
					(int)(fraction * realHeight)); // The rectangle increases while the spear goes up, since only the texture is growing vertically.
				if (rectangle.Intersects(screenRectangle))
				{
					spriteBatch.Draw(currentTexture, rectangle, sourceRectangle, Color.White);
					// fraction is exactly 0.1f on the frame the spear turns to rising and on the
					// first rising frame, but counter is still 0 only on the first of them. So the
					// sound plays once per rise, and only if the spear is on screen at that moment.
					if (state == (int)States.damaged && fraction == 0.1f && counter == 0f && Options.soundEffects) // Play sounds while spear starts going out.
					{
						Game1.swordSound.Play();
					}
				}
			}
			// Checks collision with hero. Takes away his life.
			internal override bool CheckHeroCollision(Rectangle heroRectangle)
			{
				Rectangle enemyRectangle = new Rectangle((int)position.X, (int)position.Y, realWidth, (int)(fraction * realHeight));
				if (enemyRectangle.Intersects(heroRectangle))
				{
					// GRID position of the hero relative to the enemy.
					Vector2 d = position - Game1.heroPosition;

					// For this rectangle, do a collision check pixel per pixel.
					// Iterate through the rectangle pixel for pixel.
					for (int y = 0;y < realHeight * fraction;y++)
					{
						for (int x = 0;x < realWidth;x++)
						{
							// Calculate where the enemy corresponds with the hero position.
							int temp_y = (int)(y + d.Y);
							int temp_x;
							// Especially calculate where the pixel corresponds with when the hero
							// looks to the other direction.
							if (Game1.heroDirection == (int)Direction.right)
								temp_x = (int)(x + d.X);
							else
								temp_x = (int)(wizardTexture1.Width - x - d.X);
							// If the colors can't be compared, skip this pixel.
							if (temp_y < 0 || temp_y >= wizardTexture1.Height || temp_x < 0 || temp_x >= wizardTexture1.Width)
								continue;

							Color heroColor = Game1.wizardColor[temp_y * Game1.wizardTexture1.Width + temp_x];
							// If the enemy isn't transparent and the hero isn't transparent. The shown part is the
							// bottom of the texture, so the rows are counted up from its last row, as drawn.
							if (collisionColor[(collisionTexture.Height - 1 - ((int)Math.Ceiling(realHeight * fraction) - 1 - y) * collisionTexture.Height / realHeight) * collisionTexture.Width + x * collisionTexture.Width / realWidth].A != 0 && heroColor.A != 0)
							{
								// DAMAGE HERO!!!

								return true;
							}
						}
					}
				}
				return false;
			}
			#endregion
		}
		private class HorizontalSpear : Spear
		{
			public HorizontalSpear(Vector2 position)
				: base(position)
			{
				this.position = position;
				currentTexture = horizontalSpearTexture;
				collisionTexture = horizontalSpearTexture;
				// The sizes are swapped from the vertical spear, so the horizontal one is 240 wide
				// and 30 high.
				realWidth = spearHeight;
				realHeight = spearWidth;
				collisionColor = horizontalSpearColor;
				lifeLoss = 1;
			}
			#region Draw methods
			internal override void Draw(SpriteBatch spriteBatch)
			{
				// For the horizontal spear the source is cut on the x-axis instead. The rightmost
				// fraction of the texture width is drawn into a rectangle whose width grows by the
				// same fraction.
				Rectangle sourceRectangle = new Rectangle((int)((1f - fraction) * currentTexture.Width), 0, (int)(fraction * currentTexture.Width),
															currentTexture.Height);
				Vector2 difference = wizardCenter - heroPosition;
				Rectangle rectangle = new Rectangle((int)(position.X + difference.X), (int)(position.Y + difference.Y),
													(int)(fraction * realWidth), realHeight); // The rectangle increases while the spear goes out, since only the texture is growing horizontally.
				if (rectangle.Intersects(screenRectangle))
				{
					spriteBatch.Draw(currentTexture, rectangle, sourceRectangle, Color.White);
					if (state == (int)States.damaged && fraction == 0.1f && counter == 0f && Options.soundEffects) // Play sounds while spear starts going out.
					{
						Game1.swordSound.Play();
					}
				}
			}
			#endregion
			#region Update methods
			// Checks collision with hero. Takes away his life.
			internal override bool CheckHeroCollision(Rectangle heroRectangle)
			{
				Rectangle enemyRectangle = new Rectangle((int)position.X, (int)position.Y, (int)(fraction * realWidth), realHeight);
				if (enemyRectangle.Intersects(heroRectangle))
				{
					// GRID position of the hero relative to the enemy.
					Vector2 d = position - Game1.heroPosition;

					// For this rectangle, do a collision check pixel per pixel.
					// Iterate through the rectangle pixel for pixel.
					for (int y = 0;y < realHeight;y++)
					{
						for (int x = 0;x < realWidth * fraction;x++)
						{
							// Calculate where the enemy corresponds with the hero position.
							int temp_y = (int)(y + d.Y);
							int temp_x;
							// Especially calculate where the pixel corresponds with when the hero
							// looks to the other direction.
							if (Game1.heroDirection == (int)Direction.right)
								temp_x = (int)(x + d.X);
							else
								temp_x = (int)(wizardTexture1.Width - x - d.X);
							// If the colors can't be compared, skip this pixel.
							if (temp_y < 0 || temp_y >= wizardTexture1.Height || temp_x < 0 || temp_x >= wizardTexture1.Width)
								continue;

							Color heroColor = Game1.wizardColor[temp_y * Game1.wizardTexture1.Width + temp_x];
							// If the enemy isn't transparent and the hero isn't transparent. The shown part is the
							// right of the texture, so the columns are counted back from its last column, as drawn.
							if (collisionColor[y * collisionTexture.Height / realHeight * collisionTexture.Width + collisionTexture.Width - 1 - ((int)Math.Ceiling(realWidth * fraction) - 1 - x) * collisionTexture.Width / realWidth].A != 0 && heroColor.A != 0)
							{
								// DAMAGE HERO!!!

								return true;
							}
						}
					}
				}
				return false;
			}
			#endregion
		}
		#endregion

		private class Bat : CollisionObject
		{
			protected const float frameChangeTime = 0.05f;
			protected Texture2D texture1;
			protected Texture2D texture2;
			protected Texture2D texture3;
			protected float frameChangeCounter = 0f;
			protected int currentFrame = 1;
			public Bat(Vector2 position)
			{
				this.range = 200f;
				this.position = position;
				this.originalPosition = position;
				lifeLoss = 1;
				life = 2;
				this.maxLife = this.life;
				realWidth = BATWIDTH;
				realHeight = BATHEIGHT;
				speed = BATSPEED;
				collisionColor = batColor;
				collisionTexture = bat1Texture;
				currentTexture = bat1Texture;
				texture1 = bat1Texture;
				texture2 = bat2Texture;
				texture3 = bat3Texture;
				ChangeDirection(); // Starting the moving.
			}
			#region Update methods
			internal override void Update(GameTime gameTime)
			{
				SwitchFrames(gameTime);
				base.Update(gameTime);
			}
			internal virtual void SwitchFrames(GameTime gameTime)
			{
				float fraction = gameTime.ElapsedGameTime.Milliseconds / 1000f;
				frameChangeCounter += fraction;
				if (frameChangeCounter >= frameChangeTime)
				{
					frameChangeCounter = 0f;
					// The frames play as 1, 2, 3, 2 and back to 1, a ping-pong loop, with one step
					// every 0.05 seconds.
					switch (currentFrame)
					{
						case 1:
							currentTexture = texture2;
							currentFrame++;
							break;
						case 2:
							currentTexture = texture3;
							currentFrame++;
							break;
						case 3:
							currentTexture = texture2;
							currentFrame++;
							break;
						case 4:
							currentTexture = texture1;
							currentFrame = 1;
							break;
					}
				}
			}
			#endregion
		}
		private class Ghost : CollisionObject
		{
			protected const int GHOSTSPEED = 300;
			protected const float switchTime = 0.2f;
			protected Texture2D texture1;
			protected Texture2D texture2;
			protected float ghostCounter = 0f;
			public Ghost(Vector2 position)
			{
				texture1 = ghost1Texture;
				texture2 = ghost2Texture;
				this.position = position;
				originalPosition = position;
				life = 2;
				maxLife = this.life;
				realWidth = GHOSTWIDTH;
				realHeight = GHOSTHEIGHT;
				speed = GHOSTSPEED;
				collisionColor = ghostColor;
				collisionTexture = ghost1Texture;
				currentTexture = texture1;
				lifeLoss = 2;
				range = 300f;
			}
			#region Update methods
			internal override void Update(GameTime gameTime)
			{
				float fraction = gameTime.ElapsedGameTime.Milliseconds / 1000f;
				ghostCounter += fraction;
				// The full cycle is 0.4 seconds. texture1 shows for the first 0.2 seconds and
				// texture2 for the rest.
				if (ghostCounter >= 0.4f)
					ghostCounter = 0f; // Restart the switching cycle.
				if (ghostCounter < switchTime)
					currentTexture = texture1;
				else
					currentTexture = texture2; // Switching texture.

				base.Update(gameTime);

			}
			#endregion
			#region Draw methods
			internal override void Draw(SpriteBatch spriteBatch)
			{
				Vector2 difference = wizardCenter - heroPosition;
				Rectangle rectangle = new Rectangle((int)(position.X + difference.X), (int)(position.Y + difference.Y), realWidth, realHeight);
				if (rectangle.Intersects(screenRectangle))
				{
					Color color = Color.White;
					if (state == (int)States.damaged)
					{
						color = new Color(255, 255, 255, 127);
					}
					// The ghost is mirrored so that it faces the hero.
					if (position.X > heroPosition.X)// ghost on the right of the hero
						spriteBatch.Draw(currentTexture, rectangle, null, color, 0, Vector2.Zero, SpriteEffects.None, 0.0f);
					else // Ghost on the left, so mirroring the texture.
						spriteBatch.Draw(currentTexture, rectangle, null, color, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0.0f);
				}
			}
			#endregion
		}
		private class RedGhost : Ghost
		{
			private const float fireWeaponTime = 1.5f;
			private float fireIndex = 0f;
			public RedGhost(Vector2 position)
				: base(position)
			{
				texture1 = redGhost1Texture;
				texture2 = redGhost2Texture;

				range = 100f;
				currentTexture = texture1;
				speed = 150;
			}
			#region Update methods
			private void FireWeapon()
			{
				// The shot starts at a fixed offset inside the ghost sprite. Its direction is
				// fixed at spawn from the hero's side.
				Vector2 weaponPosition = position + new Vector2(15f, 25f);
				if (Game1.heroPosition.X > weaponPosition.X) // Ghost is standing on the left side of the hero.
				{
					enemyWeapons.AddLast(new EnemyWeapon(weaponPosition, 1)); // Spawn the weapon to the right.
				}
				else
					enemyWeapons.AddLast(new EnemyWeapon(weaponPosition, 0)); // Spawn the weapon to the left.
			}
			internal override void Update(GameTime gameTime)
			{
				float fraction = gameTime.ElapsedGameTime.Milliseconds / 1000f;
				fireIndex += fraction;
				// The timer resets even when the hero is too far away, so the first shot after
				// approaching can come up to 1.5 seconds later.
				if (fireIndex >= fireWeaponTime)
				{
					fireIndex = 0f;
					if (Vector2.Distance(position, Game1.heroPosition) < 800f) // Shoot weapon only if close to the hero.
					{
						FireWeapon();
					}
				}
				base.Update(gameTime);
			}
			#endregion
		}
		#region Fire classes
		private class Torch : Bat
		{
			private const int TORCHWIDTH = 60;
			private const int TORCHHEIGHT = 60;
			public Torch(Vector2 position)
				: base(position)
			{
				realWidth = TORCHWIDTH;
				realHeight = TORCHHEIGHT;
				currentTexture = torch1Texture;
				texture1 = torch1Texture;
				texture2 = torch2Texture;
				texture3 = torch3Texture;
			}
			/// <summary>
			/// Torches skip base.Update, so they never move or flash. They only animate.
			/// </summary>
			internal override void Update(GameTime gameTime)
			{
				SwitchFrames(gameTime);
			}
		}
		private class Fire : Torch
		{
			private const int FIREWIDTH = 80;
			private const int FIREHEIGHT = 80;
			public Fire(Vector2 position)
				: base(position)
			{
				// Fire keeps the Bat angle reset to 0, but Fire never moves. Only MovingFire uses
				// the angle.
				angle = 0f;
				realWidth = FIREWIDTH;
				realHeight = FIREHEIGHT;
				currentTexture = fire1Texture;
				collisionColor = fireColor;
				collisionTexture = fire1Texture;
				texture1 = fire1Texture;
				texture2 = fire2Texture;
				texture3 = fire3Texture;
				lifeLoss = 3;
			}
		}
		private partial class MovingFire : Fire
		{
			public MovingFire(Vector2 position)
				: base (position)
			{
				// The wide range lets a moving fire roam far from its start before it is turned.
				range = 1000f;
			}
			/// <summary>
			/// This repeats the CollisionObject update without Flashing and adds frame switching.
			/// </summary>
			internal override void Update(GameTime gameTime)
			{
				if (changeCounter == 0)
					ChangeDirection();
				MoveObject(gameTime);
				SwitchFrames(gameTime);
			}
		}
		#endregion
		#endregion
		#endregion
		#endregion
	}
}
