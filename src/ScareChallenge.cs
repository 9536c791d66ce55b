using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// One timed button sequence of the scare minigame. Button codes: 1 left shoulder, 2 right
/// shoulder, 3 left trigger, 4 right trigger, shown as the A, B, X and Y icons, which stand at the
/// bottom, right, left and top where ScareMinigameScreen previews the next button.
/// </summary>
public class ScareChallenge
{
    /// <summary>
    /// Frames allowed for each step, at the same index as Buttons.
    /// </summary>
    public int[] Timings;
    public int[] Buttons;
    /// <summary>
    /// Which scary image, 1 to 6.
    /// </summary>
    public int TexNum;
    /// <summary>
    /// The icon of each button of the sequence.
    /// </summary>
    public Texture2D[] ButtonsTexture;

    public ScareChallenge(int[] timings, int[] buttons, int texNum)
    {
        Timings = timings;
        Buttons = buttons;
        TexNum = texNum;

        Texture2D[] icons = { EndOfLevelCreator.texA, EndOfLevelCreator.texB, EndOfLevelCreator.texX, EndOfLevelCreator.texY };
        ButtonsTexture = new Texture2D[buttons.Length];
        for (int i = 0; i < buttons.Length; i++)
            ButtonsTexture[i] = icons[buttons[i] - 1];
    }
}

/// <summary>
/// The story's scare table and the play-through's one spare life. A play-through started from a
/// point arms the scares at or after it; the first loss costs the spare life, the second is final.
/// </summary>
public static class ScareChallengeManager
{
    /// <summary>
    /// Set by the first loss of the play-through.
    /// </summary>
    public static bool LifeLost;

    /// <summary>
    /// Scares at situations before this one are not armed.
    /// </summary>
    static int s_firstArmedSitNum;

    public static void StartFromBeginning()
    {
        Start(AvDu.SITNUM_DEBUT);
    }

    public static void StartFromCheckpoint1()
    {
        Start(AvDu.SITNUM_CONTINUE);
    }

    public static void StartFromCheckpoint2()
    {
        Start(AvDu.SITNUM_CONTINUE_2);
    }

    static void Start(int sitNum)
    {
        LifeLost = false;
        s_firstArmedSitNum = sitNum;
    }

    /// <summary>
    /// A new challenge when sitNum (0-based) is an armed scare situation, else null.
    /// </summary>
    public static ScareChallenge CheckForScare(int sitNum)
    {
        if (sitNum < s_firstArmedSitNum)
            return null;

        switch (sitNum)
        {
            case 5: return new ScareChallenge(new int[] { 90, 60, 60 }, new int[] { 1, 2, 3 }, 1);
            case 17: return new ScareChallenge(new int[] { 80, 50, 50, 50 }, new int[] { 4, 1, 3, 2 }, 2);
            case 50: return new ScareChallenge(new int[] { 70, 45, 45, 45 }, new int[] { 2, 4, 1, 3 }, 3);
            case 80: return new ScareChallenge(new int[] { 60, 40, 40, 40, 40 }, new int[] { 3, 1, 4, 2, 1 }, 4);
        }
        return null;
    }
}
