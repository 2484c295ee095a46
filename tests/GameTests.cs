/*
 * Drives the Small Basic game end to end through its real window. A shared Game fixture starts the
 * program once, captures what it prints, and gives the tests its form. Tests move and read shapes
 * with the same Shapes calls the game uses, fake key presses through the window's protected key
 * handlers, and poll the score text until the game loop reacts. All tests share one running game,
 * so each places the shapes itself, and ByName fixes their order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Microsoft.SmallBasic.Library;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

namespace BatmanVsSuperman.Tests
{
    // Starts the game once, as Program does, and reads what it prints; it holds the game at its background music
    // until the score text has been read, so that no treasure can be scored before the start is seen.
    public sealed class Game : TextWriter
    {
        /// <summary>
        /// Every printed line, behind its own lock because the game thread writes while test
        /// threads read.
        /// </summary>
        readonly StringBuilder printed = new StringBuilder();
        readonly ManualResetEvent started = new ManualResetEvent(false);
        readonly ManualResetEvent resume = new ManualResetEvent(false);
        public readonly Form Window;
        public readonly string ScoreTextAtStart;

        public Game()
        {
            // Redirected before the game starts, so its first Sound.Play line is captured here.
            Console.SetOut(this);
            new Thread(_SmallBasicProgram._Main) { IsBackground = true }.Start();
            if (!started.WaitOne(30000)) throw new TimeoutException("the game played no music");
            // Single throws unless exactly one form, the game's window, is open.
            Window = Application.OpenForms.Cast<Form>().Single();
            ScoreTextAtStart = ScoreText();
            resume.Set();
        }

        public override Encoding Encoding => Encoding.UTF8;

        public override void WriteLine(string line)
        {
            lock (printed) printed.AppendLine(line);
            // The caller here is the game thread, so it blocks until resume is set; resume is
            // never reset, so later .mp4 lines pass straight through.
            if (line.EndsWith(".mp4")) { started.Set(); resume.WaitOne(); }
        }

        public string Printed { get { lock (printed) return printed.ToString(); } }

        public T Ui<T>(Func<T> read) => (T)Window.Invoke(read);

        /// <summary>
        /// Text1 is the first text shape the game adds, by the stub's kind-plus-count naming.
        /// </summary>
        public string ScoreText() => Ui(() => Window.Controls["Text1"].Text);

        // Raises the window's KeyDown or KeyUp as Windows Forms does for a key press.
        public void Key(string method, Keys key) => Ui(() =>
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Window, new object[] { new KeyEventArgs(key) }));
    }

    public sealed class ByName : ITestCaseOrderer
    {
        /// <summary>
        /// Ordinal order on method names runs T1, T2 and so on in turn.
        /// </summary>
        public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> testCases) where T : ITestCase =>
            testCases.OrderBy(testCase => testCase.TestMethod.Method.Name, StringComparer.Ordinal);
    }

    // The win ends the game, so it runs last.
    [TestCaseOrderer("BatmanVsSuperman.Tests.ByName", "BatmanVsSuperman.Tests")]
    public sealed class GameTests : IClassFixture<Game>
    {
        /// <summary>
        /// Names follow the order in which the game adds its images.
        /// </summary>
        const string Superman = "Image1", Batman = "Image2", Treasure = "Image3";
        const string Ding = @"C:\Users\Garrovel\Music\ding.wav";
        readonly Game game;

        public GameTests(Game game) { this.game = game; }

        static int Left(string shape) => int.Parse(Shapes.GetLeft(shape).ToString());

        static int Top(string shape) => int.Parse(Shapes.GetTop(shape).ToString());

        /// <summary>
        /// Polls up to 100 times 30 ms apart, about three seconds, then checks once more so the
        /// result reflects the latest state.
        /// </summary>
        static bool Until(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++) Thread.Sleep(30);
            return done();
        }

        /// <summary>
        /// All digit runs in the score text, e.g. "Superman: 3 | Batman: 5" gives [3, 5].
        /// </summary>
        int[] Scores() => Regex.Matches(game.ScoreText(), @"\d+").Cast<Match>().Select(match => int.Parse(match.Value)).ToArray();

        static string ScoreTextOf(int[] scores) => "Superman: " + scores[0] + " | Batman: " + scores[1];

        void Hold(Keys key)
        {
            // The 200 ms between press and release gives the game loop time to move the hero, and
            // the last pause lets it see the release.
            game.Key("OnKeyDown", key);
            Thread.Sleep(200);
            game.Key("OnKeyUp", key);
            Thread.Sleep(100);
        }

        // Puts the treasure out of reach, then Superman and Batman far apart.
        static void Apart()
        {
            // At -1000 the treasure is out of either hero's reach.
            Shapes.Move(Treasure, -1000, -1000);
            Shapes.Move(Superman, 100, 100);
            Shapes.Move(Batman, 400, 250);
            Thread.Sleep(100);
        }

        [Fact]
        public void T1_StartShowsTheWindowScoreTextImagesAndPlaysMusic()
        {
            Assert.Equal("Superman vs Batman", game.Ui(() => game.Window.Text));
            Assert.Equal(new System.Drawing.Size(600, 400), game.Ui(() => game.Window.ClientSize));
            Assert.Equal("Superman: 0 | Batman: 0", game.ScoreTextAtStart);
            foreach (string image in new[] { Superman, Batman, Treasure })
            {
                Assert.InRange(Left(image), 1, 500);
                Assert.InRange(Top(image), 1, 300);
            }
            Assert.StartsWith(@"Sound.Play: C:\Users\Garrovel\Music\Nintendo Wii Shop - Background Music (HD) (1).mp4", game.Printed);
        }

        [Fact]
        public void T2_SupermanMovesWithWASD() => Moves(Superman, Keys.W, Keys.S, Keys.A, Keys.D);

        [Fact]
        public void T3_BatmanMovesWithTheArrowKeys() => Moves(Batman, Keys.Up, Keys.Down, Keys.Left, Keys.Right);

        // Each key held moves the hero 10 px a step its way only, and he stops when it is let go.
        void Moves(string hero, Keys up, Keys down, Keys left, Keys right)
        {
            // Each key with its direction; up is (0, -1) because screen y grows downward.
            foreach (var (key, dx, dy) in new[] { (up, 0, -1), (down, 0, 1), (left, -1, 0), (right, 1, 0) })
            {
                int x = Left(hero), y = Top(hero);
                Hold(key);
                // Distance along that direction only, e.g. up from y 200 to 170 gives (170 - 200)
                // * -1 = 30.
                int moved = (Left(hero) - x) * dx + (Top(hero) - y) * dy;
                Assert.True(moved > 0 && moved % 10 == 0, key + " moved " + moved);
                // The other axis must be unchanged, so a diagonal step fails here.
                Assert.Equal((x + moved * dx, y + moved * dy), (Left(hero), Top(hero)));
                Thread.Sleep(100);
                // Still in place after another 100 ms, so the hero stopped on release.
                Assert.Equal((x + moved * dx, y + moved * dy), (Left(hero), Top(hero)));
            }
        }

        [Fact]
        public void T4_AHeroReachingTheTreasureScoresDingsAndTheTreasureJumps()
        {
            Apart();
            foreach (var (hero, index) in new[] { (Superman, 0), (Batman, 1) })
            {
                int[] scores = Scores();
                int printed = game.Printed.Length;
                // 29 px right of and above the hero, just inside the reach that T5 shows ends at
                // 30 px.
                int x = Left(hero) + 29, y = Top(hero) - 29;
                Shapes.Move(Treasure, x, y);
                Assert.True(Until(() => Scores()[index] > scores[index]));
                // Exactly one point more is expected, not just any rise.
                scores[index]++;
                Assert.Equal(ScoreTextOf(scores), game.ScoreText());
                // Only the ding's stop and play may have been printed since the treasure was
                // moved.
                Assert.Equal("Sound.Stop: " + Ding + "\nSound.Play: " + Ding + "\n", game.Printed.Substring(printed));
                Assert.NotEqual((x, y), (Left(Treasure), Top(Treasure)));
                Assert.InRange(Left(Treasure), 1, 500);
                Assert.InRange(Top(Treasure), 1, 300);
            }
        }

        [Fact]
        public void T5_TreasureThirtyPixelsAwayOnOneAxisIsNotReached()
        {
            Apart();
            string scoreText = game.ScoreText();
            // 30 px right of Superman at (100, 100), then 30 px above him.
            foreach (var (x, y) in new[] { (130, 100), (100, 70) })
            {
                Shapes.Move(Treasure, x, y);
                Thread.Sleep(200);
                Assert.Equal(scoreText, game.ScoreText());
                Assert.Equal((x, y), (Left(Treasure), Top(Treasure)));
            }
        }

        [Fact]
        public void T6_OtherKeysMoveNobody()
        {
            Apart();
            Hold(Keys.Space);
            Assert.Equal((100, 100, 400, 250), (Left(Superman), Top(Superman), Left(Batman), Top(Batman)));
        }

        [Fact]
        public void T7_WhenBothHeroesReachTheTreasureSupermanScores()
        {
            Apart();
            // Batman 10 px from Superman, so the treasure at (105, 105) is 5 px from each.
            Shapes.Move(Batman, 110, 110);
            int[] scores = Scores();
            Shapes.Move(Treasure, 105, 105);
            Assert.True(Until(() => game.ScoreText() != ScoreTextOf(scores)));
            scores[0]++;
            Assert.Equal(ScoreTextOf(scores), game.ScoreText());
        }

        [Fact]
        public void T9_TheTenthTreasureShowsGameOver()
        {
            Apart();
            Func<Form> message = () => Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Text == "Game Over");
            // Puts the treasure on Superman once per missing point until his score reaches 10,
            // waiting each time for the point to land.
            for (int score = Scores()[0]; score < 10; score++)
            {
                Shapes.Move(Treasure, 100, 100);
                Assert.True(Until(() => Scores()[0] > score));
            }
            // The Game Over box is a separate modal form, and the game thread stays inside
            // ShowMessage until it is dismissed.
            Assert.True(Until(() => message() != null && game.Ui(() => message().Visible)));
            Assert.Equal("Superman хожлоо!", game.Ui(() => message().Controls.OfType<Label>().Single().Text));
        }
    }
}
