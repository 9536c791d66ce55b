using System;
using Microsoft.Xna.Framework;

/// <summary>
/// Random numbers and clamping shared by the minigames, the scare challenge and the storyboard.
/// </summary>
public static class MathH
{
    static Random s_random = new Random();

    /// <summary>
    /// Both ends are included: RandomInt(1, 4) gives 1, 2, 3 or 4.
    /// </summary>
    public static int RandomInt(int min, int max)
    {
        return s_random.Next(min, max + 1);
    }

    public static float RandomFloat(float min, float max)
    {
        return min + (float)s_random.NextDouble() * (max - min);
    }

    public static float clamp(float value, float min, float max)
    {
        return MathHelper.Clamp(value, min, max);
    }
}
