/*
 * Loads the audio, font and image assets this drawable component needs from the owning game's
 * content manager and stores each one in a field of the partial Game1 class. It then sets the
 * hero's starting position from the size of the first wizard frame. Next it copies the pixels of
 * one chosen texture per sprite kind into Color arrays that stay in memory. Finally it creates the
 * hero death explosion. Every step that reads a texture's size or pixels depends on that texture
 * already being loaded above it, so the loads have to stay ahead of the position and pixel-copy
 * steps. The loaded assets belong to the game's content manager, which is why UnloadContent has
 * nothing to release.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CrazyWizard
{
    public partial class Game1 : Microsoft.Xna.Framework.DrawableGameComponent
    {
        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent() {

            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // A DrawableGameComponent has no content manager of its own, so this local borrows the
            // one on the owning Game. The ContentManager caches assets by name, so loading the
            // same name elsewhere returns the same instance rather than a second copy.
            ContentManager Content = this.Game.Content;

            // Asset names are relative to the content root directory and have no file extension.
            // Load throws if an asset cannot be found. In that case this method stops at the
            // failing line, and every field assigned after it stays unset.
            a = Content.Load<SoundEffect>(@"Sounds\a");
            b = Content.Load<SoundEffect>(@"Sounds\b");
            c = Content.Load<SoundEffect>(@"Sounds\c");
            d = Content.Load<SoundEffect>(@"Sounds\d");
            e = Content.Load<SoundEffect>(@"Sounds\e");
            f = Content.Load<SoundEffect>(@"Sounds\f");
            g = Content.Load<SoundEffect>(@"Sounds\g");
            highC = Content.Load<SoundEffect>(@"Sounds\highc");

            // The high C effect is the starting value of currentSound, so currentSound refers to a
            // loaded sound from the moment loading finishes.
            currentSound = highC;

            // The sound effects and songs are kept apart by type. A Song is streamed and played
            // through MediaPlayer, one at a time. A SoundEffect is held fully in memory, and
            // several can play at once.
            bounce = Content.Load<SoundEffect>(@"Sounds\Boing");
            door = Content.Load<SoundEffect>(@"Sounds\door");
            punch = Content.Load<SoundEffect>(@"Sounds\SmackSnare");
            music = Content.Load<Song>(@"Sounds\crazywizard_theme");
            bossMusic = Content.Load<Song>(@"Sounds\boss");
            superBossMusic = Content.Load<Song>(@"Sounds\SUBOSS");
            preBoss = Content.Load<Song>(@"Sounds\preboss");
            blast = Content.Load<SoundEffect>(@"Sounds\minimise_9");
            explosionSound = Content.Load<SoundEffect>(@"Sounds\explosion");
            swordSound = Content.Load<SoundEffect>(@"Sounds\swordslash");

            // The sprite font is loaded from the content root rather than the Sounds or Images
            // folders, so its asset name carries no folder prefix.
            spFont = Content.Load<SpriteFont>(@"Arial");

            // The four wizard frames and the four shooting frames are stored in separate numbered
            // fields rather than in an array. Any code that cycles through them has to name each
            // field itself.
            wizardTexture1 = Content.Load<Texture2D>(@"Images\wizard1");
            wizardTexture2 = Content.Load<Texture2D>(@"Images\wizard2");
            wizardTexture3 = Content.Load<Texture2D>(@"Images\wizard3");
            wizardTexture4 = Content.Load<Texture2D>(@"Images\wizard4");
            wizardShootTexture1 = Content.Load<Texture2D>(@"Images\wizardShoot1");
            wizardShootTexture2 = Content.Load<Texture2D>(@"Images\wizardShoot2");
            wizardShootTexture3 = Content.Load<Texture2D>(@"Images\wizardShoot3");
            wizardShootTexture4 = Content.Load<Texture2D>(@"Images\wizardShoot4");
            wizardStandingTexture = Content.Load<Texture2D>(@"Images\wizard_standing");
            backgroundTexture = Content.Load<Texture2D>(@"Images\BackgroundTile");
            wizardJumpingTexture = Content.Load<Texture2D>(@"Images\wizard_jumping");
            wizardStandingShootTexture = Content.Load<Texture2D>(@"Images\wizard_stand_shoot");
            wizardJumpShootTexture = Content.Load<Texture2D>(@"Images\wizard_jump_shoot");
            bat1Texture = Content.Load<Texture2D>(@"Images\bat1");
            bat2Texture = Content.Load<Texture2D>(@"Images\bat2");
            bat3Texture = Content.Load<Texture2D>(@"Images\bat3");
            torch1Texture = Content.Load<Texture2D>(@"Images\torch1");
            torch2Texture = Content.Load<Texture2D>(@"Images\torch2");
            torch3Texture = Content.Load<Texture2D>(@"Images\torch3");
            // The field and asset names differ here and in the boss2 block below. The field name
            // is what the rest of the class uses, and the string is what must exist in the content
            // project.
            boss1Texture = Content.Load<Texture2D>(@"Images\vampire");
            doorTexture = Content.Load<Texture2D>(@"Images\door");
            cannonTexture = Content.Load<Texture2D>(@"Images\cannon");
            cannonBallTexture = Content.Load<Texture2D>(@"Images\bomb");
            scytheTexture = Content.Load<Texture2D>(@"Images\scythe");
            fire1Texture = Content.Load<Texture2D>(@"Images\fire1");
            fire2Texture = Content.Load<Texture2D>(@"Images\fire2");
            fire3Texture = Content.Load<Texture2D>(@"Images\fire3");

            franken1Texture = Content.Load<Texture2D>(@"Images\frankenstein1");
            franken2Texture = Content.Load<Texture2D>(@"Images\frankenstein2");
            franken3Texture = Content.Load<Texture2D>(@"Images\frankenstein3");

            fireMonster1Texture = Content.Load<Texture2D>(@"Images\firemonster1");
            fireMonster2Texture = Content.Load<Texture2D>(@"Images\firemonster2");
            fireMonster3Texture = Content.Load<Texture2D>(@"Images\firemonster3");
            fireMonster4Texture = Content.Load<Texture2D>(@"Images\firemonster4");
            fireMonster5Texture = Content.Load<Texture2D>(@"Images\firemonster5");
            fireMonster6Texture = Content.Load<Texture2D>(@"Images\firemonster6");

            // The second boss has twelve frames, each loaded into its own field. Only the first of
            // them is later copied into a pixel array.
            boss2Texture1 = Content.Load<Texture2D>(@"Images\snail1");
            boss2Texture2 = Content.Load<Texture2D>(@"Images\snail2");
            boss2Texture3 = Content.Load<Texture2D>(@"Images\snail3");
            boss2Texture4 = Content.Load<Texture2D>(@"Images\snail4");
            boss2Texture5 = Content.Load<Texture2D>(@"Images\snail5");
            boss2Texture6 = Content.Load<Texture2D>(@"Images\snail6");
            boss2Texture7 = Content.Load<Texture2D>(@"Images\snail7");
            boss2Texture8 = Content.Load<Texture2D>(@"Images\snail8");
            boss2Texture9 = Content.Load<Texture2D>(@"Images\snail9");
            boss2Texture10 = Content.Load<Texture2D>(@"Images\snail10");
            boss2Texture11 = Content.Load<Texture2D>(@"Images\snail11");
            boss2Texture12 = Content.Load<Texture2D>(@"Images\snail12");
            ghost1Texture = Content.Load<Texture2D>(@"Images\ghost1");
            ghost2Texture = Content.Load<Texture2D>(@"Images\ghost2");
            reaper1Texture = Content.Load<Texture2D>(@"Images\reaper1");
            reaper2Texture = Content.Load<Texture2D>(@"Images\reaper2");
            reaper3Texture = Content.Load<Texture2D>(@"Images\reaper3");
            reaper4Texture = Content.Load<Texture2D>(@"Images\reaper4");
            reaper5Texture = Content.Load<Texture2D>(@"Images\reaper5");
            reaper6Texture = Content.Load<Texture2D>(@"Images\reaper6");
            reaper7Texture = Content.Load<Texture2D>(@"Images\reaper7");
            reaper8Texture = Content.Load<Texture2D>(@"Images\reaper8");
            flame1Texture = Content.Load<Texture2D>(@"Images\flame1");
            flame2Texture = Content.Load<Texture2D>(@"Images\flame2");
            flame3Texture = Content.Load<Texture2D>(@"Images\flame3");
            flame4Texture = Content.Load<Texture2D>(@"Images\flame4");
            flame5Texture = Content.Load<Texture2D>(@"Images\flame5");
            dragon1Texture = Content.Load<Texture2D>(@"Images\dragon1");
            dragon2Texture = Content.Load<Texture2D>(@"Images\dragon2");
            dragon3Texture = Content.Load<Texture2D>(@"Images\dragon3");
            dragon4Texture = Content.Load<Texture2D>(@"Images\dragon4");
            dragon5Texture = Content.Load<Texture2D>(@"Images\dragon5");
            dragon6Texture = Content.Load<Texture2D>(@"Images\dragon6");
            dragon7Texture = Content.Load<Texture2D>(@"Images\dragon7");
            dragon8Texture = Content.Load<Texture2D>(@"Images\dragon8");
            dragon9Texture = Content.Load<Texture2D>(@"Images\dragon9");
            dragon10Texture = Content.Load<Texture2D>(@"Images\dragon10");
            pumpkinTexture = Content.Load<Texture2D>(@"Images\pumpkin");
            redGhost1Texture = Content.Load<Texture2D>(@"Images\redghost1");
            redGhost2Texture = Content.Load<Texture2D>(@"Images\redghost2");
            spearTexture = Content.Load<Texture2D>(@"Images\spear");
            horizontalSpearTexture = Content.Load<Texture2D>(@"Images\horizontalspear");

            brickTexture = Content.Load<Texture2D>(@"Images\brick");
            brick2Texture = Content.Load<Texture2D>(@"Images\brick2");
            weaponBrickTexture = Content.Load<Texture2D>(@"Images\weaponbrick");
            musicalBrickTexture = Content.Load<Texture2D>(@"Images\musicbrick");
            movingBrickTexture = Content.Load<Texture2D>(@"Images\movingbrick");
            fireBrickTexture = Content.Load<Texture2D>(@"Images\firingbrick");
            heroWeaponTexture = Content.Load<Texture2D>(@"Images\blueblast");
            enemyWeaponTexture = Content.Load<Texture2D>(@"Images\redblast");
            whiteTexture = Content.Load<Texture2D>(@"Images\whitepixel");
            greenTexture = Content.Load<Texture2D>(@"Images\greenpixel");
            redTexture = Content.Load<Texture2D>(@"Images\redpixel");
            blackTexture = Content.Load<Texture2D>(@"Images\blackpixel");
            // The explosion frames are loaded in reverse asset order: explosion1Texture comes from
            // pink5 and explosion5Texture from pink1. Renaming or renumbering those assets changes
            // which frame each field holds.
            explosion1Texture = Content.Load<Texture2D>(@"Images\pink5");
            explosion2Texture = Content.Load<Texture2D>(@"Images\pink4");
            explosion3Texture = Content.Load<Texture2D>(@"Images\pink3");
            explosion4Texture = Content.Load<Texture2D>(@"Images\pink2");
            explosion5Texture = Content.Load<Texture2D>(@"Images\pink1");
            gooTexture = Content.Load<Texture2D>(@"Images\goo");
            tankTexture = Content.Load<Texture2D>(@"Images\tank");
            // The wizard starts on its first walking frame. Later size and pixel reads also use
            // wizardTexture1, so the starting frame, the starting position and the wizard pixel
            // array all match one image.
            currentWizardTexture = wizardTexture1;
            // This places the wizard's top-left corner so the first frame is centred on the point
            // (640, 360). For a 64 by 96 frame that gives (608, 312). Width and height are ints,
            // so the halving truncates: a 65-pixel-wide frame gives 640 - 32 = 608.
            heroPosition = new Vector2(640 - wizardTexture1.Width / 2, 360 - wizardTexture1.Height / 2);
            // wizardCenter is computed with the same expression as heroPosition, so both start
            // equal. They are separate Vector2 values, so changing one does not move the other.
            wizardCenter = new Vector2(640 - wizardTexture1.Width / 2, 360 - wizardTexture1.Height / 2);
            // Vector2 is a struct, so this assignment copies the value. wizardOriginalCenter keeps
            // the starting point even after wizardCenter is changed later.
            wizardOriginalCenter = wizardCenter;
            // Each pixel array is sized Width times Height, one Color per pixel, and GetData fills
            // it row by row from the top-left. The size must match the texture exactly, or the
            // read fails. Pixels are copied only once, from the named texture, so later changes to
            // that texture are not reflected in the array.
            wizardColor = new Color[wizardTexture1.Width * wizardTexture1.Height];
            wizardTexture1.GetData<Color>(wizardColor);
            // For ghosts, reapers, dragons, fire monsters, fire, bats, Frankenstein and the second
            // boss, only the first frame is copied. Their other frames have no pixel array. The
            // five flame frames are the exception, each getting an array of its own.
            ghostColor = new Color[ghost1Texture.Width * ghost1Texture.Height];
            ghost1Texture.GetData<Color>(ghostColor);
            reaperColor = new Color[reaper1Texture.Width * reaper1Texture.Height];
            reaper1Texture.GetData<Color>(reaperColor);
            flame1Color = new Color[flame1Texture.Width * flame1Texture.Height];
            flame1Texture.GetData<Color>(flame1Color);
            flame2Color = new Color[flame2Texture.Width * flame2Texture.Height];
            flame2Texture.GetData<Color>(flame2Color);
            flame3Color = new Color[flame3Texture.Width * flame3Texture.Height];
            flame3Texture.GetData<Color>(flame3Color);
            flame4Color = new Color[flame4Texture.Width * flame4Texture.Height];
            flame4Texture.GetData<Color>(flame4Color);
            flame5Color = new Color[flame5Texture.Width * flame5Texture.Height];
            flame5Texture.GetData<Color>(flame5Color);
            // The scythe, cannon, cannonball, spear and horizontal spear arrays cover projectile
            // and hazard images. Each is copied in the same way as the creature frames.
            scytheColor = new Color[scytheTexture.Width * scytheTexture.Height];
            scytheTexture.GetData<Color>(scytheColor);
            dragonColor = new Color[dragon1Texture.Width * dragon1Texture.Height];
            dragon1Texture.GetData<Color>(dragonColor);
            tankColor = new Color[tankTexture.Width * tankTexture.Height];
            tankTexture.GetData<Color>(tankColor);
            fireMonsterColor = new Color[fireMonster1Texture.Width * fireMonster1Texture.Height];
            fireMonster1Texture.GetData<Color>(fireMonsterColor);
            cannonColor = new Color[cannonTexture.Width * cannonTexture.Height];
            cannonTexture.GetData<Color>(cannonColor);
            cannonBallColor = new Color[cannonBallTexture.Width * cannonBallTexture.Height];
            cannonBallTexture.GetData<Color>(cannonBallColor);
            pumpkinColor = new Color[pumpkinTexture.Width * pumpkinTexture.Height];
            pumpkinTexture.GetData<Color>(pumpkinColor);
            boss1Color = new Color[boss1Texture.Width * boss1Texture.Height];
            boss1Texture.GetData<Color>(boss1Color);
            // The second boss's array is sized from snail1 alone. If the other eleven frames
            // differ in size, this array describes only the first frame's dimensions.
            boss2Color = new Color[boss2Texture1.Width * boss2Texture1.Height];
            boss2Texture1.GetData<Color>(boss2Color);
            gooColor = new Color[gooTexture.Width * gooTexture.Height];
            gooTexture.GetData<Color>(gooColor);
            fireColor = new Color[fire1Texture.Width * fire1Texture.Height];
            fire1Texture.GetData<Color>(fireColor);
            batColor = new Color[bat1Texture.Width * bat1Texture.Height];
            bat1Texture.GetData<Color>(batColor);
            spearColor = new Color[spearTexture.Width * spearTexture.Height];
            spearTexture.GetData<Color>(spearColor);
            // The horizontal spear is a separate texture with its own array rather than a rotated
            // copy of the vertical spear. Its width and height are read from its own texture.
            horizontalSpearColor = new Color[horizontalSpearTexture.Width * horizontalSpearTexture.Height];
            horizontalSpearTexture.GetData<Color>(horizontalSpearColor);
            frankenColor = new Color[franken1Texture.Width * franken1Texture.Height];
            franken1Texture.GetData<Color>(frankenColor);
            // The hero's death explosion is created once, here, at the origin. It is built after
            // all the textures are loaded.
            heroDeath = new Explosion(Vector2.Zero);

        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent() {
        }
    }
}
