/*
 * Holds thirteen unlock flags and stores them as a flat binary file in the game's storage
 * container. Save writes each flag as one boolean byte in a fixed order, and Load reads them back
 * in the same order, so the field order in both methods sets the file layout.
 * AvDu.Inst.StorageContainer must be open before either is called.
 */
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

public class SavedData
{
    public bool unlockedContinue;
    public bool unlockedContinue2;
    public bool unlockedContinue3;
    public bool unlockedSit017;
    public bool unlockedSit016;
    public bool unlockedSit026;
    public bool unlockedSit028;
    public bool unlockedSit047;
    public bool unlockedSit048;
    public bool unlockedSit058;
    public bool unlockedSit060;
    public bool unlockedSit073;
    public bool unlockedSit087;

    public SavedData()
    {

    }

    public void Load()
    {
        try
        {
            // Any failure is swallowed: a null container, a missing file, or a file shorter than
            // thirteen bytes. Flags read before the failure keep their new values, and the rest
            // keep their previous ones.
            BinaryReader BR = new BinaryReader(AvDu.Inst.StorageContainer.OpenFile("SavedData.sd", FileMode.Open));
            try
            {
                unlockedContinue = BR.ReadBoolean();
                unlockedContinue2 = BR.ReadBoolean();
                unlockedContinue3 = BR.ReadBoolean();
                unlockedSit017 = BR.ReadBoolean();
                unlockedSit016 = BR.ReadBoolean();
                unlockedSit026 = BR.ReadBoolean();
                unlockedSit028 = BR.ReadBoolean();
                unlockedSit047 = BR.ReadBoolean();
                unlockedSit048 = BR.ReadBoolean();
                unlockedSit058 = BR.ReadBoolean();
                unlockedSit060 = BR.ReadBoolean();
                unlockedSit073 = BR.ReadBoolean();
                unlockedSit087 = BR.ReadBoolean();
            }
            finally
            {
                BR.Close();
            }
        }
        catch { }
    }

    public void Save()
    {
        try
        {
            // FileMode.Create truncates any existing file, so an older save cannot leave trailing
            // bytes. Errors are swallowed, so a failed save gives no signal.
            BinaryWriter BW = new BinaryWriter(AvDu.Inst.StorageContainer.OpenFile("SavedData.sd", FileMode.Create));
            try
            {
                BW.Write(unlockedContinue);
                BW.Write(unlockedContinue2);
                BW.Write(unlockedContinue3);
                BW.Write(unlockedSit017);
                BW.Write(unlockedSit016);
                BW.Write(unlockedSit026);
                BW.Write(unlockedSit028);
                BW.Write(unlockedSit047);
                BW.Write(unlockedSit048);
                BW.Write(unlockedSit058);
                BW.Write(unlockedSit060);
                BW.Write(unlockedSit073);
                BW.Write(unlockedSit087);


                BW.Flush();
            }
            finally
            {
                BW.Close();
            }
            
        }
        catch { }
    }
}
