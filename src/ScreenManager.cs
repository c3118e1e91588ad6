using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

// Crazy Wizard
// Runs through a dark and dangerous realm with portals, ghosts, and other undead
// whilst running. But thats not all, it also can shoot back with its own magic 
// power. Clear the realm and save your kingdom of Odoriza.

namespace CrazyWizard
{ 
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    class ScreenManager : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// The Game subclass that owns all screens. Every screen is added disabled and hidden, and
        /// a screen is shown by calling its MakeReady.
        /// </summary>
        GraphicsDeviceManager graphics;

        // a bunch of component instances
        Menu menu;
        SmallMenu smallMenu;
        LoadMenu loadMenu;
        SaveMenu saveMenu;
        LoadLevel loadLevel;
        ControllerDetect controllerDetect;
        Options options;
        Help help;
        Credits credits;
        Intro intro;
        Outro outro;
        SmallUnlockMenu smallUnlockMenu;

        // required for storage
        GamerServicesComponent services;
        /// <summary>
        /// A single shared storage device for all screens; it stays null until a screen gets one
        /// from the Guide selector.
        /// </summary>
        public static StorageDevice StorageDevice;
        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public ScreenManager()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            // set the game resolution
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;

            // Add each component in
            // Initialize each component

            menu = new Menu(this);
            // Menu must stay the first component added. Options, Outro and Help reach it through
            // Game.Components[0].
            menu.Visible = false;
            menu.Enabled = false;
            menu.DrawOrder = 1;
            Components.Add(menu);

            smallMenu = new SmallMenu(this);
            // The only screen with DrawOrder 2, so it draws over others at order 1 when both are
            // visible.
            smallMenu.DrawOrder = 2;
            smallMenu.Visible = false;
            smallMenu.Enabled = false;
            
            Components.Add(smallMenu);

            loadMenu = new LoadMenu(this);
            loadMenu.DrawOrder = 1;
            loadMenu.Visible = false;
            loadMenu.Enabled = false;
            Components.Add(loadMenu);

            saveMenu = new SaveMenu(this);
            saveMenu.DrawOrder = 1;
            saveMenu.Visible = false;
            saveMenu.Enabled = false;
            Components.Add(saveMenu);

            loadLevel = new LoadLevel(this);
            loadLevel.DrawOrder = 1;
            loadLevel.Visible = false;
            loadLevel.Enabled = false;
            Components.Add(loadLevel);

            controllerDetect = new ControllerDetect(this);
            controllerDetect.DrawOrder = 1;
            controllerDetect.Visible = false;
            controllerDetect.Enabled = false;
            Components.Add(controllerDetect);

            options = new Options(this);
            options.DrawOrder = 1;
            options.Visible = false;
            options.Enabled = false;
            Components.Add(options);

            help = new Help(this);
            help.DrawOrder = 1;
            help.Visible = false;
            help.Enabled = false;
            Components.Add(help);

            credits = new Credits(this);
            credits.DrawOrder = 1;
            credits.Visible = false;
            credits.Enabled = false;
            Components.Add(credits);

            intro = new Intro(this);
            intro.DrawOrder = 1;
            intro.Visible = false;
            intro.Enabled = false;
            Components.Add(intro);

            outro = new Outro(this);
            outro.DrawOrder = 1;
            outro.Visible = false;
            outro.Enabled = false;
            Components.Add(outro);

            smallUnlockMenu = new SmallUnlockMenu(this);
            smallUnlockMenu.DrawOrder = 1;
            smallUnlockMenu.Visible = false;
            smallUnlockMenu.Enabled = false;
            Components.Add(smallUnlockMenu);

            // Set up storage manager component
            services = new GamerServicesComponent(this);
            Components.Add(services);
        }

        #endregion

        #region Draw

        // clear screen
        protected override void Draw(GameTime gameTime)
        {
            graphics.GraphicsDevice.Clear(Color.Black);

            base.Draw(gameTime);
        }
        #endregion

        protected override void Initialize()
        {
            // The base Initialize runs first so the components' content is loaded before the first
            // screen is activated.
            base.Initialize();

            // call the controller detect
            controllerDetect.MakeReady();
        }
    }
}
