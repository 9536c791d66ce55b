/*
 * Fixed shake amount that Storyboard interpolates between keyframes.
 */
using Microsoft.Xna.Framework;

public class StoryboardShakeItem
{
    private float m_shake;

    public float Shake { get { return m_shake; } }

    public StoryboardShakeItem(float shake)
    {
        m_shake = shake;
    }
}
