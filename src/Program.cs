/// <summary>
/// Starts the Small Basic program's _Main on an STA main thread.
/// </summary>
internal static class Program
{
  [System.STAThread]
  internal static void Main()
  {
    _SmallBasicProgram._Main();
  }
}
