/*
 * Runs the game loop as the single Game instance. The constructor stores itself in a static field
 * reached through Inst and asks for a 1280x720 windowed back buffer. Initialize then opens the
 * XACT audio engine and its banks, loads the situation list, builds the sprite batch and screen
 * manager, loads the main menu textures and pushes the intro screen. Each frame, Update advances
 * the screen manager and then the audio engine, and Draw clears the screen and lets the screen
 * manager draw. Other classes reach shared state through Inst: the sprite batch, menu textures,
 * storage device and container, saved data, and the music and sound helpers.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Media;
using System.Collections.Generic;

public class AvDu : Microsoft.Xna.Framework.Game
{
    public const string CONTAINER_NAME = "Ghouls N Gals";
    /// <summary>
    /// Situation numbers grouped by role; some roles share one value, for example all three
    /// minigame 2 numbers are the same.
    /// </summary>
    public const int SITNUM_DEBUT = 0;
    public const int SITNUM_DEATH1 = 12;
    public const int SITNUM_FINAL_DEATH = 13;

    public const int SITNUM_ENDOFDEMO = 38;
    public const int SITNUM_ENDOFGAME = 99;
    public const int CHECKPOINT_COUNT = 2;

    public const int SITNUM_CONTINUE = 40;
    public const int SITNUM_CONTINUE_2 = 65;
    public const int SITNUM_CONTINUE_3 = 999;

    public const int SITNUM_MINIGAME1_START = 26;
    public const int SITNUM_MINIGAME1_WIN = 23;
    public const int SITNUM_MINIGAME1_LOSE = 25;

    public const int SITNUM_MINIGAME2_START = 998;
    public const int SITNUM_MINIGAME2_WIN = 998;
    public const int SITNUM_MINIGAME2_LOSE = 998;

    public const int SITNUM_MINIGAME3_START = 22;
    public const int SITNUM_MINIGAME3_WIN = 11;
    public const int SITNUM_MINIGAME3_LOSE = 21;

    #region les variables

    /// <summary>
    /// These content managers are not assigned in this class, so they stay null until other code
    /// sets them.
    /// </summary>
    public ContentManager contentImageNow;
    public ContentManager contentImageOptionX;
    public ContentManager contentImageOptionY;
    public ContentManager contentImageOptionA;
    public ContentManager contentImageOptionB;

    SpriteBatch m_spriteBatch;

    GraphicsDeviceManager m_graphics;

    AudioEngine engine;
    SoundBank m_cueBank;
    WaveBank m_bank;

    public Texture2D texMenu;
    public Texture2D texIntro;
    public Texture2D texBestiaryUnlock;
    public Texture2D texEcranAchat;

    public Texture2D texMenuItem_QuitEnabled;
    public Texture2D texMenuItem_MoreEnabled;
    public Texture2D texMenuItem_CreditsEnabled;
    public Texture2D texMenuItem_BestiaryEnabled;
    public Texture2D texMenuItem_NewGameEnabled;
    public Texture2D texMenuItem_ContinueDisabled;
    public Texture2D texMenuItem_ContinueEnabled;
    public Texture2D texMenuItem_PurchaseEnabled;
    public Texture2D texMenuItem_CheckPoint1;
    public Texture2D texMenuItem_CheckPoint2;
    public Texture2D texMenuItem_CheckPoint3;

    
    public Texture2D texBlank;
    
    public Texture2D texCredits;
    public Texture2D texMenuFee1;
    public Texture2D texMenuFee2;

    StorageDevice m_storageDevice;
    /// <summary>
    /// Only read and written through StorageDeviceDiscarded; nothing in this class changes it.
    /// </summary>
    bool m_storageDeviceDiscarded;

    StorageContainer m_storageContainer;

    /// <summary>
    /// The music cue now held, or null. PlayMusic and StopMusic stop and dispose it before
    /// replacing or clearing it, so at most one music cue is held at a time.
    /// </summary>
    Cue m_musicCue;

    List<Situation> m_situations;
    public ScreenManager ScreenManager;
    public SavedData savedData;

    /// <summary>
    /// Set in the constructor, so Inst is null until an AvDu exists, and creating a second instance
    /// would replace it.
    /// </summary>
    static AvDu m_inst;
    #endregion


    #region Properties
    public static AvDu Inst { get { return m_inst; } }
    #endregion

    #region contructeur Inialisation
    public AvDu()
        : base()
    {
        // Stored first, so the ContentManager created in Initialize can reach Services through
        // Inst.
        m_inst = this;
        Content.RootDirectory = "Content";

        // The GraphicsDeviceManager has to exist before Initialize, because that is when
        // GraphicsDevice must be ready for the SpriteBatch.
        m_graphics = new GraphicsDeviceManager(this);
        // Guide and SignedInGamer, which BuyScreen uses, only work while the gamer services
        // component is registered.
        Components.Add(new GamerServicesComponent(this));

        //on fixe la taille ainsi que des options de l'écran
        m_graphics.IsFullScreen = false;
        // Preferred sizes apply when the device is created, so they are set here, before it is
        // created.
        m_graphics.PreferredBackBufferWidth = 1280;
        m_graphics.PreferredBackBufferHeight = 720;
    }
     #endregion

    #region methode pour initialiser les variable comme la musique. ainsi que le chargement des texture du menu principale sauvegarde des date etc

    protected override void Initialize()
    {
        // base.Initialize comes first: it initializes the components and calls LoadContent, so the
        // graphics device is usable in the steps below.
        base.Initialize();

        // These paths are relative to the working directory, not Content.RootDirectory, so the
        // Content folder is written out. The sound bank and wave bank have to be created after the
        // engine they attach to.
        engine = new AudioEngine("Content\\Avalis.xgs");
        m_cueBank = new SoundBank(engine, "Content\\Sound Bank.xsb");
        m_bank = new WaveBank(engine, "Content\\Wave Bank.xwb");

        // The list returned by SaveEtLoad.Load is the one exposed through Situations.
        m_situations = SaveEtLoad.Load();
        m_spriteBatch = new SpriteBatch(GraphicsDevice);
        ScreenManager = new ScreenManager();
        m_situations = SaveEtLoad.Load();
        ContentManager contentTemp = new ContentManager(AvDu.Inst.Services, "Content");        
        // Asset names are relative to the manager's root and have no extension, as the content
        // pipeline expects.
        texMenu = contentTemp.Load<Texture2D>("Images\\SPLASHSCREEN_sans_items");
        texMenuFee1 = contentTemp.Load<Texture2D>("Images\\curseurFEE_1");
        texMenuFee2 = contentTemp.Load<Texture2D>("Images\\curseurFEE_2");
        texMenuItem_QuitEnabled = contentTemp.Load<Texture2D>("Images\\QuitEnabled");
        texMenuItem_MoreEnabled = contentTemp.Load<Texture2D>("Images\\MoreHotGames");
        texMenuItem_CreditsEnabled = contentTemp.Load<Texture2D>("Images\\CreditsEnabled");
        texMenuItem_BestiaryEnabled = contentTemp.Load<Texture2D>("Images\\BestiaryEnabled");
        texMenuItem_NewGameEnabled = contentTemp.Load<Texture2D>("Images\\NewGameEnabled");
        texMenuItem_ContinueDisabled = contentTemp.Load<Texture2D>("Images\\ContinueDisabled");
        texMenuItem_CheckPoint1 = contentTemp.Load<Texture2D>("Images\\CheckPoint1");
        texMenuItem_CheckPoint2 = contentTemp.Load<Texture2D>("Images\\CheckPoint2");
        texMenuItem_CheckPoint3 = contentTemp.Load<Texture2D>("Images\\CheckPoint3");
        texMenuItem_ContinueEnabled = contentTemp.Load<Texture2D>("Images\\ContinueEnabled");
        texMenuItem_PurchaseEnabled = contentTemp.Load<Texture2D>("Images\\PurchaseEnabled");
        texBlank = contentTemp.Load<Texture2D>("Images\\blank");
        texCredits = contentTemp.Load<Texture2D>("Images\\CREDITS");
        texBestiaryUnlock = contentTemp.Load<Texture2D>("Images\\BestiaryUnlocked");
        texEcranAchat = contentTemp.Load<Texture2D>("Images\\ecranachat");
        

        // Called before the first screen is added, so its content is loaded before any screen
        // runs.
        EndOfLevelCreator.InitializeContent();
        // The intro screen is the first screen; after this the screen manager decides what updates
        // and draws.
        this.ScreenManager.AddScreen(new IntroScreen(), PlayerIndex.One);

    }
    #endregion
    public List<Situation> Situations { get { return m_situations; } }

    public SpriteBatch SpriteBatch { get { return m_spriteBatch; } }
    /// <summary>
    /// Disposes the shared batch and makes a new one on the same device. Anyone still holding the
    /// old instance from SpriteBatch holds a disposed object, so they must read the property again.
    /// </summary>
    public void resetSpriteBatch()
    { 
        m_spriteBatch.Dispose();
        m_spriteBatch = null;
        m_spriteBatch = new SpriteBatch(GraphicsDevice);
    }

    #region Unload
    protected override void UnloadContent()
    {
    }
    #endregion

    #region Update
    /// <summary>
    /// Allows the game to run logic such as updating the world,
    /// checking for collisions, gathering input, and playing audio.
    /// </summary>
    protected override void Update(GameTime gameTime)
    {
        // Screens update before engine.Update, so any cue they start or stop this frame is handled
        // by the audio engine in the same frame.
        this.ScreenManager.Update(gameTime);
        engine.Update();
        base.Update(gameTime);
    }
    #endregion

    #region Draw
    /// <summary>
    /// This is called when the game should draw itself.
    /// </summary>
    protected override void Draw(GameTime gameTime)
    {
        this.GraphicsDevice.Clear(Color.CornflowerBlue);
        // Any exception thrown while screens draw is swallowed, so the frame still reaches
        // base.Draw.
        try
        {
            this.ScreenManager.Draw(gameTime);
        }
        catch (Exception)
        {
        }

        
        base.Draw(gameTime);
    }
    #endregion

    #region les property des periferique de stockage en memoire ect..
    public StorageContainer StorageContainer
    {
        get { return m_storageContainer; }
        set { m_storageContainer = value; }
    }
    public StorageDevice StorageDevice
    {
        get { return m_storageDevice; }
        set { m_storageDevice = value; }
    }

    public bool StorageDeviceDiscarded
    {
        get { return m_storageDeviceDiscarded; }
        set { m_storageDeviceDiscarded = value; }
    }
    #endregion

    #region les method gerant les var sound
    /// <summary>
    /// Compares by cue name, so asking for the track that is already playing leaves it running. A
    /// null cue, whether nothing has played or the last GetCue failed, always triggers PlayMusic.
    /// </summary>
    public void PlayMusicIfNotAlreadyPlaying(string cueName)
    {
        if (m_musicCue == null || m_musicCue.Name != cueName)
            PlayMusic(cueName);
    }

    public void PlayMusic(string cueName)
    {
        if (m_musicCue != null)
        {
            // A failed stop is ignored, so the cue is still disposed and the field ends null
            // before a new cue is requested.
            try
            {
                m_musicCue.Stop(AudioStopOptions.Immediate);
            }
            catch { }
            m_musicCue.Dispose();
            m_musicCue = null;
        }

        // If the name is not in the sound bank, GetCue throws and m_musicCue stays null; if Play
        // throws, the field keeps the cue that did not start.
        try
        {
            m_musicCue = m_cueBank.GetCue(cueName);
            m_musicCue.Play();
        }
        catch { }
    }

    public void StopMusic()
    {
        if (m_musicCue != null)
        {
            try
            {
                m_musicCue.Stop(AudioStopOptions.Immediate);
            }
            catch { }
            m_musicCue.Dispose();
            m_musicCue = null;
        }
    }

    /// <summary>
    /// PlayCue returns no cue, so this sound cannot be stopped later; unknown names are ignored by
    /// the catch.
    /// </summary>
    public void PlaySound(string cueName)
    {
        try
        {
            m_cueBank.PlayCue(cueName);
        }
        catch { }
    }
    #endregion


    #region option individuel pour gerer les texture "plus chaleueureux et le make premultipli dans la texture au chargement "
    BlendState blendColor;
    BlendState blendAlpha;

    /// <summary>
    /// Builds a texture straight from a file through TitleContainer and Texture2D.FromStream,
    /// outside the content pipeline; the using block closes the stream once the texture exists.
    /// </summary>
    public Texture2D LoadTextureStream(string filename)
    {
        // Built once, on the first call, and kept in fields. blendColor writes only RGB, scaling
        // the source colour by source alpha and zeroing the destination; blendAlpha writes only
        // the alpha channel, copied from the source.
        if (blendColor == null)
        {
            blendColor = new BlendState();
            blendColor.ColorWriteChannels = ColorWriteChannels.Red | ColorWriteChannels.Green | ColorWriteChannels.Blue;
            blendColor.AlphaDestinationBlend = Blend.Zero;
            blendColor.ColorDestinationBlend = Blend.Zero;
            blendColor.AlphaSourceBlend = Blend.SourceAlpha;
            blendColor.ColorSourceBlend = Blend.SourceAlpha;

            blendAlpha = new BlendState();
            blendAlpha.ColorWriteChannels = ColorWriteChannels.Alpha;
            blendAlpha.AlphaDestinationBlend = Blend.Zero;
            blendAlpha.ColorDestinationBlend = Blend.Zero;
            blendAlpha.AlphaSourceBlend = Blend.One;
            blendAlpha.ColorSourceBlend = Blend.One;
        }
        Texture2D texture = null;
        using (Stream stream = TitleContainer.OpenStream(filename))
        {
            texture = Texture2D.FromStream(GraphicsDevice, stream);
        }
        return texture;
    }
    #endregion
}
