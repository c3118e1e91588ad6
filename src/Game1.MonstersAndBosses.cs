/*
 * Nested Game1 classes that drive enemies, bosses and moving hazards, each overriding the Update,
 * MoveObject, ChangeDirection or Draw steps of its base class. Each Update turns elapsed
 * milliseconds into seconds and scales speeds by it, so motion stays even at any frame rate.
 * changeCounter doubles as a timer and a signal: movement code sets it to 0 on a wall, a range
 * limit or a hit, and the next Update sees 0 and calls ChangeDirection. Bosses act only once
 * bossDialogueOver is set. They spawn bats, weapons, cannon balls and small pumpkins into Game1's
 * shared lists and read the shared heroPosition.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace CrazyWizard
{
	/// <summary>
	/// This is the main type for your game
	/// </summary>
	public partial class Game1 : Microsoft.Xna.Framework.DrawableGameComponent
	{

		#region MyClasses

		private partial class MovingFire : Fire
		{

			/// <summary>
			/// Runs the base move first, then decides from the new position whether the fire should
			/// turn around on the next Update.
			/// </summary>
			internal override void MoveObject(GameTime gameTime)
			{
				base.MoveObject(gameTime);

				Rectangle rectangle1;

				// The probe rectangle sits one brick ahead in the direction of travel (angle 0 is
				// right, PI is left) and 5 pixels lower, so it tests the ground just past the
				// fire's front edge.
				if (angle == 0)
				{
					rectangle1 = new Rectangle((int)position.X + brickWidth, (int)position.Y + 5, realWidth, realHeight);
				}
				else
					rectangle1 = new Rectangle((int)position.X - brickWidth, (int)position.Y + 5, realWidth, realHeight);

				// When the probe finds no collision ahead, changeCounter is zeroed so the next
				// Update reverses the fire before it walks off an edge.
				if (CheckCollision(rectangle1) == false)
					changeCounter = 0;


			}


			/// <summary>
			/// Only flips between right (0) and left (PI); any other angle is replaced by 0.
			/// </summary>
			protected override void ChangeDirection()
			{

				if (angle == 0)
				{
					angle = (float)Math.PI;
				}
				else
					angle = 0;

			}


		} //end of MovingFire class



		/// <summary>
		/// Fire that flies far from its start point and may be destroyed when it hits a block.
		/// </summary>
		private class SpaceFire : Fire
		{

			/// <summary>
			/// Set here but only read by the code that owns the fire list, which decides when to
			/// remove it.
			/// </summary>
			internal bool destroy = false;

			public SpaceFire(Vector2 position)
				: base(position)
			{
				realWidth = 50;
				realHeight = 50;
				lifeLoss = 5;
				range = 10000;
			}


			internal override void MoveObject(GameTime gameTime)
			{
				float secondsPassed = (float)gameTime.ElapsedGameTime.Milliseconds / 1000;		//secondsPassed since last update for even speed
				Rectangle fireRectangle = new Rectangle(0, 0, realWidth, realHeight);
				// Angle is in radians with Y growing downward, so a positive sine moves the fire
				// down the screen.
				float moveX = (float)(secondsPassed * speed * Math.Cos(angle));			//amount of X axis movement
				float moveY = (float)(secondsPassed * speed * Math.Sin(angle));
				fireRectangle.X = (int)(position.X + moveX);
				fireRectangle.Y = (int)(position.Y + moveY);
				Vector2 tempPosition = new Vector2(fireRectangle.X, fireRectangle.Y);

				// Past range (10000 pixels from the start point) the fire asks for a new direction
				// instead of moving.
				if (Vector2.Distance(tempPosition, originalPosition) > range)
				{
					changeCounter = 0;
				}
				else
					if (CheckCollision(fireRectangle) == true)
					{
						int random = Game1.random.Next(2);		//It has a 50% chance of hitting a block
						if (random == 0)
							destroy = true;
						else changeCounter = 0;
					}

					else
					{
						// The position moves only when the probed rectangle is free, so the fire
						// never ends a frame inside a block.
						position.X += moveX;
						position.Y += moveY;
						changeCounter += secondsPassed;
						if (changeCounter >= changeDirectionTime)
							changeCounter = 0;
					}
			}

			/// <summary>
			/// ChangeDirection must run before MoveObject so a zero left by the last frame picks a
			/// new angle before the next step is taken.
			/// </summary>
			internal override void Update(GameTime gameTime)
			{
				if (changeCounter == 0)
					ChangeDirection();
				MoveObject(gameTime);
				SwitchFrames(gameTime);

			}

		} //end of SpaceFire class



		/// <summary>
		/// Projectile thrown by Boss2: it drifts left at 300 pixels per second while arcing up and
		/// then falling.
		/// </summary>
		private class Goo : CollisionObject
		{
			/// <summary>
			/// Starts upward (negative Y is up) and is pulled down by 60 pixels per second squared
			/// in Update.
			/// </summary>
			float verticalSpeed = -40;

			public Goo(Vector2 position)
			{
				this.position = position;
				originalPosition = position;
				speed = 300;
				// Any nonzero start marks the goo as alive; Boss2 drops its reference once this
				// becomes 0.
				changeCounter = 5;
				angle = (float)Math.PI;
				realHeight = 80;
				realWidth = 80;
				currentTexture = gooTexture;
				collisionTexture = gooTexture;
				collisionColor = gooColor;
				range = 10000;

			}

			internal override void MoveObject(GameTime gameTime)
			{
				float secondsPassed = (float)gameTime.ElapsedGameTime.Milliseconds / 1000;		//secondsPassed since last update for even speed
				Rectangle rectangle = new Rectangle(0, 0, realWidth, realHeight);
				float moveX = (float)(secondsPassed * speed * Math.Cos(angle));			//amount of X axis movement
				float moveY = (float)(secondsPassed * speed * Math.Sin(angle));
				rectangle.X = (int)(position.X + moveX);
				rectangle.Y = (int)(position.Y + moveY);
				Vector2 tempPosition = new Vector2(rectangle.X, rectangle.Y);

				// Leaving range or touching a block zeroes changeCounter, which ends the goo's
				// life in Boss2, and the goo does not move that frame.
				if ((Vector2.Distance(tempPosition, originalPosition) > range) ||
					(CheckCollision(rectangle) == true))
				{
					changeCounter = 0;
				}
				else
				{
					position.X += moveX;
					position.Y += moveY;
				}
			}

			internal override void Update(GameTime gameTime)
			{
				float secondsPassed = (float)gameTime.ElapsedGameTime.Milliseconds / 1000;		//secondsPassed since last update for even speed
				MoveObject(gameTime);
				// Vertical motion is applied after MoveObject without a collision check; for
				// example the speed goes from -40 to 0 after 0.67 seconds, so the goo rises about
				// 13 pixels before it falls.
				position.Y += verticalSpeed * secondsPassed;
				verticalSpeed += 60 * secondsPassed;
				// A hit on the hero also ends the goo and sets the shared frozenIndex to 0.01.
				if (CheckHeroCollision(new Rectangle((int)position.X, (int)position.Y, realWidth, realHeight)) == true)
				{
					changeCounter = 0;
					frozenIndex = 0.01f;
				}
			}


		} //end of Goo class  



		/// <summary>
		/// Platform that shuttles left and right within 500 pixels of its start and carries or
		/// pushes the hero.
		/// </summary>
		private class MovingBrick : MovingFire
		{

			/// <summary>
			/// When true, the hero moves with the brick every frame even without overlap.
			/// </summary>
			internal bool heroAttached = false;

			public MovingBrick(Vector2 position)
				: base(position)
			{
				range = 500;
				realHeight = brickHeight;
				realWidth = brickWidth;
				currentTexture = movingBrickTexture;
			}

			internal override void Update(GameTime gameTime)
			{
				if (changeCounter == 0)
					ChangeDirection();
				MoveObject(gameTime);
			}

			/// <summary>
			/// Plain rectangle overlap, with no per-pixel test, so any touch with the hero's
			/// rectangle counts.
			/// </summary>
			internal override bool CheckHeroCollision(Rectangle heroRectangle)
			{
				Rectangle boundingRectangle = new Rectangle((int)position.X, (int)position.Y, realWidth, realHeight);
				if (boundingRectangle.Intersects(heroRectangle) == true)
				{
					return true;
				}
				return false;
			}

			internal override void MoveObject(GameTime gameTime)
			{
				float secondsPassed = (float)gameTime.ElapsedGameTime.Milliseconds / 1000;		//secondsPassed since last update for even speed
				// The clearance box is 4 bricks wide and 2.5 bricks tall, placed from 1.5 widths
				// left of the brick to 2.5 widths right, so the brick turns before the hero it may
				// carry runs into a wall.
				Rectangle boundingRectangle = new Rectangle(0,0, 4*realWidth,  (int)(2.5f *realHeight));
				float moveX = (float)(secondsPassed * speed * Math.Cos(angle));			//amount of X axis movement
				float moveY = (float)(secondsPassed * speed * Math.Sin(angle));
				boundingRectangle.X = (int)(position.X -1.5*realWidth + moveX);
				boundingRectangle.Y = (int)(position.Y + moveY);
				// Range is measured from the brick's real next X, not from the widened box's left
				// edge.
				Vector2 tempPosition = new Vector2(position.X + moveX,boundingRectangle.Y );


				float tempHeroX, tempHeroY;
				Rectangle tempHeroRectangle;


				// On a wall or at range the brick stays put this frame and reverses on the next
				// Update.
				if ((Vector2.Distance(tempPosition, originalPosition) > range)||
					(CheckCollision(boundingRectangle) == true))
				{
					changeCounter = 0;
				}
				else
				{
					position.X += moveX;
					position.Y += moveY;
					// The hero rectangle uses the current wizard texture size, so the overlap test
					// follows the frame that is drawn.
					if ((heroAttached == true) || (CheckHeroCollision(new Rectangle((int)heroPosition.X, (int)heroPosition.Y,
								currentWizardTexture.Width, currentWizardTexture.Height)) == true))
					{
						// An attached hero rides along by exactly the brick's step.
						if (heroAttached == true)
						{
							tempHeroX = heroPosition.X + moveX;
							tempHeroY = heroPosition.Y += moveY;
						}
						else
						{
							// A hero touched but not attached is moved twice the brick's step, so
							// the brick pushes him clear instead of overlapping him again.
							tempHeroX = heroPosition.X + 2 * moveX;
							tempHeroY = heroPosition.Y + 2 * moveY;
						}
							tempHeroRectangle = new Rectangle((int)tempHeroX, (int)tempHeroY, 
								currentWizardTexture.Width, currentWizardTexture.Height);
							// The hero moves only if his new rectangle hits no block; otherwise he
							// stays and the brick keeps moving.
							if (Game1.CheckCollision(tempHeroRectangle) == false)
								{
									heroPosition.X = tempHeroX;
									heroPosition.Y = tempHeroY;
								}
					}
					// The brick also reverses after changeDirectionTime seconds even with nothing
					// in the way.
					changeCounter += secondsPassed;
					if (changeCounter >= changeDirectionTime)
						changeCounter = 0;
				}

			}



		} //end of MovingBrick class





		/// <summary>
		/// Base for bosses: fires every 1.5 seconds while the hero is within 1200 pixels, and does
		/// nothing at all until bossDialogueOver is set.
		/// </summary>
		private abstract class Boss : CollisionObject
		{
			const float fireWeaponTime = 1.5f;
			protected float fireIndex = 0;



			internal override void Update(GameTime gameTime)
			{
				if(bossDialogueOver == true)
				{
				float secondsPassed = (float)gameTime.ElapsedGameTime.Milliseconds / 1000;
				// The weapon fires only on the frame where fireIndex was just reset to 0, so at
				// most one shot per 1.5-second cycle; fireIndex keeps counting while the hero is
				// far away.
				if( (Vector2.Distance(position, heroPosition)<1200)&&
					fireIndex == 0)
					FireWeapon();
				fireIndex +=secondsPassed;
				if (fireIndex >= fireWeaponTime)
					fireIndex = 0;
				base.Update(gameTime);
				}
			}

			internal virtual void FireWeapon()
			{
			}


		}


		/// <summary>
		/// Boss that releases a bat every 2 seconds and fires a straight shot through Boss.Update.
		/// </summary>
		private class Boss1 : Boss
		{

			float batReleaseCounter = 0;
			float batReleaseTime = 2;

			public Boss1(Vector2 position)
			{
				maxLife = 80;
				realHeight = 160;
				realWidth = 160;
				collisionColor = boss1Color;
				collisionTexture = boss1Texture;
				currentTexture = boss1Texture;
				this.position = position;
				lifeLoss = 7;
				life = maxLife;


			}


			internal override void Update(GameTime gameTime)
			{
				if(bossDialogueOver == true)
				{
				float secondsPassed = (float)gameTime.ElapsedGameTime.Milliseconds / 1000;
				// A bat is released at most once per batReleaseTime, and never while the bat count
				// is at 200 or more.
				if (batReleaseCounter == 0)
					if (bats.Count < 200)
					{
						Bat temp = new Bat(position);
						// Roughly one bat in three gets range 1000; the rest keep the default
						// range from Bat.
						int random = Game1.random.Next(3);
						if (random == 0)
							temp.range = 1000;
						bats.AddLast(temp);
					}
				batReleaseCounter += secondsPassed;
				if (batReleaseCounter >= batReleaseTime)
					batReleaseCounter = 0;
				base.Update(gameTime);
				}
			}

			/// <summary>
			/// The shot starts 50 pixels right of and below the boss's top-left corner with angle
			/// 0.
			/// </summary>
			internal override void FireWeapon()
			{
				EnemyWeapon fire = new EnemyWeapon(position + new Vector2(50, 50), 0);
				fire.lifeLoss = 4;
				enemyWeapons.AddLast(fire);
			}

		} //end of Boss1 class




		/// <summary>
		/// Enemy that hops in place forever on the parabola y = y0 - 250t + 100t², never going
		/// below its start height.
		/// </summary>
		private class Pumpkin : CollisionObject
		{
			protected float jumpTime;
			float verticalSpeed;

			public Pumpkin(Vector2 position)
			{
				lifeLoss = 5;
				realHeight = PUMPKINHEIGHT;
				realWidth = PUMPKINWIDTH;
				collisionColor = pumpkinColor;
				collisionTexture = pumpkinTexture;
				currentTexture = pumpkinTexture;
				this.position = position;
				originalPosition = position;
				verticalSpeed = -250;
				// jumpTime is in [0, 2), so pumpkins placed together do not hop in step.
				jumpTime = (float)(random.NextDouble())*2; //put it at a random point in the jump
				this.position.Y = originalPosition.Y + verticalSpeed * jumpTime + 100 * jumpTime * jumpTime;
			}

			internal override void Update(GameTime gameTime)
			{
				float secondsPassed = (float)gameTime.ElapsedGameTime.Milliseconds / 1000;
				jumpTime += secondsPassed;
				// For example at t = 1.25 the pumpkin is 156.25 pixels above its start, its peak;
				// at t = 2.5 it is back at the start and the jump restarts.
				position.Y = originalPosition.Y + verticalSpeed * jumpTime + 100 * jumpTime * jumpTime;
				if (position.Y > originalPosition.Y)
				{
					jumpTime = 0;
					position.Y = originalPosition.Y;
				}
			}



		} //end of Pumpkin class





		/// <summary>
		/// Small pumpkin spawned by Boss3; it falls under gravity and bounces off blocks, and
		/// Flashing runs each frame.
		/// </summary>
		private class SmallPumpkin : CollisionObject
		{


			protected float jumpTime;
			float verticalSpeed;

			public SmallPumpkin(Vector2 position)
			{
				life=1;
				lifeLoss = 5;
				realHeight = 40;
				realWidth = 40;
				collisionColor = pumpkinColor;
				collisionTexture = pumpkinTexture;
				currentTexture = pumpkinTexture;
				this.position = position;
				verticalSpeed = 0;
				jumpTime = 0;
			}

			internal override void Update(GameTime gameTime)
			{
				MoveObject(gameTime);
				Flashing(gameTime);
			}

			internal override void MoveObject(GameTime gameTime)
			{
				float secondsPassed = (float)gameTime.ElapsedGameTime.Milliseconds / 1000;		//secondsPassed since last update for even speed
				Rectangle boundingRectangle = new Rectangle(0, 0, realWidth, realHeight);
				float moveY = (float)(secondsPassed * verticalSpeed);
				// Gravity adds 150 pixels per second squared, applied after this frame's step is
				// computed.
				verticalSpeed += secondsPassed * 150;
				boundingRectangle.X = (int)position.X;
				boundingRectangle.Y = (int)(position.Y + moveY);

				// On a hit the vertical speed is negated and the position kept, so the pumpkin
				// bounces back with the same speed it hit with.
				if (CheckCollision(boundingRectangle) == true)
				{
					verticalSpeed = -verticalSpeed;

				}

				else
				{
					position.Y += moveY;
				}

			}



		} //end of SmallPUmpkin class





		/// <summary>
		/// Boss that cycles through 12 animation frames, throws a Goo every 10 seconds and hits
		/// harder in the 2 seconds before each throw.
		/// </summary>
		private class Boss2 : Boss
		{
			const float frameIndexTime = .2f;		//To switch between the boss animation frames
			float frameIndex = 0;
			int textureIndex = 0;
			List<Texture2D> textures = new List<Texture2D>();
			float gooIndex = 0;
			const float gooTime = 10;
			Vector2 gooPosition;
			Goo goo = null;

			public Boss2(Vector2 position)
			{
				realHeight = 160;
				realWidth = 160;
				collisionColor = boss2Color;
				collisionTexture = boss2Texture1;
				currentTexture = boss2Texture1;
				this.position = position;
				gooPosition = position;
				lifeLoss = 7;
				maxLife = 160;
				life = maxLife;
				textures.Add(boss2Texture1);
				textures.Add(boss2Texture2);
				textures.Add(boss2Texture3);
				textures.Add(boss2Texture4);
				textures.Add(boss2Texture5);
				textures.Add(boss2Texture6);
				textures.Add(boss2Texture7);
				textures.Add(boss2Texture8);
				textures.Add(boss2Texture9);
				textures.Add(boss2Texture10);
				textures.Add(boss2Texture11);
				textures.Add(boss2Texture12);
			}

			internal override void Update(GameTime gameTime)
			{
				if(bossDialogueOver == true)
				{
				float secondsPassed = (float)gameTime.ElapsedGameTime.Milliseconds / 1000;
				frameIndex += secondsPassed;
				gooIndex += secondsPassed;
				if (frameIndex >= frameIndexTime)  //if we've reached the frame change time
				{
					frameIndex = 0;
					SwitchFrames();
				}
				// A goo whose changeCounter reached 0 is dropped before a new one may be thrown,
				// so at most one goo is alive.
				if ((goo != null) && (goo.changeCounter == 0))
					goo = null;
				// A new goo replaces the reference even if the previous one is still flying.
				if (gooIndex >= gooTime)
				{
					gooIndex = 0;
					FireGoo();
				}
				if (goo != null)
					goo.Update(gameTime);
				// From 8 to 10 seconds into each goo cycle, lifeDamage is 10 and Draw tints the
				// boss green; otherwise it is 1.
				if (gooIndex >= 8)
					lifeDamage = 10;
				else lifeDamage = 1;
				}
				base.Update(gameTime);
			}

			private void FireGoo()
			{
				goo = new Goo(position);
			}

			private void SwitchFrames()
			{
				textureIndex += 1;
				if (textureIndex >= textures.Count)
					textureIndex = 0;
				currentTexture = textures[textureIndex];
			}


			/// <summary>
			/// Shots start at one of three heights, 50, 70 or 90 pixels below the top, chosen with
			/// equal odds.
			/// </summary>
			internal override void FireWeapon()
			{
				EnemyWeapon fire;
				int random = Game1.random.Next(3);
				switch (random)
				{
					case 0:
						fire = new EnemyWeapon(position + new Vector2(50, 50), 0);
						break;
					case 1:
						fire = new EnemyWeapon(position + new Vector2(50, 70), 0);
						break;
					default:
						fire = new EnemyWeapon(position + new Vector2(50, 90), 0);
						break;
				}
				fire.lifeLoss = 4;
				enemyWeapons.AddLast(fire);
			}


			internal override void Draw(SpriteBatch spriteBatch)
			{
				Color myColor = Color.White;
				if (gooIndex >= 8)
					myColor = new Color(127, 255, 50);
				// Adding wizardCenter - heroPosition turns world coordinates into screen
				// coordinates, because the camera keeps the hero at wizardCenter.
				Vector2 offset = wizardCenter - heroPosition;
				Rectangle drawRectangle = new Rectangle((int)(position.X + offset.X), (int)(position.Y + offset.Y), realWidth, realHeight);
				if (drawRectangle.Intersects(screenRectangle) == true)
				{
					if (state == (int)States.damaged)
					{
						// The damaged state draws the boss half transparent.
						myColor.A = 127;
					}
					spriteBatch.Draw(currentTexture, drawRectangle, null, myColor);
				}
				if (goo != null)
					goo.Draw(spriteBatch);

			}

		}// end of Boss2 class



		/// <summary>
		/// Tank boss that drives left and right, reversing every 10 seconds, and lobs cannon balls
		/// toward the hero.
		/// </summary>
		private class Boss4 : Boss
		{

			public Boss4(Vector2 position)
			{
				changeDirectionTime = 10;    //every 10 seconds
				angle = 0;
				speed = 150;
				realHeight = 160;
				realWidth = 160;
				collisionColor = tankColor;
				collisionTexture = tankTexture;
				currentTexture = tankTexture;
				this.position = position;
				originalPosition = position;
				lifeLoss = 9;
				maxLife = 160;
				life = maxLife;
				range = 10000;

			}

			override protected void ChangeDirection()
			{
				if (angle == 0)
					angle = (float)(Math.PI);
				else angle = 0;
			}


			/// <summary>
			/// The default angle of -150 degrees aims the ball up and to the left; when the hero is
			/// to the right, the ball starts at the tank's right edge (160 - 40 = 120 pixels in)
			/// and PI - angle mirrors the aim up and to the right.
			/// </summary>
			internal override void FireWeapon()
			{
				CannonBall fire = new CannonBall(position);
				fire.lifeLoss = 5;
				fire.angle = (float)(-5 * Math.PI / 6);		//-150 degrees
				fire.position.Y += 15;
				if (position.X < heroPosition.X)
				{
					fire.position.X += (realWidth - fire.realWidth);
					fire.angle = (float)(Math.PI - fire.angle);
				}
				cannonBalls.AddLast(fire);
				base.FireWeapon();
			}


			internal override void Draw(SpriteBatch spriteBatch)   //needs no frame switching
			{
				
				Vector2 offset = wizardCenter - heroPosition;
				Rectangle drawRectangle = new Rectangle((int)(position.X + offset.X), (int)(position.Y + offset.Y), realWidth, realHeight);
				if (drawRectangle.Intersects(screenRectangle) == true)
				{
					Color myColor;
					// lifeDamage is 5 and the tank is drawn green only while changeCounter lies
					// strictly between 0 and 1; otherwise lifeDamage is 0.
					if (changeCounter > 0 && changeCounter < 1)
					{
						myColor = Color.Green;
						lifeDamage = 5;
					}
					else
					{
						myColor = Color.White;
						lifeDamage = 0;

					}
					if (state == (int)States.damaged)
					{
						myColor.A = 127;
					}

					// The texture is drawn unflipped when the tank is right of the hero and
					// mirrored otherwise, so it always faces him.
					if (position.X > heroPosition.X)
						spriteBatch.Draw(currentTexture, drawRectangle, null, myColor, 0.0f, Vector2.Zero, SpriteEffects.None, 0.0f);
					else spriteBatch.Draw(currentTexture, drawRectangle, null, myColor, 0.0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0.0f);
				}
			}

		} //end of Boss4 class



		/// <summary>
		/// Pumpkin boss that hops on the same parabola as Pumpkin and releases a SmallPumpkin with
		/// each Boss shot.
		/// </summary>
		private class Boss3 : Boss
		{
			float jumpTime;
			float verticalSpeed;
			float fireTime = 2;

			public Boss3(Vector2 position)
			{
				changeDirectionTime = 10;    //every 10 seconds
				speed = 150;
				realHeight = 160;
				realWidth = 160;
				collisionColor = pumpkinColor;
				collisionTexture = pumpkinTexture;
				currentTexture = pumpkinTexture;
				this.position = position;
				originalPosition = position;
				lifeLoss = 9;
				maxLife = 160;
				life = maxLife;
				range = 10000;
				verticalSpeed = -250;
				jumpTime = 0;
			}


			internal override void Draw(SpriteBatch spriteBatch)   //needs no frame switching
			{


				Vector2 offset = wizardCenter - heroPosition;
				Rectangle drawRectangle = new Rectangle((int)(position.X + offset.X), (int)(position.Y + offset.Y), realWidth, realHeight);
				if (drawRectangle.Intersects(screenRectangle) == true)
				{
					Color myColor = Color.White;
					// fireIndex runs from 0 to 1.5, so the green tint covers the last half second
					// before each release.
					if (fireIndex > 1)
						myColor = Color.Green;
					if (state == (int)States.damaged)
					{
						myColor.A = 127;
					}


					if (position.X > heroPosition.X)
						spriteBatch.Draw(currentTexture, drawRectangle, null, myColor, 0.0f, Vector2.Zero, SpriteEffects.None, 0.0f);
					else spriteBatch.Draw(currentTexture, drawRectangle, null, myColor, 0.0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0.0f);
				}

			}


			internal override void FireWeapon()
			{
				smallPumpkins.AddLast(new SmallPumpkin(position));
				base.FireWeapon();
			}

			internal override void Update(GameTime gameTime)
			{
				if(bossDialogueOver == true)
				{
				float secondsPassed = (float)gameTime.ElapsedGameTime.Milliseconds / 1000;
				jumpTime += secondsPassed;
				// Same arc as Pumpkin: the peak is 156.25 pixels up at t = 1.25 and it lands at t
				// = 2.5, when jumpTime resets.
				position.Y = originalPosition.Y + verticalSpeed * jumpTime + 100 * jumpTime * jumpTime;
				if (position.Y > originalPosition.Y)
				{
					jumpTime = 0;
					position.Y = originalPosition.Y;
				}
				// lifeDamage is 10 during the green window and -10 otherwise.
				if (fireIndex > 1)
					lifeDamage = 10;
				else lifeDamage = -10;
				}
				base.Update(gameTime);
			}

			/// <summary>
			/// Picks left or right with equal odds, so the boss may keep its current direction.
			/// </summary>
			override protected void ChangeDirection()
			{
				int random = Game1.random.Next(2);

				switch (random)
				{
					case 0:
						angle = 0;
						break;
					case 1:
						angle = (float)(Math.PI);
						break;
				}
			}



		} //end of Boss3 class



		/// <summary>
		/// Fire that is shown for the first half of each 4-second loop and hidden for the second
		/// half.
		/// </summary>
		private class TimedFire : Fire
		{
			const float fireLoopTime = 4;	//how long before the fire loops
			int fireLoopCounter = 0;
			internal bool drawIt = true;

			public TimedFire(Vector2 position)
				: base(position)
			{
			}

			internal override void Update(GameTime gameTime)
			{
				float secondsPassed = (float)gameTime.ElapsedGameTime.Milliseconds / 1000;
				fireLoopCounter++;
				// The loop is counted in frames: at 16 ms per frame the limit is 4 / 0.016 = 250
				// frames and the fire hides after 125. A zero elapsed time makes both limits
				// infinite, so that frame changes nothing.
				if (fireLoopCounter >= fireLoopTime / secondsPassed)
				{
					drawIt = true;
					fireLoopCounter = 0;
				}
				else
					if (fireLoopCounter > (fireLoopTime / secondsPassed) / 2)
						drawIt = false;

				base.Update(gameTime);
			}
			internal override void Draw(SpriteBatch spriteBatch)
			{
				if (drawIt == true)
					base.Draw(spriteBatch);
			}
		}





		/// <summary>
		/// Stationary cannon that fires a CannonBall every 2 seconds.
		/// </summary>
		private class Cannon : CollisionObject
		{
			float fireTime = 2;		//time between fires
			float fireIndex = 0;		//clock

			public Cannon(Vector2 position)
			{
				lifeLoss = 1;
				realHeight = 80;
				realWidth = 80;
				collisionColor = cannonColor;
				collisionTexture = cannonTexture;
				currentTexture = cannonTexture;
				this.position = position;
				originalPosition = position;
			}

			internal override void Update(GameTime gameTime)
			{
				float secondsPassed = (float)gameTime.ElapsedGameTime.Milliseconds / 1000;
				fireIndex += secondsPassed;
				if(fireIndex >=fireTime)
				{
					fireIndex=0;
					fireWeapon();
				}
				base.Update(gameTime);
			}

			private void fireWeapon()
			{
				CannonBall fire = new CannonBall(position);
				cannonBalls.AddLast(fire);
			}


		}//end of Cannon class


		/// <summary>
		/// Ball that flies in a straight line at 300 pixels per second with gravity added on top,
		/// losing a life each frame it overlaps a block.
		/// </summary>
		private class CannonBall : CollisionObject
		{
			float verticalVelocity = 0;

			public CannonBall(Vector2 position)
			{
				range = 1000;
				speed = 300;
				life = 1;
				lifeLoss = 2;
				realHeight = 40;
				realWidth = 40;
				collisionColor = cannonBallColor;
				collisionTexture = cannonBallTexture;
				currentTexture = cannonBallTexture;
				position.Y -= 9;//adjust the fire cannon
				this.position = position;
				originalPosition = position;
				angle = -2.7925267f;
			}

			internal override void Update(GameTime gameTime)
			{
				float secondsPassed = (float)gameTime.ElapsedGameTime.Milliseconds / 1000;
				// The straight-line part of the motion, set by angle and speed.
				position.X += (float)(speed * Math.Cos(angle) * secondsPassed);
				position.Y += (float)(speed * Math.Sin(angle) * secondsPassed);
				// Gravity adds 100 pixels per second squared to a separate vertical speed, so the
				// path bends into a downward arc.
				verticalVelocity += 100 * secondsPassed;
				position.Y += verticalVelocity*secondsPassed;
				// life drops once per overlapping frame; removing the ball at zero life is up to
				// the code that owns the list.
				if(CheckCollision(new Rectangle((int)position.X, (int)position.Y, realWidth, realHeight))==true)
				{
						//boom
						life--;
				}

			}
		}//end of CannonBall class


		/// <summary>
		/// Large walker that paces left and right, switching every 2 seconds, and takes hits by
		/// pixel overlap.
		/// </summary>
		private class FrankenStein : Bat
		{
			const int frankenWidth = 160;
			const int frankenHeight = 160;

			public FrankenStein(Vector2 position)
				: base(position)
			{
				life = 4;
				maxLife = life;
				lifeLoss = 4;
				originalPosition = position;
				realWidth = frankenWidth;
				realHeight = frankenHeight;
				currentTexture = franken1Texture;
				collisionColor = frankenColor;
				collisionTexture = franken1Texture;
				texture1 = franken1Texture;
				texture2 = franken2Texture;
				texture3 = franken3Texture;
				angle = 0;
				changeDirectionTime = 2;
			}

			internal override void Update(GameTime gameTime)     //FrankenSteins never die
			{
				if (changeCounter == 0)
					ChangeDirection();
				MoveObject(gameTime);
				SwitchFrames(gameTime);
				Flashing(gameTime);
			}

			internal override bool CheckHeroCollision(Rectangle heroRectangle)	//You don't only destroy him when he's frozen
			{
				// The rectangle test is a quick reject; only overlapping boxes go on to the pixel
				// loop.
				Rectangle boundingRectangle = new Rectangle((int)position.X, (int)position.Y, realWidth, realHeight);
				if (boundingRectangle.Intersects(heroRectangle) == true)
				{
					Vector2 offset = position - heroPosition;
					// Each pixel of the enemy's real size is mapped into the wizard texture and
					// counts as a hit when both pixels are opaque.
					for (int h = 0; h < realHeight; h++)
						for (int w = 0; w < realWidth; w++)
						{
							int heightCheck = (int)(h + offset.Y);
							int widthCheck;
							// The mapping depends on which way each faces: facing the same way
							// uses the offset directly, the left-and-left case mirrors into the
							// wizard's texture, and the mixed cases mirror the column.
							if ((heroDirection == (int)Direction.right) && (angle == 0))
								widthCheck = (int)(w + offset.X);
							else
								if ((heroDirection == (int)Direction.left) && (angle == (float)Math.PI))
									widthCheck = (int)(-offset.X - realWidth + w + wizardTexture1.Width);
								else
								{
									if (heroDirection == (int)Direction.right)
									{
										widthCheck = (int)(realWidth - w + offset.X);
									}
									else widthCheck = (int)(wizardTexture1.Width - w - offset.X);
								}
							if ((heightCheck < 0) || (heightCheck >= wizardTexture1.Height) ||
								(widthCheck < 0) || (widthCheck >= wizardTexture1.Width))
								continue;

							// The enemy's texel is scaled from its real size; for a texture twice
							// the 160-pixel size, w = 10 reads column 20.
							Color enemyColor = collisionColor[h * collisionTexture.Height / realHeight * collisionTexture.Width + w * collisionTexture.Width / realWidth];
							Color heroColor = wizardColor[heightCheck * wizardTexture1.Width + widthCheck];
							if ((enemyColor.A != 0) && (heroColor.A != 0))
							{
								return true;
							}

						}
				}
				return false;
			}





			override protected void ChangeDirection()
			{
				if (angle == 0)
				{
					angle = (float)(Math.PI);
				}
				else angle = 0;
			}


			/// <summary>
			/// Drawn mirrored when walking left (angle PI) and half transparent while damaged.
			/// </summary>
			internal override void Draw(SpriteBatch spriteBatch)
			{
				Vector2 offset = wizardCenter - heroPosition;
				Rectangle drawRectangle = new Rectangle((int)(position.X + offset.X), (int)(position.Y + offset.Y), realWidth, realHeight);
				if (drawRectangle.Intersects(screenRectangle) == true)
				{
					Color myColor = Color.White;
					if (state == (int)States.damaged)
					{
						myColor = new Color(255, 255, 255, 127);
					}
					if (angle == 0)
						spriteBatch.Draw(currentTexture, drawRectangle, null, myColor, 0.0f, Vector2.Zero, SpriteEffects.None, 0.0f);
					else spriteBatch.Draw(currentTexture, drawRectangle, null, myColor, 0.0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0.0f);
				}
			}


		}//end of FrankenStein class




		private partial class Dragon : FrankenStein
		{
			/// <summary>
			/// Further frame slots beyond the inherited texture1 to texture3.
			/// </summary>
			Texture2D texture4;
			Texture2D texture5;
			Texture2D texture6;
			Texture2D texture7;
			Texture2D texture8;
			Texture2D texture9;
			Texture2D texture10;

		} //end of Dragon class


		#endregion
	}
}
