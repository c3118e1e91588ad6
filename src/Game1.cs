/*
 * Runs the gameplay screen as a drawable component, keeping shared assets (textures, colour
 * arrays, sounds) in static fields and per-level state (object lists, timers, life, dialogue) in
 * instance fields. Initialize resets the per-level state, picks music from the level number, reads
 * the level and lays out the background tiles. nextLevel advances the level number and either runs
 * Initialize again or, in trial mode past the trial limit, hides this component and hands over to
 * an unlock menu. Initialize leaves the static fields alone, so assets loaded once stay in place
 * from level to level.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;
#endregion

namespace CrazyWizard
{
    public partial class Game1 : Microsoft.Xna.Framework.DrawableGameComponent
    {
        /// <summary>
        /// The constructor only passes the game to the base class; all per-level setup happens in
        /// Initialize, which nextLevel also calls.
        /// </summary>
        public Game1(Game game) : base(game) { }

        #region puzzle fields
        const float doorDelay = 1.0f;
        Song bossMusic;
        Song music;
        Song preBoss;
        Song superBossMusic;
        #endregion

        /// <summary>
        /// Static, so every Game1 instance reads the same controller index.
        /// </summary>
        static internal PlayerIndex player;
        /// <summary>
        /// Paired with processDialogueDelay below: an accumulated time value and the 0.05 second
        /// step it is compared against.
        /// </summary>
        float processDialogueIndex = 0.0f;
        const float processDialogueDelay = 0.05f;
        /// <summary>
        /// Set back to 135 seconds by each call to Initialize.
        /// </summary>
        float timeLevelTime;
        static SoundEffect door;
        static SoundEffect bounce;
        static SoundEffect blast;
        static SoundEffect explosionSound;
        static SoundEffect punch;
        static SoundEffect swordSound;
        bool storageReady = false;
        static SoundEffect a, b, c, d, e, f, g, highC;
        #region Ending fields
        Vector2 doorPosition;

        const float frozenTime = 2.0f;
        const float flashTime = .1f;
        /// <summary>
        /// These lists hold the live objects of the current level and are emptied in Initialize, so
        /// nothing carries over from one level to the next.
        /// </summary>
        LinkedList<HeroWeapon> heroWeapons = new LinkedList<HeroWeapon>();
        LinkedList<Explosion> explosions = new LinkedList<Explosion>();
        LinkedList<CollisionObject> ghosts = new LinkedList<CollisionObject>();
        LinkedList<CollisionObject> redGhosts = new LinkedList<CollisionObject>();
        LinkedList<CollisionObject> spears = new LinkedList<CollisionObject>();
        LinkedList<CollisionObject> horizontalSpears = new LinkedList<CollisionObject>();
        LinkedList<CollisionObject> franks = new LinkedList<CollisionObject>();
        LinkedList<Torch> torches = new LinkedList<Torch>();
        /// <summary>
        /// Reset in Initialize to its first explosion frame, with finished set to false.
        /// </summary>
        Explosion heroDeath;
        float doorIndex = 0f;
        const string endingMessage = "YOU HAVE ESCAPED FROM THE CASTLE OF HORRORS!!";
        string bossName = "";
        string lastLine = "You think you've won? You won't make it out of here alive!";
        int numberOfLetters;
        SpriteFont spFont;

        bool startFlag, pressFlag;
        #endregion
        float jumpIndex, fireIndex, disabledIndex;
        int life;

        #region Wizard info
        /// <summary>
        /// The static position fields are shared by all instances and are not reset by Initialize.
        /// </summary>
        static Vector2 bossPosition;

        /// <summary>
        /// Both sentences are cleared to empty at the start of each level.
        /// </summary>
        string heroSentence = "";
        string bossSentence = "";

        LinkedList<CollisionObject> bosses = new LinkedList<CollisionObject>();
        LinkedList<CollisionObject> timedFires = new LinkedList<CollisionObject>();

        
        int hoverIndex = 0;
        const int BATSPEED = 200; // Bat ability
        /// <summary>
        /// The colour arrays are static, so they are shared by every instance just like the
        /// textures.
        /// </summary>
        static Color[] scytheColor;
        static Color[] fireMonsterColor;
        static Color[] tankColor;
        static Color[] pumpkinColor;
        static Color[] cannonColor;
        static Color[] cannonBallColor;
        static Color[] dragonColor;
        static Color[] reaperColor;
        static Color[] ghostColor;
        static Color[] flame1Color;
        static Color[] flame2Color;
        static Color[] flame3Color;
        static Color[] flame4Color;
        static Color[] flame5Color;

        static Color[] fireColor;

        static Color[] spearColor;

        static Color[] horizontalSpearColor;
        static Color[] boss1Color;
        static Color[] boss2Color;
        static Color[] gooColor;

        static Color[] wizardColor;

        static Color[] batColor;

        static Color[] frankenColor;

        float wizardShakeTime = .1f;
        float wizardShakeIndex = 0.0f;

        /// <summary>
        /// Every sprite size here is in the same units as positions. A brick is 80 by 80, and the
        /// background loop in Initialize uses BRICKWIDTH as its step unit.
        /// </summary>
        const int BRICKWIDTH = 80, PUMPKINWIDTH = 80, PUMPKINHEIGHT = 80, SCYTHEWIDTH = 50, SCYTHEHEIGHT = 50, EXPLOSIONWIDTH = 40, EXPLOSIONHEIGHT = 40, GHOSTWIDTH = 80, GHOSTHEIGHT = 80, BATWIDTH = 100, BATHEIGHT = 40;
        /// <summary>
        /// A brick is square: brickHeight takes the same value as the width.
        /// </summary>
        internal const int brickWidth = BRICKWIDTH, brickHeight = BRICKWIDTH;
        /// <summary>
        /// Counted in bricks. Initialize multiplies these by BRICKWIDTH to get the level's extent.
        /// </summary>
        static int levelWidth, levelHeight;
        /// <summary>
        /// A character grid for the level layout, indexed in two dimensions.
        /// </summary>
        static char[,] theLevel;

        SpriteBatch spriteBatch;

        static int heroDirection;

        static Texture2D currentWizardTexture;

        static Texture2D ghost1Texture;
        static Texture2D ghost2Texture;
        static Texture2D redGhost1Texture;
        static Texture2D redGhost2Texture;
        static Texture2D reaper1Texture;
        static Texture2D reaper2Texture;
        static Texture2D reaper3Texture;
        static Texture2D reaper4Texture;
        static Texture2D reaper5Texture;
        static Texture2D reaper6Texture;
        static Texture2D reaper7Texture;
        static Texture2D reaper8Texture;

        static Texture2D scytheTexture;
        static Texture2D boss1Texture;

        static Texture2D boss2Texture1, boss2Texture2, boss2Texture3, boss2Texture4, boss2Texture5, boss2Texture6, boss2Texture7, boss2Texture8, boss2Texture9, boss2Texture10, boss2Texture11, boss2Texture12;
        static Texture2D gooTexture;

        static Texture2D wizardJumpShootTexture, wizardJumpingTexture, wizardStandingTexture, wizardTexture1, wizardTexture2, wizardTexture3, wizardTexture4, doorTexture, pumpkinTexture, cannonBallTexture, cannonTexture, tankTexture;
        static Texture2D musicalBrickTexture, weaponBrickTexture, brick2Texture, brickTexture, heroWeaponTexture, spearTexture, horizontalSpearTexture, enemyWeaponTexture, wizardShootTexture1, wizardShootTexture2, wizardShootTexture3, wizardShootTexture4, wizardStandingShootTexture;

        static Texture2D dragon1Texture, dragon2Texture, dragon3Texture, dragon4Texture, dragon5Texture, dragon6Texture, dragon7Texture, dragon8Texture, dragon9Texture, dragon10Texture;
        static Texture2D bat1Texture, bat2Texture, bat3Texture;
        static Texture2D fireBrickTexture, movingBrickTexture, backgroundTexture;
        static Texture2D torch1Texture, torch2Texture, torch3Texture, fire1Texture, fire2Texture, fire3Texture;
        static internal Texture2D whiteTexture, blackTexture, greenTexture, redTexture;
        static Texture2D franken1Texture, franken2Texture, franken3Texture;

        static Texture2D flame1Texture, flame2Texture, flame3Texture, flame4Texture, flame5Texture;

        static Texture2D explosion1Texture, explosion2Texture, explosion3Texture, explosion4Texture, explosion5Texture;

        static Texture2D fireMonster1Texture, fireMonster2Texture, fireMonster3Texture, fireMonster4Texture, fireMonster5Texture, fireMonster6Texture;

        // Hero Properties
        const int HEROSPEED = 800;
        static Vector2 heroPosition;

        static Vector2 wizardCenter, wizardOriginalCenter;

        float wizardCounter = 0;

        const float waitTime = .5f;
        #endregion

        #region character fields
        const int HEROGRAVITY = 500;
        const int WEAPONWIDTH = 28, WEAPONHEIGHT = 15;
        const float transitionTime = 1.0f;
        /// <summary>
        /// Each state is stored as an int cast from its enum, in the same way as gameState.
        /// </summary>
        int wizardHorizontalState = (int)WizardHorizontalState.standing, wizardVerticalState = (int)WizardVerticalState.standing, wizardAttackstate = (int)WizardAttackState.neutral;
        float transitionIndex = 0.0f;
        const float TEXTTIME = .1f;
        #endregion
        #region GameState management
        /// <summary>
        /// The game state is kept as plain integers, not an enum. The values are named in
        /// Constants.gameState.
        /// </summary>
        int gameState = Constants.gameState.playing;
        //List Holding the lines of boss dialogue
        List<string> dialogue = new List<string>();
        int letterIndex = 0;
        int sentenceIndex = 0;
        float waitCounter = 0;
        #endregion

        #region Game functionality
        /// <summary>
        /// Completion callback for the storage device selector. It ends the async call and stores
        /// the chosen device on ScreenManager, where other code can reach it.
        /// </summary>
        void StorageCompletedCallback(IAsyncResult result)
        {
            ScreenManager.StorageDevice = Guide.EndShowStorageDeviceSelector(result);
        }
        public override void Initialize()
        {
            // The current song is stopped first, so when music is off or the level is past
            // finalLevel, nothing from the previous level keeps playing.
            MediaPlayer.Stop();
            #region Setting initial variable values
            jumpIndex = 0;
            fireIndex = 0;
            disabledIndex = 0.0f;
            frozenIndex = 0f;
            heroDirection = (int)Direction.right;
            // Life is refilled to 20 every time a level starts, including a restart after death.
            MAXLIFE = 20;
            life = MAXLIFE;
            wizardCounter = 0;
            doorIndex = 0;
            
            currentMusicalString = "";

            currentSound = null;
            tempSound = null;
            lastSound = null;

            timeLevelTime = 135.0f;

            wizardShakeIndex = 0.0f;
            storageReady = false;

            // Every list is emptied before ReadLevel and the tile loop fill them again. Without
            // this, calling Initialize again would stack a second copy of every object.
            backgroundTiles.Clear();
            scythes.Clear();
            spaceFires.Clear();
            musicalDoors.Clear();
            dragons.Clear();
            explosions.Clear();

            bossDialogueOver = false;

            cannons.Clear();
            cannonBalls.Clear();
            smallPumpkins.Clear();
            pumpkins.Clear();
            heroSentence = "";
            bossSentence = "";
            movingBricks.Clear();
            movingFires.Clear();
            firingBricks.Clear();
            redGhosts.Clear();
            enemyWeapons.Clear();
            heroWeapons.Clear();
            ghosts.Clear();
            bats.Clear();
            spears.Clear();
            franks.Clear();
            torches.Clear();
            fires.Clear();
            timedFires.Clear();
            horizontalSpears.Clear();
            bosses.Clear();


            dialogue.Clear();
            #endregion  
  
            // For a DrawableGameComponent, base.Initialize calls LoadContent when a graphics
            // device is available. That is why heroDeath's texture is assigned only after this
            // call.
            base.Initialize();
            #region Initialize hero exlosion
            // The hero's death explosion is put back at its first frame and marked unfinished,
            // ready for the next death.
            heroDeath.explosionIndex = 0;
            heroDeath.finished = false;
            heroDeath.currentTexture = explosion1Texture;
            #endregion
            #region start music if playing
            // bosses was emptied just above, so at this point only the music option decides
            // whether music starts.
            if (Options.music && bosses.Count==0)
            {
                MediaPlayer.Volume = 1.0f;
                // Levels before finalLevel get the normal track and finalLevel gets
                // superBossMusic. Any level number beyond that plays nothing.
                if (levelNumber < finalLevel)
                    MediaPlayer.Play(music);
                else if (levelNumber == finalLevel)
                    MediaPlayer.Play(superBossMusic);
                else
                    MediaPlayer.Stop();
            }
            #endregion

            // The tile loop below reads levelWidth and levelHeight as they stand after this call.
            ReadLevel();


            // Background tiles are laid on a grid every five brick widths (400 units), starting
            // ten bricks (800 units) before the origin and running ten bricks past the
            // far edge in each axis, so the scrolling view never shows bare space beyond the
            // level. For a level 20 bricks wide, x runs from -800 to 2400 in steps of 400, which
            // gives 9 columns.
            for (float x = 0 - BRICKWIDTH * 10; x <= levelWidth * BRICKWIDTH + BRICKWIDTH * 10; x += BRICKWIDTH * 5)
            {
                // The inner loop covers y over the same range as x. For a level 10 bricks tall, y
                // runs from -800 to 1600 in steps of 400, giving 7 rows.
                for (float y = 0 - BRICKWIDTH * 10; y <= levelHeight * BRICKWIDTH + BRICKWIDTH * 10; y += BRICKWIDTH * 5)
                {
                    // A fresh tile is made for every grid point, so a 9 by 7 level gets 63 tiles.
                    BackgroundTile tile = new BackgroundTile(new Vector2(x, y));
                    backgroundTiles.AddLast(tile);

                }
            }

            // If the hero had died, the game goes back to the playing state. Any other state is
            // left as it is.
            if (gameState == Constants.gameState.playerDeath)
                gameState = Constants.gameState.playing;

            // The wizard's animation states go back to standing so the hero does not start the level
            // stuck in the last level's jump or attack pose.
            wizardHorizontalState = (int)WizardHorizontalState.standing;
            // Vertical and attack states are reset as well as the horizontal one. Otherwise a jump
            // or firing pose could carry into the new level.
            wizardVerticalState = (int)WizardVerticalState.standing;
            wizardAttackstate = (int)WizardAttackState.neutral;
        }

        /// <summary>
        /// Advances to the next level by reusing Initialize. For example, with trialMaxLevel at 3,
        /// finishing level 3 makes levelNumber 4, which in trial mode goes to the unlock menu and
        /// in the full game loads level 4.
        /// </summary>
        void nextLevel()
        {
                levelNumber++;
                if (!Guide.IsTrialMode || levelNumber <= trialMaxLevel)
                {
                    Initialize();
                }
                else
                {
                    MediaPlayer.Stop();
                    // With Enabled and Visible both false, the framework stops calling this
                    // component's Update and Draw, so gameplay freezes behind the menu.
                    Enabled = false;
                    Visible = false;
                    // The unlock menu is found by its position in Game.Components, so this depends
                    // on registration order. If another type sits at index 10, the cast throws
                    // InvalidCastException.
                    SmallUnlockMenu meMenu = (SmallUnlockMenu)Game.Components[10];
                    meMenu.MakeReady();
                }
          
        }
        #endregion
    }
}
