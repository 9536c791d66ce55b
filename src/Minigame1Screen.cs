/*
 * Runs a vertically scrolling maze minigame in one of two modes. On foot, the hero starts near the
 * bottom of a 1280x4200 field and wins by climbing above Y 100; by ship, it starts at the top and
 * wins by descending past Y 4100. HandleInput does all the simulation on each call: it moves the
 * hero from the left thumbstick one axis at a time against the black wall rectangles, checks the
 * hero against four horizontally patrolling enemies, then advances the enemies. Winning or
 * touching an enemy exits this screen and pushes a GamePlayScreen with the win or lose situation
 * number given to the constructor. Draw derives a camera band from the hero's height and renders
 * only what is in view, picking animation frames from the counter that HandleInput increments.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

public class Minigame1Screen : GameScreen
{
    PlayerIndex m_playerIndex;

    /// <summary>
    /// Each enemy patrols a fixed row Y between a minimum and maximum X at a constant speed in
    /// pixels per HandleInput call; enemies 2 to 4 sit on progressively higher rows and move faster
    /// than enemy 1.
    /// </summary>
    const int enn1_minX = 550;
    const int enn1_maxX = 996;
    const int enn1Y = 3370;
    const float enn1_speed = 2f;

    const int enn2_minX = 564;
    const int enn2_maxX = 1001;
    const int enn2Y = 1021;
    const float enn2_speed = 3f;

    const int enn3_minX = 345;
    const int enn3_maxX = 1001;
    const int enn3Y = 721;
    const float enn3_speed = 4f;

    const int enn4_minX = 500;
    const int enn4_maxX = 1001;
    const int enn4Y = 421;
    const float enn4_speed = 5f;

    /// <summary>
    /// Wall rectangles in world coordinates as (x, y, width, height). A move is refused if the
    /// hero's collision box would touch any of them, and several extend past the field edges to
    /// close off the sides.
    /// </summary>
    List<RectangleF> lstBlack = new List<RectangleF>();
    /// <summary>
    /// Scenery rectangles: drawn behind the walls but never tested for collision, so the hero
    /// passes over them freely.
    /// </summary>
    List<RectangleF> lstPurple = new List<RectangleF>();
    /// <summary>
    /// World size. Its height bounds the camera (4200 - 720 = 3480 as the highest top value) and
    /// the hero's lowest allowed centre (4200 - 100 = 4100).
    /// </summary>
    RectangleF gameBounds = new RectangleF(0, 0, 1280, 4200);
    /// <summary>
    /// Visible 1280x720 slice of the world, rebuilt by refreshCamera at the start of each Draw;
    /// HandleInput never reads it.
    /// </summary>
    RectangleF camera;
    /// <summary>
    /// Hero centre in world coordinates, starting near the bottom for the on-foot mode; the
    /// constructor replaces it with (720, 100) in ship mode, whose goal is the bottom.
    /// </summary>
    Vector2 heroPos = new Vector2(886f, 4043f);
    Vector2 enn1Pos = new Vector2(enn1_minX, enn1Y);
    Vector2 enn2Pos = new Vector2(enn2_minX, enn2Y);
    Vector2 enn3Pos = new Vector2(enn3_minX, enn3Y);
    Vector2 enn4Pos = new Vector2(enn4_minX, enn4Y);
    /// <summary>
    /// Per-call velocity of each enemy; only the sign changes, when the enemy passes a patrol
    /// limit.
    /// </summary>
    Vector2 enn1Move = new Vector2(enn1_speed, 0);
    Vector2 enn2Move = new Vector2(enn2_speed, 0);
    Vector2 enn3Move = new Vector2(enn3_speed, 0);
    Vector2 enn4Move = new Vector2(enn4_speed, 0);
    ContentManager cm;
    Texture2D texCubeMauve;
    Texture2D texCubeNoir;
    Texture2D texEnn1;
    Texture2D texEnn2;
    Texture2D texEnn3;
    Texture2D texHero1;
    Texture2D texHero2;
    Texture2D texHeroLeft1;
    Texture2D texHeroLeft2;
    Texture2D texHeroRight1;
    Texture2D texHeroRight2;
    Texture2D texHeroShip1;
    Texture2D texHeroShip2;
    Texture2D texHeroShip3;
    Texture2D texHeroShip4;

    /// <summary>
    /// Selects the ship variant: reversed win direction, the larger ship collision box and the
    /// four-frame ship animation.
    /// </summary>
    bool m_shipGame;

    int m_winSituationNumber;
    int m_loseSituationNumber;

    /// <summary>
    /// Counts HandleInput calls; Draw divides it by 3 so each animation frame lasts three calls.
    /// </summary>
    int framenum = 0;
    /// <summary>
    /// Horizontal distance actually applied in the last completed step, used by Draw to choose
    /// left, right or front-facing walk sprites.
    /// </summary>
    float heroDirectionX;
    
    /// <summary>
    /// Textures for both modes are loaded whatever the mode. They go through a ContentManager
    /// rooted at this minigame's own folder, so UnloadContent can release them all with one Dispose
    /// without touching content loaded elsewhere.
    /// </summary>
    public Minigame1Screen(PlayerIndex playerIndex, bool shipGame, int winSituationNumber, int loseSituationNumber)
    {
        this.m_playerIndex = playerIndex;

        AvDu.Inst.PlayMusic("musique4");

        m_shipGame = shipGame;

        m_winSituationNumber = winSituationNumber;
        m_loseSituationNumber = loseSituationNumber;

        if (m_shipGame) heroPos = new Vector2(720f, 100f);

        cm = new ContentManager(AvDu.Inst.Services, "Content\\MiniGame1");
        
        texCubeMauve = cm.Load<Texture2D>("cubeMauve");
        texCubeNoir = cm.Load<Texture2D>("cubeNoir");
        texEnn1 = cm.Load<Texture2D>("enn1");
        texEnn2 = cm.Load<Texture2D>("enn2");
        texEnn3 = cm.Load<Texture2D>("enn3");
        texHero1 = cm.Load<Texture2D>("hero1");
        texHero2 = cm.Load<Texture2D>("hero2");
        texHeroLeft1 = cm.Load<Texture2D>("heroLeft1");
        texHeroLeft2 = cm.Load<Texture2D>("heroLeft2");
        texHeroRight1 = cm.Load<Texture2D>("heroRight1");
        texHeroRight2 = cm.Load<Texture2D>("heroRight2");
        texHeroShip1 = cm.Load<Texture2D>("heroship1");
        texHeroShip2 = cm.Load<Texture2D>("heroship2");
        texHeroShip3 = cm.Load<Texture2D>("heroship3");
        texHeroShip4 = cm.Load<Texture2D>("heroship4");

        // Fixed wall layout in world pixels; order does not matter because HandleInput tests every
        // entry.
        lstBlack.Add(new RectangleF(1211, 848, 188, 245));
        lstBlack.Add(new RectangleF(-153, 676, 236, 257));
        lstBlack.Add(new RectangleF(-104, 496, 236, 229));
        lstBlack.Add(new RectangleF(-176, 370, 236, 178));
        lstBlack.Add(new RectangleF(-47, 266, 236, 178));
        lstBlack.Add(new RectangleF(-113, 139, 236, 178));
        lstBlack.Add(new RectangleF(110, 38, 236, 178));
        lstBlack.Add(new RectangleF(-3, -54, 236, 178));
        lstBlack.Add(new RectangleF(303, -18, 236, 178));
        lstBlack.Add(new RectangleF(1243, 254, 37, 341));
        lstBlack.Add(new RectangleF(1154, 1060, 188, 325));
        lstBlack.Add(new RectangleF(1211, 575, 188, 283));
        lstBlack.Add(new RectangleF(900, -18, 276, 178));
        lstBlack.Add(new RectangleF(1044, 2162, 236, 338));
        lstBlack.Add(new RectangleF(1092, 1910, 188, 291));
        lstBlack.Add(new RectangleF(1147, 1614, 188, 317));
        lstBlack.Add(new RectangleF(348, 1683, 340, 568));
        lstBlack.Add(new RectangleF(-156, 2257, 188, 178));
        lstBlack.Add(new RectangleF(-132, 2086, 188, 178));
        lstBlack.Add(new RectangleF(467, 1437, 277, 260));
        lstBlack.Add(new RectangleF(-153, 1911, 188, 178));
        lstBlack.Add(new RectangleF(-165, 1738, 188, 178));
        lstBlack.Add(new RectangleF(-108, 1570, 188, 178));
        lstBlack.Add(new RectangleF(-128, 1215, 188, 366));
        lstBlack.Add(new RectangleF(-76, 922, 314, 310));
        lstBlack.Add(new RectangleF(222, 938, 188, 178));
        lstBlack.Add(new RectangleF(670, 1385, 610, 232));
        lstBlack.Add(new RectangleF(1067, 3551, 213, 343));
        lstBlack.Add(new RectangleF(348, 3945, 319, 259));
        lstBlack.Add(new RectangleF(407, 3685, 293, 260));
        lstBlack.Add(new RectangleF(45, 4054, 386, 150));
        lstBlack.Add(new RectangleF(25, 3758, 220, 467));
        lstBlack.Add(new RectangleF(-3, 3577, 197, 378));
        lstBlack.Add(new RectangleF(3, 3151, 393, 453));
        lstBlack.Add(new RectangleF(1181, 3140, 192, 414));
        lstBlack.Add(new RectangleF(1159, 2991, 121, 323));
        lstBlack.Add(new RectangleF(-73, 2927, 686, 227));
        lstBlack.Add(new RectangleF(445, 2822, 346, 356));
        lstBlack.Add(new RectangleF(1133, 2598, 165, 398));
        lstBlack.Add(new RectangleF(1154, 2475, 188, 178));
        lstBlack.Add(new RectangleF(-34, 2772, 285, 178));
        lstBlack.Add(new RectangleF(-141, 2627, 188, 178));
        lstBlack.Add(new RectangleF(-80, 2417, 185, 263));
        lstBlack.Add(new RectangleF(63, 3733, 437, 298));
        lstBlack.Add(new RectangleF(1112, 3893, 188, 311));
        lstBlack.Add(new RectangleF(1148, -54, 188, 308));

        // Drawn in list order, so later entries cover earlier ones where they overlap.
        lstPurple.Add(new RectangleF(335, 3141, 221, 254));
        lstPurple.Add(new RectangleF(1053, 3294, 179, 180));
        lstPurple.Add(new RectangleF(682, 3074, 161, 168));
        lstPurple.Add(new RectangleF(1076, 2959, 100, 100));
        lstPurple.Add(new RectangleF(239, 2802, 174, 196));
        lstPurple.Add(new RectangleF(584, 2696, 100, 100));
        lstPurple.Add(new RectangleF(1139, 3115, 100, 100));
        lstPurple.Add(new RectangleF(1028, 2364, 100, 100));
        lstPurple.Add(new RectangleF(618, 2186, 100, 100));
        lstPurple.Add(new RectangleF(594, 2266, 100, 100));
        lstPurple.Add(new RectangleF(23, 2593, 154, 140));
        lstPurple.Add(new RectangleF(1067, 2478, 100, 100));
        lstPurple.Add(new RectangleF(1002, 2643, 165, 175));
        lstPurple.Add(new RectangleF(662, 2763, 100, 100));
        lstPurple.Add(new RectangleF(468, 2730, 144, 124));
        lstPurple.Add(new RectangleF(464, 2201, 100, 100));
        lstPurple.Add(new RectangleF(1009, 2111, 100, 100));
        lstPurple.Add(new RectangleF(41, 1388, 148, 156));
        lstPurple.Add(new RectangleF(12, 1196, 100, 100));
        lstPurple.Add(new RectangleF(75, 1092, 208, 166));
        lstPurple.Add(new RectangleF(381, 1029, 100, 100));
        lstPurple.Add(new RectangleF(222, 1168, 100, 100));
        lstPurple.Add(new RectangleF(591, 1401, 100, 100));
        lstPurple.Add(new RectangleF(502, 1342, 100, 100));
        lstPurple.Add(new RectangleF(766, 1294, 448, 196));
        lstPurple.Add(new RectangleF(850, 1232, 100, 100));
        lstPurple.Add(new RectangleF(1092, 991, 108, 258));
        lstPurple.Add(new RectangleF(62, 676, 221, 279));
        lstPurple.Add(new RectangleF(258, 855, 100, 100));
        lstPurple.Add(new RectangleF(1133, 625, 100, 265));
        lstPurple.Add(new RectangleF(590, 1837, 121, 291));
        lstPurple.Add(new RectangleF(1063, 1820, 138, 176));
        lstPurple.Add(new RectangleF(399, 1505, 100, 184));
        lstPurple.Add(new RectangleF(700, 1559, 161, 118));
        lstPurple.Add(new RectangleF(676, 1747, 100, 168));
        lstPurple.Add(new RectangleF(912, 1526, 100, 100));
        lstPurple.Add(new RectangleF(1104, 1739, 100, 100));
        lstPurple.Add(new RectangleF(627, 1659, 100, 100));
        lstPurple.Add(new RectangleF(975, 1577, 100, 100));
        lstPurple.Add(new RectangleF(-10, 1507, 133, 299));
        lstPurple.Add(new RectangleF(-30, 1796, 100, 100));
        lstPurple.Add(new RectangleF(1062, 1558, 130, 195));
        lstPurple.Add(new RectangleF(634, 3885, 138, 149));
        lstPurple.Add(new RectangleF(1050, 4080, 100, 100));
        lstPurple.Add(new RectangleF(686, 3707, 100, 100));
        lstPurple.Add(new RectangleF(1043, 3632, 100, 100));
        lstPurple.Add(new RectangleF(544, 3574, 143, 143));
        lstPurple.Add(new RectangleF(161, 3555, 100, 100));
        lstPurple.Add(new RectangleF(608, 4100, 100, 100));
        lstPurple.Add(new RectangleF(1057, 3884, 100, 145));
        lstPurple.Add(new RectangleF(406, 3541, 100, 100));
        lstPurple.Add(new RectangleF(313, 3655, 100, 100));
        lstPurple.Add(new RectangleF(963, 3715, 130, 140));
        lstPurple.Add(new RectangleF(999, 3868, 100, 100));
        lstPurple.Add(new RectangleF(334, 2160, 100, 100));
        lstPurple.Add(new RectangleF(-3, 2063, 100, 100));
        lstPurple.Add(new RectangleF(47, 2116, 100, 100));
        lstPurple.Add(new RectangleF(3, 2173, 100, 100));
        lstPurple.Add(new RectangleF(306, 1769, 114, 257));
        lstPurple.Add(new RectangleF(206, 2418, 100, 100));
        lstPurple.Add(new RectangleF(-17, 2332, 100, 100));
        lstPurple.Add(new RectangleF(0, 424, 100, 100));
        lstPurple.Add(new RectangleF(78, 195, 205, 157));
        lstPurple.Add(new RectangleF(1180, 217, 100, 227));
        lstPurple.Add(new RectangleF(1092, 139, 100, 100));
        lstPurple.Add(new RectangleF(-29, 60, 100, 100));
        lstPurple.Add(new RectangleF(332, -34, 260, 223));
        lstPurple.Add(new RectangleF(866, -9, 367, 198));
        lstPurple.Add(new RectangleF(258, 0, 100, 100));
        lstPurple.Add(new RectangleF(525, -9, 100, 100));
        lstPurple.Add(new RectangleF(332, 160, 100, 100));
        lstPurple.Add(new RectangleF(1105, 320, 100, 100));

    }

	/// <summary>
	/// Centres the 720-pixel view vertically on the hero, clamped to the field. At the on-foot
	/// start (Y 4043) the raw top 3683 clamps to 3480; at Y 2000 the top is 1640 and the hero
	/// appears 360 pixels down the screen; at Y 100 the raw -260 clamps to 0.
	/// </summary>
	void refreshCamera()
	{        
        float y = MathHelper.Clamp(heroPos.Y-360, 0, gameBounds.Height-720);
        camera = new RectangleF(0, y, 1280, 720);
	}

    /// <summary>
    /// Disposing this screen's ContentManager unloads every texture loaded in the constructor, so
    /// Draw must not run after this.
    /// </summary>
    public override void UnloadContent()
    {
        base.UnloadContent();
        this.cm.Dispose();
    }

    
    /// <summary>
    /// Movement, collisions and patrols all advance in HandleInput rather than here; the Active
    /// case takes no action, so this only forwards to the base class and stops early when another
    /// screen has focus.
    /// </summary>
    public override void Update(GameTime gameTime, InputState inputState,
        bool otherScreenHasFocus, bool coveredByOtherScreen)
    {
        base.Update(gameTime, inputState, otherScreenHasFocus, coveredByOtherScreen);

        if (otherScreenHasFocus)
            return;

        switch (this.ScreenState)
        {
            case ScreenState.Active:
                break;
        }
    }


    /// <summary>
    /// Enemy hitbox 120 wide and 168 tall, running from 60 left to 60 right of the centre and from
    /// 74 above to 94 below it.
    /// </summary>
    RectangleF CalculerEnnColRect(Vector2 ennPos)
    {
        return new RectangleF(ennPos.X - 60, ennPos.Y - 74, 120, 168);
    }

    /// <summary>
    /// The parameter shadows the field so candidate positions can be tested before they are
    /// accepted. The ship box is 150x125, from 75 left and 35 above the centre; the on-foot box is
    /// 46x76, centred on the position.
    /// </summary>
    RectangleF CalculerHeroColRect(Vector2 heroPos)
    {
        if (m_shipGame)
            return new RectangleF(heroPos.X - 75, heroPos.Y - 35, 150, 125);
        else
            return new RectangleF(heroPos.X - 23, heroPos.Y - 38, 46, 76);
    }

    /// <summary>
    /// One simulation step: try the move, check for a win, check enemy contact on the old position,
    /// commit the move, then advance the enemies. framenum increments even on calls that end in Win
    /// or Die.
    /// </summary>
    public override void HandleInput(InputState input)
    {
        framenum++;

        Vector2 newHeroPos = heroPos;

        // A move is attempted only when InputState reports a press on one of the four left-stick
        // directions; the stick's analogue value then sets the size of the step.
        if (input.IsButtonPress(Buttons.LeftThumbstickLeft, m_playerIndex) ||
            input.IsButtonPress(Buttons.LeftThumbstickUp, m_playerIndex) ||
            input.IsButtonPress(Buttons.LeftThumbstickRight, m_playerIndex) ||
            input.IsButtonPress(Buttons.LeftThumbstickDown, m_playerIndex))
        {
            // Both candidates start from the current position. Stick X in -1..1 times 6 gives at
            // most 6 pixels per call; Y is subtracted because stick up is positive while screen Y
            // grows downward.
            Vector2 newHeroPos1 = new Vector2(heroPos.X + input.m_currentGamePadStates[(int)m_playerIndex].ThumbSticks.Left.X * 6, heroPos.Y);
            Vector2 newHeroPos2 = new Vector2(heroPos.X, heroPos.Y - input.m_currentGamePadStates[(int)m_playerIndex].ThumbSticks.Left.Y * 6);

            #region test de la nouvelle position sur X : pas sur un mur ...
            // The X step is refused if the centre would leave 0..1280 or the box would touch any
            // wall.
            bool heroPossibleMove1 = true;

            if (newHeroPos1.X < 0 || newHeroPos1.X > 1280) heroPossibleMove1 = false;

            RectangleF newHero1ColRect = CalculerHeroColRect(newHeroPos1);

            for (int i = 0; i < lstBlack.Count; i++)
            {
                RectangleF cr = lstBlack[i];
                if (cr.Intersects(newHero1ColRect))
                    heroPossibleMove1 = false;
            }

            if (heroPossibleMove1)
            {
                newHeroPos.X = newHeroPos1.X;
                // Carrying the accepted X into the Y candidate tests the vertical move from where
                // the hero will actually be, so when one axis is blocked the hero still slides
                // along the wall on the other.
                newHeroPos2.X = newHeroPos1.X;
            }
            #endregion

            #region test de la nouvelle position sur Y : pas sur un mur, pas dans le cadre
            bool heroPossibleMove = true;

            // The win checks run before the wall tests on Y, so a step crossing the goal line wins
            // even if that position would touch a wall.
            if (m_shipGame) // mini jeu de vaisseau : bas = gagné
            {
                if (newHeroPos2.Y > 4100)
                {
                    #region Gagné
                    Win();
                    return;
                    #endregion
                }
            }
            else // mini jeu marche : haut = gagné
            {
                if (newHeroPos2.Y < 100)
                {
                    #region Gagné
                    Win();
                    return;
                    #endregion
                }
            }

            // Only a lower limit is applied here: a centre below 4100 is refused. In ship mode the
            // identical condition has already returned through Win, so this limit only ever stops
            // the on-foot hero.
            if (newHeroPos2.Y > gameBounds.Height - 100) heroPossibleMove = false;

            RectangleF newHeroColRect = CalculerHeroColRect(newHeroPos2);

            for (int i = 0; i < lstBlack.Count; i++)
            {
                RectangleF cr = lstBlack[i];
                if (cr.Intersects(newHeroColRect))
                    heroPossibleMove = false;
            }

            if (heroPossibleMove)
            {
                newHeroPos.Y = newHeroPos2.Y;
            }
            #endregion
        }

        #region Si en collision avec un ennemi => mort 
        // Contact is tested with the hero's position from before this step and the enemies'
        // positions before they advance, so an overlap created during this call is caught on the
        // next call.
        RectangleF oldHeroColRect = CalculerHeroColRect(heroPos);

        RectangleF enn1ColRect = CalculerEnnColRect(enn1Pos);
        RectangleF enn2ColRect = CalculerEnnColRect(enn2Pos);
        RectangleF enn3ColRect = CalculerEnnColRect(enn3Pos);
        RectangleF enn4ColRect = CalculerEnnColRect(enn4Pos);


        // Any single overlap is fatal; the chain stops at the first enemy found touching.
        if (oldHeroColRect.Intersects(enn1ColRect))
        {
            Die();
            return;
        }
        else if (oldHeroColRect.Intersects(enn2ColRect))
        {
            Die();
            return;
        }
        else if (oldHeroColRect.Intersects(enn3ColRect))
        {
            Die();
            return;
        }
        else if (oldHeroColRect.Intersects(enn4ColRect))
        {
            Die();
            return;
        }
        #endregion

        // Set even on calls without stick input, when it becomes 0 and Draw shows the front-facing
        // sprite.
        heroDirectionX = newHeroPos.X - heroPos.X;

        heroPos = newHeroPos;

        #region mettre à jour les positions des ennemis
        // Each enemy moves first and only then reverses once past a limit, so it overshoots by up
        // to one step. Enemy 1 goes 550, 552, … 996, 998; 998 > 996 turns it to -2, and on the way
        // back 548 < 550 turns it again, so its actual range is 548 to 998.
        enn1Pos += enn1Move;
        if (enn1Pos.X < enn1_minX) enn1Move = new Vector2(enn1_speed, 0);
        if (enn1Pos.X > enn1_maxX) enn1Move = new Vector2(-enn1_speed, 0);

        enn2Pos += enn2Move;
        if (enn2Pos.X < enn2_minX) enn2Move = new Vector2(enn2_speed, 0);
        if (enn2Pos.X > enn2_maxX) enn2Move = new Vector2(-enn2_speed, 0);

        enn3Pos += enn3Move;
        if (enn3Pos.X < enn3_minX) enn3Move = new Vector2(enn3_speed, 0);
        if (enn3Pos.X > enn3_maxX) enn3Move = new Vector2(-enn3_speed, 0);

        enn4Pos += enn4Move;
        if (enn4Pos.X < enn4_minX) enn4Move = new Vector2(enn4_speed, 0);
        if (enn4Pos.X > enn4_maxX) enn4Move = new Vector2(-enn4_speed, 0);
        #endregion
    }

    /// <summary>
    /// Removes this screen and adds a GamePlayScreen for the win situation for the same player;
    /// callers return right after, so the rest of the step does not run.
    /// </summary>
    private void Win()
    {
        ExitScreen();
        AvDu.Inst.ScreenManager.AddScreen(new GamePlayScreen(m_winSituationNumber, m_playerIndex), m_playerIndex);

    }

    /// <summary>
    /// Same hand-off as Win, but with the lose situation number.
    /// </summary>
    private void Die()
    {
        ExitScreen();
        AvDu.Inst.ScreenManager.AddScreen(new GamePlayScreen(m_loseSituationNumber, m_playerIndex), m_playerIndex);

    }

    /// <summary>
    /// Draw call order sets layering: SpriteBatch.Begin() with no arguments uses deferred sorting,
    /// so the shared layer depth of 1 has no effect. Scenery is covered by walls, walls by the
    /// hero, and the hero by enemies.
    /// </summary>
    public override void Draw(GameTime gameTime)
    {
        // This clear colour shows wherever no rectangle covers the field.
        AvDu.Inst.GraphicsDevice.Clear(Color.FromNonPremultiplied(123, 43, 127, 255));

        AvDu.Inst.SpriteBatch.Begin();

        // The camera must be rebuilt before culling and placement, because every sprite's screen Y
        // is its world Y minus camera.Y; X needs no offset since the camera always starts at X 0.
        refreshCamera();

        for (int i = 0; i < lstPurple.Count; i++)
        {
            RectangleF cr = lstPurple[i];
            // Rectangles outside the visible band are skipped. The scale stretches the cube
            // texture to the rectangle's width and height, with its top-left corner as the origin.
            if (cr.Intersects(camera))
                AvDu.Inst.SpriteBatch.Draw(texCubeMauve, new Vector2(lstPurple[i].X, lstPurple[i].Y - camera.Y), null, Color.White, 0, Vector2.Zero, new Vector2(lstPurple[i].Width / texCubeMauve.Width, lstPurple[i].Height / texCubeMauve.Height), SpriteEffects.None, 1f);
        }

        for (int i = 0; i < lstBlack.Count; i++)
        {
            RectangleF cr = lstBlack[i];
            if (cr.Intersects(camera))
                AvDu.Inst.SpriteBatch.Draw(texCubeNoir, new Vector2(lstBlack[i].X, lstBlack[i].Y - camera.Y), null, Color.White, 0, Vector2.Zero, new Vector2(lstBlack[i].Width / texCubeNoir.Width, lstBlack[i].Height / texCubeNoir.Height), SpriteEffects.None, 1f);
        }

        if (m_shipGame)
        {
            // framenum / 3 % 4 cycles through the four ship frames, each shown for three calls:
            // counts 0–2 show frame 1, 3–5 frame 2, 6–8 frame 3 and 9–11 frame 4, then the cycle
            // repeats. Origin (99, 60) places the sprite relative to the hero centre.
            if (((framenum / 3) % 4) == 0) AvDu.Inst.SpriteBatch.Draw(texHeroShip1, new Vector2(heroPos.X, heroPos.Y - camera.Y), null, Color.White, 0, new Vector2(99, 60), 1f, SpriteEffects.None, 1f);
            else if (((framenum / 3) % 4) == 1) AvDu.Inst.SpriteBatch.Draw(texHeroShip2, new Vector2(heroPos.X, heroPos.Y - camera.Y), null, Color.White, 0, new Vector2(99, 60), 1f, SpriteEffects.None, 1f);
            else if (((framenum / 3) % 4) == 2) AvDu.Inst.SpriteBatch.Draw(texHeroShip3, new Vector2(heroPos.X, heroPos.Y - camera.Y), null, Color.White, 0, new Vector2(99, 60), 1f, SpriteEffects.None, 1f);
            else AvDu.Inst.SpriteBatch.Draw(texHeroShip4, new Vector2(heroPos.X, heroPos.Y - camera.Y), null, Color.White, 0, new Vector2(99, 60), 1f, SpriteEffects.None, 1f);
        }
        else
        {
            // A dead zone of ±0.2 pixels keeps tiny horizontal movement from switching to the
            // side-facing sprites. Each facing alternates its two frames every three calls.
            if (heroDirectionX < -0.2f)
            {
                if (((framenum / 3) % 2) == 0) AvDu.Inst.SpriteBatch.Draw(texHeroLeft1, new Vector2(heroPos.X, heroPos.Y - camera.Y), null, Color.White, 0, new Vector2(35, 50), 1f, SpriteEffects.None, 1f);
                else AvDu.Inst.SpriteBatch.Draw(texHeroLeft2, new Vector2(heroPos.X, heroPos.Y - camera.Y), null, Color.White, 0, new Vector2(35, 50), 1f, SpriteEffects.None, 1f);
            }
            else if (heroDirectionX > 0.2f)
            {
                if (((framenum / 3) % 2) == 0) AvDu.Inst.SpriteBatch.Draw(texHeroRight1, new Vector2(heroPos.X, heroPos.Y - camera.Y), null, Color.White, 0, new Vector2(35, 50), 1f, SpriteEffects.None, 1f);
                else AvDu.Inst.SpriteBatch.Draw(texHeroRight2, new Vector2(heroPos.X, heroPos.Y - camera.Y), null, Color.White, 0, new Vector2(35, 50), 1f, SpriteEffects.None, 1f);
            }
            else
            {
                if (((framenum / 3) % 2) == 0) AvDu.Inst.SpriteBatch.Draw(texHero1, new Vector2(heroPos.X, heroPos.Y - camera.Y), null, Color.White, 0, new Vector2(35, 50), 1f, SpriteEffects.None, 1f);
                else AvDu.Inst.SpriteBatch.Draw(texHero2, new Vector2(heroPos.X, heroPos.Y - camera.Y), null, Color.White, 0, new Vector2(35, 50), 1f, SpriteEffects.None, 1f);
            }
        }

        // All four enemies share one animation that cycles through the enn1, enn2 and enn3
        // textures every three calls, so the texture names are frames, not per-enemy images.
        // Origin (75, 79) positions each sprite around its enemy's centre.
        if (((framenum / 3) % 3) == 0)
        {
            AvDu.Inst.SpriteBatch.Draw(texEnn1, new Vector2(enn1Pos.X, enn1Pos.Y - camera.Y), null, Color.White, 0, new Vector2(75, 79), 1f, SpriteEffects.None, 1f);
            AvDu.Inst.SpriteBatch.Draw(texEnn1, new Vector2(enn2Pos.X, enn2Pos.Y - camera.Y), null, Color.White, 0, new Vector2(75, 79), 1f, SpriteEffects.None, 1f);
            AvDu.Inst.SpriteBatch.Draw(texEnn1, new Vector2(enn3Pos.X, enn3Pos.Y - camera.Y), null, Color.White, 0, new Vector2(75, 79), 1f, SpriteEffects.None, 1f);
            AvDu.Inst.SpriteBatch.Draw(texEnn1, new Vector2(enn4Pos.X, enn4Pos.Y - camera.Y), null, Color.White, 0, new Vector2(75, 79), 1f, SpriteEffects.None, 1f);
        }
        else if (((framenum / 3) % 3) == 1)
        {
            AvDu.Inst.SpriteBatch.Draw(texEnn2, new Vector2(enn1Pos.X, enn1Pos.Y - camera.Y), null, Color.White, 0, new Vector2(75, 79), 1f, SpriteEffects.None, 1f);
            AvDu.Inst.SpriteBatch.Draw(texEnn2, new Vector2(enn2Pos.X, enn2Pos.Y - camera.Y), null, Color.White, 0, new Vector2(75, 79), 1f, SpriteEffects.None, 1f);
            AvDu.Inst.SpriteBatch.Draw(texEnn2, new Vector2(enn3Pos.X, enn3Pos.Y - camera.Y), null, Color.White, 0, new Vector2(75, 79), 1f, SpriteEffects.None, 1f);
            AvDu.Inst.SpriteBatch.Draw(texEnn2, new Vector2(enn4Pos.X, enn4Pos.Y - camera.Y), null, Color.White, 0, new Vector2(75, 79), 1f, SpriteEffects.None, 1f);
        }
        else
        {
            AvDu.Inst.SpriteBatch.Draw(texEnn3, new Vector2(enn1Pos.X, enn1Pos.Y - camera.Y), null, Color.White, 0, new Vector2(75, 79), 1f, SpriteEffects.None, 1f);
            AvDu.Inst.SpriteBatch.Draw(texEnn3, new Vector2(enn2Pos.X, enn2Pos.Y - camera.Y), null, Color.White, 0, new Vector2(75, 79), 1f, SpriteEffects.None, 1f);
            AvDu.Inst.SpriteBatch.Draw(texEnn3, new Vector2(enn3Pos.X, enn3Pos.Y - camera.Y), null, Color.White, 0, new Vector2(75, 79), 1f, SpriteEffects.None, 1f);
            AvDu.Inst.SpriteBatch.Draw(texEnn3, new Vector2(enn4Pos.X, enn4Pos.Y - camera.Y), null, Color.White, 0, new Vector2(75, 79), 1f, SpriteEffects.None, 1f);
        }

        // End submits the deferred batch, so every SpriteBatch.Draw call above must come between
        // Begin and End.
        AvDu.Inst.SpriteBatch.End();
    }
}
