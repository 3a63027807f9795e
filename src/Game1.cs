/*
 * Runs a two-player Pong match with menu screens. Update and Draw both branch on a set of screen
 * flags in a fixed order (main menu, controls or credits, options, game over, otherwise play), so
 * only the first true flag decides what is handled and shown each frame. Menu keys act only on the
 * frame a key goes down, found by comparing the current keyboard state with previousKeyboardState.
 * During play, Update moves the paddles and steps the ball and any live power-up by the frame's
 * elapsed seconds. It also spawns a random power-up every 10 to 20 seconds and calls setScreen to
 * re-centre paddles and ball whenever the ball leaves the field. Initialize must build the
 * power-ups and player augments before base.Initialize, because that call runs LoadContent, which
 * gives them their textures and then calls setScreen.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace RagPong
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Game
    {
        /// <summary>
        /// Created in the constructor. Size and fullscreen changes only take effect through
        /// ApplyChanges, in Initialize and changeResolution.
        /// </summary>
        GraphicsDeviceManager graphics;

        /// <summary>
        /// Created in LoadContent and shared by every screen in Draw.
        /// </summary>
        SpriteBatch spriteBatch;

        //keyboard variables
        KeyboardState previousKeyboardState;

        //timer stuff
        double timer = 0;
        /// <summary>
        /// The value timer had before this frame's increment, so timer minus previousTimer is the
        /// frame's step in milliseconds.
        /// </summary>
        double previousTimer = 0;

        //power-up stuff
        int powerIndex;
        /// <summary>
        /// Gap in milliseconds, counted from millisecondsLastPowerup, before the next power-up
        /// spawns. It is drawn from 10000 to 19999.
        /// </summary>
        float millisecondsUntilPowerup;
        /// <summary>
        /// Value of timer at the last spawn, or 0 at the start of a match.
        /// </summary>
        float millisecondsLastPowerup;

        //objects for the game
        ball pBall = new ball();
        /// <summary>
        /// Three entries built in Initialize; by their textures they lengthen, shorten and speed
        /// up. Only ups[powerIndex] is ever moved or drawn.
        /// </summary>
        powerUp[] ups = null;
        /// <summary>
        /// The left player: moved with W and S, announced as "Player 1".
        /// </summary>
        player lPlayer = new player();
        /// <summary>
        /// The right player: moved with the Up and Down arrows, announced as "Player 2".
        /// </summary>
        player rPlayer = new player();
        //support stuff for that
        Random rGen = new Random();
        /// <summary>
        /// Set by checkWinner once a score reaches scoreLimit, and cleared on Home from the result
        /// screen or at New Game.
        /// </summary>
        bool gameOver = false;
        /// <summary>
        /// Screen flags. When none of them and not gameOver is set, the match is being played.
        /// </summary>
        bool inMainMenu = true;
        bool inCredits = false;
        bool inOptions = false;
        bool inControls = false;
        /// <summary>
        /// Gates every SoundEffect.Play in this class and is also handed to UpdateBall; toggled
        /// from Options or with N during play.
        /// </summary>
        bool soundOn = true;
        /// <summary>
        /// Gates the background song through MediaPlayer; toggled from Options or with M during
        /// play.
        /// </summary>
        bool musicOn = true;
        /// <summary>
        /// Score that ends a match. Options cycles it through 3, 5, 7, 10 and 15.
        /// </summary>
        int scoreLimit = 3;
        /// <summary>
        /// Text shown on the game-over screen before " wins!".
        /// </summary>
        string winner;
        /// <summary>
        /// Display strings kept in step with soundOn, musicOn and fullScreen and printed beside the
        /// Options labels.
        /// </summary>
        string currentSoundState = "On";
        string currentMusicState = "On";
        string fullScreenState = "Off";
        /// <summary>
        /// Built in LoadContent; the item names are compared as strings in Update, so renaming an
        /// item means changing both places.
        /// </summary>
        Menu mainMenu;
        Menu optionsMenu;
        /// <summary>
        /// Requested back-buffer size. It starts from the viewport read in Initialize and the
        /// Resolution option changes it.
        /// </summary>
        int windowWidth;
        int windowHeight;
        /// <summary>
        /// Fullscreen request applied together with the size by changeResolution.
        /// </summary>
        bool fullScreen = false;

        //textures and fonts
        Texture2D address_rags;
        /// <summary>
        /// Decorative images, one per screen: greece on the main menu, address on Credits, arab on
        /// Controls and toga on Options.
        /// </summary>
        Texture2D arab_rags;
        Texture2D greece_rags;
        Texture2D toga_rags;
        Texture2D logo;
        /// <summary>
        /// Two background strips stacked vertically and scrolled upward together during play.
        /// </summary>
        Texture2D scrollingBackground;
        Texture2D scrollingBackground2;
        SpriteFont Arial;
        SpriteFont Impact;
        /// <summary>
        /// Vertical draw positions of the two strips. They always differ by backgroundHeight, so
        /// the strips stay edge to edge.
        /// </summary>
        float scrollY;
        float scrollY2;
        /// <summary>
        /// Height of the first strip, used to space and wrap both strips.
        /// </summary>
        float backgroundHeight;

        //sound stuff
        SoundEffect high;
        /// <summary>
        /// Voice clips: high plays when leaving the result screen, see at New Game, and stud and
        /// scud are handed to the power-ups as collect sounds.
        /// </summary>
        SoundEffect see;
        SoundEffect stud;
        SoundEffect scud;
        /// <summary>
        /// Menu feedback sounds: menuSelect plays on Enter or Home, menuNavigate on Up or Down.
        /// </summary>
        SoundEffect menuSelect;
        SoundEffect menuNavigate;
        Song backgroundMusic;

        /// <summary>
        /// Constructor
        /// </summary>
        public Game1()
        {
            // Must be created in the constructor so the framework can build the graphics device
            // before Initialize reads its viewport.
            graphics = new GraphicsDeviceManager(this);
            // The layout is for an 800x600 window (the hint lines at 450 and 500, the Credits'
            // last line at 550); the framework's own default back buffer is only 480 high.
            graphics.PreferredBackBufferWidth = 800;
            // Content.Load paths below are relative to this folder.
            graphics.PreferredBackBufferHeight = 600;
            Content.RootDirectory = "Content";
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // Reads the size the device was actually created with, so the Resolution cycle starts
            // from that width. With 800 it steps to 1024x768 first.
            windowHeight = graphics.GraphicsDevice.Viewport.Height;
            windowWidth = graphics.GraphicsDevice.Viewport.Width;
            graphics.PreferredBackBufferWidth = windowWidth;
            graphics.PreferredBackBufferHeight = windowHeight;
            graphics.IsFullScreen = fullScreen;
            // Applies the size and fullscreen flag just read back. fullScreen is false here, so
            // the game starts windowed.
            graphics.ApplyChanges();
            Window.Title = "E X ^ R A G S 1.0";
            // Each power-up gets its own paddle as its augment, which is what a player receives on
            // collecting it.
            ups = new powerUp[3];

            for(int i = 0; i < 3; i++)
            {
                ups[i] = new powerUp();
                ups[i].augment = new paddle();
                ups[i].active = false;
            }
            // Only the third power-up changes its augment's speed, doubling whatever default
            // paddle speed it was built with.
            ups[2].augment.speed *= 2;
            // setScreen writes into currentPU.augment.box for both players, so these augments must
            // exist before LoadContent calls it.
            rPlayer.currentPU.augment = new paddle();
            lPlayer.currentPU.augment = new paddle();
            
            // Runs LoadContent, which depends on ups, the augments and windowWidth all being set
            // above.
            base.Initialize();
        }


        /// <summary>
        /// Applies windowWidth, windowHeight and fullScreen, then re-centres paddles and ball for
        /// the new viewport. The menu item positions set in LoadContent are left as they are.
        /// </summary>
        private void changeResolution(){
            graphics.PreferredBackBufferWidth = windowWidth;
            graphics.PreferredBackBufferHeight = windowHeight;
            graphics.IsFullScreen = fullScreen;
            graphics.ApplyChanges();
            setScreen();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // The "font" asset drives the menus and all screen text; "score" is used only for the
            // two scores during play.
            Arial = Content.Load<SpriteFont>("font");
            Impact = Content.Load<SpriteFont>("score");
            logo = Content.Load<Texture2D>("logo");

            ////////
            mainMenu = new Menu(Color.White, Color.Red, Arial);
            // Main menu items are left-aligned at a fifth of the width read at load time, 160
            // pixels on an 800-wide window, and 50 pixels apart.
            mainMenu.addMenuItem("New Game", new Vector2(windowWidth*0.2f, 100));
            mainMenu.addMenuItem("Controls", new Vector2(windowWidth * 0.2f, 150));
            mainMenu.addMenuItem("Options", new Vector2(windowWidth * 0.2f, 200));
            mainMenu.addMenuItem("Credits", new Vector2(windowWidth * 0.2f, 250));
            mainMenu.addMenuItem("Exit", new Vector2(windowWidth * 0.2f, 300));

            optionsMenu = new Menu(Color.White, Color.Red, Arial);
            // Option labels sit at x 50. Draw prints each current value at x 300 on the same row.
            optionsMenu.addMenuItem("Score:", new Vector2(50, 50));
            optionsMenu.addMenuItem("Sound:", new Vector2(50, 100));
            optionsMenu.addMenuItem("Music:", new Vector2(50, 150));
            optionsMenu.addMenuItem("Resolution:", new Vector2(50, 200));
            optionsMenu.addMenuItem("Fullscreen:", new Vector2(50, 250));
            optionsMenu.addMenuItem("Back", new Vector2(50, 300));
            ////////
            high = Content.Load<SoundEffect>("Sounds\\rags\\high");
            stud = Content.Load<SoundEffect>("Sounds\\rags\\stud");
            scud = Content.Load<SoundEffect>("Sounds\\rags\\scud");
            see = Content.Load<SoundEffect>("Sounds\\rags\\see_who");

            address_rags = Content.Load<Texture2D>("address");
            arab_rags = Content.Load<Texture2D>("arab");
            greece_rags = Content.Load<Texture2D>("greece");
            toga_rags = Content.Load<Texture2D>("toga");

            scrollingBackground = Content.Load<Texture2D>("BST1");
            scrollingBackground2 = Content.Load<Texture2D>("BST2");
            // Both strips are spaced by the first strip's height. The second starts directly below
            // the first.
            backgroundHeight = scrollingBackground.Height;
            scrollY = 0;
            scrollY2 = backgroundHeight;

            pBall.paddleHit = Content.Load<SoundEffect>("Sounds\\menupack1_4");
            pBall.score = Content.Load<SoundEffect>("Sounds\\rags\\x");
            menuSelect = Content.Load<SoundEffect>("Sounds\\menupack1_9");
            menuNavigate = Content.Load<SoundEffect>("Sounds\\menupack1_5");
            backgroundMusic = Content.Load<Song>("Sounds\\p1");
            // Half volume for the background song, set once for the whole run.
            MediaPlayer.Volume = 0.5f;
            
            pBall.avatar = Content.Load<Texture2D>("rags");
            // Both players share one paddle texture.
            Texture2D tempTex = Content.Load<Texture2D>("linked_list");
            rPlayer.pongPaddle.avatar = tempTex;
            lPlayer.pongPaddle.avatar = tempTex;

            // Each power-up gets a field icon (avatar) and a paddle texture (augment.avatar) for
            // the player who collects it.
            ups[0].avatar = Content.Load<Texture2D>("lengthen");
            ups[0].augment.avatar = Content.Load<Texture2D>("long_linked_list");
            ups[0].collect = stud;
            
            ups[1].avatar = Content.Load<Texture2D>("shorten");
            ups[1].augment.avatar = Content.Load<Texture2D>("shortened_linked_list");
            ups[1].collect = scud;
            
            ups[2].avatar = Content.Load<Texture2D>("speed");
            ups[2].augment.avatar = Content.Load<Texture2D>("flame");
            ups[2].collect = stud;
           
            // Needs the ball and paddle textures loaded above, since it sizes the ball and paddle
            // boxes from them.
            setScreen();
        }
        /// <summary>
        /// Places both paddles 10 pixels in from their side edges and centred vertically in the
        /// current viewport, then puts the ball at the centre. Each augment box is rebuilt from
        /// getWidth and getHeight. The paddle box copies it when no power-up is active, and
        /// otherwise takes its size from the paddle's own texture. Example on 800x600 with a 20x100
        /// paddle: the left box spans x 10 to 30, the right spans 770 to 790, and both span y 250
        /// to 350.
        /// </summary>
        protected void setScreen()
        {
            int screenHeight = graphics.GraphicsDevice.Viewport.Height;
            int screenWidth = graphics.GraphicsDevice.Viewport.Width;

            lPlayer.currentPU.augment.box = new BoundingBox(new Vector3(10, screenHeight / 2f - lPlayer.getHeight() / 2f, 0),
               new Vector3(10 + lPlayer.getWidth(), screenHeight / 2f + lPlayer.getHeight() / 2f, 0));

            rPlayer.currentPU.augment.box = new BoundingBox(new Vector3(screenWidth - 10f - rPlayer.getWidth(), screenHeight / 2f - rPlayer.getHeight() / 2f, 0),
                new Vector3(screenWidth - 10, screenHeight / 2f + rPlayer.getHeight() / 2f, 0));            
            
            if (lPlayer.currentPU.active == false)
                lPlayer.pongPaddle.box = new BoundingBox(lPlayer.currentPU.augment.box.Min, lPlayer.currentPU.augment.box.Max);
            else
                lPlayer.pongPaddle.box = new BoundingBox(
                    new Vector3(10, screenHeight / 2f - lPlayer.pongPaddle.avatar.Height / 2f, 0),
                    new Vector3(10 + lPlayer.pongPaddle.avatar.Width, screenHeight / 2f + lPlayer.pongPaddle.avatar.Height / 2f, 0));

            if (rPlayer.currentPU.active == false)
                rPlayer.pongPaddle.box = new BoundingBox(rPlayer.currentPU.augment.box.Min, rPlayer.currentPU.augment.box.Max);
            else
                rPlayer.pongPaddle.box = new BoundingBox(
                    new Vector3(screenWidth - 10 - rPlayer.pongPaddle.avatar.Width, screenHeight / 2f - rPlayer.pongPaddle.avatar.Height / 2f, 0),
                    new Vector3(screenWidth - 10, screenHeight / 2f + rPlayer.pongPaddle.avatar.Height / 2f, 0));
            
            // The ball starts in the middle of the viewport. Its radius is half its texture height.
            pBall.shell = new BoundingSphere(new Vector3(screenWidth / 2f, screenHeight / 2f, 0), pBall.avatar.Height / 2f);
            // Each axis is multiplied by +1 or -1 on its own. The ball keeps the size of each
            // speed component and only the signs are randomised, starting from whatever signs the
            // last serve left.
            pBall.speed.X *= getRandomDirection();
            pBall.speed.Y *= getRandomDirection();
            pBall.resetRotation();
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {

        }
        /// <summary>
        /// Runs at the top of every Update on every screen. Player 1 is tested first, so if both
        /// scores hit the limit on the same frame the left player is named.
        /// </summary>
        private void checkWinner()
        {
            if (lPlayer.score == scoreLimit)
            {
                winner = "Player 1";
                gameOver = true;
            }
            else
                if (rPlayer.score == scoreLimit)
                {
                    winner = "Player 2";
                    gameOver = true;
                }
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // The gamepad Back button quits from any screen.
            GamePadState currentGamePadState = GamePad.GetState(PlayerIndex.One);

            if (currentGamePadState.Buttons.Back == ButtonState.Pressed)
                Exit();
            checkWinner();
            // The background scrolls 5 pixels per Update call on every screen, not per second,
            // even though it is only drawn during play.
            scrollY -= 5;
            scrollY2 -= 5;
            // A strip that has gone fully above the top moves to backgroundHeight, directly below
            // the other. Example with height 600: after 120 frames scrollY is -600 and scrollY2 is
            // 0, so scrollY becomes 600.
            if (scrollY2 + backgroundHeight <= 0)
            {
                scrollY2 = backgroundHeight;
                                                
            }
            else
                if (scrollY + backgroundHeight <= 0)
                {
                    scrollY = backgroundHeight;
                    
                }
            // Read once and used by every branch below, so all key tests in a frame see the same
            // snapshot.
            KeyboardState currentState = Keyboard.GetState();

            if (inMainMenu)
            {
                mainMenu.Update(gameTime);
                // Acts only when the key is down now and was up last frame, so holding a key moves
                // the selection once.
                if (currentState.IsKeyDown(Keys.Down) && !previousKeyboardState.IsKeyDown(Keys.Down))
                {
                    if (soundOn)
                    {
                        // Volume 0.45, no pitch shift, centred pan.
                        menuNavigate.Play(0.45f, 0.0f, 0.0f);
                    }
                    mainMenu.selectNext();
                }
                else if (currentState.IsKeyDown(Keys.Up) && !previousKeyboardState.IsKeyDown(Keys.Up))
                {
                    if (soundOn)
                    {
                        menuNavigate.Play(0.45f, 0.0f, 0.0f);
                    }
                    mainMenu.selectPrev();
                }
                // Enter is tested separately from Up and Down, so navigating and selecting can
                // both happen in the same frame.
                if (currentState.IsKeyDown(Keys.Enter) && !previousKeyboardState.IsKeyDown(Keys.Enter))
                {
                    if (soundOn)
                    {
                        menuSelect.Play();
                    }
                    // Starting a game resets the scores, clears both players' power-ups and the
                    // field's, puts the paddles and the ball back as after a point, restarts the
                    // spawn timer and rewinds the background.
                    if (mainMenu.getSelectedName() == "New Game")
                    {
                        inMainMenu = false;
                        inCredits = false;
                        inOptions = false;
                        inControls = false;
                        gameOver = false;
                        scrollY = 0;
                        scrollY2 = backgroundHeight;
                        lPlayer.score = 0;
                        rPlayer.score = 0;
                        rPlayer.currentPU.active = false;
                        lPlayer.currentPU.active = false;
                        // Only the power-up at powerIndex is ever updated or drawn, so clearing it
                        // removes the one on the field.
                        ups[powerIndex].active = false;
                        // The speed is reset before setScreen, so setScreen's random sign flips
                        // apply to the default speed.
                        pBall.setDefaultSpeed();
                        setScreen();
                        // The spawn clock restarts with timer at 0, so the first power-up of a
                        // match appears 10 to 20 seconds in.
                        millisecondsUntilPowerup = getRandomPowerupTime();
                        millisecondsLastPowerup = 0;
                        timer = 0;
                        if (musicOn)
                        {
                            MediaPlayer.Play(backgroundMusic);
                        }
                        if (soundOn)
                        {
                            see.Play();
                        }
                    }
                    else if (mainMenu.getSelectedName() == "Controls")
                    {
                        inMainMenu = false;
                        inCredits = false;
                        inOptions = false;
                        inControls = true;
                    }
                    else if (mainMenu.getSelectedName() == "Options")
                    {
                        inMainMenu = false;
                        inCredits = false;
                        inOptions = true;
                        inControls = false;
                    }
                    else if (mainMenu.getSelectedName() == "Credits")
                    {
                        inMainMenu = false;
                        inCredits = true;
                        inOptions = false;
                        inControls = false;
                    }
                    else if (mainMenu.getSelectedName() == "Exit")
                    {
                        // Ends the game loop from the menu.
                        Exit();
                    }
                }
                // The previous state is saved only in the main-menu, options and play branches.
                previousKeyboardState = currentState;
            }
            else if (inControls || inCredits)
            {
                // Home from Controls or Credits returns to the main menu.
                if (currentState.IsKeyDown(Keys.Home) && !previousKeyboardState.IsKeyDown(Keys.Home))
                {
                    if (soundOn)
                    {
                        menuSelect.Play();
                    }
                    inMainMenu = true;
                    inCredits = false;
                    inOptions = false;
                    inControls = false;
                }
            }
            else if (inOptions)
            {
                //logic for menu
                optionsMenu.Update(gameTime);
                if (currentState.IsKeyDown(Keys.Down) && !previousKeyboardState.IsKeyDown(Keys.Down))
                {
                    if (soundOn)
                    {
                        menuNavigate.Play(0.45f, 0.0f, 0.0f);
                    }
                    optionsMenu.selectNext();
                }
                else if (currentState.IsKeyDown(Keys.Up) && !previousKeyboardState.IsKeyDown(Keys.Up))
                {
                    if (soundOn)
                    {
                        menuNavigate.Play(0.45f, 0.0f, 0.0f);
                    }
                    optionsMenu.selectPrev();
                }
                if (currentState.IsKeyDown(Keys.Enter) && !previousKeyboardState.IsKeyDown(Keys.Enter))
                {
                    if (soundOn)
                    {
                        menuSelect.Play();
                    }
                    // Only one item can match the selected name, so the separate if chains below
                    // still act once per Enter.
                    if (optionsMenu.getSelectedName() == "Score:")
                    {
                        // Steps the limit 3 to 5 to 7 to 10 to 15 and back to 3.
                        if (scoreLimit == 3)
                        {
                            scoreLimit = 5;
                        }
                        else if (scoreLimit == 5)
                        {
                            scoreLimit = 7;
                        }
                        else if (scoreLimit == 7)
                        {
                            scoreLimit = 10;
                        }
                        else if (scoreLimit == 10)
                        {
                            scoreLimit = 15;
                        }
                        else if (scoreLimit == 15)
                        {
                            scoreLimit = 3;
                        }
                    }
                    else if (optionsMenu.getSelectedName() == "Sound:")
                    {
                        if (soundOn)
                        {
                            soundOn = false;
                            currentSoundState = "Off";
                        }
                        else
                        {
                            soundOn = true;
                            currentSoundState = "On";
                        }
                    }
                    // Stops the song at once, or starts it again with MediaPlayer.Play.
                    if (optionsMenu.getSelectedName() == "Music:")
                    {
                        if (musicOn)
                        {
                            musicOn = false;
                            currentMusicState = "Off";
                            MediaPlayer.Stop();
                        }
                        else
                        {
                            musicOn = true;
                            currentMusicState = "On";
                            MediaPlayer.Play(backgroundMusic);
                        }
                    }
                    if (optionsMenu.getSelectedName() == "Resolution:")
                    {
                        // Cycles 800x600 to 1024x768 to 1280x1024 and back to 800x600. Any other
                        // size is left as it is, though changeResolution still runs.
                        if (windowWidth == 800)
                        {
                            windowWidth = 1024;                            
                            windowHeight = 768;
                        }
                        else if (windowWidth == 1024 && windowHeight == 768)
                        {
                            windowWidth = 1280;
                            windowHeight = 1024;
                        }
                        else if (windowWidth == 1280)
                        {
                            windowWidth = 800;
                            windowHeight = 600;
                            
                        }
                        // Applies the new size and re-centres paddles and ball, which also
                        // randomises the ball's direction again.
                        changeResolution();
                    }
                    // The Fullscreen toggle keeps the current size and only re-applies it with the
                    // new flag.
                    if (optionsMenu.getSelectedName() == "Fullscreen:")
                    {
                        if (fullScreen)
                        {
                            fullScreen = false;
                            fullScreenState = "No";
                        }
                        else
                        {
                            fullScreen = true;
                            fullScreenState = "Yes";
                        }
                        changeResolution();
                    }
                    else if (optionsMenu.getSelectedName() == "Back")
                    {
                        // Back returns to the main menu; the option values stay as set.
                        inMainMenu = true;
                        inCredits = false;
                        inOptions = false;
                        inControls = false;
                    }
                }
                previousKeyboardState = currentState;
            }
            else if (gameOver)
            {
                // Home leaves the result screen. The scores stay at the limit, so checkWinner sets
                // gameOver again next frame. The main menu is tested first, though, and New Game
                // zeros the scores before play resumes.
                if (currentState.IsKeyDown(Keys.Home) && !previousKeyboardState.IsKeyDown(Keys.Home))
                {
                    inMainMenu = true;
                    inCredits = false;
                    inOptions = false;
                    inControls = false;
                    gameOver = false;
                    if (soundOn)
                    {
                        high.Play();
                    }
                }
            }
            else
            {
                //timer to track the milliseconds since last power up
                previousTimer = timer;
                // Elapsed milliseconds are cut to a whole number before adding. A 16.67 ms frame
                // adds 16, and the step handed to the ball and power-ups is that same 16.
                timer += (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                // Example: with millisecondsLastPowerup 0 and millisecondsUntilPowerup 12000, the
                // first frame where timer reaches 12000 spawns a power-up and records 12000 as the
                // last spawn.
                if (((float)timer - millisecondsLastPowerup) >= millisecondsUntilPowerup)
                {
                    millisecondsLastPowerup = (float)timer;
                    millisecondsUntilPowerup = getRandomPowerupTime();
                    // Next(0, 3) picks 0, 1 or 2, one index per power-up.
                    powerIndex = rGen.Next(0, 3); // set power up type
                    ups[powerIndex].active = true;
                    // A new power-up starts at the viewport centre with a radius of half its icon
                    // height, heading in a random diagonal sign pair.
                    ups[powerIndex].shell = new BoundingSphere(new Vector3(graphics.GraphicsDevice.Viewport.Width / 2f, graphics.GraphicsDevice.Viewport.Height / 2f, 0),
                        ups[powerIndex].avatar.Height / 2f);
                    ups[powerIndex].speed.X *= getRandomDirection();
                    ups[powerIndex].speed.Y *= getRandomDirection();
                }
                // Home only raises inMainMenu and stops the music, and the rest of this frame
                // still runs. Nothing resumes the match later, because New Game resets all of it.
                if (currentState.IsKeyDown(Keys.Home) && !previousKeyboardState.IsKeyDown(Keys.Home))
                {
                    inMainMenu = true;
                    MediaPlayer.Stop();
                }
                // N and M toggle sound effects and music mid-match with the same effect as the
                // Options items.
                if (currentState.IsKeyDown(Keys.N) && !previousKeyboardState.IsKeyDown(Keys.N))
                {
                    if (soundOn)
                    {
                        soundOn = false;
                        currentSoundState = "Off";
                    }
                    else
                    {
                        soundOn = true;
                        currentSoundState = "On";
                    }
                }
                if (currentState.IsKeyDown(Keys.M) && !previousKeyboardState.IsKeyDown(Keys.M))
                {
                    if (musicOn)
                    {
                        musicOn = false;
                        currentMusicState = "Off";
                        MediaPlayer.Stop();
                    }
                    else
                    {
                        musicOn = true;
                        currentMusicState = "On";
                        MediaPlayer.Play(backgroundMusic);
                    }
                }
                // The paddles move before the ball is stepped, so UpdateBall is given this frame's
                // paddle positions.
                UpdateLPaddle(currentState);
                UpdateRPaddle(currentState);
                // The step is passed in seconds, e.g. 16 ms becomes 0.016. A false result means
                // the ball left the field, and setScreen re-serves it from the centre.
                if (!pBall.UpdateBall(graphics, rPlayer, lPlayer, (timer - previousTimer) / 1000, soundOn)) // ball if off screen reset
                    setScreen();
                // Player power-up timers are passed the same step in milliseconds, not seconds.
                rPlayer.updatePowerUp((float)(timer - previousTimer));
                lPlayer.updatePowerUp((float)(timer - previousTimer));
                previousKeyboardState = currentState;
                

                // Only the power-up at powerIndex is moved, and only while it is active.
                if(ups[powerIndex].active == true)
                    ups[powerIndex].UpdatePowerUp(graphics, rPlayer, lPlayer, (timer - previousTimer) / 1000);
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// W moves the left paddle up by its speed and S moves it down; W wins if both are held.
        /// After a move the paddle is pushed back inside the viewport. Example: an upper bound of
        /// -7 shifts it by +7. A lower bound of 606 on a 600-high viewport shifts it by -6.
        /// </summary>
        private void UpdateLPaddle(KeyboardState currentKeyboardState)
        {
            // This local hides the windowHeight field and reads the live viewport height instead.
            float windowHeight = graphics.GraphicsDevice.Viewport.Height;
            float topOfWindow = 0;
            if (currentKeyboardState.IsKeyDown(Keys.W))
            {
                lPlayer.changePosition(lPlayer.getSpeed() * -1);
                if (lPlayer.getUpperBound() < topOfWindow)
                    lPlayer.changePosition(new Vector2(0, topOfWindow - lPlayer.getUpperBound()));
            }
            else if (currentKeyboardState.IsKeyDown(Keys.S))
            {
                lPlayer.changePosition(lPlayer.getSpeed());
                if (lPlayer.getLowerBound() > windowHeight)
                    lPlayer.changePosition(new Vector2(0, windowHeight - lPlayer.getLowerBound()));
            }
        }
        /// <summary>
        /// The same logic as the left paddle, driven by the Up and Down arrows. These keys only
        /// steer menus when a menu branch of Update is running.
        /// </summary>
        private void UpdateRPaddle(KeyboardState currentKeyboardState)
        {
            float windowHeight = graphics.GraphicsDevice.Viewport.Height;
            float topOfWindow = 0;
            if (currentKeyboardState.IsKeyDown(Keys.Up))
            {
                rPlayer.changePosition(rPlayer.getSpeed() * -1);
                if (rPlayer.getUpperBound() < topOfWindow)
                    rPlayer.changePosition(new Vector2(0, topOfWindow - rPlayer.getUpperBound()));
            }
            else if (currentKeyboardState.IsKeyDown(Keys.Down))
            {
                rPlayer.changePosition(rPlayer.getSpeed());
                if (rPlayer.getLowerBound() > windowHeight)
                    rPlayer.changePosition(new Vector2(0, windowHeight - rPlayer.getLowerBound()));
            }
        }

        /// <summary>
        /// Random.Next excludes the upper bound, so the gap is 10000 to 19999 milliseconds.
        /// </summary>
        private int getRandomPowerupTime()
        {
            return rGen.Next(10000, 20000);
        }

        /// <summary>
        /// Next(0, 2) returns 0 or 1, giving +1 or -1 with even odds.
        /// </summary>
        private int getRandomDirection()
        {
            if (rGen.Next(0,2) == 0)
                return 1;
            else
                return -1;
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Draw tests the flags in the same priority order as Update, so the screen shown
            // matches the one being handled.
            GraphicsDevice.Clear(Color.DarkCyan);
            int height = GraphicsDevice.Viewport.Height;
            int width = GraphicsDevice.Viewport.Width;
            if (inMainMenu)
            {
                // Menu.Draw is called outside the Begin and End pair below.
                mainMenu.Draw(spriteBatch);
                spriteBatch.Begin();
                // Anchored to the bottom-left using the windowHeight field rather than the
                // viewport height.
                spriteBatch.Draw(greece_rags, new Vector2(0, windowHeight - greece_rags.Height), Color.White);
                // Centred horizontally with integer maths. Example: an 800-wide viewport and a
                // 300-wide logo give x 250.
                spriteBatch.Draw(logo, new Vector2((width - logo.Width) / 2, 25), Color.White);
                // The hint lines sit a quarter of windowWidth in from the left, at fixed heights
                // of 450 and 500.
                spriteBatch.DrawString(Arial, "UP and DOWN navigate the menu.", new Vector2(windowWidth*0.25f, 450), Color.GhostWhite);
                spriteBatch.DrawString(Arial, "ENTER selects an option.", new Vector2(windowWidth * 0.25f, 500), Color.GhostWhite);
                spriteBatch.End();
            }
            else if (inCredits)
            {
                // Credits is fixed text at fixed positions, with an image in the bottom-right
                // corner placed from windowWidth and windowHeight.
                spriteBatch.Begin();
                spriteBatch.Draw(logo, new Vector2((width - logo.Width) / 2, 25), Color.White);
                spriteBatch.Draw(address_rags, new Vector2(windowWidth - address_rags.Width, windowHeight - address_rags.Height), Color.White);
                spriteBatch.DrawString(Arial, "Created by Alex Morgan and Jordan Reed", new Vector2(50, 100), Color.GhostWhite);
                spriteBatch.DrawString(Arial, "Additional Credits:", new Vector2(50, 200), Color.GhostWhite);
                spriteBatch.DrawString(Arial, "Voice Acting: Sam Carter", new Vector2(50, 225), Color.GhostWhite);
                spriteBatch.DrawString(Arial, "Math Help: Chris Lane", new Vector2(50, 250), Color.GhostWhite);
                spriteBatch.DrawString(Arial, "Music By: Alex Morgan", new Vector2(50, 275), Color.GhostWhite);
                spriteBatch.DrawString(Arial, "Lab Monster: Taylor Brooks", new Vector2(50, 300), Color.GhostWhite);
                spriteBatch.DrawString(Arial, "Additional Resources:", new Vector2(50, 350), Color.GhostWhite);
                spriteBatch.DrawString(Arial, "http://www.ziggyware.com/readarticle.php?article_id=188", new Vector2(50, 375), Color.GhostWhite);
                spriteBatch.DrawString(Arial, "http://www.3dtextmaker.com/image_editor.html", new Vector2(50, 400), Color.GhostWhite);
                spriteBatch.DrawString(Arial, "http://www.pandora.com/", new Vector2(50, 425), Color.GhostWhite);
                spriteBatch.DrawString(Arial, "Press HOME to return to the main menu.", new Vector2(50, 550), Color.GhostWhite);
                spriteBatch.End();
            }
            else if (inControls)
            {
                spriteBatch.Begin();
                // Controls text lists the keys that UpdateLPaddle, UpdateRPaddle and the N and M
                // toggles read.
                spriteBatch.Draw(arab_rags, new Vector2(windowWidth - arab_rags.Width, windowHeight - arab_rags.Height), Color.White);
                spriteBatch.DrawString(Arial, "Player 1 (left):     Up: W       Down: S", new Vector2(50, 50), Color.GhostWhite);
                spriteBatch.DrawString(Arial, "Player 2 (right):     Up: UP       Down: DOWN", new Vector2(50, 100), Color.GhostWhite);
                spriteBatch.DrawString(Arial, "During gameplay, M toggles background music", new Vector2(50, 200), Color.GhostWhite);
                spriteBatch.DrawString(Arial, "     and N toggles sound effects.", new Vector2(50, 250), Color.GhostWhite);
                spriteBatch.DrawString(Arial, "Press HOME to return to the main menu.", new Vector2(50, 350), Color.GhostWhite);
                spriteBatch.End();
            }
            else if (inOptions)
            {
                // Each value is drawn at x 300 on the same y as its label in optionsMenu, so the
                // rows line up.
                optionsMenu.Draw(spriteBatch);
                spriteBatch.Begin();
                spriteBatch.Draw(toga_rags, new Vector2(windowWidth - toga_rags.Width, windowHeight - toga_rags.Height), Color.White);
                spriteBatch.DrawString(Arial, scoreLimit.ToString(), new Vector2(300, 50), Color.LightGreen);
                spriteBatch.DrawString(Arial, currentSoundState, new Vector2(300, 100), Color.LightGreen);
                spriteBatch.DrawString(Arial, currentMusicState, new Vector2(300, 150), Color.LightGreen);
                // Shows the requested size, which can differ from the viewport until ApplyChanges
                // has taken effect.
                spriteBatch.DrawString(Arial, windowWidth.ToString()+ " x " + windowHeight.ToString(), new Vector2(300, 200), Color.LightGreen);
                spriteBatch.DrawString(Arial, fullScreenState, new Vector2(300, 250), Color.LightGreen);
                spriteBatch.End();
            }
            else if (gameOver)
            {
                GraphicsDevice.Clear(Color.DarkCyan);
                spriteBatch.Begin();
                // The winner line starts a quarter across and the Home hint halfway, both at
                // mid-height.
                spriteBatch.DrawString(Arial, winner + " wins!", new Vector2(width / 4, height / 2), Color.White);
                spriteBatch.DrawString(Arial, "Press HOME to return to the menu.", new Vector2(width / 2, height / 2), Color.White);
                spriteBatch.End();
            }
            else
            {
                // Order inside the batch sets layering: backgrounds first, then ball, paddles,
                // scores and the power-up on top.
                spriteBatch.Begin();
                // Both strips are centred horizontally using the first strip's width.
                spriteBatch.Draw(scrollingBackground, new Vector2(width / 2f - scrollingBackground.Width / 2f, scrollY), Color.White);
                spriteBatch.Draw(scrollingBackground2, new Vector2(width / 2f - scrollingBackground.Width / 2f, scrollY2), Color.White);
                pBall.draw(spriteBatch);
                
                rPlayer.draw(spriteBatch);
                lPlayer.draw(spriteBatch);
                // Scores sit at one eighth and seven eighths of the width, e.g. x 100 and 700 on
                // an 800-wide viewport.
                spriteBatch.DrawString(Impact, lPlayer.score.ToString(), new Vector2(width / 8f, 10), Color.White);
                spriteBatch.DrawString(Impact, rPlayer.score.ToString(), new Vector2(7 * (width / 8f), 10), Color.White);
                // Drawn whether or not the power-up is active; Update only moves it while it is
                // active.
                ups[powerIndex].draw(spriteBatch);        
                spriteBatch.End();                
            }
            // Lets any registered game components draw after this screen.
            base.Draw(gameTime);
        }
    }
}
