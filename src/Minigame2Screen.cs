/*
 * A timed dodging minigame: the player steers the hero with the left stick while two kinds of
 * spinning obstacles scroll in from the right over three layers of moving stars. HandleInput does
 * all the simulation each frame, checking collisions, moving the hero and obstacles and recycling
 * anything that leaves the left edge. Touching an obstacle calls Die and surviving 2000 frames
 * calls Win; both exit this screen and push a GamePlayScreen for the situation given to the
 * constructor. Textures come from a ContentManager owned by this screen and released in
 * UnloadContent.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

    public class Minigame2Screen : GameScreen
    {
        /// <summary>
        /// Position, spin and leftward speed of one obstacle or star; stars keep zero rotation.
        /// Because it is a struct stored in arrays, its fields are updated in place through the
        /// array element.
        /// </summary>
        private struct EnnData{
            public EnnData(Vector2 position, float rot, float rotSpeed, float speed){
                Position = position;
                Rot = rot;
                RotSpeed = rotSpeed;
                Speed = speed;
            }
            public Vector2 Position;
            public float Rot;
            public float RotSpeed;
            public float Speed;
        }
        /// <summary>
        /// Obstacles per kind; each slot is recycled, so 7 of each stay in play.
        /// </summary>
        const int EnnCount = 7;
        const int etoile1Count = 30;
        const int etoile2Count = 60;
        const int etoile3Count = 160;
        /// <summary>
        /// Counts HandleInput calls; drives the 2000-frame win and the hero's two-texture animation
        /// in Draw.
        /// </summary>
        int framenum = 0;
        PlayerIndex m_playerIndex;
        ContentManager cm;
        Vector2 heroPos;
        
        EnnData[] m_enn1 = new EnnData[EnnCount];
        EnnData[] m_enn2 = new EnnData[EnnCount];
        
        EnnData[] m_etoile1 = new EnnData[etoile1Count];
        EnnData[] m_etoile2 = new EnnData[etoile2Count];
        EnnData[] m_etoile3 = new EnnData[etoile3Count];
        Texture2D texEnn1;
        Texture2D texEnn2;
        Texture2D texHero1;
        Texture2D texHero2;
        Texture2D texEtoile1;
        Texture2D texEtoile2;
        Texture2D texEtoile3;

        int m_winSituationNumber;
        int m_loseSituationNumber;
        public Minigame2Screen(PlayerIndex playerIndex, int winSituationNumber, int loseSituationNumber){
            m_playerIndex = playerIndex;
            AvDu.Inst.PlayMusic("musique4");
            m_winSituationNumber = winSituationNumber;
            m_loseSituationNumber = loseSituationNumber;
            // The hero starts at x 250, at mid-height of the 720-pixel screen.
            heroPos = new Vector2(250,360);

            // A private content manager rooted at Content\MiniGame2, so every texture below is
            // freed together when UnloadContent disposes it.
            cm = new ContentManager(AvDu.Inst.Services, "Content\\MiniGame2");

            texEnn1 = cm.Load<Texture2D>("enn1");
            texEnn2 = cm.Load<Texture2D>("enn2");
            texHero1 = cm.Load<Texture2D>("hero1");
            texHero2 = cm.Load<Texture2D>("hero2");
            texEtoile1 = cm.Load<Texture2D>("etoile1");
            texEtoile2 = cm.Load<Texture2D>("etoile2");
            texEtoile3 = cm.Load<Texture2D>("etoile3");

            // Initial obstacles start beyond the 1280-pixel right edge, spread over 1500–3500 and
            // 1500–2500, so they arrive staggered; stars start spread across the visible width.
            for(int i = 0; i < EnnCount; i++){
                m_enn1[i] = CreateEnn1(1500, 3500);
                m_enn2[i] = CreateEnn2(1500, 2500);
            }
            
            for(int i = 0; i < etoile1Count; i++){
                m_etoile1[i] = CreateEtoile1(0, 1280);
            }
            for(int i = 0; i < etoile2Count; i++){
                m_etoile2[i] = CreateEtoile2(0, 1280);
            }
            for(int i = 0; i < etoile3Count; i++){
                m_etoile3[i] = CreateEtoile3(0, 1280);
            }
            
        }
        /// <summary>
        /// Small fast obstacle: y within 72–648, spin of 0.2–0.4 radians per frame and 9–15 pixels
        /// per frame to the left. Starting at x 1500 with speed 10, it crosses x 0 after 150
        /// frames.
        /// </summary>
        EnnData CreateEnn1(int minX, int maxX){
            int x = MathH.RandomInt(minX, maxX);
            int y = MathH.RandomInt(72, 648);
            float rotSpeed = MathH.RandomFloat(0.2f, 0.4f);
            // This branch sets the sign of the spin, one way or the other at even odds.
            if(MathH.RandomInt(0,1) == 0){
                rotSpeed = -rotSpeed;
            }
            // Start angle in radians, a little over one full turn.
            float rot = MathH.RandomFloat(0f, 7f);
            float speed = MathH.RandomFloat(9, 15);
            return new EnnData(new Vector2(x,y), rot, rotSpeed, speed);
        }
        /// <summary>
        /// Large slow obstacle: spin of 0.015–0.035 radians and speed of 5–8 pixels per frame.
        /// </summary>
        EnnData CreateEnn2(int minX, int maxX){
            int x = MathH.RandomInt(minX, maxX);
            int y = MathH.RandomInt(72, 648);
            float rotSpeed = MathH.RandomFloat(0.015f, 0.035f);
            if(MathH.RandomInt(0,1) == 0){
                rotSpeed = -rotSpeed;
            }
            float rot = MathH.RandomFloat(0f, 7f);
            float speed = MathH.RandomFloat(5, 8);
            return new EnnData(new Vector2(x,y), rot, rotSpeed, speed);
        }
        /// <summary>
        /// Stars come in three speed bands, 30–45, 10–20 and 1–3 pixels per frame, which Draw
        /// layers back to front with the slowest first.
        /// </summary>
        EnnData CreateEtoile1(int minX, int maxX){
            int x = MathH.RandomInt(minX, maxX);
            int y = MathH.RandomInt(0, 720);
            float speed = MathH.RandomFloat(30, 45);
            return new EnnData(new Vector2(x,y), 0, 0, speed);
        }
        EnnData CreateEtoile2(int minX, int maxX){
            int x = MathH.RandomInt(minX, maxX);
            int y = MathH.RandomInt(0, 720);
            float speed = MathH.RandomFloat(10, 20);
            return new EnnData(new Vector2(x,y), 0, 0, speed);
        }
        EnnData CreateEtoile3(int minX, int maxX){
            int x = MathH.RandomInt(minX, maxX);
            int y = MathH.RandomInt(0, 720);
            float speed = MathH.RandomFloat(1, 3);
            return new EnnData(new Vector2(x,y), 0, 0, speed);
        }
        /// <summary>
        /// Disposing the content manager unloads all seven textures loaded in the constructor.
        /// </summary>
        public override void UnloadContent()
        {
            base.UnloadContent();
            cm.Dispose();
        }
        public override void Update(GameTime gameTime, InputState inputState, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, inputState, otherScreenHasFocus, coveredByOtherScreen);
            if(otherScreenHasFocus)
                return;

        }
        
        /// <summary>
        /// Boxes centred on the obstacle position, matching the origins Draw rotates them about: 56
        /// pixels square for the small kind, 84 for the large one. Rotation is ignored.
        /// </summary>
        RectangleF CalculerEnn1ColRect(Vector2 ennPos){
            return new RectangleF(ennPos.X - 28, ennPos.Y - 28, 56, 56);
        }
        RectangleF CalculerEnn2ColRect(Vector2 ennPos){
            return new RectangleF(ennPos.X - 42, ennPos.Y - 42, 84, 84);
        }
        /// <summary>
        /// The hero box is off-centre: it spans x − 44 to x + 21 and y − 12 to y + 23 around the
        /// position.
        /// </summary>
        RectangleF CalculerHeroColRect(Vector2 heroPos){
            return new RectangleF(heroPos.X - 44 , heroPos.Y - 12, 65, 35);
        }
        public override void HandleInput(InputState input)
        {
            framenum++;
            // Surviving 2000 input frames wins; the check comes first, so the winning frame does
            // no collision test.
            if(framenum >= 2000){
                Win();
                return;
            }
            // Taken before the hero moves, so this frame's collision uses last frame's hero
            // position.
            RectangleF heroCol = CalculerHeroColRect(heroPos);
            // The hero moves only while the left stick is pushed in some direction.
            if(input.IsButtonPress(Buttons.LeftThumbstickUp, m_playerIndex) || 
                input.IsButtonPress(Buttons.LeftThumbstickDown, m_playerIndex) || 
                input.IsButtonPress(Buttons.LeftThumbstickLeft, m_playerIndex) || 
                input.IsButtonPress(Buttons.LeftThumbstickRight, m_playerIndex)){
                    // Each stick axis is clamped to ±0.5 and scaled by 14, so the hero moves at
                    // most 7 pixels per axis per frame; Y is negated because the stick reads
                    // positive upward while screen y grows downward.
                    heroPos += new Vector2(MathH.clamp(input.m_currentGamePadStates[(int)m_playerIndex].ThumbSticks.Left.X, -0.5f, 0.5f) * 14, -MathH.clamp(input.m_currentGamePadStates[(int)m_playerIndex].ThumbSticks.Left.Y, -0.5f, 0.5f)*14);
                    // Keep the hero's position within 65–1215 by 40–680.
                    if(heroPos.X < 65)heroPos.X = 65;
                    if(heroPos.X > 1215)heroPos.X = 1215;
                    if(heroPos.Y < 40)heroPos.Y = 40;
                    if(heroPos.Y > 680)heroPos.Y = 680;
            }
            
            for(int i = 0; i < EnnCount; i++){
                
                
                RectangleF enn1Col = CalculerEnn1ColRect(m_enn1[i].Position);
                RectangleF enn2Col = CalculerEnn2ColRect(m_enn2[i].Position);
                // Any overlap ends the game at once; returning leaves the remaining obstacles and
                // stars unmoved this frame.
                if(enn1Col.Intersects(heroCol) || enn2Col.Intersects(heroCol)){
                    Die();
                    return;
                }
                m_enn1[i].Position.X -= m_enn1[i].Speed;
                m_enn1[i].Rot += m_enn1[i].RotSpeed;
                // Obstacles past x −100 are replaced by new ones just beyond the right edge, at
                // 1400–1550.
                if(m_enn1[i].Position.X < -100)
                    m_enn1[i] = CreateEnn1(1400, 1550);
                m_enn2[i].Position.X -= m_enn2[i].Speed;
                m_enn2[i].Rot += m_enn2[i].RotSpeed;
                if(m_enn2[i].Position.X < -100)
                    m_enn2[i] = CreateEnn2(1400, 1550);

            }
            
            for(int i = 0; i < etoile1Count; i++){
                m_etoile1[i].Position.X -= m_etoile1[i].Speed;
                // Stars that pass x −5 respawn at 1285–1286 with a fresh height and speed.
                if(m_etoile1[i].Position.X < -5)
                    m_etoile1[i] = CreateEtoile1(1285,1286);
            }
            for(int i = 0; i < etoile2Count; i++){
                m_etoile2[i].Position.X -= m_etoile2[i].Speed;
                if(m_etoile2[i].Position.X < -5)
                    m_etoile2[i] = CreateEtoile2(1285,1286);
            }
            for(int i = 0; i < etoile3Count; i++){
                m_etoile3[i].Position.X -= m_etoile3[i].Speed;
                if(m_etoile3[i].Position.X < -5)
                    m_etoile3[i] = CreateEtoile3(1285,1286);
            }
        }
        void Win(){
            ExitScreen();
            AvDu.Inst.ScreenManager.AddScreen(new GamePlayScreen(m_winSituationNumber, m_playerIndex), m_playerIndex);
        }
        void Die(){
            ExitScreen();
            AvDu.Inst.ScreenManager.AddScreen(new GamePlayScreen(m_loseSituationNumber, m_playerIndex), m_playerIndex);
        }
        public override void Draw(GameTime gameTime)
        {
            AvDu.Inst.GraphicsDevice.Clear(Color.Black);
            AvDu.Inst.SpriteBatch.Begin();
            // With the default Begin, sprites appear in call order, so the slow far stars go first
            // and the obstacles end on top.
            for(int i = 0; i < etoile3Count; i++){
                AvDu.Inst.SpriteBatch.Draw(texEtoile3, m_etoile3[i].Position, null, Color.White, m_etoile3[i].Rot, Vector2.Zero, 1, SpriteEffects.None, 1);
            }
            for(int i = 0; i < etoile2Count; i++){
                AvDu.Inst.SpriteBatch.Draw(texEtoile2, m_etoile2[i].Position, null, Color.White, m_etoile2[i].Rot, Vector2.Zero, 1, SpriteEffects.None, 1);
            }
            for(int i = 0; i < etoile1Count; i++){
                AvDu.Inst.SpriteBatch.Draw(texEtoile1, m_etoile1[i].Position, null, Color.White, m_etoile1[i].Rot, Vector2.Zero, 1, SpriteEffects.None, 1);
            }
            // The hero alternates textures every 3 frames: frames 0–2 use hero1, 3–5 use hero2,
            // and so on.
            if((framenum/3)%2 == 0){
                AvDu.Inst.SpriteBatch.Draw(texHero1, heroPos, null, Color.White, 0, new Vector2(80,40), 1, SpriteEffects.None, 1);
            }else{
                AvDu.Inst.SpriteBatch.Draw(texHero2, heroPos, null, Color.White, 0, new Vector2(80,40), 1, SpriteEffects.None, 1);
            }

            for(int i = 0; i < EnnCount; i++){
                // Obstacles rotate about their centres; these origins match the collision boxes.
                AvDu.Inst.SpriteBatch.Draw(texEnn2, m_enn2[i].Position, null, Color.White, m_enn2[i].Rot, new Vector2(42, 42), 1, SpriteEffects.None, 1);
            }
            for(int i = 0; i < EnnCount; i++){
                AvDu.Inst.SpriteBatch.Draw(texEnn1, m_enn1[i].Position, null, Color.White, m_enn1[i].Rot, new Vector2(28, 28), 1, SpriteEffects.None, 1);
            }

            AvDu.Inst.SpriteBatch.End();
        }
    }
