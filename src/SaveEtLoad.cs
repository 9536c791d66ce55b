using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;

/// <summary>
/// One numbered step of the story. Links a, b, x and y are 1-based situation numbers, 0 when the
/// button does nothing here.
/// </summary>
public class Situation
{
    /// <summary>
    /// Image strip under Content/Images, named with a four-character extension that TexMan cuts
    /// off.
    /// </summary>
    public string imageName;
    /// <summary>
    /// Cue names in the sound bank; "" keeps the current music or plays no sound.
    /// </summary>
    public string musicCueName = "";
    public string soundCueName = "";
    public int a;
    public int b;
    public int x;
    public int y;
    /// <summary>
    /// Frames each image of an animated strip is shown for.
    /// </summary>
    public int frameLength;
    /// <summary>
    /// 1-based image numbers, one digit each, played in order.
    /// </summary>
    public string animationSequence = "";
    public bool loopAnimation;
}

/// <summary>
/// Reads the story's situations, in situation-number order, from Content/Situations.xml.
/// </summary>
public static class SaveEtLoad
{
    public static List<Situation> Load()
    {
        using (Stream stream = TitleContainer.OpenStream("Content\\Situations.xml"))
        {
            return (List<Situation>)new XmlSerializer(typeof(List<Situation>)).Deserialize(stream);
        }
    }
}
