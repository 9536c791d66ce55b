
/*
 * Entry point: creates the game, runs its loop, then disposes it.
 */
namespace AvalisDungeon
{
    static class Program
    {
        static void Main(string[] args)
        {
            using (AvDu game = new AvDu())
            {
                game.Run();
            }
        }
    }
}
