using System;

namespace ChesterClean
{
    static class Program
    {
        static void Main(string[] args)
        {
            try
            {
                // not disposed when it throws: that would shut MonoGame's SDL down under the crash screen
                new Game1().Run();
            }
            catch (Exception e)
            {
                // An exception escaping the game loop is shown by a separate game built around it.
                using (CrashDebugGame game = new CrashDebugGame(e))
                    game.Run();
            }
        }
    }
}
