using System;

namespace ChesterClean
{
    static class Program
    {
        static void Main(string[] args)
        {
            try
            {
                using (Game1 game = new Game1())
                    game.Run();
            }
            catch (Exception e)
            {
                using (CrashDebugGame game = new CrashDebugGame(e))
                    game.Run();
            }
        }
    }
}
