/// <summary>
/// Stores the IntroScreen passed in; LoadData performs no work.
/// </summary>
class GameLoader
{
    IntroScreen m_introScreen;

    public GameLoader(IntroScreen pIntroScreen)
    {
        m_introScreen = pIntroScreen;
    }

    public void LoadData()
    {

    }
}
