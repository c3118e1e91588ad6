/*
 * Runs one frame of the game while the system guide is hidden, and picks its work from gameState.
 * In the playing state it animates the hero and the final-level shake, fires and removes weapons,
 * updates every kind of level object, and checks for the exit door and boss range. The other
 * states play the death sequence, time level transitions, or reveal boss dialogue one letter at a
 * time. Pressing Start, or a disconnected pad, gives control to the SmallMenu at
 * Game.Components[1] and disables this component until MakeReady runs. startFlag and pressFlag
 * make a held button act only once.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System;
using Microsoft.Xna.Framework.GamerServices;
#endregion

namespace CrazyWizard
{
    public partial class Game1 : Microsoft.Xna.Framework.DrawableGameComponent
    {
        /// <summary>
        /// Nothing is updated while Guide.IsVisible is true. That includes the storage selector
        /// opened below, so the game waits until the selector closes. base.Update still runs every
        /// frame.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (!Guide.IsVisible)
            {


                // Milliseconds is only the millisecond part of the TimeSpan (0 to 999), so a 16 ms
                // frame gives 0.016 seconds. Dividing by 1000.0f keeps the result from being
                // truncated to zero by integer division.
                float elapsed = gameTime.ElapsedGameTime.Milliseconds / 1000.0f;

                // Once every boss is gone the exit door fades in over doorDelay seconds. The value
                // is clamped at exactly doorDelay because the exit check further down needs
                // doorIndex >= doorDelay.
                if (bosses.Count == 0 && doorIndex < doorDelay && gameState == Constants.gameState.playing)
                {
                    doorIndex += elapsed;

                    if (doorIndex > doorDelay)
                    {
                        doorIndex = doorDelay;
                    }
                }

                // The pad is read once here and reused by the Start, menu and A-release checks
                // below. The dialogue methods read the pad again for themselves.
                GamePadState myPad = GamePad.GetState(player);

                // Because of startFlag, Start opens the menu only on the frame it goes down, and
                // again only after it has been released. A pad that is not connected also opens
                // the menu, so losing the controller pauses play. The menu only opens from the
                // playing state.
                if ((myPad.Buttons.Start == ButtonState.Pressed || !myPad.IsConnected) && startFlag == false && gameState == Constants.gameState.playing)
                {
                    // The cast throws InvalidCastException if component 1 is not a SmallMenu. The
                    // menu must be registered at that index.
                    SmallMenu gameMenu = (SmallMenu)Game.Components[1];
                    gameMenu.MakeReady();

                    startFlag = true;
                    gameState = Constants.gameState.menu;
                    // Setting Enabled to false stops XNA calling this Update until MakeReady sets
                    // it back to true.
                    Enabled = false;

                }

                if (myPad.Buttons.Start == ButtonState.Released)
                {
                    startFlag = false;
                }

                // Dialogue code sets pressFlag when it uses an A press. Clearing it only on
                // release means one press moves the dialogue exactly one step.
                if (myPad.Buttons.A == ButtonState.Released)
                {
                    pressFlag = false;
                }


                if (gameState == Constants.gameState.playing)
                {

                    // On the final level a countdown runs. When timeLevelTime drops below zero,
                    // the hero dies even if nothing touched them.
                    if (levelNumber == finalLevel)
                    {
                        timeLevelTime -= elapsed;

                        if (timeLevelTime < 0)
                        {
                            // The death animation is placed at the sprite centre, moved 20 pixels
                            // up and left, the same offset the cannon-ball explosions use. The
                            // state changes now, but the rest of this frame's playing branch still
                            // runs. The death branch takes over from the next frame, so the burst
                            // below is created only once.
                            heroDeath.position = heroPosition + new Vector2(currentWizardTexture.Width / 2 - 20, currentWizardTexture.Height / 2 - 20);
                            gameState = Constants.gameState.playerDeath;

                            if (Options.soundEffects == true)
                            {
                                explosionSound.Play();
                            }

                            // The grid covers 400 pixels on each side of the hero in 80-pixel
                            // steps, which gives 11 columns by 11 rows, or 121 explosions. Each
                            // one is jittered by random.Next(100) - 50, an offset from -50 to 49
                            // pixels.
                            int bigRadius = 50;

                            for (int i = (int)(heroPosition.X - bigRadius * 8); i <= heroPosition.X + bigRadius * 8; i += 80)
                            {
                                for (int j = (int)(heroPosition.Y - bigRadius * 8); j <= heroPosition.Y + bigRadius * 8; j += 80)
                                {

                                    Explosion theExplosion = new Explosion(new Vector2(i + random.Next(2 * bigRadius) - bigRadius,
                                        j + random.Next(2 * bigRadius) - bigRadius));

                                    theExplosion.explosionSoundDone = true;

                                    explosions.AddLast(theExplosion);

                                }
                            }
                        }


                        // wizardShakeIndex loops from 0 up to wizardShakeTime and makes a triangle
                        // wave. In the first half the offset falls from +T/4 to -T/4 times 200. In
                        // the second half it rises back from -T/4 to +T/4. For example, with T =
                        // 0.4 the X position swings between -20 and +20 pixels around
                        // wizardOriginalCenter.
                        const float theWizardShakeDisplacement = 200;
                        wizardShakeIndex += elapsed;

                        if (wizardShakeIndex >= wizardShakeTime)
                        {
                            wizardShakeIndex = 0;
                        }

                        if (wizardShakeIndex < wizardShakeTime / 2)
                        {
                            wizardCenter.X = wizardOriginalCenter.X + (wizardShakeTime / 4 - wizardShakeIndex) * theWizardShakeDisplacement;
                        }
                        else
                        {
                            wizardCenter.X = wizardOriginalCenter.X + (wizardShakeIndex - 3 * wizardShakeTime / 4) * theWizardShakeDisplacement;
                        }
                    }

                    // wizardCounter loops every 0.4 seconds. The walking and walk-shooting
                    // animations split that loop into four frames of 0.1 seconds each.
                    wizardCounter += elapsed;

                    if (wizardCounter >= 0.4f)
                    {
                        wizardCounter = 0;
                    }

                    //update the hero texture
                    if (wizardHorizontalState == (int)WizardHorizontalState.walking && wizardVerticalState == (int)WizardVerticalState.standing && wizardAttackstate == (int)WizardAttackState.neutral)
                    {
                        if (wizardCounter < 0.1f)
                        {
                            currentWizardTexture = wizardTexture1;
                        }
                        else if (wizardCounter < 0.2f)
                        {
                            currentWizardTexture = wizardTexture2;
                        }
                        else if (wizardCounter < 0.3f)
                        {
                            currentWizardTexture = wizardTexture3;
                        }
                        else
                        {
                            currentWizardTexture = wizardTexture4;
                        }
                    }
                    else if (wizardHorizontalState == (int)WizardHorizontalState.standing && wizardVerticalState == (int)WizardVerticalState.standing && wizardAttackstate == (int)WizardAttackState.neutral)
                    {
                        currentWizardTexture = wizardStandingTexture;
                    }
                    else if (wizardHorizontalState == (int)WizardHorizontalState.standing && wizardVerticalState == (int)WizardVerticalState.standing && wizardAttackstate == (int)WizardAttackState.shooting)
                    {
                        currentWizardTexture = wizardStandingShootTexture;
                    }
                    else if (wizardVerticalState == (int)WizardVerticalState.jumping && wizardAttackstate == (int)WizardAttackState.shooting)
                    {
                        currentWizardTexture = wizardJumpShootTexture;
                    }
                    else if (wizardVerticalState == (int)WizardVerticalState.jumping && wizardAttackstate == (int)WizardAttackState.neutral)
                    {
                        currentWizardTexture = wizardJumpingTexture;
                    }
                    else if (wizardHorizontalState == (int)WizardHorizontalState.walking && wizardVerticalState == (int)WizardVerticalState.standing && wizardAttackstate == (int)WizardAttackState.shooting)
                    {
                        if (wizardCounter < 0.1f)
                        {
                            currentWizardTexture = wizardShootTexture1;
                        }
                        else if (wizardCounter < 0.2f)
                        {
                            currentWizardTexture = wizardShootTexture2;
                        }
                        else if (wizardCounter < 0.3f)
                        {
                            currentWizardTexture = wizardShootTexture3;
                        }
                        else
                        {
                            currentWizardTexture = wizardShootTexture4;
                        }
                    }

                    // Contact with enemies is not checked while disabledIndex is nonzero.
                    if (disabledIndex == 0)
                    {
                        CheckEnemyCollision();
                    }

                    // While a boss is alive, the hero cannot fire until the boss dialogue has
                    // finished.
                    if (bosses.Count == 0 || bossDialogueOver == true)
                    {
                        FireWeapon(gameTime);
                    }

                    // Weapons are not removed inside the foreach, because changing a collection
                    // while it is being enumerated throws. They are collected here and removed
                    // afterwards.
                    List<HeroWeapon> weaponsToDelete = new List<HeroWeapon>();


                    foreach (HeroWeapon theWeapon in heroWeapons)
                    {
                        theWeapon.Update(gameTime);

                        // A weapon that hits a target through CheckWeaponHits is queued for
                        // removal and skips its own CheckCollision test.
                        if (CheckWeaponHits(theWeapon.position))
                        {
                            weaponsToDelete.Add(theWeapon);
                            continue;
                        }

                        bool isGoingToBeDeleted = theWeapon.CheckCollision();

                        if (isGoingToBeDeleted == true)
                        {
                            weaponsToDelete.Add(theWeapon);
                        }
                    }

                    foreach (HeroWeapon theWeapon in weaponsToDelete)
                    {
                        heroWeapons.Remove(theWeapon);
                    }

                    // Enemy weapons are tested only with CheckCollision, not CheckWeaponHits.
                    // weaponsToDelete is not cleared first, so the removal loop below also passes
                    // this frame's removed hero weapons to enemyWeapons.Remove.
                    foreach (HeroWeapon theWeapon in enemyWeapons)
                    {
                        theWeapon.Update(gameTime);

                        bool isGoingToBeDeleted = theWeapon.CheckCollision();

                        if (isGoingToBeDeleted == true)
                        {
                            weaponsToDelete.Add(theWeapon);
                        }
                    }

                    foreach (HeroWeapon theWeapon in weaponsToDelete)
                    {
                        enemyWeapons.Remove(theWeapon);
                    }

                    foreach (Pumpkin thePumpkin in pumpkins)
                    {
                        thePumpkin.Update(gameTime);
                    }

                    foreach (Ghost theGhost in ghosts)
                    {
                        theGhost.Update(gameTime);
                    }

                    foreach (FiringBrick theFiringBrick in firingBricks)
                    {
                        theFiringBrick.Update(gameTime);
                    }

                    foreach (MovingBrick theMovingBrick in movingBricks)
                    {
                        theMovingBrick.Update(gameTime);
                    }

                    foreach (RedGhost theRedGhost in redGhosts)
                    {
                        theRedGhost.Update(gameTime);
                    }

                    foreach (Bat theBat in bats)
                    {
                        theBat.Update(gameTime);
                    }

                    foreach (Scythe theScythe in scythes)
                    {
                        theScythe.Update(gameTime);
                    }

                    // Space fires mark themselves with destroy during their own Update. They are
                    // collected and then removed, as the weapons are.
                    List<SpaceFire> spaceFiresToDelete = new List<SpaceFire>();

                    foreach (SpaceFire theSpaceFire in spaceFires)
                    {
                        theSpaceFire.Update(gameTime);

                        if (theSpaceFire.destroy == true)
                        {
                            spaceFiresToDelete.Add(theSpaceFire);
                        }

                    }

                    foreach (SpaceFire theSpaceFire in spaceFiresToDelete)
                    {
                        spaceFires.Remove(theSpaceFire);
                    }

                    foreach (Dragon theDragon in dragons)
                    {
                        theDragon.Update(gameTime);
                    }

                    foreach (MusicalDoor theMusicalDoor in musicalDoors)
                    {
                        theMusicalDoor.Update(gameTime);
                    }

                    foreach (Cannon theCannon in cannons)
                    {
                        theCannon.Update(gameTime);
                    }

                    // A cannon ball whose life reaches zero or below leaves an explosion and is
                    // removed. The queue is typed as CollisionObject but only ever holds
                    // CannonBall items from this loop.
                    LinkedList<CollisionObject> cannonBallsToDelete = new LinkedList<CollisionObject>();

                    foreach (CannonBall theCannonBall in cannonBalls)
                    {
                        theCannonBall.Update(gameTime);

                        if (theCannonBall.life <= 0)
                        {
                            // The explosion sits at the ball's centre, computed from realWidth and
                            // realHeight, moved 20 pixels up and left on each axis.
                            Vector2 pos = theCannonBall.position + new Vector2(theCannonBall.realWidth / 2 - 20, theCannonBall.realHeight / 2 - 20);

                            Explosion theExplosion = new Explosion(pos);
                            explosions.AddLast(theExplosion);

                            cannonBallsToDelete.AddLast(theCannonBall);
                        }
                    }

                    foreach (CannonBall theCannonBall in cannonBallsToDelete)
                    {
                        cannonBalls.Remove(theCannonBall);
                    }

                    foreach (SmallPumpkin theSmallPumpkin in smallPumpkins)
                    {
                        theSmallPumpkin.Update(gameTime);
                    }

                    foreach (Torch theTorch in torches)
                    {
                        theTorch.Update(gameTime);
                    }

                    foreach (Fire theFire in fires)
                    {
                        theFire.Update(gameTime);
                    }

                    foreach (MovingFire theMovingFire in movingFires)
                    {
                        theMovingFire.Update(gameTime);
                    }

                    foreach (Spear theSpear in spears)
                    {
                        theSpear.Update(gameTime);
                    }

                    foreach (HorizontalSpear theHorizontalSpear in horizontalSpears)
                    {
                        theHorizontalSpear.Update(gameTime);
                    }

                    foreach (FrankenStein theFrank in franks)
                    {
                        theFrank.Update(gameTime);
                    }

                    foreach (TimedFire theFire in timedFires)
                    {
                        theFire.Update(gameTime);
                    }

                    // Bosses are updated through the CollisionObject base type, so any kind of
                    // boss is handled by this single loop.
                    foreach (CollisionObject theBoss in bosses)
                    {
                        theBoss.Update(gameTime);
                    }

                    // Finished explosions are removed after the loop, for the same enumeration
                    // reason as the weapons.
                    List<Explosion> tempExplosions = new List<Explosion>();
                    foreach (Explosion theExplosion in explosions)
                    {
                        theExplosion.Update(gameTime);

                        if (theExplosion.finished)
                        {
                            tempExplosions.Add(theExplosion);
                        }
                    }

                    foreach (Explosion theExplosion in tempExplosions)
                    {
                        explosions.Remove(theExplosion);
                    }

                    // A zero frozenIndex means the hero can move. Any nonzero value counts up by
                    // elapsed until it reaches frozenTime, and then returns to zero, which frees
                    // the hero again.
                    if (frozenIndex == 0)
                    {
                        MoveCharacter(gameTime);

                    }
                    else
                    {

                        frozenIndex += elapsed;

                        if (frozenIndex >= frozenTime)
                        { frozenIndex = 0; }

                    }

                    // The exit needs three things: no bosses left, the door fully faded in, and
                    // the hero within 100 pixels of doorPosition. If storage is not ready, this
                    // branch opens the device selector. Its exceptions are caught and ignored, so
                    // the check simply repeats on a later frame. After storageReady is set, the
                    // next frame at the door starts the transition.
                    if (bosses.Count == 0 && doorIndex >= doorDelay && Vector2.Distance(heroPosition, doorPosition) < 100)
                    {
                        if (storageReady == false)
                        {
                            if (ScreenManager.StorageDevice != null && ScreenManager.StorageDevice.IsConnected)
                            {
                                storageReady = true;
                            }
                            else
                            {
                                try
                                {
                                    Guide.BeginShowStorageDeviceSelector(StorageCompletedCallback, null);
                                }
                                catch { }
                            }
                        }
                        else
                        {
                            gameState = Constants.gameState.transition;
                            transitionIndex = 0;

                            // Progress is written only when the next level is higher than any
                            // reached before. maxLevel is raised before the write, so if the write
                            // fails (the error is swallowed) the value in memory stays raised.
                            if (levelNumber + 1 > maxLevel)
                            {
                                maxLevel = levelNumber + 1;

                                try
                                {


                                    // Open a storage container.
                                    using (StorageContainer container =
                                        ScreenManager.StorageDevice.OpenContainer("MyGame"))
                                    {
                                        // Get the path of the save game.
                                        string filename = "autosave.txt";
                                        // The save goes in the MyGame container as autosave.txt.
                                        // The file has two lines: the current time, then maxLevel.
                                        // The container is disposed when the using block ends.
                                        filename = Path.Combine(container.Path, filename);

                                        // Open the file, creating it if necessary.
                                        using (StreamWriter writer = new StreamWriter(filename))
                                        {
                                            // Write to the file.
                                            writer.WriteLine(DateTime.Now.ToString());
                                            writer.WriteLine(maxLevel);
                                        }// Dispose the container, to commit changes.
                                    }



                                }
                                catch { }
                            }

                        }
                    }

                    // Coming within 500 pixels of the boss before its dialogue has run switches to
                    // preBoss and restarts the dialogue at its first line. The pre-boss track
                    // starts only if nothing is already playing.
                    if (bosses.Count > 0 && Vector2.Distance(heroPosition, bossPosition) < 500 && bossDialogueOver == false)
                    {
                        gameState = Constants.gameState.preBoss;
                        letterIndex = 0;
                        sentenceIndex = 0;

                        if (Options.music == true && MediaPlayer.State == MediaState.Stopped)
                        {
                            MediaPlayer.Volume = 1;
                            MediaPlayer.Play(preBoss);
                        }

                    }
                    else if (bosses.Count == 0 && bossDialogueOver == true)
                    {
                        // This runs every frame after the dialogue boss is defeated, so music
                        // stays stopped for the rest of the level.
                        MediaPlayer.Stop();
                    }

                }
                else if (gameState == Constants.gameState.playerDeath)
                {
                    // During the death sequence, explosions are updated but finished ones are not
                    // removed. Initialize rebuilds the level once heroDeath has finished and a
                    // further waitTime seconds have passed.
                    foreach (Explosion theExplosion in explosions)
                    {
                        theExplosion.Update(gameTime);
                    }

                    heroDeath.Update(gameTime);

                    if (heroDeath.finished == true)
                    {
                        waitCounter += elapsed;

                        if (waitCounter >= waitTime)
                        {
                            waitCounter = 0;

                            Initialize();
                        }
                    }

                }
                else if (gameState == Constants.gameState.transition)
                {
                    // The transition waits transitionTime seconds. It then needs storage again, in
                    // the same way as the door check, before nextLevel loads the level. The
                    // newLevel state then waits another transitionTime seconds before play
                    // resumes.
                    if (transitionIndex < transitionTime)
                    {
                        transitionIndex += elapsed;
                    }
                    else
                    {
                        if (storageReady == false)
                        {
                            if (ScreenManager.StorageDevice != null && ScreenManager.StorageDevice.IsConnected)
                            {
                                storageReady = true;
                            }
                            else
                            {
                                try
                                {
                                    Guide.BeginShowStorageDeviceSelector(StorageCompletedCallback, null);
                                }
                                catch { }
                            }
                        }
                        else
                        {
                            transitionIndex = 0;
                            gameState = Constants.gameState.newLevel;
                            nextLevel();
                        }
                    }
                }
                else if (gameState == Constants.gameState.newLevel)
                {
                    transitionIndex += elapsed;

                    if (transitionIndex >= transitionTime)
                    {
                        transitionIndex = 0;
                        gameState = Constants.gameState.playing;
                    }

                }
                else if (gameState == Constants.gameState.preBoss)
                {
                    // ProcessDialogue runs only when processDialogueIndex is exactly zero, which
                    // is once for each processDialogueDelay period. That sets the speed of the
                    // letter reveal, and A presses are sampled only on those frames.
                    if (processDialogueIndex == 0)
                    {
                        ProcessDialogue();
                    }

                    processDialogueIndex += elapsed;

                    if (processDialogueIndex >= processDialogueDelay)
                    {
                        processDialogueIndex = 0;
                    }

                }
                else if (gameState == Constants.gameState.dragonTale)
                {
                    // The dragonTale state uses the same timing pattern to step through lastLine.
                    if (processDialogueIndex == 0)
                    {
                        ProcessLastLine();
                    }

                    processDialogueIndex += elapsed;

                    if (processDialogueIndex >= processDialogueDelay)
                    {
                        processDialogueIndex = 0;
                    }

                }
            }
            base.Update(gameTime);

        }

        /// <summary>
        /// Each call shows one more character of lastLine in bossSentence. If A is pressed during
        /// the reveal, letterIndex jumps to Length - 1, so the increment shows the whole line and
        /// play resumes at once. For example, with a 5-letter line, calls 1 to 5 show 1 to 5
        /// letters. After that, only a fresh A press returns to playing.
        /// </summary>
        private void ProcessLastLine()
        {
            GamePadState myPad = GamePad.GetState(player);

            if (letterIndex < lastLine.Length)
            {
                if (myPad.Buttons.A == ButtonState.Pressed && pressFlag == false)
                {
                    pressFlag = true;

                    gameState = Constants.gameState.playing;
                    letterIndex = lastLine.Length - 1;
                }

                string theSentence = lastLine.Substring(0, ++letterIndex);
                bossSentence = theSentence;
            }
            else
            {
                if (myPad.Buttons.A == ButtonState.Pressed && pressFlag == false)
                {
                    pressFlag = true;

                    gameState = Constants.gameState.playing;
                }
            }
        }

        /// <summary>
        /// dialogue is a flat list that alternates a speaker name and that speaker's sentence, so
        /// sentenceIndex always points at a name and moves in steps of 2. The list needs at least
        /// two entries, or dialogue[sentenceIndex + 1] is out of range. Hero lines go to
        /// heroSentence, and any other speaker sets bossName and bossSentence.
        /// </summary>
        private void ProcessDialogue()
        {
            GamePadState myPad = GamePad.GetState(player);

            if (letterIndex < dialogue[sentenceIndex + 1].Length)
            {
                if (myPad.Buttons.A == ButtonState.Pressed && pressFlag == false)
                {
                    pressFlag = true;
                    // Setting letterIndex to Length - 1 lets the increment below show the full
                    // sentence in this same call.
                    letterIndex = dialogue[sentenceIndex + 1].Length - 1;
                }

                string theName = dialogue[sentenceIndex];
                string theSentence = dialogue[sentenceIndex + 1].Substring(0, ++letterIndex);

                if (theName.Equals("Hero"))
                {
                    heroSentence = theSentence;
                }
                else
                {
                    bossName = theName;
                    bossSentence = theSentence;
                }
            }
            else
            {
                if (myPad.Buttons.A == ButtonState.Pressed && pressFlag == false)
                {
                    pressFlag = true;

                    // The dialogue ends when no pair follows. For example, with 6 entries the
                    // pairs start at 0, 2 and 4, and at sentenceIndex 4 the test 4 + 2 >= 6 ends
                    // it. The boss tune changes to superBossMusic from level finalLevel - 1
                    // onward.
                    if (sentenceIndex + 2 >= dialogue.Count)
                    {
                        bossDialogueOver = true;
                        gameState = Constants.gameState.playing;
                        bossSentence = "";

                        if (Options.music == true)
                        {
                            if (levelNumber < finalLevel - 1)
                            {
                                MediaPlayer.Play(bossMusic);
                            }
                            else
                            {
                                MediaPlayer.Play(superBossMusic);
                            }
                        }
                    }
                    else
                    {
                        sentenceIndex += 2;
                        letterIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Updates the musical doors, then looks only at the door nearest the hero, starting from
        /// the first door and replacing it on a strictly smaller distance. If that door is solved,
        /// its cell in theLevel becomes '0', the door sound plays, the door is removed and the
        /// entered note string is reset. A solved door that is not the nearest stays until it
        /// becomes the nearest.
        /// </summary>
        private void CheckMusic(GameTime gameTime)
        {
            foreach (MusicalDoor theMusicalDoor in musicalDoors)
            {
                theMusicalDoor.Update(gameTime);
            }

            if (musicalDoors.Count > 0)
            {
                MusicalDoor closestDoor = musicalDoors.ElementAt(0);
                float distance = Vector2.Distance(heroPosition, closestDoor.position);

                foreach (MusicalDoor theDoor in musicalDoors)
                {
                    if (Vector2.Distance(theDoor.position, heroPosition) < distance)
                    {
                        distance = Vector2.Distance(theDoor.position, heroPosition);
                        closestDoor = theDoor;
                    }
                }

                if (closestDoor.solved == true)
                {

                    theLevel[closestDoor.i, closestDoor.j] = '0';

                    if (Options.soundEffects == true)
                    {
                        door.Play();
                    }

                    musicalDoors.Remove(closestDoor);
                    currentMusicalString = "";
                }
            }
        }

        /// <summary>
        /// A cheap rectangle test runs first. After that, each pixel of the weapon's rectangle is
        /// mapped into wizard texture coordinates by adding the position difference. A hit is any
        /// non-transparent wizard pixel in the overlap, while the weapon itself counts as a solid
        /// rectangle. For example, with the hero at (100,200) and an 8x8 weapon at (110,195), rows
        /// j from 5 to 7 map to texture rows 0 to 2 and are tested, and the rest are skipped.
        /// </summary>
        internal bool CheckWeaponCollision(Vector2 weaponPosition, int theWeaponWidth, int theWeaponHeight)
        {
            Vector2 distance = weaponPosition - heroPosition;

            Rectangle weaponSize = new Rectangle((int)weaponPosition.X, (int)weaponPosition.Y, theWeaponWidth, theWeaponHeight);

            Rectangle wizardSize = new Rectangle((int)heroPosition.X, (int)heroPosition.Y,
                currentWizardTexture.Width, currentWizardTexture.Height);

            if (weaponSize.Intersects(wizardSize) == false)
            {
                return false;
            }

            for (int i = 0; i < theWeaponWidth; i++)
            {
                for (int j = 0; j < theWeaponHeight; j++)
                {
                    int k = i + (int)distance.X;
                    int l = j + (int)distance.Y;

                    if (k < 0 || k >= currentWizardTexture.Width || l < 0 || l >= currentWizardTexture.Height)
                    {
                        continue;
                    }

                    // wizardColor is read in row-major order with currentWizardTexture's width. It
                    // must hold that texture's pixel data, or the lookup reads the wrong pixels or
                    // goes past the end of the array.
                    Color theColor = wizardColor[l * currentWizardTexture.Width + k];

                    if (theColor.A != 0)
                    {
                        return true;
                    }

                }
            }


            return false;
        }

        /// <summary>
        /// Resumes play and re-enables Update. Setting pressFlag to true keeps an A press that is
        /// still held from being used as a dialogue press, until A is released and the Update check
        /// clears the flag.
        /// </summary>
        internal void MakeReady()
        {
            gameState = Constants.gameState.playing;
            Enabled = true;

            pressFlag = true;
        }

    }


}
