/*
 * Walks the game's menus as a player would: A on the start screen leads to the main menu, Choose
 * moves its cursor by index and picks an entry, and the screens that follow are checked through
 * which components are enabled and visible and through their fields read by reflection. Saves are
 * two-line files in the Play folder, a date then a level number, and options.txt holds sound
 * effects then music, 1 for on. The trial stays on unless a test clears it, which caps the levels
 * offered at three and turns the end of level 3 into the trial-over screen.
 */
using System.IO;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace CrazyWizard.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Date is the first line of every save the tests write, and the menus show it before the
        /// level.
        /// </summary>
        const string Date = Play.Date;
        /// <summary>
        /// Values of Menu.selected for the main menu's entries; 4, the Load Level entry, is passed
        /// as a bare number, as OpenLevelFromMenu does.
        /// </summary>
        const int Start = 1, LoadGame = 2, SaveGame = 3, Options = 5, Quit = 6, Unlock = 7, Continue = 8, Help = 9, Credits = 10;

        [Fact]
        public void IntroTypesItsStoryThenStartsLevelOne()
        {
            using (Play play = new Play())
            {
                // A leaves the start screen for the main menu.
                play.Press(Keys.A);
                play.Choose(Start);
                Intro intro = play.Screen<Intro>();
                Assert.True(play.Shown<Intro>());

                // Ten frames type only part of the story: a non-empty prefix shorter than the
                // whole.
                play.Frames(10);
                string typed = Play.Get<string>(intro, "displayString");
                string story = Play.Get<string>(intro, "story1");
                Assert.NotEqual("", typed);
                Assert.StartsWith(typed, story);
                Assert.NotEqual(story, typed);
                // A while it is still typing shows the whole story at once.
                play.Press(Keys.A);
                Assert.Equal(story, Play.Get<string>(intro, "displayString"));

                // B skips the Intro and returns to the menu.
                play.Press(Keys.B);
                Assert.False(play.Shown<Intro>());
                Assert.True(play.Shown<Menu>());

                play.Choose(Start);
                // Each A moves the Intro on; up to 40 presses, stopping as soon as the level
                // exists.
                for (int i = 0; i < 40 && play.Level == null; i++)
                    play.Press(Keys.A);
                Assert.False(play.Shown<Intro>());
                Assert.True(play.Shown<Game1>());
                Assert.Equal(1, Game1.levelNumber);
            }
        }

        /// <summary>
        /// In the trial a save at 5 continues at 3, the last level the trial offers; the third case
        /// is expected to play the Outro, the branch taken when the level lies past
        /// Game1.finalLevel.
        /// </summary>
        [Theory]
        [InlineData(true, 2, 2)]
        [InlineData(true, 5, 3)]
        [InlineData(false, 24, 24)]
        public void ContinueStartsTheHighestLevelReached(bool trial, int saved, int expected)
        {
            using (Play play = new Play())
            {
                Guide.SimulateTrialMode = trial;
                // StartReached writes the autosave and opens the menu, which reads it.
                play.StartReached(saved);
                play.Choose(Continue);

                Assert.Equal(expected, Game1.levelNumber);
                if (expected > Game1.finalLevel)
                {
                    Assert.True(play.Shown<Outro>());
                    Assert.Null(play.Level);
                }
                else
                    Assert.True(play.Shown<Game1>());
            }
        }

        [Fact]
        public void SaveGameWritesASlotAndAsksBeforeOverwriting()
        {
            using (Play play = new Play())
            {
                Guide.SimulateTrialMode = false;
                play.StartReached(4);
                play.Choose(SaveGame);
                SaveMenu save = play.Screen<SaveMenu>();
                // Slot 1 is 1.txt in the save folder; its second line is the level.
                string slot = Path.Combine(play.SaveFolder, "1.txt");

                // A on an empty slot saves at once; its label gains the level while slot 2 keeps
                // the bare "2. ".
                play.Press(Keys.A);
                Assert.Equal("4", File.ReadAllLines(slot)[1]);
                Assert.EndsWith(" Level 4", Play.Get<string>(save, "no1"));
                Assert.Equal("2. ", Play.Get<string>(save, "no2"));

                // Raising the highest level reached gives a newer save to put over the old one.
                Game1.maxLevel = 6;
                // A on a filled slot asks before overwriting instead of writing.
                play.Press(Keys.A);
                Assert.True(Play.Get<bool>(save, "overwrite"));
                // Down then A refuses: the prompt closes and the file keeps level 4.
                play.Press(Keys.Down);
                play.Press(Keys.A);
                Assert.False(Play.Get<bool>(save, "overwrite"));
                Assert.Equal("4", File.ReadAllLines(slot)[1]);

                // Asked again, Up then A takes the other choice, which writes 6 and relabels the
                // slot.
                play.Press(Keys.A);
                play.Press(Keys.Up);
                play.Press(Keys.A);
                Assert.Equal("6", File.ReadAllLines(slot)[1]);
                Assert.EndsWith(" Level 6", Play.Get<string>(save, "no1"));

                // B leaves Save Game for the main menu.
                play.Press(Keys.B);
                Assert.True(play.Shown<Menu>());
            }
        }

        [Fact]
        public void LoadGameListsTheSavesAndStartsAFilledOne()
        {
            using (Play play = new Play())
            {
                Guide.SimulateTrialMode = false;
                // Slot 2 holds level 7, slot 1 has no file, and the autosave is at 3.
                play.WriteSave("2.txt", Date, "7");
                play.StartReached(3);
                play.Choose(LoadGame);
                LoadMenu load = play.Screen<LoadMenu>();

                // The autosave label begins AutoSave:, numbered slots begin with their number, and
                // an empty slot shows only that number.
                Assert.Equal("AutoSave: " + Date + " Level 3", Play.Get<string>(load, "no0"));
                Assert.Equal("1. ", Play.Get<string>(load, "no1"));
                Assert.Equal("2. " + Date + " Level 7", Play.Get<string>(load, "no2"));

                // The cursor starts on the autosave, so one Down picks empty slot 1: nothing loads
                // and the list stays open.
                play.Press(Keys.Down);
                play.Press(Keys.A);
                Assert.True(play.Shown<LoadMenu>());
                Assert.Null(play.Level);

                // A second Down reaches slot 2, and A loads it.
                play.Press(Keys.Down);
                play.Press(Keys.A);
                Assert.False(play.Shown<LoadMenu>());
                Assert.True(play.Shown<Game1>());
                // Loading sets both the current and the highest level to the save's 7.
                Assert.Equal(7, Game1.levelNumber);
                Assert.Equal(7, Game1.maxLevel);
            }
        }

        [Fact]
        public void LoadLevelOffersOnlyLevelsReachedAndInTheTrialNoneAfterThree()
        {
            using (Play play = new Play())
            {
                // In the trial a save at 5 still lists only levels 1 to 3, starting on 1: three
                // Downs go 2, 3, then wrap to 1, and Up from 1 wraps to 3.
                play.StartReached(5);
                play.Choose(4);
                LoadLevel loadLevel = play.Screen<LoadLevel>();
                for (int i = 0; i < 3; i++)
                    play.Press(Keys.Down);
                Assert.Equal(1, Play.Get<int>(loadLevel, "selected"));
                play.Press(Keys.Up);
                Assert.Equal(3, Play.Get<int>(loadLevel, "selected"));
                play.Press(Keys.B);
                Assert.True(play.Shown<Menu>());
            }
            using (Play play = new Play())
            {
                Guide.SimulateTrialMode = false;
                // With the trial off the list ends at the level reached, 2, so two Downs go 2 and
                // then wrap back to 1.
                play.StartReached(2);
                play.Choose(4);
                LoadLevel loadLevel = play.Screen<LoadLevel>();
                play.Press(Keys.Down);
                play.Press(Keys.Down);
                Assert.Equal(1, Play.Get<int>(loadLevel, "selected"));
            }
        }

        [Fact]
        public void LoadLevelPastTheLastLevelPlaysTheOutro()
        {
            using (Play play = new Play())
            {
                Guide.SimulateTrialMode = false;
                // Up from the first entry wraps to the highest, 24; picking it plays the Outro
                // with no level screen.
                play.StartReached(24);
                play.Choose(4);
                play.Press(Keys.Up);
                play.Press(Keys.A);
                Assert.Equal(24, Game1.levelNumber);
                Assert.True(play.Shown<Outro>());
                Assert.Null(play.Level);
            }
        }

        [Fact]
        public void OptionsToggleAndAreReadBack()
        {
            using (Play play = new Play())
            {
                play.Press(Keys.A);
                // The menu's music is playing before any option changes.
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                play.Choose(Options);
                string file = Path.Combine(play.SaveFolder, "options.txt");

                // A toggles the first option, sound effects, and writes options.txt at once.
                play.Press(Keys.A);
                Assert.False(CrazyWizard.Options.soundEffects);
                Assert.Equal(new[] { "0", "1" }, File.ReadAllLines(file));
                play.Press(Keys.Down);
                // Down then A turns music off, which also stops the player, and the file records
                // both as 0.
                play.Press(Keys.A);
                Assert.False(CrazyWizard.Options.music);
                Assert.Equal(MediaState.Stopped, MediaPlayer.State);
                Assert.Equal(new[] { "0", "0" }, File.ReadAllLines(file));

                play.Press(Keys.B);
                Assert.True(play.Shown<Menu>());
                // Both are turned on in memory only; after visiting Help and coming back they read
                // false again, the values saved in options.txt.
                CrazyWizard.Options.soundEffects = true;
                CrazyWizard.Options.music = true;
                play.Choose(Help);
                play.Press(Keys.B);
                Assert.False(CrazyWizard.Options.soundEffects);
                Assert.False(CrazyWizard.Options.music);
            }
        }

        [Fact]
        public void HelpAndCreditsGoBackOnB()
        {
            using (Play play = new Play())
            {
                play.Press(Keys.A);
                play.Choose(Help);
                // Help replaces the menu; B brings the menu back, and Credits works the same way.
                Assert.True(play.Shown<Help>());
                Assert.False(play.Shown<Menu>());
                play.Press(Keys.B);
                Assert.False(play.Shown<Help>());
                Assert.True(play.Shown<Menu>());

                play.Choose(Credits);
                Assert.True(play.Shown<Credits>());
                play.Press(Keys.B);
                Assert.False(play.Shown<Credits>());
                Assert.True(play.Shown<Menu>());
            }
        }

        [Fact]
        public void QuitEndsTheGame()
        {
            using (Play play = new Play())
            {
                play.Press(Keys.A);
                play.Choose(Quit);
                // Exiting is checked through MonoGame's platform object, whose _isExiting value
                // turns positive once the game is asked to exit.
                object platform = Play.Get<object>(play.Game, "Platform");
                Assert.True(Play.Get<int>(platform, "_isExiting") > 0);
            }
        }

        [Fact]
        public void UnlockFromTheMenuAsksForSignInAndStaysInTheTrial()
        {
            using (Play play = new Play())
            {
                play.Press(Keys.A);
                // The sign-in prompt does nothing and nobody is signed in, so Unlock leaves the
                // trial on and the menu cursor goes back to Start.
                play.Choose(Unlock);
                Assert.True(Guide.IsTrialMode);
                Assert.True(play.Shown<Menu>());
                Assert.Equal(Start, Play.Get<int>(play.Screen<Menu>(), "selected"));
            }
        }

        [Fact]
        public void TrialOverScreenUnlocksBackToMenuOrPlaysOnOnceBought()
        {
            using (Play play = new Play())
            {
                // In the trial, leaving level 3 leads to the trial-over screen: the level number
                // already reads 4, but the level is disabled and hidden.
                Game1 level = play.OpenLevel(3);
                play.MoveToDoor(level);
                Assert.True(play.Until(() => play.Shown<SmallUnlockMenu>(), 200));
                Assert.Equal(4, Game1.levelNumber);
                Assert.False(level.Enabled || level.Visible);

                // A, the unlock choice, keeps the trial and the screen.
                play.Press(Keys.A);
                Assert.True(Guide.IsTrialMode);
                Assert.True(play.Shown<SmallUnlockMenu>());

                // Once the trial ends, one frame is enough for the screen to close and level 4 to
                // resume.
                Guide.SimulateTrialMode = false;
                play.Frames(1);
                Assert.False(play.Shown<SmallUnlockMenu>());
                Assert.True(level.Enabled && level.Visible);
                Assert.Equal(4, Game1.levelNumber);
            }
            using (Play play = new Play())
            {
                Game1 level = play.OpenLevel(3);
                play.MoveToDoor(level);
                Assert.True(play.Until(() => play.Shown<SmallUnlockMenu>(), 200));
                // Down then A on the trial-over screen returns to the main menu and removes the
                // level.
                play.Press(Keys.Down);
                play.Press(Keys.A);
                Assert.True(play.Shown<Menu>());
                Assert.Null(play.Level);
            }
        }

        [Fact]
        public void PauseContinuesOrDropsTheLevelForTheMenu()
        {
            using (Play play = new Play())
            {
                Game1 level = play.OpenLevel(1);
                // Enter is the Start button: it pauses into the small menu, disables the level and
                // sets its state to menu.
                play.Press(Keys.Enter);
                Assert.True(play.Shown<SmallMenu>());
                Assert.False(level.Enabled);
                Assert.Equal(Constants.gameState.menu, Play.State(level));

                // A on the first entry resumes play.
                play.Press(Keys.A);
                Assert.False(play.Shown<SmallMenu>());
                Assert.True(level.Enabled);
                Assert.Equal(Constants.gameState.playing, Play.State(level));

                // Down then A on the pause menu removes the level and shows the main menu.
                play.Press(Keys.Enter);
                play.Press(Keys.Down);
                play.Press(Keys.A);
                Assert.Null(play.Level);
                Assert.True(play.Shown<Menu>());

                // Start then begins again at level 1, through the Intro's presses.
                play.Choose(Start);
                for (int i = 0; i < 40 && play.Level == null; i++)
                    play.Press(Keys.A);
                Assert.True(play.Shown<Game1>());
                Assert.Equal(1, Game1.levelNumber);
            }
        }

        [Fact]
        public void OutroPlaysThroughToTheMenu()
        {
            using (Play play = new Play())
            {
                Guide.SimulateTrialMode = false;
                // A save at 24 makes Continue open the Outro.
                play.StartReached(24);
                play.Choose(Continue);
                Outro outro = play.Screen<Outro>();
                Assert.True(play.Shown<Outro>());

                // One A leaves the Outro at storySection 3.
                play.Press(Keys.A);
                Assert.Equal(3, Play.Get<int>(outro, "storySection"));
                // Further presses, at most 20, run the story out; the menu then returns, and the
                // last text shown began with In any case.
                for (int i = 0; i < 20 && play.Shown<Outro>(); i++)
                    play.Press(Keys.A);
                Assert.True(play.Until(() => play.Shown<Menu>(), 100));
                Assert.False(play.Shown<Outro>());
                Assert.Equal("In any case", Play.Get<string>(outro, "displayString").Substring(0, 11));
            }
        }

        [Fact]
        public void BadNumberLinesLeaveWhatWasReadBefore()
        {
            using (Play play = new Play())
            {
                Guide.SimulateTrialMode = false;
                // Each file here but 1.txt has a line that is not a number: the autosave's level,
                // the music option and slot 2's level.
                play.WriteSave("autosave.txt", Date, "level five");
                play.WriteSave("options.txt", "0", "on");
                play.WriteSave("1.txt", Date, "2");
                play.WriteSave("2.txt", Date, "two");
                play.Press(Keys.A);

                // The bad autosave level leaves both levels at 1; the sound value read before the
                // bad line is kept while music stays on.
                Assert.True(play.Shown<Menu>());
                Assert.Equal(1, Game1.levelNumber);
                Assert.Equal(1, Game1.maxLevel);
                Assert.False(CrazyWizard.Options.soundEffects);
                Assert.True(CrazyWizard.Options.music);

                play.Choose(LoadGame);
                LoadMenu load = play.Screen<LoadMenu>();
                Assert.True(play.Shown<LoadMenu>());
                // The Load Game list shows the autosave's date without a level and leaves slot 1
                // blank although 1.txt is well formed, so labels after the bad line stay unfilled.
                Assert.Equal("AutoSave: " + Date, Play.Get<string>(load, "no0"));
                Assert.Equal("", Play.Get<string>(load, "no1"));

                play.Press(Keys.B);
                Game1.maxLevel = 2;
                play.Choose(SaveGame);
                SaveMenu save = play.Screen<SaveMenu>();
                Assert.True(play.Shown<SaveMenu>());
                // Save Game fills slot 1 fully, shows slot 2's date without a level, and leaves
                // slot 3, which has no file, blank rather than the "3. " an empty slot shows when
                // all saves read well.
                Assert.Equal("1. " + Date + " Level 2", Play.Get<string>(save, "no1"));
                Assert.Equal("2. " + Date, Play.Get<string>(save, "no2"));
                Assert.Equal("", Play.Get<string>(save, "no3"));
            }
        }
    }
}
