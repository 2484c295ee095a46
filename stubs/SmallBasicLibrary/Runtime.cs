// Stand-in for Microsoft Small Basic's runtime library (SmallBasicLibrary.dll): the program, maths, sound and text window.
using System;
using System.Threading;

namespace Microsoft.SmallBasic.Library.Internal
{
    public static class SmallBasicApplication
    {
        // The window and its thread start when the program first uses them.
        public static void BeginProgram() { }

        // The program keeps running while its window is open.
        public static void EndProgram() => GraphicsWindow.Thread?.Join();
    }
}

namespace Microsoft.SmallBasic.Library
{
    public static class Math
    {
        static readonly Random random = new Random();

        public static Primitive GetRandomNumber(Primitive maxNumber)
        {
            lock (random) return random.Next(1, (int)maxNumber.Number + 1);
        }

        public static Primitive Abs(Primitive number) => System.Math.Abs(number.Number);
    }

    public static class Program
    {
        public static void Delay(Primitive milliseconds) => Thread.Sleep((int)milliseconds.Number);

        public static void End() => Environment.Exit(0);
    }

    // There is no audio device here: each call is written to standard output instead of played.
    public static class Sound
    {
        public static void Play(Primitive filePath) => Console.WriteLine("Sound.Play: " + filePath);

        public static void Stop(Primitive filePath) => Console.WriteLine("Sound.Stop: " + filePath);
    }

    public static class TextWindow
    {
        // This program never shows the text window, so there is nothing to wait for.
        public static void PauseIfVisible() { }
    }
}
