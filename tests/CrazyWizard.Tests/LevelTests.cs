/*
 * Drives the real game through whole levels with the Play harness. Each test opens a level through
 * the menu's Load Level, holds keys that the GamePad class turns into pad buttons, and runs frames
 * until a condition holds or a frame limit passes. Game fields are read and written by name
 * through reflection, instance fields on the level and static ones on Game1, to place the hero,
 * shorten clocks or weaken bosses. Tests that open levels past the third first clear
 * SimulateTrialMode, since in the trial the Load Level list ends at three, as MenuTests checks.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace CrazyWizard.Tests
{
    public class LevelTests
    {
        [Fact]
        public void LevelPlayedToTheDoorGoesOnAndAutosaves()
        {
            // Each Play builds a fresh game with its own save folder and resets the static level,
            // option and trial values; disposing it deletes that folder, so no test sees another's
            // saves.
            using (Play play = new Play())
            {
                // OpenLevel writes an autosave that has reached level 1 and picks it from Load
                // Level, so the level starts from the menu as a player's would.
                Game1 level = play.OpenLevel(1);
                Assert.Equal(Constants.gameState.playing, Play.State(level));

                // Run right, jumping each time the hero lands.
                int frame = 0;
                // Until checks the condition before each frame, so the keys set inside it take
                // effect on the frame that follows; 1500 frames is the budget for the whole run to
                // the door.
                bool reached = play.Until(() =>
                {
                    // Frames 0 and 1 of every four hold Right with A, frames 2 and 3 Right alone,
                    // so A is let go and pressed anew each cycle; for example frame 5 gives 5 % 4
                    // = 1, a jump frame.
                    play.Hold(frame++ % 4 < 2 ? new[] { Keys.Right, Keys.A } : new[] { Keys.Right });
                    return Game1.levelNumber == 2;
                }, 1500);
                // Releases every key so the pattern does not carry into the next level's frames.
                play.Hold();

                Assert.True(reached);
                // Reaching level 2 must also raise the highest level reached, and the autosave's
                // second line holds that number; its first line is a date, as WriteSave shows.
                Assert.Equal(2, Game1.maxLevel);
                Assert.Equal("2", File.ReadAllLines(Path.Combine(play.SaveFolder, "autosave.txt"))[1]);
                // The new level may open in another state first, so the test waits up to 200
                // frames for play before checking the hero stands at the start point (80, 560)
                // that LeaveLevel also uses.
                Assert.True(play.Until(() => Play.State(level) == Constants.gameState.playing, 200));
                Assert.Equal(new Vector2(80, 7 * 80), Play.Hero);
            }
        }

        [Fact]
        public void DeathByAnEnemyRestartsTheLevelWithFullLife()
        {
            using (Play play = new Play())
            {
                Game1 level = play.OpenLevel(3);
                // One life point left means the first touch is fatal.
                Play.Set(level, "life", 1);
                // bats is static on Game1, so Game1's Type is passed, which makes Play.Get read a
                // static field.
                object bat = ((IEnumerable)Play.Get<object>(typeof(Game1), "bats")).Cast<object>().First();

                // The hero is put on the bat again before every frame, since the bat moves; death
                // should come within 10 frames.
                Assert.True(play.Until(() =>
                {
                    Play.Hero = Play.Get<Vector2>(bat, "position");
                    return Play.State(level) == Constants.gameState.playerDeath;
                }, 10));
                Assert.True(play.Until(() => Play.State(level) == Constants.gameState.playing, 200));

                // The restart refills life to 20, puts the hero back at the start and keeps the
                // level number.
                Assert.Equal(20, Play.Get<int>(level, "life"));
                Assert.Equal(new Vector2(80, 7 * 80), Play.Hero);
                Assert.Equal(3, Game1.levelNumber);
            }
        }

        [Fact]
        public void FinalLevelClockRunningOutKillsTheHero()
        {
            using (Play play = new Play())
            {
                // Level 23 lies past the trial's reach, so the trial is switched off before the
                // autosave is read.
                Guide.SimulateTrialMode = false;
                Game1 level = play.OpenLevel(23);
                // With the level clock cut to 0.2 it runs out within the 30 frames allowed.
                Play.Set(level, "timeLevelTime", 0.2f);

                Assert.True(play.Until(() => Play.State(level) == Constants.gameState.playerDeath, 30));
                Assert.True(play.Until(() => Play.State(level) == Constants.gameState.playing, 200));
                Assert.Equal(20, Play.Get<int>(level, "life"));
                // After the restart the clock is back above 130, so running out reset it rather
                // than leaving it near zero.
                Assert.True(Play.Get<float>(level, "timeLevelTime") > 130);
            }
        }

        [Fact]
        public void BossDialogueThenFightThenDoor()
        {
            using (Play play = new Play())
            {
                Guide.SimulateTrialMode = false;
                Game1 level = play.OpenLevel(5);
                // TalkToBoss runs right until the dialogue starts, reads it through with A and
                // checks the fight has begun.
                play.TalkToBoss(level);
                // doorIndex 0 means the exit has not started to show while the boss lives.
                Assert.Equal(0.0f, Play.Get<float>(level, "doorIndex"));
                Assert.Equal("Gargle", Play.Get<string>(level, "bossName"));
                // A few frames let the fight's music start; the active song's file name must be
                // boss.
                play.Frames(3);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                Assert.Equal("boss", Path.GetFileName(MediaPlayer.Queue.ActiveSong.Name));

                // The list is read once and enumerated again each frame, so the condition below
                // relies on the level removing a dead boss from this same list object.
                IEnumerable bosses = Play.Get<IEnumerable>(level, "bosses");
                object boss = bosses.Cast<object>().Single();
                // One life point lets the first hit end the fight; X is held so the hero keeps
                // shooting.
                Play.Set(boss, "life", 1);
                play.Hold(Keys.X);
                Assert.True(play.Until(() => !bosses.Cast<object>().Any(), 120));
                play.Hold();

                // MoveToDoor waits for the door to show after the boss dies, then places the hero
                // beside it; leaving should reach level 6.
                play.MoveToDoor(level);
                Assert.True(play.Until(() => Game1.levelNumber == 6, 200));
            }
        }

        [Fact]
        public void HazardsHitWhereTheyAreDrawnAndTheFlameOnlyWhileItBurns()
        {
            using (Play play = new Play())
            {
                Guide.SimulateTrialMode = false;
                // An autosave at 20 makes Load Level offer every level this test visits, 12, 20
                // and 16.
                play.StartReached(20);

                // A half-raised spear shows the last half of its art (its bottom rows, or right columns
                // when lying down), here the only solid half.
                Game1 level = play.OpenLevelFromMenu(12);
                // spears belong to the level instance, while scythes and dragons below are static
                // on Game1, hence the different targets.
                object spear = Play.Get<IEnumerable>(level, "spears").Cast<object>().First();
                Solid(spear, (x, y) => y >= 120);
                Play.Set(spear, "fraction", 0.5f);
                Assert.True(Hits(spear, Play.Get<Vector2>(spear, "position")));

                object horizontalSpear = Play.Get<IEnumerable>(level, "horizontalSpears").Cast<object>().First();
                // The lying spear repeats the check on columns: only columns from 120 rightward
                // are solid.
                Solid(horizontalSpear, (x, y) => x >= 120);
                Play.Set(horizontalSpear, "fraction", 0.5f);
                Assert.True(Hits(horizontalSpear, Play.Get<Vector2>(horizontalSpear, "position")));
                play.LeaveLevel();

                // Unturned, a scythe solid in its top half hits a hero just right of its center.
                play.OpenLevelFromMenu(20);
                object scythe = Play.Get<IEnumerable>(typeof(Game1), "scythes").Cast<object>().First();
                // Only rows above 25 are solid; the hero's corner is placed 25 above the scythe's
                // position so its rectangle covers those rows while smallAngle 0 leaves the scythe
                // unturned.
                Solid(scythe, (x, y) => y < 25);
                Play.Set(scythe, "smallAngle", 0f);
                Assert.True(Hits(scythe, Play.Get<Vector2>(scythe, "position") + new Vector2(0, -25)));
                play.LeaveLevel();

                // A hero in front of the dragon, clear of its body, is burnt only by a drawn flame.
                play.OpenLevelFromMenu(16);
                object dragon = Play.Get<IEnumerable>(typeof(Game1), "dragons").Cast<object>().First();
                // With angle 0 the offset (200, 40) is a fixed spot, and the two checks differ
                // only in the fire flag, so any hit comes from the flame.
                Play.Set(dragon, "angle", 0f);
                Vector2 inFlame = Play.Get<Vector2>(dragon, "position") + new Vector2(200, 40);
                Play.Set(dragon, "fire", false);
                Assert.False(Hits(dragon, inFlame));
                Play.Set(dragon, "fire", true);
                Assert.True(Hits(dragon, inFlame));
            }
        }

        /// <summary>
        /// Gives the hazard art that is solid only where the test says, and clear elsewhere.
        /// </summary>
        static void Solid(object hazard, Func<int, int, bool> solid)
        {
            // The texture gives only the width and height; the pattern itself goes into
            // collisionColor.
            Texture2D texture = Play.Get<Texture2D>(hazard, "collisionTexture");
            Color[] colors = new Color[texture.Width * texture.Height];
            for (int i = 0; i < colors.Length; i++)
                colors[i] = solid(i % texture.Width, i / texture.Width) ? Color.White : Color.Transparent;
            Play.Set(hazard, "collisionColor", colors);
        }

        /// <summary>
        /// The game's own hit test for a hero facing right at that place.
        /// </summary>
        static bool Hits(object hazard, Vector2 hero)
        {
            Play.Hero = hero;
            // heroDirection 1 is the facing right that the check is asked about.
            Play.Set(typeof(Game1), "heroDirection", 1);
            // The hero rectangle takes its size from the first wizard texture.
            Texture2D wizard = Play.Get<Texture2D>(typeof(Game1), "wizardTexture1");
            // CheckHeroCollision is a non-public instance method, looked up on the hazard's
            // runtime type and called with the hero's rectangle.
            MethodInfo check = hazard.GetType().GetMethod("CheckHeroCollision", BindingFlags.Instance | BindingFlags.NonPublic);
            return (bool)check.Invoke(hazard, new object[] { new Rectangle((int)hero.X, (int)hero.Y, wizard.Width, wizard.Height) });
        }

        [Fact]
        public void LastBossLeavesItsClosingLine()
        {
            using (Play play = new Play())
            {
                Guide.SimulateTrialMode = false;
                // Level 22's boss is the one whose defeat leads to the dragonTale state.
                Game1 level = play.OpenLevel(22);
                play.TalkToBoss(level);

                IEnumerable bosses = Play.Get<IEnumerable>(level, "bosses");
                Play.Set(bosses.Cast<object>().Single(), "life", 1);
                play.Hold(Keys.X);
                // Shots stop on the scythes around the reaper until it comes close.
                Assert.True(play.Until(() => Play.State(level) == Constants.gameState.dragonTale, 600));
                play.Hold();

                // lastLine is typed into bossSentence over frames; once they match the closing
                // line is shown whole, and A then returns to play.
                string lastLine = Play.Get<string>(level, "lastLine");
                Assert.True(play.Until(() => Play.Get<string>(level, "bossSentence") == lastLine, 200));
                Assert.Equal("Grim Reaper", Play.Get<string>(level, "bossName"));
                play.Press(Keys.A);
                Assert.Equal(Constants.gameState.playing, Play.State(level));
            }
        }

        [Fact]
        public void MusicalDoorOpensToItsTune()
        {
            using (Play play = new Play())
            {
                Guide.SimulateTrialMode = false;
                // Level 17's musical door carries its tune as a string of note characters, each of
                // which marks a brick in row 8 of the level map.
                Game1 level = play.OpenLevel(17);
                IEnumerable doors = Play.Get<IEnumerable>(typeof(Game1), "musicalDoors");
                object door = doors.Cast<object>().First();
                string tune = Play.Get<string>(door, "musicalNotes");
                char[,] map = Play.Get<char[,]>(typeof(Game1), "theLevel");
                // Waits for play so the jumps count.
                Assert.True(play.Until(() => Play.State(level) == Constants.gameState.playing, 100));

                // Jump, and land on each note's brick in turn.
                foreach (char note in tune)
                {
                    // Finds the column whose row-8 cell holds the note; First throws if no cell
                    // does.
                    int column = Enumerable.Range(0, map.GetLength(1)).First(j => map[8, j] == note);
                    // Three frames of A start a jump, then the hero is moved over that column (80
                    // per tile, plus 12) at its current height so it falls onto the brick.
                    play.Hold(Keys.A);
                    play.Frames(3);
                    play.Hold();
                    Play.Hero = new Vector2(column * 80 + 12, Play.Hero.Y);
                    // Landing means jumpIndex back at 0 and wizardVerticalState 1; the next note
                    // waits for it.
                    Assert.True(play.Until(() => Play.Get<float>(level, "jumpIndex") == 0 && Play.Get<int>(level, "wizardVerticalState") == 1, 120));
                }

                // After the whole tune the map cell at row 7, column 14 reads '0' and the door
                // list still holds one door.
                Assert.Equal('0', map[7, 14]);
                Assert.Single(doors.Cast<object>());
            }
        }

        [Fact]
        public void FinishingTheLastLevelPlaysTheOutro()
        {
            using (Play play = new Play())
            {
                Guide.SimulateTrialMode = false;
                Game1 level = play.OpenLevel(23);
                play.MoveToDoor(level);

                // Finishing level 23 should show the Outro with no level screen left and raise the
                // highest level reached to 24.
                Assert.True(play.Until(() => play.Shown<Outro>(), 200));
                Assert.Null(play.Level);
                Assert.Equal(24, Game1.maxLevel);
            }
        }

        [Fact]
        public void EveryLevelOpensThroughLoadLevel()
        {
            using (Play play = new Play())
            {
                Guide.SimulateTrialMode = false;
                // An autosave at finalLevel makes every level selectable from Load Level.
                play.StartReached(Game1.finalLevel);
                for (int n = 1; n <= Game1.finalLevel; n++)
                {
                    Game1 level = play.OpenLevelFromMenu(n);
                    // Twenty frames let each level load before checking it is shown and carries
                    // the right number.
                    play.Frames(20);
                    Assert.True(level.Enabled && level.Visible);
                    Assert.Equal(n, Game1.levelNumber);
                    play.LeaveLevel();
                }
            }
        }
    }
}
