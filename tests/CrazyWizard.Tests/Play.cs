using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CrazyWizard.Tests
{
    /// <summary>
    /// The real game, as Program.Main builds it, run frame by frame in a window, with its saves
    /// in a folder of its own and the keyboard stand-in's keys held by the test.
    /// </summary>
    sealed class Play : IDisposable
    {
        internal readonly ScreenManager Game;
        internal readonly string SaveFolder;

        internal Play()
        {
            string data = Path.Combine(Path.GetTempPath(), "crazywizard-tests", Guid.NewGuid().ToString("N"));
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
            Frames(3);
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

        internal void WriteSave(string name, params string[] lines)
        {
            Directory.CreateDirectory(SaveFolder);
            File.WriteAllLines(Path.Combine(SaveFolder, name), lines);
        }

        public void Dispose()
        {
            GamePad.Pressed = null;
            Game.Dispose();
        }
    }
}
