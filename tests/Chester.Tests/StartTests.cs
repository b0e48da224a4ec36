/*
 * Checks what the game has after starting. The first test covers the 1280x720 back buffer, the
 * fonts, textures, characters, bestiary, shop and map on the shared game instance. The second test
 * launches the game as a separate dotnet process in an empty folder and looks for the crash
 * screen's window.
 */
using System;
using System.Diagnostics;
using System.IO;
using ChesterClean;
using Xunit;
using static Chester.Tests.Harness;

namespace Chester.Tests
{
    [Collection("ChesterClean")]
    public class StartTests
    {
        readonly ChesterCleanGame g;
        public StartTests(ChesterCleanGame game) { g = game; }

        [Fact]
        public void LoadContentLoadsTheFontsTexturesAndTheObjectsTheGameStartsWith()
        {
            Assert.Equal(1280, g.Game.GraphicsDevice.PresentationParameters.BackBufferWidth);
            Assert.Equal(720, g.Game.GraphicsDevice.PresentationParameters.BackBufferHeight);
            foreach (string font in new[] { "font", "fontBig", "fontHuge", "fontSound", "fontUnlockHead", "fontUnlockBody" })
                Assert.NotNull(Get<object>(g.Game, font));
            Assert.NotNull(Game1.t2Bullets);
            Assert.NotNull(Game1.t2Enemies["enemy"]);
            // The game starts with twelve characters.
            Assert.Equal(12, Game1.lstCharacters.Count);
            Assert.NotNull(Game1.bst);
            Assert.NotNull(Game1.shop);
            Assert.NotNull(Game1.mapMain);
        }

        [Fact]
        public void AGameThatThrowsShowsTheCrashScreen()
        {
            // started from a folder without the game's data files, Game1 throws while loading
            string empty = Directory.CreateTempSubdirectory().FullName;
            // The empty working folder makes loading fail, while the assembly itself still runs
            // from the test output folder.
            ProcessStartInfo psi = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "ChesterClean.dll")) { WorkingDirectory = empty };
            using (Process p = Process.Start(psi))
            {
                bool crashWindow = false;
                // The check polls up to 40 times, every 500 ms, for at most about 20 seconds, and
                // stops early on a match or on exit.
                for (int i = 0; i < 40 && !crashWindow && !p.HasExited; i++)
                {
                    System.Threading.Thread.Sleep(500);
                    // CrashDebugGame keeps XNA's default 800x480 window; Game1 opens at 1280x720
                    crashWindow = Run("xwininfo", "-root -tree").Contains("800x480");
                }
                // The process must still be running, showing the crash screen waits instead of
                // quitting; it is then killed so it does not outlive the test.
                bool alive = !p.HasExited;
                if (alive)
                    p.Kill();
                Assert.True(crashWindow && alive, "the crash screen is up and waits for Back");
            }
        }

        static string Run(string file, string args)
        {
            using (Process p = Process.Start(new ProcessStartInfo(file, args) { RedirectStandardOutput = true }))
            {
                // All output is read before WaitForExit, so a full output pipe cannot block the
                // child forever.
                string s = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return s;
            }
        }
    }
}
