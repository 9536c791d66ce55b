/*
 * Loads a tall image of stacked 1280x720 frames, plus an optional continuation image whose name
 * ends in "suite". It maps a frame index to the right texture and source rectangle across both
 * images.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

public class TexMan
{
    const bool USES_CONTENT = true;
    ContentManager cm;

    Texture2D tex;
    Texture2D texSuite;

    int firstTexImgCount;

    public int ImgCount = 1;

    public TexMan(string pFileName)
    {
        cm = new ContentManager(AvDu.Inst.Services, "Content");

        // Drops the last four characters of the name, such as a ".png" extension.
        tex = cm.Load<Texture2D>("Images\\" + pFileName.Substring(0, pFileName.Length - 4));

        // A missing continuation asset is swallowed; texSuite stays null and only the first
        // image's frames count.
        try
        {
            texSuite = cm.Load<Texture2D>("Images\\" + pFileName.Substring(0, pFileName.Length - 4) + "suite");
        }
        catch
        {
        }

        ImgCount = tex.Height / 720;
        firstTexImgCount = ImgCount;

        if (texSuite != null)
        {
            ImgCount += texSuite.Height / 720;
        }
        

    }

    public Rectangle getSrcRect(int texIdx)
    {
        int newY = 720 * texIdx;

        // Indices past the first image restart at the top of texSuite: with 4 frames first, index
        // 5 gives y = 3600 - 2880 = 720.
        if (texIdx >= firstTexImgCount)
        {
            newY -= 720 * firstTexImgCount;
        }


        return new Rectangle(0, newY, 1280, 720);
    }

    public Texture2D getTex(int texIdx)
    {
        if (texIdx >= firstTexImgCount)
        {
            return texSuite;
        }

        return tex;
    }

    public void Unload()
    {
        cm.Unload();
        cm.Dispose();

        tex.Dispose();
        if(texSuite != null)
            texSuite.Dispose();
    }
}
