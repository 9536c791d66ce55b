using Microsoft.Xna.Framework.Audio;

/// <summary>
/// Sound effect played when the storyboard reaches its keyframe.
/// </summary>
public class StoryboardSoundItem
{
    private SoundEffect m_soundEffect;

    public SoundEffect SoundEffect { get { return m_soundEffect; } }

    public StoryboardSoundItem(SoundEffect soundEffect)
    {
        m_soundEffect = soundEffect;
    }
}
