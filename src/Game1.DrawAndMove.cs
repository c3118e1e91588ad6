/*
 * Renders each frame and steps the wizard for one class that holds the level grid, the entity
 * lists and the hero state. Draw paints the background, the brick grid, the exit door, every
 * entity list, the HUD, the wizard and any state overlay, all inside one sprite batch.
 * MoveCharacter reads the gamepad, moves the hero one axis at a time and asks CheckCollision
 * whether each trial rectangle is free. CheckCollision also leaves the note of a touched musical
 * brick in tempSound, which MoveCharacter turns into a four-note string for CheckMusic.
 * CheckWeaponHits applies a weapon hit at one point to the first enemy list that reports it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;

namespace CrazyWizard
{
    public partial class Game1 : DrawableGameComponent
    {        
        /// <summary>
        /// Draw order sets layering: everything drawn later in the same batch appears on top, so
        /// the HUD, the wizard and the overlays cover the level and the enemies.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(new Color(25, 25, 25));

            // One alpha-blended batch covers the whole frame, and End at the bottom must match
            // this Begin.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
                       
            foreach (BackgroundTile temp in backgroundTiles)
                temp.Draw(spriteBatch);

            // The grid is indexed [row, column], while Brick.Draw takes the column first and the
            // row second. Cells that match none of the brick characters draw nothing here.
            for (int i = 0; i < levelHeight; i++)
                for (int j = 0; j < levelWidth; j++)
                {
                    if (theLevel[i, j] == 'X')
                    {
                        // The bounds check keeps the top row from reading row -1; a brick with a
                        // 'T' cell directly above it gets the fire texture.
                        if (i - 1 >= 0 && theLevel[i - 1, j] == 'T')
                            Brick.Draw(spriteBatch, j, i, fireBrickTexture);
                        else if (levelNumber > 13)
                            Brick.Draw(spriteBatch, j, i, brick2Texture);
                        else
                            Brick.Draw(spriteBatch, j, i, brickTexture);

                    }
                    else if (theLevel[i, j] == 'W')
                        Brick.Draw(spriteBatch, j, i, weaponBrickTexture);
                    else if (theLevel[i, j] == 'c' || theLevel[i, j] == 'd' || theLevel[i, j] == 'e'
                        || theLevel[i, j] == 'f' || theLevel[i, j] == 'g'
                        || theLevel[i, j] == 'a' || theLevel[i, j] == 'b' || theLevel[i, j] == 'q'
                        || theLevel[i, j] == 'm')
                        Brick.Draw(spriteBatch, j, i, musicalBrickTexture);
                }



            // Converts the door's world position to screen space: the view keeps the hero at
            // wizardCenter, so everything is offset by heroPosition. For example, a door at (1000,
            // 400) with the hero at (800, 400) and wizardCenter (600, 300) lands at (800, 300).
            Vector2 tempPos = doorPosition - heroPosition + wizardCenter;
            Rectangle tempDoorPosition = new Rectangle((int)(tempPos.X), (int)(tempPos.Y), 90, 160);
            Color drawColor = Color.White;
            // doorIndex runs from 0 to doorDelay and fades the door in; the door appears only once
            // every boss is gone.
            drawColor.A = (byte)(255 * doorIndex / doorDelay);
            if (bosses.Count == 0)
                spriteBatch.Draw(doorTexture, tempDoorPosition, drawColor);

            foreach (HeroWeapon temp in heroWeapons)
                temp.Draw(spriteBatch);

            foreach (EnemyWeapon temp in enemyWeapons)
                temp.Draw(spriteBatch);

            foreach (Pumpkin temp in pumpkins)
                temp.Draw(spriteBatch);

            foreach (RedGhost temp in redGhosts)
                temp.Draw(spriteBatch);

            foreach (Ghost temp in ghosts)
                temp.Draw(spriteBatch);

            foreach (Bat temp in bats)
                temp.Draw(spriteBatch);

            foreach (SpaceFire temp in spaceFires)
                temp.Draw(spriteBatch);

            foreach (Dragon temp in dragons)
                temp.Draw(spriteBatch);

            foreach (Cannon temp in cannons)
                temp.Draw(spriteBatch);

            foreach (CannonBall temp in cannonBalls)
                temp.Draw(spriteBatch);

            foreach (MovingBrick temp in movingBricks)
                temp.Draw(spriteBatch);

            foreach (Torch temp in torches)
                temp.Draw(spriteBatch);

            foreach (Fire temp in fires)
                temp.Draw(spriteBatch);

            foreach (MovingFire temp in movingFires)
                temp.Draw(spriteBatch);

            foreach (Spear temp in spears)
                temp.Draw(spriteBatch);

            foreach (HorizontalSpear temp in horizontalSpears)
                temp.Draw(spriteBatch);

            foreach (FrankenStein temp in franks)
                temp.Draw(spriteBatch);

            foreach (Explosion temp in explosions)
                temp.Draw(spriteBatch);

            foreach (TimedFire temp in timedFires)
                temp.Draw(spriteBatch);

            // Bosses are stored as plain CollisionObjects, so each boss type supplies its own
            // Draw.
            foreach (CollisionObject temp in bosses)
                temp.Draw(spriteBatch);

            foreach (SmallPumpkin temp in smallPumpkins)
                temp.Draw(spriteBatch);

            foreach (Scythe temp in scythes)
                temp.Draw(spriteBatch);


            // The HUD shows only while playing, never during menus, transitions or dialogue.
            if (gameState == Constants.gameState.playing)
            {
                spriteBatch.DrawString(spFont, "HP: ", new Vector2(128, 72), Color.White);
                // Green and red bars together always fill 100 pixels. For example, with life 3 of
                // MAXLIFE 10, green is 30 and red is 70 pixels.
                spriteBatch.Draw(greenTexture, new Rectangle(192, 72, (life * 100 / MAXLIFE), 30), Color.White);
                spriteBatch.Draw(redTexture, new Rectangle(192 + life * 100 / MAXLIFE, 72, (int)(100 * (1 - (float)life / MAXLIFE)), 30), Color.White);

                if (levelNumber == finalLevel)
                {
                    // The shown seconds are rounded up by adding one, and 60 rolls over into the
                    // minutes. For example, 59.5 gives 0 and 60, shown as 1:00, and 125.3 gives
                    // 2:06.
                    int minutes = (int)(timeLevelTime / 60);
                    int seconds = (int)(timeLevelTime % 60) + 1;
                    if (seconds == 60)
                    {
                        seconds = 0;
                        minutes++;
                    }
                    String tempStr = seconds.ToString();
                    // Pads single-digit seconds, so 5 becomes "05".
                    if (tempStr.Length == 1)
                        tempStr = "0" + tempStr;
                    String tempStr2 = minutes + ":" + tempStr;
                    spriteBatch.DrawString(spFont, tempStr2, new Vector2(896, 72), Color.White);
                }

                // Only the first boss in the list gets a health bar, split green and red the same
                // way as the hero's bar.
                if (bosses.Count > 0)
                {
                    CollisionObject boss = bosses.ElementAt(0);
                    spriteBatch.Draw(greenTexture, new Rectangle(960, 72, (boss.life * 100 / boss.maxLife), 30), Color.White);
                    spriteBatch.Draw(redTexture, new Rectangle(960 + boss.life * 100 / boss.maxLife, 72, (int)(100 * (1 - (float)boss.life / boss.maxLife)), 30), Color.White);
                }
            }

            // While disabledIndex is non-zero, which is the hit recovery counted in MoveCharacter,
            // the wizard is drawn half transparent.
            Color stateColor = Color.White;
            if (disabledIndex > 0)
                stateColor = new Color(255, 255, 255, 127);           

            if (gameState == Constants.gameState.playing || gameState == Constants.gameState.menu ||
                gameState == Constants.gameState.preBoss || gameState == Constants.gameState.dragonTale)
            {
                // The texture is drawn unflipped when facing right and mirrored otherwise. Nothing
                // in this call rotates or scales it.
                if (heroDirection == (int)Direction.right)
                    spriteBatch.Draw(currentWizardTexture, wizardCenter, null, stateColor, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                else
                    spriteBatch.Draw(currentWizardTexture, wizardCenter, null, stateColor, 0f, Vector2.Zero, 1f, SpriteEffects.FlipHorizontally, 0f);
            }

             // The death animation replaces the wizard sprite, because playerDeath is not one of
             // the states that draws the wizard above.
             if (gameState == Constants.gameState.playerDeath)
            {
                heroDeath.Draw(spriteBatch);
            }
            else if (gameState == Constants.gameState.transition || gameState == Constants.gameState.newLevel)
            {
                // transitionIndex runs from 0 to transitionTime. The transition state covers the
                // screen with black from left to right, and the newLevel state uncovers it.
                float tempIndex = transitionIndex / transitionTime;
                if(gameState == Constants.gameState.newLevel)
                    tempIndex = 1- tempIndex;
                // Width is the 1280-pixel screen scaled by the fraction, so 0.25 covers the left
                // 320 pixels of the 720-pixel height.
                spriteBatch.Draw(blackTexture, new Rectangle(0, 0, (int)(1280 * tempIndex), 720), Color.White);
            }
            else if (gameState == Constants.gameState.preBoss)
            {
                spriteBatch.DrawString(spFont, "Crazy Wizard: " + heroSentence, new Vector2(128, 108), Color.White);
                // Without a boss line, the dialogue shows only the hero's sentence.
                if (!bossSentence.Equals(""))
                    spriteBatch.DrawString(spFont, bossName + ": " + bossSentence, new Vector2(128, 144), Color.White);
            }
            else if (gameState == Constants.gameState.dragonTale)
            {
                // Unlike preBoss, this state always shows the boss line.
                spriteBatch.DrawString(spFont, bossName + ": " + bossSentence, new Vector2(128, 144), Color.White);
            }

            spriteBatch.End();

            base.Draw(gameTime);
        }

        /// <summary>
        /// Checks one weapon point against eight enemy lists in a fixed order and returns true
        /// after the first list that reports a hit, so one call affects at most one enemy.
        /// CheckWeaponCollision is trusted to apply the damage itself; this method only reacts when
        /// life has fallen to zero or below. It returns false when no list reports a hit.
        /// </summary>
        private bool CheckWeaponHits(Vector2 position)
        {
            ArrayList enemyArray = new ArrayList();
            enemyArray.Add(ghosts);
            enemyArray.Add(bats);
            enemyArray.Add(franks);
            enemyArray.Add(redGhosts);
            enemyArray.Add(bosses);
            enemyArray.Add(smallPumpkins);
            enemyArray.Add(cannonBalls);
            enemyArray.Add(dragons);

            // Each list is walked as LinkedList<CollisionObject>, so only members of
            // CollisionObject are used here.
            foreach (LinkedList<CollisionObject> list in enemyArray)
            {
                CollisionObject theEnemy = null;
                // The loop only records the hit enemy and breaks; removal happens after the loop,
                // so the list is never changed while it is being enumerated.
                foreach (CollisionObject temp in list)
                    if (temp.CheckWeaponCollision(position))
                    {
                        theEnemy = temp;
                        break;
                    }

                if (theEnemy != null)
                {
                    if (theEnemy.life <= 0)
                    {
                        if (Options.soundEffects)
                            explosionSound.Play();
                        // Centres a 40-pixel explosion on the enemy: half its size minus 20 on
                        // each axis.
                        Vector2 explosionPosition = theEnemy.position + new Vector2(theEnemy.realWidth / 2
                            - 20, theEnemy.realHeight / 2 - 20);
                        Explosion temp = new Explosion(explosionPosition);
                        // Marked as already sounded because the sound is played here, and only
                        // when Options.soundEffects is set.
                        temp.explosionSoundDone = true;
                        explosions.AddLast(temp);
                        list.Remove(theEnemy);
                        // Defeating Boss6 clears its scythes and moves to the closing dialogue.
                        if (theEnemy.GetType().Equals(typeof(Boss6)))
                        {
                            scythes.Clear();
                            gameState = Constants.gameState.dragonTale;
                        }
                    }
                    // A hit counts even when the enemy survives, so the caller learns that the
                    // weapon struck something.
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs once per update. It resets both animation states to standing, applies horizontal
        /// input or knockback, advances the hit timer, then either applies gravity and landing
        /// notes or continues a jump. Each move is tried on a copy of the wizard-sized rectangle
        /// and applied only when CheckCollision finds it free.
        /// </summary>
        private void MoveCharacter(GameTime gameTime)
        {
            wizardHorizontalState = (int)WizardHorizontalState.standing;
            wizardVerticalState = (int)WizardVerticalState.standing;

            // Uses only the millisecond part of the elapsed time, in seconds. A 16 ms frame gives
            // 0.016.
            float deltaT = gameTime.ElapsedGameTime.Milliseconds / 1000.0f;

            GamePadState gps = GamePad.GetState(player);

            Rectangle tempHeroRectangle = new Rectangle(0, 0, currentWizardTexture.Width, currentWizardTexture.Height);
            int horizontalSpeed;

            // Input is ignored during the first 0.4 s after a hit. disabledIndex == 0 means no hit
            // is active.
            if (disabledIndex == 0 || disabledIndex >= .4f)
            {
                if (gps.DPad.Left == ButtonState.Pressed
                    || gps.ThumbSticks.Left.X < -.5)
                {
                    heroDirection = (int)Direction.left;
                    // Speeds are cast to int, so fractions of a pixel are lost each frame. Only
                    // the X coordinate changes for this test.
                    horizontalSpeed = (int)(-HEROSPEED * deltaT);
                    tempHeroRectangle.X = (int)(heroPosition.X + horizontalSpeed);
                    tempHeroRectangle.Y = (int)heroPosition.Y;

                    if (!CheckCollision(tempHeroRectangle))
                    {
                        wizardHorizontalState = (int)WizardHorizontalState.walking;
                        heroPosition.X += horizontalSpeed;
                    }
                }
                else if (gps.DPad.Right == ButtonState.Pressed
                     || gps.ThumbSticks.Left.X > 0.5)
                {
                    heroDirection = (int)Direction.right;
                    horizontalSpeed = (int)(HEROSPEED * deltaT);
                    tempHeroRectangle.X = (int)(heroPosition.X + horizontalSpeed);
                    tempHeroRectangle.Y = (int)heroPosition.Y;

                    if (!CheckCollision(tempHeroRectangle))
                    {
                        wizardHorizontalState = (int)WizardHorizontalState.walking;
                        heroPosition.X += horizontalSpeed;
                    }
                }
            }
            else
            {
                // Knockback pushes the hero away from the way he faces at 500 pixels per second.
                // For example, a 16 ms frame moves him 8 pixels back while facing right.
                if (disabledIndex < .4f)
                    if (heroDirection == (int)Direction.right)
                    {
                        horizontalSpeed = (int)(-250.0f * 2 * deltaT /*s/ms*/);
                        tempHeroRectangle.X = (int)(heroPosition.X + horizontalSpeed);
                        tempHeroRectangle.Y = (int)heroPosition.Y;

                        if (!CheckCollision(tempHeroRectangle))
                        {
                            wizardHorizontalState = (int)WizardHorizontalState.walking;
                            heroPosition.X += horizontalSpeed;
                        }
                    }
                    else
                    {
                        horizontalSpeed = (int)(250.0f * 2 * deltaT /*s/ms*/);
                        tempHeroRectangle.X = (int)(heroPosition.X + horizontalSpeed);
                        tempHeroRectangle.Y = (int)heroPosition.Y;

                        if (!CheckCollision(tempHeroRectangle))
                        {
                            wizardHorizontalState = (int)WizardHorizontalState.walking;
                            heroPosition.X += horizontalSpeed;
                        }
                    }

            }

            // Once started elsewhere, the hit timer counts up in seconds and clears itself at 1.6,
            // which ends both the knockback window and the transparent drawing.
            if (disabledIndex > 0)
            {
                disabledIndex += deltaT;
                if (disabledIndex >= 1.6f)
                    disabledIndex = 0;
            }

            // lastSound keeps the previous frame's note, so a note plays only when the one under
            // the hero changes.
            lastSound = currentSound;

            // Gravity applies only when neither a jump nor a hover is running. A free downward
            // move means the hero is falling and counts as in the air.
            if (jumpIndex == 0 && hoverIndex == 0)
            {
                int verticalSpeed;
                bool tempFalling;                
                verticalSpeed = (int)(HEROGRAVITY * deltaT);
                tempHeroRectangle.X = (int)heroPosition.X;
                tempHeroRectangle.Y = (int)(heroPosition.Y + verticalSpeed);
                if (!CheckCollision(tempHeroRectangle))
                {
                    tempFalling = true;
                    heroPosition.Y += verticalSpeed;
                    wizardVerticalState = (int)WizardVerticalState.jumping;
                }
                else
                {
                    tempFalling = false;
                    // A blocked downward move means the hero is standing, and tempSound holds the
                    // note of the brick just hit. It stays null for bricks without a note and for
                    // moving bricks.
                    currentSound = tempSound;
                    if ((currentSound != null) && (currentSound != lastSound))
                    {
                        // currentMusicalString keeps the last four notes. For example, "abcd" plus
                        // a new 'e' becomes "bcde". CheckMusic runs when the string first reaches
                        // four notes and then after every new note.
                        if (currentMusicalString.Length < 4)
                        {
                            currentMusicalString += SoundToString(currentSound);
                            if (currentMusicalString.Length == 4)
                                CheckMusic(gameTime);
                        }
                        else
                        {
                            currentMusicalString = currentMusicalString.Substring(1, 3);
                            currentMusicalString += SoundToString(currentSound);
                            CheckMusic(gameTime);
                        }
                        currentSound.Play();
                    }
                }
                
                // A jump starts only from the ground, outside the knockback window, and only while
                // pressFlag is clear, so a held button does not start another jump from this
                // method.
                if (!tempFalling && gps.Buttons.A == ButtonState.Pressed
                    && (disabledIndex == 0 || disabledIndex >= .4f)
                    && !pressFlag)
                {

                        pressFlag = true;
                        // Clearing currentSound lets the note under the hero play again on the
                        // next landing, even on the same brick.
                        currentSound = null;
                    if(Options.soundEffects)
                        bounce.Play();
                    // A non-zero jumpIndex sends the next update into the rising branch below.
                    jumpIndex += deltaT;
                   

                }
            }
            else
            {
                // While hoverIndex is non-zero, this method moves the hero neither up nor down.
                if (hoverIndex == 0)
                {
                    wizardVerticalState = (int)WizardVerticalState.jumping;
                    int verticalSpeed;
                    // The hero rises at 600 pixels per second until jumpIndex reaches 0.38 s,
                    // which is about 228 pixels, or until a ceiling blocks him. Then jumpIndex
                    // returns to 0 and gravity resumes.
                    verticalSpeed = (int)(-300.0f * 2 * deltaT /*s/ms*/);
                    tempHeroRectangle.X = (int)heroPosition.X;
                    tempHeroRectangle.Y = (int)(heroPosition.Y + verticalSpeed);
                    if (!CheckCollision(tempHeroRectangle))
                    {
                        heroPosition.Y += verticalSpeed;

                        jumpIndex += deltaT;
                        if (jumpIndex >= 0.38f)
                            jumpIndex = 0.0f;
                    }
                    else
                    {
                        jumpIndex = 0.0f;
                    }
                }
            }
        }

        /// <summary>
        /// Maps a note effect to its letter by reference comparison. Any other effect, including
        /// highC and null, gives "q".
        /// </summary>
        private String SoundToString(SoundEffect sound)
        {
            if (sound == a)
            {
                return "a";
            }
            else if (sound == b)
            {
                return "b";
            }
            else if (sound == c)
            {
                return "c";
            }
            else if (sound == d)
            {
                return "d";
            }
            else if (sound == e)
            {
                return "e";
            }
            else if (sound == f)
            {
                return "f";
            }
            else if (sound == g)
            {
                return "g";
            }
            else
            {
                return "q";
            }
        }

        /// <summary>
        /// Tests the 3×3 block of grid cells starting at the cell that holds the rectangle's
        /// top-left corner, then the moving bricks, and returns on the first hit. Integer division
        /// truncates toward zero, so X = -10 still maps to column 0. As a side effect it resets
        /// tempSound and sets it to the note of the grid brick that was hit.
        /// </summary>
        private static bool CheckCollision(Rectangle tempHeroRectangle)
        {
            int floor = (tempHeroRectangle.Y / brickHeight);
            int col = (tempHeroRectangle.X / brickWidth);
            tempSound = null;
            for (int j = floor; j <= floor + 2; j++)
                for (int i = col; i <= col + 2; i++)
                {
                    // Cells outside the level are skipped and never count as solid.
                    if (i < 0 || i >= levelWidth)
                        continue;
                    if (j < 0 || j >= levelHeight)
                        continue;
                    if (theLevel[j, i] == 'X' || theLevel[j, i] == 'W'
                        || theLevel[j, i] == 'c' || theLevel[j, i] == 'd' || theLevel[j, i] == 'e'
                        || theLevel[j, i] == 'f' || theLevel[j, i] == 'g'
                        || theLevel[j, i] == 'a' || theLevel[j, i] == 'b' || theLevel[j, i] == 'q'
                        || theLevel[j, i] == 'm')
                    {
                        Rectangle tempBrick = new Rectangle(i * brickWidth, j * brickHeight, brickWidth,
                            brickHeight);

                        if (tempHeroRectangle.Intersects(tempBrick))
                        {
                            // 'X', 'W' and 'm' bricks block movement but leave tempSound null; 'q'
                            // maps to highC.
                            if (theLevel[j, i] == 'a')
                                tempSound = a;
                            else if (theLevel[j, i] == 'b')
                                tempSound = b;
                            else if (theLevel[j, i] == 'c')
                                tempSound = c;
                            else if (theLevel[j, i] == 'd')
                                tempSound = d;
                            else if (theLevel[j, i] == 'e')
                                tempSound = e;
                            else if (theLevel[j, i] == 'f')
                                tempSound = f;
                            else if (theLevel[j, i] == 'g')
                                tempSound = g;
                            else if (theLevel[j, i] == 'q')
                                tempSound = highC;
                        
                            return true;
                        }
                    }


                }
            // Only reached when no grid brick was hit. A moving brick hit by a rectangle lower
            // than the hero's current position, as in a gravity test, attaches the hero so he can
            // ride it.
            foreach (MovingBrick temp in movingBricks)
            {
                if (temp.CheckHeroCollision(tempHeroRectangle))
                {
                    if (tempHeroRectangle.Y > heroPosition.Y)
                        temp.heroAttached = true;
                    else
                        temp.heroAttached = false;
                    return true;
                }
                else
                {
                    // Bricks checked before a hit are detached; bricks after the hit are not
                    // visited and keep their earlier flag.
                    temp.heroAttached = false;
                }
            }
            return false;
        }

    }
}
