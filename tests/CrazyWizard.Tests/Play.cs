using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CrazyWizard.Tests
{
    /// <summary>
    /// The real game, as Program.Main builds it, run frame by frame (its window stays hidden), with
    /// its saves in a folder of its own and the keyboard stand-in's keys held by the test.
    /// </summary>
    sealed class Play : IDisposable
    {
        internal readonly ScreenManager Game;
        internal readonly string SaveFolder;
        readonly string data;

        internal Play()
        {
            data = Path.Combine(Path.GetTempPath(), "crazywizard-tests", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", data);
            SaveFolder = Path.Combine(data, "CrazyWizard", "MyGame");
            // What a new process starts with.
            Game1.levelNumber = 1;
            Game1.maxLevel = 1;
            Options.music = true;
            Options.soundEffects = true;
            Guide.SimulateTrialMode = true;
            GamePad.Pressed = new Keys[0];
            Game = new ScreenManager();
            Frames(2);
        }

        internal void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Game.RunOneFrame();
        }

        internal void Hold(params Keys[] keys)
        {
            GamePad.Pressed = keys;
        }

        /// <summary>
        /// Holds the keys for a few frames, then lets go.
        /// </summary>
        internal void Press(params Keys[] keys)
        {
            Hold(keys);
            Frames(5);
            Hold();
            Frames(3);
        }

        /// <summary>
        /// Runs frames until the condition holds; false if it never did within the limit.
        /// </summary>
        internal bool Until(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition())
                    return true;
                Game.RunOneFrame();
            }
            return condition();
        }

        internal T Screen<T>()
        {
            return Game.Components.OfType<T>().FirstOrDefault();
        }

        internal bool Shown<T>() where T : Microsoft.Xna.Framework.DrawableGameComponent
        {
            T screen = Screen<T>();
            return screen != null && screen.Enabled && screen.Visible;
        }

        /// <summary>
        /// Reads one of a screen's own fields.
        /// </summary>
        internal static T Get<T>(object target, string name)
        {
            Type type = target as Type ?? target.GetType();
            FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            return (T)field.GetValue(target is Type ? null : target);
        }

        internal static void Set(object target, string name, object value)
        {
            Type type = target as Type ?? target.GetType();
            FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            field.SetValue(target is Type ? null : target, value);
        }

        internal void WriteSave(string name, params string[] lines)
        {
            Directory.CreateDirectory(SaveFolder);
            File.WriteAllLines(Path.Combine(SaveFolder, name), lines);
        }

        internal Game1 Level
        {
            get { return Screen<Game1>(); }
        }

        /// <summary>
        /// From the start screen, with an autosave that has reached the level, opens it through
        /// the menu's Load Level.
        /// </summary>
        internal Game1 OpenLevel(int level)
        {
            StartReached(level);
            return OpenLevelFromMenu(level);
        }

        internal const string Date = "1/1/2026 12:00:00";

        /// <summary>
        /// Writes an autosave that has reached the level, then leaves the start screen for the
        /// menu, which reads it.
        /// </summary>
        internal void StartReached(int level)
        {
            WriteSave("autosave.txt", Date, level.ToString());
            Press(Keys.A);
            Assert.True(Shown<Menu>());
        }

        /// <summary>
        /// Moves the main menu's cursor down to the entry (its index in Menu.selected) and picks it.
        /// </summary>
        internal void Choose(int entry)
        {
            Menu menu = Screen<Menu>();
            for (int i = 0; i < 10 && Get<int>(menu, "selected") != entry; i++)
                Press(Keys.Down);
            Assert.Equal(entry, Get<int>(menu, "selected"));
            Press(Keys.A);
        }

        internal Game1 OpenLevelFromMenu(int level)
        {
            Choose(4);
            LoadLevel loadLevel = Screen<LoadLevel>();
            Assert.True(Shown<LoadLevel>());
            for (int i = 0; i < 30 && Get<int>(loadLevel, "selected") != level; i++)
                Press(Keys.Down);
            Press(Keys.A);
            Assert.Equal(level, Game1.levelNumber);
            return Level;
        }

        /// <summary>
        /// Puts the hero back at the start, out of harm's way, then leaves the level for the menu
        /// through the pause menu.
        /// </summary>
        internal void LeaveLevel()
        {
            Hero = new Vector2(80, 7 * 80);
            Press(Keys.Enter);
            Assert.True(Shown<SmallMenu>());
            Press(Keys.Down);
            Press(Keys.A);
            Assert.True(Shown<Menu>());
        }

        internal static Vector2 Hero
        {
            get { return Get<Vector2>(typeof(Game1), "heroPosition"); }
            set { Set(typeof(Game1), "heroPosition", value); }
        }

        internal static int State(Game1 level)
        {
            return Get<int>(level, "gameState");
        }

        /// <summary>
        /// Once the door shows, puts the hero just left of it, in the air over its floor.
        /// </summary>
        internal void MoveToDoor(Game1 level)
        {
            Assert.True(Until(() => Get<float>(level, "doorIndex") >= 1, 200));
            Vector2 door = Get<Vector2>(level, "doorPosition");
            Hero = door + new Vector2(-30, 60);
        }

        /// <summary>
        /// Runs right until the boss dialogue starts, then reads it through with A: each press
        /// shows a line whole, then moves on, and after the last the fight starts.
        /// </summary>
        internal void TalkToBoss(Game1 level)
        {
            Hold(Keys.Right);
            Assert.True(Until(() => State(level) == Constants.gameState.preBoss, 300));
            Hold();
            for (int i = 0; i < 12 && State(level) == Constants.gameState.preBoss; i++)
            {
                Frames(4);
                Assert.NotEqual("", Get<string>(level, "bossSentence") + Get<string>(level, "heroSentence"));
                Press(Keys.A);
            }
            Assert.Equal(Constants.gameState.playing, State(level));
        }

        public void Dispose()
        {
            GamePad.Pressed = null;
            Game.Dispose();
            if (Directory.Exists(data))
                Directory.Delete(data, true);
        }
    }
}
