/*
 * Builds and runs the level: ReadLevel reads a character grid from
 * Content/Levels/level{levelNumber}.txt into theLevel and turns marker letters into objects in
 * static linked lists, then appends that level's dialogue lines. Nested Brick, MusicalDoor,
 * FiringBrick and Explosion types update and draw themselves from shared static state such as
 * heroPosition, random and the sound members. Drawing shifts world coordinates by wizardCenter -
 * heroPosition, so a point at heroPosition lands at wizardCenter on screen, and culls against the
 * 1280x720 screenRectangle. CheckEnemyCollision applies damage from the enemy lists, timed fires,
 * enemy weapons and cannonballs to life. FireWeapon polls the X button and adds hero shots at a
 * fixed repeat interval.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Storage;

namespace CrazyWizard
{
	/// <summary>
	/// This is a game component that implements IUpdateable.
	/// </summary>
	public partial class Game1 : Microsoft.Xna.Framework.DrawableGameComponent
	{
		/// <summary>
		/// Base for grid-placed bricks; MusicalDoor and FiringBrick inherit its static Draw.
		/// </summary>
		class Brick
		{
			/// <summary>
			/// Takes grid column x and row y, not pixels, and scales them by brickWidth and
			/// brickHeight. Example: with heroPosition (400,0) and wizardCenter (640,360), cutValue
			/// is (240,360), so column 3 is drawn at 3 * brickWidth + 240.
			/// </summary>
			internal static void Draw(SpriteBatch spriteBatch, int x, int y, Texture2D brickTexture)
			{
				Vector2 cutValue = wizardCenter - heroPosition;
				
				Rectangle brickRectangle = new Rectangle((int)(x * brickWidth + cutValue.X), 
														 (int)(y * brickHeight + cutValue.Y), brickWidth, brickHeight);
				// Bricks outside the screen rectangle are skipped, so off-screen cells cost no
				// draw call.
				if (brickRectangle.Intersects(screenRectangle))
					spriteBatch.Draw(brickTexture, brickRectangle, Color.White);
			}
		}
		
		class MusicalDoor : Brick
		{
			/// <summary>
			/// Row and column of the door's cell in theLevel, kept next to its pixel position.
			/// </summary>
			internal int i;
			internal int j;
			internal Vector2 position;
			/// <summary>
			/// Recomputed every Update, so it falls back to false as soon as currentMusicalString
			/// stops matching.
			/// </summary>
			internal bool solved = false;
			/// <summary>
			/// Seconds between successive notes of the tune.
			/// </summary>
			internal float playTime = .5f;
			float playIndex = 0;
			/// <summary>
			/// Set once all notes have played; it blocks a replay until the hero moves at least 200
			/// units away.
			/// </summary>
			internal bool playFlag = false;
			
			/// <summary>
			/// Four letters from c to g, fixed when the door is built; letters may repeat.
			/// </summary>
			string musicalNotes = "";
			int currentNote = 0;
			
			public MusicalDoor(Vector2 position, int i, int j)
			{
				this.i = i;
				this.j = j;
				this.position = position;
				
				// random.Next(5) returns 0 to 4, so every pass hits a case and the tune always has
				// exactly four notes.
				for (int k = 0; k < 4; k++)
				{
					switch(random.Next(5))
					{
						case 0:
							musicalNotes += "c";
							break;
						case 1:
							musicalNotes += "d";
							break;
						case 2:
							musicalNotes += "e";
							break;
						case 3:
							musicalNotes += "f";
							break;
						case 4:
							musicalNotes += "g";
							break;
					}
				}
			}
			
			internal void Update(GameTime gameTime)
			{
				// Plays while the hero is within 200 units. A tune already under way (currentNote
				// not 0) keeps playing even after the hero walks off. When playFlag is set and the
				// hero is still close, neither branch runs, so the tune stays silent.
				if (!playFlag && (Vector2.Distance(position, heroPosition) < 200 || currentNote != 0))
				{
					play(gameTime);
				}
				else if (Vector2.Distance(position, heroPosition) >= 200)
				{
					playFlag = false;
					
					currentNote = 0;
				}
				
				// Solving means currentMusicalString, shared by all doors, must equal this door's
				// four letters exactly.
				if (currentMusicalString.Equals(musicalNotes))
					solved = true;
				else
					solved = false;
			}
		
			/// <summary>
			/// A note sounds only on a call where playIndex is 0. The timer then counts up to
			/// playTime before the next note. At 60 frames per second delta is 0.016, so about 32
			/// calls pass between notes.
			/// </summary>
			internal void play(GameTime gameTime)
			{
				// Only the Milliseconds component is used, divided by 1000 to give seconds.
				float delta = gameTime.ElapsedGameTime.Milliseconds / 1000f;
				
				if (playIndex >= playTime)
				{
					playIndex = 0;
				} 
				
				if (playIndex == 0)
				{
					// The letter at currentNote picks which of c, d, e, f or g has Play called.
					if (musicalNotes[currentNote] == 'c')
						c.Play();
					else if (musicalNotes[currentNote] == 'd')
						d.Play();
					else if (musicalNotes[currentNote] == 'e')
						e.Play();
					else if (musicalNotes[currentNote] == 'f')
						f.Play();
					else if (musicalNotes[currentNote] == 'g')
						g.Play();
					
					currentNote++;
					// After the fourth note, playFlag stops the timer with playIndex still 0, so a
					// later replay starts with its first note at once.
					if (currentNote == musicalNotes.Length)
					{ 
						playFlag = true;
						currentNote = 0;
					}
				}
				
				if (!playFlag)
					playIndex += delta;
			}
		}
		
		class FiringBrick : Brick
		{
			internal Vector2 position;
			/// <summary>
			/// Seconds between volleys.
			/// </summary>
			const float fireWeaponTime = 1.9f;
			float fireIndex = 0;
			
			public FiringBrick(Vector2 position)
			{
				this.position = position;
			}
			
			/// <summary>
			/// Each volley adds two EnemyWeapon objects to enemyWeapons, at offsets (-10,40) and
			/// (80,40) from the brick, passing 0 and 1 as the second argument.
			/// </summary>
			void FireWeapon()
			{
				enemyWeapons.AddLast(new EnemyWeapon(position + new Vector2(-10, 40), 0));
				enemyWeapons.AddLast(new EnemyWeapon(position + new Vector2(80, 40), 1));
			}
			
			internal void Update(GameTime gameTime)
			{
				float delta = gameTime.ElapsedGameTime.Milliseconds / 1000f;
				
				fireIndex += delta;
				// The timer runs whatever the hero's distance. A tick with the hero 1400 or more
				// away fires nothing and waits a full 1.9 seconds again.
				if (fireIndex >= fireWeaponTime)
				{
					fireIndex = 0;
					if (Vector2.Distance(heroPosition, position) < 1400)
					{
						FireWeapon();
					}
				}
			}
		}

		class Explosion
		{
			internal Vector2 position;
			internal bool explosionSoundDone = false;
			internal float explosionIndex = 0;
			/// <summary>
			/// Every explosion starts on the first of its five frames.
			/// </summary>
			internal Texture2D currentTexture = explosion1Texture; 
			/// <summary>
			/// Seconds each frame stays up; five frames give about 0.25 seconds before finished is
			/// set.
			/// </summary>
			const float switchFrameTime = .05f;
			internal bool finished = false;
			
			public Explosion(Vector2 position)
			{
				this.position = position;
			}
			
			internal void Update(GameTime gameTime)
			{
				float delta = gameTime.ElapsedGameTime.Milliseconds / 1000f;
				
				explosionIndex += delta;
				
				if (explosionIndex >= switchFrameTime)
				{
					explosionIndex = 0;
					// Steps frames 1 to 5. Once frame 5 has shown for its time, finished is set
					// and the texture stays on frame 5.
					if (currentTexture == explosion1Texture)
						currentTexture = explosion2Texture;
					else if (currentTexture == explosion2Texture)
						currentTexture = explosion3Texture;
					else if (currentTexture == explosion3Texture)
						currentTexture = explosion4Texture;
					else if (currentTexture == explosion4Texture)
						currentTexture = explosion5Texture;
					else 
						finished = true;
				} 			
			}
			
			/// <summary>
			/// Unlike Brick.Draw, position is already in world pixels, not grid cells.
			/// </summary>
			internal void Draw(SpriteBatch spriteBatch)
			{
				Vector2 cutValue = wizardCenter - heroPosition;
				
				Rectangle explosionRectangle = new Rectangle(
					(int)(position.X + cutValue.X), (int)(position.Y + cutValue.Y), EXPLOSIONWIDTH, EXPLOSIONHEIGHT);
				if (explosionRectangle.Intersects(screenRectangle))
				{
					// explosionIndex is 0 only on the frame where Update has just switched to
					// frame 2. The sound fires then, and only while the explosion is on screen.
					if (Options.soundEffects && explosionIndex == 0 && currentTexture == explosion2Texture
						&& !explosionSoundDone)
						explosionSound.Play();
					
					spriteBatch.Draw(currentTexture, explosionRectangle, Color.White);
				}
			}
		}
		
		abstract partial class CollisionObject
		{
			const float flashTime = .1f;
			internal float range;
			internal Vector2 originalPosition;
			internal Vector2 position;
			internal int life;
			internal Texture2D collisionTexture;
			internal int realWidth;
			internal int realHeight;
			internal Color[] collisionColor;
			internal int speed;
			internal float angle;
			protected Texture2D currentTexture;
			
			internal int maxLife;
		}
		
		static string  currentMusicalString = "";
		static float frozenIndex = 0;
		static SoundEffect currentSound = null;
		static SoundEffect lastSound = null;
		static SoundEffect tempSound = null;
		internal static int finalLevel = 23;
		internal static int trialMaxLevel = 3;
		
		static LinkedList<FiringBrick> firingBricks = new LinkedList<FiringBrick>();
		static LinkedList<BackgroundTile> backgroundTiles = new LinkedList<BackgroundTile>();
		static LinkedList<MusicalDoor> musicalDoors = new LinkedList<MusicalDoor>();
		/// <summary>
		/// Holds EnemyWeapon objects but is typed as HeroWeapon, so EnemyWeapon must be assignable
		/// to HeroWeapon for the AddLast calls in FiringBrick to compile.
		/// </summary>
		static LinkedList<HeroWeapon> enemyWeapons = new LinkedList<HeroWeapon>();
		/// <summary>
		/// Every list here is typed LinkedList&lt;CollisionObject&gt;, which CheckEnemyCollision
		/// relies on when it casts each entry of its ArrayList.
		/// </summary>
		static LinkedList<CollisionObject> scythes = new LinkedList<CollisionObject>();
		static LinkedList<CollisionObject> cannons = new LinkedList<CollisionObject>();
		static LinkedList<CollisionObject> cannonBalls = new LinkedList<CollisionObject>();
		static LinkedList<CollisionObject> pumpkins = new LinkedList<CollisionObject>();
		static LinkedList<CollisionObject> smallPumpkins = new LinkedList<CollisionObject>();
		static LinkedList<CollisionObject> bats = new LinkedList<CollisionObject>();
		static LinkedList<CollisionObject> spaceFires = new LinkedList<CollisionObject>();
		static LinkedList<CollisionObject> dragons = new LinkedList<CollisionObject>();
		static LinkedList<CollisionObject> fires = new LinkedList<CollisionObject>();
		static LinkedList<CollisionObject> movingFires = new LinkedList<CollisionObject>();
		static LinkedList<CollisionObject> movingBricks = new LinkedList<CollisionObject>();
		internal static int levelNumber = 1;
		static bool bossDialogueOver = false;

		static int MAXLIFE = 20;
		internal static int maxLevel = 1;
		
		/// <summary>
		/// One shared generator, so doors built in the same load get different tunes.
		/// </summary>
		static Random random = new Random();
		/// <summary>
		/// Screen bounds in pixels; any draw rectangle that misses it is culled.
		/// </summary>
		static Rectangle screenRectangle = new Rectangle(0, 0, 1280, 720);

		private void ReadLevel()
		{
			// levelNumber picks the file, for example level3.txt for level 3, resolved under
			// Content in the title location.
			string levelPath = string.Format(@"Levels/level{0}.txt", levelNumber);

			// Find the path of the file
			levelPath = Path.Combine(StorageContainer.TitleLocation, @"Content/" + levelPath);

			// Open the file
			
			if (File.Exists(levelPath))
			{
				#region ReadLevel

				List<string> lines = new List<string>();
	
				using(StreamReader reader = new StreamReader(levelPath))
				{
					string line = reader.ReadLine();
					// The first line fixes the level width. For an empty file ReadLine returns
					// null and this line throws.
					levelWidth = line.Length;
					while (line != null)
					{
						lines.Add(line);
						if (line.Length != levelWidth)
							throw new Exception(string.Format("The length of line {0} is different from all preceeding lines.", lines.Count));
						line = reader.ReadLine();
					}
				}

				// Allocate the tile grid

				levelHeight = lines.Count;
				// Indexed [row, column]. Marker letters are copied into the grid as well as
				// spawning objects.
				theLevel = new char[levelHeight, levelWidth];

				// Loop over every tile position
				for (int i = 0; i < levelHeight; ++i)
				{
					for (int j = 0; j < levelWidth; ++j)
					{
						theLevel[i, j] = lines[i][j];
						// Column j maps to X and row i to Y. For example, 'A' at row 2, column 5
						// puts the hero at (5 * brickWidth, 2 * brickHeight).
						if (lines[i][j] == 'A')
						{
							heroPosition.X = j * brickWidth;
							heroPosition.Y = i * brickHeight;
						}
						else if (lines[i][j] == 'G')
						{
							Ghost ghost = new Ghost(new Vector2(j * brickWidth, i * brickHeight));
							ghosts.AddLast(ghost);
						}
						else if (lines[i][j] == 'P')
						{
							Pumpkin pumpkin = new Pumpkin(new Vector2(j * brickWidth, i * brickHeight));
							pumpkins.AddLast(pumpkin);
						}
						else if (lines[i][j] == '1')
						{
							Boss1 boss1 = new Boss1(new Vector2(j * brickWidth, i * brickHeight));
							// With several boss markers, bossPosition ends on the last one met in
							// row-major order, while bosses holds them all.
							bossPosition = boss1.position;
							bosses.AddLast(boss1);
							bossDialogueOver = false;
						}
						else if (lines[i][j] == '2')
						{
							Boss2 boss2 = new Boss2(new Vector2(j * brickWidth, i * brickHeight));
							bossPosition = boss2.position;
							bosses.AddLast(boss2);
							bossDialogueOver = false;
						}
						else if (lines[i][j] == '3')
						{
							Boss3 boss3 = new Boss3(new Vector2(j * brickWidth, i * brickHeight));
							bossPosition = boss3.position;
							bosses.AddLast(boss3);
							bossDialogueOver = false;
						}
						else if (lines[i][j] == '4')
						{
							Boss4 boss4 = new Boss4(new Vector2(j * brickWidth, i * brickHeight));
							bossPosition = boss4.position;
							bosses.AddLast(boss4);
							bossDialogueOver = false;
						}
						else if (lines[i][j] == '5')
						{
							Boss5 boss5 = new Boss5(new Vector2(j * brickWidth, i * brickHeight));
							bossPosition = boss5.position;
							bosses.AddLast(boss5);
							bossDialogueOver = false;
						}
						else if (lines[i][j] == '6')
						{
							Boss6 boss6 = new Boss6(new Vector2(j * brickWidth, i * brickHeight));
							bossPosition = boss6.position;
							bosses.AddLast(boss6);
							bossDialogueOver = false;
						}
						
						else if (lines[i][j] == 'N')
						{
							MovingBrick temp = new MovingBrick(new Vector2(j * brickWidth, i * brickHeight));
							movingBricks.AddLast(temp);
						}
						else if (lines[i][j] == 'W')
						{
							FiringBrick temp = new FiringBrick(new Vector2(j * brickWidth, i * brickHeight));
							firingBricks.AddLast(temp);
						}
						else if (lines[i][j] == 'm')
						{
							// The door gets its grid cell as well as its pixel position.
							MusicalDoor tempDoor = new MusicalDoor(new Vector2(j * brickWidth, i * brickHeight), i, j);
							musicalDoors.AddLast(tempDoor);
						}
						else if (lines[i][j] == 'R')
						{
							RedGhost redGhost = new RedGhost(new Vector2(j * brickWidth, i * brickHeight));
							redGhosts.AddLast(redGhost);
						}
						else if (lines[i][j] == 'T')
						{
							TimedFire timedFire = new TimedFire(new Vector2(j * brickWidth, i * brickHeight));
							timedFires.AddLast(timedFire);
						}
						else if (lines[i][j] == 'Q')
						{
							MovingFire movingFire = new MovingFire(new Vector2(j * brickWidth, i * brickHeight));
							movingFires.AddLast(movingFire);
						}
						else if (lines[i][j] == 'M')
						{
							FrankenStein frank = new FrankenStein(new Vector2(j * brickWidth, i * brickHeight));
							franks.AddLast(frank);
						}
						else if (lines[i][j] == 'S')
						{
							Spear spear = new Spear(new Vector2(j * brickWidth, i * brickHeight));
							spears.AddLast(spear);
						}
						else if (lines[i][j] == 's')
						{
							Scythe scythe = new Scythe(new Vector2(j * brickWidth, i * brickHeight));
							scythes.AddLast(scythe);
						}
						else if (lines[i][j] == 'H')
						{
							HorizontalSpear horizontalSpear = new HorizontalSpear(new Vector2(j * brickWidth, i * brickHeight));
							horizontalSpears.AddLast(horizontalSpear);
						}
						else if (lines[i][j] == 'B')
						{
							Bat bat = new Bat(new Vector2(j * brickWidth, i * brickHeight));
							bats.AddLast(bat);
						}
						else if (lines[i][j] == 'D')
						{
							Dragon dragon = new Dragon(new Vector2(j * brickWidth, i * brickHeight));
							dragons.AddLast(dragon);
						}
						else if (lines[i][j] == 'C')
						{
							Cannon cannon = new Cannon(new Vector2(j * brickWidth, i * brickHeight));
							cannons.AddLast(cannon);
						}
						else if (lines[i][j] == 'L')
						{
							Torch temp = new Torch(new Vector2(j * brickWidth, i * brickHeight));
							torches.AddLast(temp);
						}
						else if (lines[i][j] == 'F')
						{
							Fire fire = new Fire(new Vector2(j * brickWidth, i * brickHeight));
							fires.AddLast(fire);
						}
						else if (lines[i][j] == '*')
						{
							// Only one exit is kept; a later '*' overwrites an earlier one.
							doorPosition = new Vector2(j * brickWidth, i * brickHeight);
						}
					}
				}

				#endregion

				// load dialogue of level
				
				levelPath = string.Format(@"Dialogue/level{0}.txt", levelNumber);

				// Find the path of the file
				levelPath = Path.Combine(StorageContainer.TitleLocation, @"Content/" + levelPath);

				// Open the file
				
				if (File.Exists(levelPath))
				{
					// Lines are appended to dialogue, not replacing it. With no dialogue file,
					// dialogue is left unchanged.
					using(StreamReader reader = new StreamReader(levelPath))
					{
						string line = reader.ReadLine();
						while (line != null)
						{
							dialogue.Add(line);

							line = reader.ReadLine();
						}
					}
				}				
			}
			else
			{
				// A missing level file ends the game: the component at index 9 is cast to Outro,
				// this component is removed, and the outro is readied. Reordering Game.Components
				// breaks the cast.
				Outro outro = (Outro)Game.Components[9];
				Game.Components.Remove(this);
				outro.MakeReady();
			}
		}
		void CheckEnemyCollision()
		{
			// The foreach below casts each entry to LinkedList<CollisionObject>, so a list of any
			// other element type added here throws at run time.
			ArrayList enemyArray = new ArrayList();
			
			enemyArray.Add(scythes);
			enemyArray.Add(spaceFires);
			enemyArray.Add(cannons);
			enemyArray.Add(redGhosts);
			enemyArray.Add(ghosts);
			enemyArray.Add(bats);
			enemyArray.Add(fires);
			enemyArray.Add(spears);
			enemyArray.Add(franks);
			enemyArray.Add(horizontalSpears);
			enemyArray.Add(movingFires);
			enemyArray.Add(bosses);
			
			
			enemyArray.Add(pumpkins);
			enemyArray.Add(smallPumpkins);
			enemyArray.Add(dragons);
			
			// The hero box is in world coordinates, the same space as the enemy positions.
			Rectangle heroRectangle = new Rectangle((int)heroPosition.X, (int)heroPosition.Y, currentWizardTexture.Width, currentWizardTexture.Height);
			
			foreach(LinkedList<CollisionObject> objLinkedList in enemyArray)
			{
				foreach(CollisionObject obj in objLinkedList)
				{
					// The first enemy touching the hero deals damage and returns, so at most one
					// enemy hit counts per call, and timed fires, weapons and cannonballs are
					// skipped that frame.
					if (obj.CheckHeroCollision(heroRectangle))
					{
						if (Options.soundEffects)
							punch.Play();
						
						// Every hit path sets disabledIndex to .01.
						disabledIndex = .01f;
						
						life = life - obj.lifeLoss;
						
						
		
						// At death the death effect is centred on the hero. It is 40x40, hence the
						// -20 offsets, and the playerDeath state is entered.
						if (life <= 0)
						{
							heroDeath.position = heroPosition + new Vector2(currentWizardTexture.Width / 2 - 20, currentWizardTexture.Height / 2 - 20);
							gameState = Constants.gameState.playerDeath;
						}
						
						return;
					}
				}
			}
			
			foreach (TimedFire obj in timedFires)
			{
				// A timed fire hurts only while drawIt is true.
				if (obj.CheckHeroCollision(heroRectangle) && obj.drawIt == true)
				{
					if (Options.soundEffects)
						punch.Play();
					
					disabledIndex = .01f;
					
					life = life - obj.lifeLoss;
					
					if (life <= 0)
					{
						heroDeath.position = heroPosition + new Vector2(currentWizardTexture.Width / 2 - 20, currentWizardTexture.Height / 2 - 20);
						gameState = Constants.gameState.playerDeath;
					}
					
					return;
				}
			}
			
			// weapons to remove
			
			LinkedList<EnemyWeapon> weaponsToRemove = new LinkedList<EnemyWeapon>();
			
			// Hits are collected and removed after the loop, because removing from a LinkedList
			// during foreach invalidates its enumerator.
			foreach (EnemyWeapon weapon in enemyWeapons)
			{
				if (CheckWeaponCollision(weapon.position, WEAPONWIDTH, WEAPONHEIGHT))
				{
					weaponsToRemove.AddLast(weapon);
					
					if (Options.soundEffects)
						punch.Play();
					
					disabledIndex = .01f;
					
					life = life - weapon.lifeLoss;
					
					if (life <= 0)
					{
						heroDeath.position = heroPosition + new Vector2(currentWizardTexture.Width / 2 - 20, currentWizardTexture.Height / 2 - 20);
						gameState = Constants.gameState.playerDeath;
					}
					
					// At most one weapon hits per call. Control still falls through to the
					// cannonball check, so a weapon and a cannonball can both hit in one frame.
					break;
				}
			}
			
			foreach (HeroWeapon weapon in weaponsToRemove)
			{
				enemyWeapons.Remove(weapon);
			}
			
			// cannonballs to remove
			
			LinkedList<CollisionObject> objectsToRemove = new LinkedList<CollisionObject>();
			
			foreach (CannonBall cannonBall in cannonBalls)
			{
				if (CheckWeaponCollision(cannonBall.position, cannonBall.realWidth, cannonBall.realHeight))
				{
					objectsToRemove.AddLast(cannonBall);
					
					if (Options.soundEffects)
						punch.Play();
					
					// The -20 offsets centre a 40-pixel explosion on the ball; a 40-pixel ball
					// gives an offset of 0.
					Vector2 centerExplosion = cannonBall.position + 
						new Vector2(cannonBall.realWidth / 2 - 20, cannonBall.realHeight / 2 - 20);
					
					Explosion explosion = new Explosion(centerExplosion);
					explosions.AddLast(explosion);
					
					disabledIndex = .01f;
					
					life = life - cannonBall.lifeLoss;
					
					if (life <= 0)
					{
						heroDeath.position = heroPosition + new Vector2(currentWizardTexture.Width / 2 - 20, currentWizardTexture.Height / 2 - 20);
						gameState = Constants.gameState.playerDeath;
					}
					
					break;
				}
			}
			
			foreach (CollisionObject obj in objectsToRemove)
			{
				cannonBalls.Remove(obj);
			}
		}
		
		/// <summary>
		/// Holding X fires at once, then again each time fireIndex reaches 0.5 seconds and resets.
		/// Releasing resets fireIndex to 0, so the next press fires immediately.
		/// </summary>
		void FireWeapon(GameTime gameTime)
		{
			// Neutral is the default attack state; it is shooting on any frame where X is held.
			wizardAttackstate = (int)WizardAttackState.neutral;
			
			float delta = gameTime.ElapsedGameTime.Milliseconds / 1000f;
			
			GamePadState gamePadState = GamePad.GetState(player);
			
			if (fireIndex == 0 && gamePadState.Buttons.X == ButtonState.Pressed)
			{
				wizardAttackstate = (int)WizardAttackState.shooting;
				
				if (Options.soundEffects)
					blast.Play(); 
				
				HeroWeapon heroWeapon = new HeroWeapon();
				
				heroWeapons.AddLast(heroWeapon);
				
				// Adding delta moves fireIndex off 0, which routes later held frames to the timer
				// branch.
				fireIndex += delta;
			}
			else if (fireIndex > 0 && gamePadState.Buttons.X == ButtonState.Pressed)
			{
				wizardAttackstate = (int)WizardAttackState.shooting;
				fireIndex += delta;
				// At 60 frames per second this is reached after about 32 frames, and the shot
				// comes on the next frame.
				if (fireIndex >= .5f)
					fireIndex = 0;
			}
			else
				fireIndex = 0;
		}
	}
}
