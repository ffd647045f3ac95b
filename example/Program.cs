// The program's start: the host part that the engine would be. See README.md.
using System;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var host = new Host(args.Length > 0 ? args[0] : ".", Console.In, Console.Out);
            host.Run();
        }
    }
}
