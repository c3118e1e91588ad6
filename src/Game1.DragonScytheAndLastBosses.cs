/*
 * Defines the final bosses and their weapons: a dragon whose timed flame burst hurts the hero on
 * pixel overlap, scythes that orbit and spin, a walking boss that shoots, and a reaper ringed by
 * eight scythes. Each object is driven by Update, which advances timers from ElapsedGameTime, and
 * by Draw, which turns world positions into screen positions by adding wizardCenter minus
 * heroPosition and skips anything outside screenRectangle. Hits are found in two stages: a
 * rectangle intersection first, then a pixel-by-pixel test against the wizard's collision colors,
 * where hero facing and boss angle mirror the sample coordinates. Shared game state read here
 * includes heroPosition, heroDirection and bossDialogueOver, and Boss5 and Boss6 append to the
 * spaceFires and scythes lists.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace CrazyWizard
{
    public partial class Game1 : Microsoft.Xna.Framework.DrawableGameComponent
    {
        #region oh no my class

        private partial class Dragon : FrankenStein
        {
            // when the boss fires
            protected bool fire = false;
            /// <summary>
            /// Seconds each flame frame stays up; with five frames, one burst lasts about 0.5 s.
            /// </summary>
            float fireFrameChangeTime = 0.1f;
            /// <summary>
            /// Seconds gathered toward the next flame frame. It is reset to 0 rather than reduced,
            /// so any overshoot past 0.1 s is dropped.
            /// </summary>
            float fireFrameIndex = 0;
            /// <summary>
            /// Current flame frame, from 1 to 5; SwitchFireFrames sets it back to 1 when a burst
            /// ends.
            /// </summary>
            int fireFrame = 1;
            // flame attributes
            int flameX = 200;
            /// <summary>
            /// Gap from the dragon's top edge down to the flame's top edge. flameX above also
            /// serves as the flame's width in both the hit box and the drawn box.
            /// </summary>
            int flameY = 30;
            /// <summary>
            /// Flame box height in pixels; it is also the divisor that scales a box row to a flame
            /// texture row.
            /// </summary>
            protected int flameHeight = 100;

            /// <summary>
            /// This texture and the color array below must always change together, because the
            /// collision test indexes the color array with this texture's width and height.
            /// </summary>
            Texture2D currentFireTexture = flame1Texture;
            Color[] currentFireColor = flame1Color;

            /// <summary>
            /// Sets the dragon's stats and its ten animation textures; the sprite sits 10 pixels
            /// below the given position and starts at full life of 3.
            /// </summary>
            public Dragon(Vector2 position) :
                base(position)
            {
                this.position.Y += 10;

                life = 3;
                maxLife = life;
                lifeLoss = 5;

                // Box size in pixels that drawing and sampling scale the textures to, whatever
                // size the textures are.
                realWidth = 150;
                realHeight = 70;

                // collisionTexture stays dragon1Texture while currentTexture cycles through the
                // ten frames.
                currentTexture = dragon1Texture;
                collisionColor = dragonColor;
                collisionTexture = dragon1Texture;

                texture1 = dragon1Texture;
                texture2 = dragon2Texture;
                texture3 = dragon3Texture;
                texture4 = dragon4Texture;
                texture5 = dragon5Texture;
                texture6 = dragon6Texture;
                texture7 = dragon7Texture;
                texture8 = dragon8Texture;
                texture9 = dragon9Texture;
                texture10 = dragon10Texture;
            }

            /// <summary>
            /// The flame box starts at position.X + realWidth and extends right when angle is 0;
            /// otherwise it ends at position.X and extends left. In both cases it is flameX wide
            /// and flameY below the top. A flame hit returns true at once; in every other case the
            /// result comes from FrankenStein's own check.
            /// </summary>
            override internal bool CheckHeroCollision(Rectangle heroRectangle)
            {
                Rectangle flameRectangle;
                if (angle == 0)
                    flameRectangle = new Rectangle((int)(position.X + realWidth), (int)(position.Y + flameY), flameX, flameHeight);
                else
                    flameRectangle = new Rectangle((int)(position.X - flameX), (int)(position.Y + flameY), flameX, flameHeight);

                // Only fire frames 1 to 5 count, and fireFrame never leaves 1..5. The flame hits
                // only while it is drawn, that is while fire is set.
                if (fire && (fireFrame >= 1 && fireFrame <= 5) && flameRectangle.Intersects(heroRectangle))
                {
                    // Flame box top-left minus the hero's position, so adding a box offset gives
                    // the wizard-texture pixel under it. Example: box at (500, 230), hero at (480,
                    // 200) gives (20, 30), and box row 0 lands on wizard row 30.
                    Vector2 difference;
                    if (angle == 0)
                        difference = position - heroPosition + new Vector2(realWidth, flameY);
                    else
                        difference = position - heroPosition + new Vector2(-flameX, flameY);
                    // Tests every pixel of the 200 by 100 box, up to 20,000 checks, and stops at
                    // the first opaque pair.
                    for (int heightCounter = 0; heightCounter < flameHeight; heightCounter++)
                    {
                        for (int widthCounter = 0; widthCounter < flameX; widthCounter++)
                        {
                            int heightIndex = (int)(heightCounter + difference.Y);

                            int widthIndex;
                            // The four branches choose how a flame column maps to a wizard column,
                            // based on hero facing and dragon angle. In the mixed cases the column
                            // is counted from the far edge of the flame or of the wizard, so
                            // widthCounter runs backwards across the wizard.
                            if (heroDirection == (int)Direction.right && angle == 0)
                                widthIndex = (int)(widthCounter + difference.X);
                            else if (heroDirection == (int)Direction.left && angle == (float)Math.PI)
                                widthIndex = (int)(-difference.X - flameX + widthCounter + wizardTexture1.Width);
                            else if (heroDirection == (int)Direction.right)
                            {
                                widthIndex = (int)(flameX - widthCounter + difference.X);
                            }
                            else
                                widthIndex = (int)(wizardTexture1.Width - widthCounter - difference.X);

                            // Flame pixels outside the wizard texture can't touch the hero and are
                            // skipped; this also keeps the wizardColor index in range.
                            if (!(heightIndex < 0 || heightIndex >= wizardTexture1.Height
                                || widthIndex < 0 || widthIndex >= wizardTexture1.Width))
                            {
                                // Integer scaling from box pixel to texture pixel: row =
                                // heightCounter * textureHeight / flameHeight, times texture
                                // width, plus the scaled column. For a 50-pixel-wide texture,
                                // widthCounter 100 of 200 reads column 25.
                                Color fireColor = currentFireColor[heightCounter * currentFireTexture.Height / flameHeight * currentFireTexture.Width + widthCounter * currentFireTexture.Width / flameX];

                                // wizardTexture1's size and wizardColor serve for every hero
                                // frame.
                                Color wizardColor = Game1.wizardColor[heightIndex * wizardTexture1.Width + widthIndex];
                                // A hit needs both pixels to be not fully transparent.
                                if (!(fireColor.A == 0 || wizardColor.A == 0))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
                // Reached when no burst is running or no flame pixel overlaps the hero.
                return base.CheckHeroCollision(heroRectangle);
            }

            /// <summary>
            /// The running burst is advanced before base.Update, and a new burst may start after
            /// it, so a burst begun this update shows frame 1 until the next update. A burst starts
            /// whenever the inherited changeCounter lies in [0.1, 0.5] and none is running; if the
            /// counter is still in that window when a burst ends, the next update starts another.
            /// </summary>
            override internal void Update(GameTime gameTime)
            {
                if (fire)
                    SwitchFireFrames(gameTime);

                base.Update(gameTime);

                if (changeCounter >= 0.1 && changeCounter <= 0.5 && !fire)
                    fire = true;
            }

            /// <summary>
            /// Steps the flame through frames 1 to 5, one step per fireFrameChangeTime, then
            /// returns it to frame 1 and clears fire, which ends the burst. At 16 ms per update the
            /// index reaches 0.112 after 7 updates, so one frame lasts about 7 updates and a burst
            /// about 35.
            /// </summary>
            internal void SwitchFireFrames(GameTime gameTime)
            {
                // Milliseconds is only the millisecond part of ElapsedGameTime, so whole seconds
                // of a very long frame are not counted; every timer in this file uses the same
                // pattern.
                float elapsedTime = gameTime.ElapsedGameTime.Milliseconds / 1000.0f;
                fireFrameIndex += elapsedTime;
                if (fireFrameIndex >= fireFrameChangeTime)
                {
                    fireFrameIndex = 0;
                    // If fireFrame is outside 1..5, no case matches and the flame stays as it is.
                    switch (fireFrame)
                    {
                        case 1:
                            currentFireTexture = flame2Texture;
                            currentFireColor = flame2Color;
                            fireFrame++;
                            break;
                        case 2:
                            currentFireTexture = flame3Texture;
                            currentFireColor = flame3Color;
                            fireFrame++;
                            break;
                        case 3:
                            currentFireTexture = flame4Texture;
                            currentFireColor = flame4Color;
                            fireFrame++;
                            break;
                        case 4:
                            currentFireTexture = flame5Texture;
                            currentFireColor = flame5Color;
                            fireFrame++;
                            break;
                        case 5:
                            currentFireTexture = flame1Texture;
                            currentFireColor = flame1Color;
                            fireFrame = 1;
                            fire = false;
                            break;
                    }
                }

            }

            /// <summary>
            /// Cycles body textures 1 to 10 at 0.05 s per step, a 0.5 s loop, wrapping from 10 to
            /// 1. If currentFrame is outside 1..10, the animation stays on its current texture.
            /// </summary>
            override internal void SwitchFrames(GameTime gameTime)
            {
                float elapsedTime = gameTime.ElapsedGameTime.Milliseconds / 1000.0f;
                frameChangeCounter += elapsedTime;
                if (frameChangeCounter >= 0.05f)
                {
                    frameChangeCounter = 0;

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
                            currentTexture = texture4;
                            currentFrame++;
                            break;
                        case 4:
                            currentTexture = texture5;
                            currentFrame++;
                            break;
                        case 5:
                            currentTexture = texture6;
                            currentFrame++;
                            break;
                        case 6:
                            currentTexture = texture7;
                            currentFrame++;
                            break;
                        case 7:
                            currentTexture = texture8;
                            currentFrame++;
                            break;
                        case 8:
                            currentTexture = texture9;
                            currentFrame++;
                            break;
                        case 9:
                            currentTexture = texture10;
                            currentFrame++;
                            break;
                        case 10:
                            currentTexture = texture1;
                            currentFrame = 1;
                            break;
                    }
                }

            }

            /// <summary>
            /// Draws the body and, during a burst, the flame, both tinted half transparent while
            /// damaged.
            /// </summary>
            override internal void Draw(SpriteBatch spriteBatch)
            {

                // Adding wizardCenter - heroPosition turns a world position into a screen position
                // with the hero at wizardCenter.
                Vector2 difference = wizardCenter - heroPosition;
                // The body's box on screen; drawing is skipped when it misses the screen.
                Rectangle metalRectangle = new Rectangle((int)(position.X + difference.X), (int)(position.Y + difference.Y), realWidth, realHeight);
                if (metalRectangle.Intersects(screenRectangle))
                {
                    Color color = Color.White;
                    if (state == (int)States.damaged)
                    {
                        // Half alpha while damaged, so the dragon looks dimmed.
                        color = new Color(255, 255, 255, 127);
                    }

                    // The body is flipped when angle is 0, while the flame below is flipped when
                    // angle is not 0, so the two textures are mirrored under opposite angles.
                    if (angle == 0)
                        spriteBatch.Draw(currentTexture, metalRectangle, null, color, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                    else
                        spriteBatch.Draw(currentTexture, metalRectangle, null, color, 0, Vector2.Zero, SpriteEffects.None, 0);

                    // Same flame box as in CheckHeroCollision, moved into screen space.
                    Rectangle fireRectangle;
                    if (angle == 0)
                        fireRectangle = new Rectangle((int)(position.X + difference.X + realWidth), (int)(position.Y + flameY + difference.Y), flameX, flameHeight);
                    else
                        fireRectangle = new Rectangle((int)(position.X + difference.X - flameX), (int)(position.Y + flameY + difference.Y), flameX, flameHeight);

                    // The flame is drawn only while fire is set, which is also the only time it
                    // can hit.
                    if (fire)
                    {
                        if (angle == 0)
                            spriteBatch.Draw(currentFireTexture, fireRectangle, null, color, 0, Vector2.Zero, SpriteEffects.None, 0);
                        else
                            spriteBatch.Draw(currentFireTexture, fireRectangle, null, color, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                    }
                }
            }
        }

        /// <summary>
        /// A blade that orbits a center point and spins on its own axis; position is the blade's
        /// center both when drawn and when tested for hits.
        /// </summary>
        private class Scythe : CollisionObject
        {
            /// <summary>
            /// Orbit center; Boss6 moves it every update.
            /// </summary>
            internal Vector2 center;

            /// <summary>
            /// Seconds gathered toward the next rotation step.
            /// </summary>
            float rotateIndex = 0;
            /// <summary>
            /// Spin angle in radians, starting at a random value in [0, 2π); it rotates both the
            /// drawn sprite and the collision sampling.
            /// </summary>
            float smallAngle = (float)(random.NextDouble() * 2 * Math.PI);
            /// <summary>
            /// Orbit angle, random at first; Boss6 overwrites it after construction.
            /// </summary>
            internal float bigAngle = (float)(random.NextDouble() * 2 * Math.PI);
            /// <summary>
            /// Orbit radius in pixels; Boss6 changes it while the scythes sweep.
            /// </summary>
            internal float radius = 100f;

            /// <summary>
            /// Seconds per rotation step. At most one step is taken per update and the rest is
            /// dropped, so at 16 ms per update the scythe steps once every update.
            /// </summary>
            float rotateTime = 0.01f;

            /// <summary>
            /// Places the scythe on its orbit from the random bigAngle. A bigAngle set after
            /// construction takes effect only when Update next recomputes position.
            /// </summary>
            public Scythe(Vector2 position)
            {
                lifeLoss = 5;

                center = position;

                currentTexture = scytheTexture;
                collisionTexture = scytheTexture;

                // Box size in pixels from constants, used for drawing and for collision sampling.
                realWidth = SCYTHEWIDTH;
                realHeight = SCYTHEHEIGHT;

                collisionColor = scytheColor;

                this.position = center + radius * new Vector2((float)Math.Cos(bigAngle), (float)Math.Sin(bigAngle));
            }

            /// <summary>
            /// Advances spin and orbit by fixed steps and recomputes position from center, radius
            /// and bigAngle, so changes to center or radius show up at the next step.
            /// </summary>
            internal override void Update(GameTime gameTime)
            {
                float elapsedTime = gameTime.ElapsedGameTime.Milliseconds / 1000.0f;

                rotateIndex += elapsedTime;

                if (rotateIndex >= rotateTime)
                {
                    rotateIndex = 0;
                    // Spin advances 0.2 rad per step; the orbit advances 0.05 rad per step.
                    smallAngle += 0.2f;
                    bigAngle += 0.05f;

                    // Keeps both angles in [0, 2π). One subtraction is enough because each step
                    // adds far less than 2π.
                    if (smallAngle >= 2 * Math.PI)
                        smallAngle -= (float)(2 * Math.PI);
                    if (bigAngle >= 2 * Math.PI)
                        bigAngle -= (float)(2 * Math.PI);

                    // Y grows downward on screen, so bigAngle π/2 with radius 100 puts the scythe
                    // 100 pixels below its center.
                    position = center + radius * new Vector2((float)Math.Cos(bigAngle), (float)Math.Sin(bigAngle));

                }
            }

            /// <summary>
            /// The origin is the texture center, so the blade's center is drawn at position and
            /// spun by smallAngle; it is drawn half transparent while damaged.
            /// </summary>
            internal override void Draw(SpriteBatch spriteBatch)
            {
                Vector2 difference = wizardCenter - heroPosition;
                Rectangle metalRectangle = new Rectangle((int)(position.X + difference.X), (int)(position.Y + difference.Y), realWidth, realHeight);
                if (metalRectangle.Intersects(screenRectangle))
                {
                    if (state == (int)States.damaged)
                    {
                        spriteBatch.Draw(currentTexture, metalRectangle, null, new Color(255, 255, 255, 127), smallAngle,
                            new Vector2(currentTexture.Width / 2, currentTexture.Height / 2), SpriteEffects.None, 0);
                    }
                    else
                    {
                        spriteBatch.Draw(currentTexture, metalRectangle, null, Color.White, smallAngle,
                            new Vector2(currentTexture.Width / 2, currentTexture.Height / 2), SpriteEffects.None, 0);
                    }
                }
            }

            /// <summary>
            /// An unrotated box centered on position rejects most cases quickly. Each box pixel is
            /// then rotated by smallAngle about the center to find the wizard pixel under it. There
            /// is no base-class fallback.
            /// </summary>
            internal override bool CheckHeroCollision(Rectangle heroRectangle)
            {
                Rectangle thisRectangle = new Rectangle((int)(position.X - realWidth / 2), (int)(position.Y - realHeight / 2), realWidth, realHeight);
                if (thisRectangle.Intersects(heroRectangle))
                {
                    Vector2 difference = position - heroPosition;
                    for (int heightCounter = 0; heightCounter < realHeight; heightCounter++)
                    {
                        for (int widthCounter = 0; widthCounter < realWidth; widthCounter++)
                        {
                            // Offset from the blade's center; in a 40-pixel-wide box, widthCounter
                            // 0 gives -20.
                            int heightTemp = heightCounter - realHeight / 2;
                            int widthTemp = widthCounter - realWidth / 2;
                            // Rotates offset (w, h) by smallAngle: x = w cos − h sin and y = w sin
                            // + h cos. It then adds position − heroPosition to land in
                            // wizard-texture space. At smallAngle π/2, offset (10, 0) becomes (0,
                            // 10), ten pixels below the center.
                            int heightIndex = (int)(widthTemp * Math.Sin(smallAngle) + heightTemp * Math.Cos(smallAngle) + difference.Y);
                            int widthIndex;
                            // For a hero facing left, the column is measured from the wizard
                            // texture's right edge.
                            if (heroDirection == (int)Direction.right)
                                widthIndex = (int)(widthTemp * Math.Cos(smallAngle) - heightTemp * Math.Sin(smallAngle) + difference.X);
                            else
                                widthIndex = (int)(Game1.wizardTexture1.Width - ((widthTemp * Math.Cos(smallAngle) - heightTemp * Math.Sin(smallAngle)) + difference.X));

                            // Pixels outside the wizard texture are skipped, which keeps the
                            // wizardColor index in range.
                            if (!(heightIndex < 0 || heightIndex >= wizardTexture1.Height
                                || widthIndex < 0 || widthIndex >= wizardTexture1.Width))
                            {
                                // The blade color is sampled at the unrotated box pixel scaled to
                                // the texture; rotation only changes which wizard pixel that color
                                // is compared with.
                                Color metalColor = this.collisionColor[heightCounter * this.collisionTexture.Height / realHeight * this.collisionTexture.Width + widthCounter * this.collisionTexture.Width / realWidth];

                                Color wizardColor = Game1.wizardColor[heightIndex * wizardTexture1.Width + widthIndex];
                                if (!(metalColor.A == 0 || wizardColor.A == 0))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
                // No opaque pair was found.
                return false;
            }

        }

        /// <summary>
        /// A boss that walks toward the hero along X, fires a SpaceFire about every half second,
        /// and loops six frames. Boss6 builds on its constructor, ChangeDirection and Draw.
        /// </summary>
        private class Boss5 : FrankenStein
        {
            // textures
            protected Texture2D texture4, texture5, texture6;
            /// <summary>
            /// Seconds between shots.
            /// </summary>
            float fireLifeTime = 0.5f;
            /// <summary>
            /// Seconds gathered toward the next shot.
            /// </summary>
            float fireLifeIndex = 0;

            /// <summary>
            /// realWidth is not set here, so it keeps the inherited value. The boss starts facing
            /// left (angle π), 2 pixels below the given position, at 200 life.
            /// </summary>
            public Boss5(Vector2 position) :
                base(position)
            {
                speed = 120;

                realHeight = 155;

                range = 10000;

                lifeDamage = 2;

                lifeLoss = 8;

                texture1 = fireMonster1Texture;
                texture2 = fireMonster2Texture;
                texture3 = fireMonster3Texture;
                texture4 = fireMonster4Texture;
                texture5 = fireMonster5Texture;
                texture6 = fireMonster6Texture;

                collisionColor = fireMonsterColor;
                collisionTexture = this.texture1;
                currentTexture = this.texture1;

                maxLife = 200;
                life = maxLife;

                // π is the same value ChangeDirection picks when the hero is to the left.
                angle = (float)Math.PI;

                this.position.Y += 2;
            }

            /// <summary>
            /// Six frames at 0.05 s each, a 0.3 s loop that wraps from 6 to 1.
            /// </summary>
            internal override void SwitchFrames(GameTime gameTime)
            {
                float elapsedTime = gameTime.ElapsedGameTime.Milliseconds / 1000.0f;
                frameChangeCounter += elapsedTime;
                if (frameChangeCounter >= 0.05f)
                {
                    frameChangeCounter = 0;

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
                            currentTexture = texture4;
                            currentFrame++;
                            break;
                        case 4:
                            currentTexture = texture5;
                            currentFrame++;
                            break;
                        case 5:
                            currentTexture = texture6;
                            currentFrame++;
                            break;
                        case 6:
                            currentTexture = texture1;
                            currentFrame = 1;
                            break;
                    }
                }

            }

            /// <summary>
            /// Faces the hero by X alone and does not read gameTime. A hero at exactly the same X
            /// gives angle 0.
            /// </summary>
            virtual protected void ChangeDirection(GameTime gameTime)
            {
                if (Game1.heroPosition.X < position.X)
                {
                    angle = (float)Math.PI;
                }
                else
                    angle = 0;
            }

            /// <summary>
            /// base.Update is not called; this method replaces it. Until bossDialogueOver is set
            /// only Flashing runs, so the boss stays still but can still flash.
            /// </summary>
            override internal void Update(GameTime gameTime)
            {
                float elapsedTime = gameTime.ElapsedGameTime.Milliseconds / 1000.0f;

                if (Game1.bossDialogueOver)
                {
                    ChangeDirection(gameTime);

                    // Within 5 pixels of the hero horizontally, the boss does not move.
                    if (Math.Abs(Game1.heroPosition.X - position.X) > 5)
                        MoveObject(gameTime);

                    fireLifeIndex += elapsedTime;
                    // Strict >, so at 16 ms per update a shot fires on the 32nd update (0.512 s),
                    // and the timer then restarts from 0.
                    if (fireLifeIndex > fireLifeTime)
                    {
                        fireLifeIndex = 0;
                        FireWeapon();
                    }

                    SwitchFrames(gameTime);
                }
                Flashing(gameTime);

            }

            /// <summary>
            /// Adds a shot at the boss's current position, but only while fewer than 100 shots are
            /// alive, which caps the number on screen.
            /// </summary>
            virtual internal void FireWeapon()
            {
                // When 100 shots exist, this shot is dropped rather than queued.
                if (spaceFires.Count < 100)
                    spaceFires.AddLast(new SpaceFire(position));
            }

            /// <summary>
            /// Draws the body only, flipped when angle is 0 and half transparent while damaged.
            /// </summary>
            internal override void Draw(SpriteBatch spriteBatch)
            {
                Vector2 difference = wizardCenter - heroPosition;
                Rectangle metalRectangle = new Rectangle((int)(position.X + difference.X), (int)(position.Y + difference.Y), realWidth, realHeight);

                if (metalRectangle.Intersects(screenRectangle))
                {
                    Color color = Color.White;
                    if (state == (int)States.damaged)
                    {
                        color = new Color(255, 255, 255, 127);
                    }


                    if (angle == 0)
                        spriteBatch.Draw(currentTexture, metalRectangle, null, color, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                    else
                        spriteBatch.Draw(currentTexture, metalRectangle, null, color, 0, Vector2.Zero, SpriteEffects.None, 0);
                }


            }
        }

        /// <summary>
        /// A reaper ringed by eight scythes. For 15 s it walks toward the hero with the ring at
        /// radius 80. For the next 5 s it stands still while the ring widens to 550 and shrinks
        /// back. It fires no shots and loops a 54-step animation over eight textures.
        /// </summary>
        private class Boss6 : Boss5
        {
            Texture2D texture7, texture8;


            /// <summary>
            /// True while the boss walks; false during the scythe sweep.
            /// </summary>
            bool normalMode = true;
            /// <summary>
            /// Whether the ring is still widening. It is set when a sweep starts and cleared at the
            /// halfway point.
            /// </summary>
            bool goingUp = true;
            /// <summary>
            /// Length of the walking phase in seconds; specialTime below is the length of the
            /// sweep.
            /// </summary>
            float normalTime = 15;
            float specialTime = 5;
            /// <summary>
            /// Seconds spent in the current mode. It is reset to 0 at each switch, so any overshoot
            /// is dropped.
            /// </summary>
            float modeIndex = 0;
            /// <summary>
            /// Bounds of the ring radius during a sweep.
            /// </summary>
            const float MAXRADIUS = 550f;
            const float MINRADIUS = 80f;

            /// <summary>
            /// The base constructor first applies Boss5's stats (speed 120, range, angle π, Y + 2)
            /// and fireMonster textures; this constructor then replaces the size, textures, color
            /// and lifeDamage. lifeLoss 8 is kept from Boss5.
            /// </summary>
            public Boss6(Vector2 position) :
                base(position)
            {
                maxLife = 200;
                life = maxLife;

                range = 10000;

                realWidth = 110;
                realHeight = 121;

                texture1 = reaper1Texture;
                texture2 = reaper2Texture;
                texture3 = reaper3Texture;
                texture4 = reaper4Texture;
                texture5 = reaper5Texture;
                texture6 = reaper6Texture;
                texture7 = reaper7Texture;
                texture8 = reaper8Texture;

                collisionColor = reaperColor;
                collisionTexture = this.texture1;
                currentTexture = this.texture1;

                lifeDamage = 3;

                // Integer halves: 110 / 2 = 55 and 121 / 2 = 60, so the center is (55, 60) from
                // the top-left corner.
                Vector2 center = position + new Vector2(realWidth / 2, realHeight / 2);
                // Eight scythes at multiples of π/4, evenly spaced 45° apart. Their random
                // starting angles are overwritten here.
                Scythe scythe1 = new Scythe(center);
                scythe1.bigAngle = 0;
                Scythe scythe2 = new Scythe(center);
                scythe2.bigAngle = (float)Math.PI / 2;
                Scythe scythe3 = new Scythe(center);
                scythe3.bigAngle = (float)Math.PI;
                Scythe scythe4 = new Scythe(center);
                scythe4.bigAngle = (float)Math.PI * 3 / 2;
                Scythe scythe5 = new Scythe(center);
                scythe5.bigAngle = (float)Math.PI / 4;
                Scythe scythe6 = new Scythe(center);
                scythe6.bigAngle = (float)Math.PI * 3 / 4;
                Scythe scythe7 = new Scythe(center);
                scythe7.bigAngle = (float)Math.PI * 5 / 4;
                Scythe scythe8 = new Scythe(center);
                scythe8.bigAngle = (float)Math.PI * 7 / 4;

                // The scythes go into the shared scythes list, and the boss reaches them only
                // through that list afterwards.
                scythes.AddLast(scythe1);
                scythes.AddLast(scythe2);
                scythes.AddLast(scythe3);
                scythes.AddLast(scythe4);
                scythes.AddLast(scythe5);
                scythes.AddLast(scythe6);
                scythes.AddLast(scythe7);
                scythes.AddLast(scythe8);

                // Sets the radius on every scythe in the list, not only the eight added here.
                foreach (Scythe scythe in scythes)
                {
                    scythe.radius = MINRADIUS;
                }
            }

            /// <summary>
            /// Empty, so this boss never adds to spaceFires.
            /// </summary>
            override internal void FireWeapon() { }

            /// <summary>
            /// Nothing runs, not even Flashing, until bossDialogueOver is set.
            /// </summary>
            override internal void Update(GameTime gameTime)
            {
                if (Game1.bossDialogueOver)
                {
                    float elapsedTime = gameTime.ElapsedGameTime.Milliseconds / 1000.0f;

                    foreach (Scythe scythe in scythes)
                    {
                        // The ring center follows the boss center every update. Each Scythe's own
                        // Update turns center and radius into its position.
                        scythe.center = position + new Vector2(realWidth / 2, realHeight / 2);
                    }


                    modeIndex += elapsedTime;
                    // On switching into the sweep, the same update takes the sweep branch with
                    // modeIndex 0, which gives radius 80.
                    if (normalMode && modeIndex >= normalTime)
                    {
                        normalMode = false;
                        modeIndex = 0;
                        goingUp = true;
                    }
                    else if (!normalMode && modeIndex >= specialTime)
                    {
                        // When the sweep ends, the ring snaps back to MINRADIUS and the boss
                        // resumes walking.
                        normalMode = true;
                        modeIndex = 0;

                        foreach (Scythe scythe in scythes)
                        {
                            scythe.radius = MINRADIUS;
                        }
                    }

                    // In walking mode the boss turns and moves as Boss5 does; during a sweep it
                    // neither turns nor moves.
                    if (normalMode)
                    {
                        ChangeDirection(gameTime);

                        if (Math.Abs(position.X - Game1.heroPosition.X) > 5)
                            MoveObject(gameTime);
                    }
                    else
                    {
                        // The ring turns from widening to shrinking at 2.5 s, half of specialTime.
                        if (modeIndex >= specialTime / 2)
                        {
                            goingUp = false;
                        }

                        float newRadius;
                        if (goingUp)
                        {
                            // Linear growth: 80 + 470 * t * 2 / 5. For example, t = 1.25 gives 315
                            // and t = 2.5 gives 550.
                            newRadius = MINRADIUS + (MAXRADIUS - MINRADIUS) * modeIndex * 2 / specialTime;
                        }
                        else
                        {
                            // Linear shrink: t = 2.5 gives 550, t = 3.75 gives 315 and t = 5 gives
                            // 80. The mode check above ends the sweep at t ≥ 5, so the radius
                            // stays within [80, 550].
                            newRadius = MINRADIUS + (MAXRADIUS - MINRADIUS) * (specialTime - modeIndex) * 2 / specialTime;
                        }

                        foreach (Scythe scythe in scythes)
                        {
                            scythe.radius = newRadius;
                        }
                    }
                    // Unlike in Boss5, flashing here runs only after the dialogue is over.
                    Flashing(gameTime);

                    SwitchFrames(gameTime);
                }

            }

            /// <summary>
            /// 54 steps at 0.05 s each make a 2.7 s loop. Textures 1 to 8 are held for 6, 5, 5, 9,
            /// 5, 8, 8 and 8 steps; texture4, for example, stays up for 0.45 s. Step 54 wraps to 1.
            /// </summary>
            internal override void SwitchFrames(GameTime gameTime)
            {
                float elapsedTime = gameTime.ElapsedGameTime.Milliseconds / 1000.0f;
                frameChangeCounter += elapsedTime;
                if (frameChangeCounter >= 0.05f)
                {
                    frameChangeCounter = 0;

                    switch (currentFrame)
                    {
                        case 1:
                            currentTexture = texture1;
                            currentFrame++;
                            break;
                        case 2:
                            currentTexture = texture1;
                            currentFrame++;
                            break;
                        case 3:
                            currentTexture = texture1;
                            currentFrame++;
                            break;
                        case 4:
                            currentTexture = texture1;
                            currentFrame++;
                            break;
                        case 5:
                            currentTexture = texture1;
                            currentFrame++;
                            break;
                        case 6:
                            currentTexture = texture1;
                            currentFrame++;
                            break;

                        case 7:
                            currentTexture = texture2;
                            currentFrame++;
                            break;
                        case 8:
                            currentTexture = texture2;
                            currentFrame++;
                            break;
                        case 9:
                            currentTexture = texture2;
                            currentFrame++;
                            break;
                        case 10:
                            currentTexture = texture2;
                            currentFrame++;
                            break;
                        case 11:
                            currentTexture = texture2;
                            currentFrame++;
                            break;

                        case 12:
                            currentTexture = texture3;
                            currentFrame++;
                            break;
                        case 13:
                            currentTexture = texture3;
                            currentFrame++;
                            break;
                        case 14:
                            currentTexture = texture3;
                            currentFrame++;
                            break;
                        case 15:
                            currentTexture = texture3;
                            currentFrame++;
                            break;
                        case 16:
                            currentTexture = texture3;
                            currentFrame++;
                            break;

                        case 17:
                            currentTexture = texture4;
                            currentFrame++;
                            break;
                        case 18:
                            currentTexture = texture4;
                            currentFrame++;
                            break;
                        case 19:
                            currentTexture = texture4;
                            currentFrame++;
                            break;
                        case 20:
                            currentTexture = texture4;
                            currentFrame++;
                            break;
                        case 21:
                            currentTexture = texture4;
                            currentFrame++;
                            break;
                        case 22:
                            currentTexture = texture4;
                            currentFrame++;
                            break;
                        case 23:
                            currentTexture = texture4;
                            currentFrame++;
                            break;
                        case 24:
                            currentTexture = texture4;
                            currentFrame++;
                            break;
                        case 25:
                            currentTexture = texture4;
                            currentFrame++;
                            break;

                        case 26:
                            currentTexture = texture5;
                            currentFrame++;
                            break;
                        case 27:
                            currentTexture = texture5;
                            currentFrame++;
                            break;
                        case 28:
                            currentTexture = texture5;
                            currentFrame++;
                            break;
                        case 29:
                            currentTexture = texture5;
                            currentFrame++;
                            break;
                        case 30:
                            currentTexture = texture5;
                            currentFrame++;
                            break;

                        case 31:
                            currentTexture = texture6;
                            currentFrame++;
                            break;
                        case 32:
                            currentTexture = texture6;
                            currentFrame++;
                            break;
                        case 33:
                            currentTexture = texture6;
                            currentFrame++;
                            break;
                        case 34:
                            currentTexture = texture6;
                            currentFrame++;
                            break;
                        case 35:
                            currentTexture = texture6;
                            currentFrame++;
                            break;
                        case 36:
                            currentTexture = texture6;
                            currentFrame++;
                            break;
                        case 37:
                            currentTexture = texture6;
                            currentFrame++;
                            break;
                        case 38:
                            currentTexture = texture6;
                            currentFrame++;
                            break;

                        case 39:
                            currentTexture = texture7;
                            currentFrame++;
                            break;
                        case 40:
                            currentTexture = texture7;
                            currentFrame++;
                            break;
                        case 41:
                            currentTexture = texture7;
                            currentFrame++;
                            break;
                        case 42:
                            currentTexture = texture7;
                            currentFrame++;
                            break;
                        case 43:
                            currentTexture = texture7;
                            currentFrame++;
                            break;
                        case 44:
                            currentTexture = texture7;
                            currentFrame++;
                            break;
                        case 45:
                            currentTexture = texture7;
                            currentFrame++;
                            break;
                        case 46:
                            currentTexture = texture7;
                            currentFrame++;
                            break;

                        case 47:
                            currentTexture = texture8;
                            currentFrame++;
                            break;
                        case 48:
                            currentTexture = texture8;
                            currentFrame++;
                            break;
                        case 49:
                            currentTexture = texture8;
                            currentFrame++;
                            break;
                        case 50:
                            currentTexture = texture8;
                            currentFrame++;
                            break;
                        case 51:
                            currentTexture = texture8;
                            currentFrame++;
                            break;
                        case 52:
                            currentTexture = texture8;
                            currentFrame++;
                            break;
                        case 53:
                            currentTexture = texture8;
                            currentFrame++;
                            break;
                        case 54:
                            currentTexture = texture8;
                            currentFrame = 1;
                            break;
                    }
                }

            }
        }

        /// <summary>
        /// heroDirection is an int compared with casts of these values, so the declaration order
        /// fixes what each stored number means: left is 0 and right is 1.
        /// </summary>
        enum Direction { left, right }
        enum WizardAttackState { shooting, neutral }
        enum WizardHorizontalState { walking, standing }
        enum WizardVerticalState { jumping, standing }
        enum GraphicTypes { ghost }
        enum GameState { normal, paused, dead, transitionStart, transitionFinish, dialogue, dialogueFinal }
        #endregion
    }
}
