using System;
using System.IO;
using System.Linq;
using Example;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs the program on typed lines, as the console does, in a game folder of its own.
    /// </summary>
    public sealed class Console : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "quiz-" + Guid.NewGuid().ToString("N"));

        public string Run(params string[] lines)
        {
            var output = new StringWriter();
            new Host(Folder, new StringReader(string.Join("\n", lines)), output).Run();
            return output.ToString();
        }

        /// <summary>
        /// What the last show printed.
        /// </summary>
        public static string LastShow(string output)
        {
            var at = output.LastIndexOf("scene ", StringComparison.Ordinal);
            return output.Substring(at);
        }

        /// <summary>
        /// True when the last show is of scene INDEX, or the scene table was asked for it.
        /// </summary>
        public static bool Loaded(string output, int index)
        {
            return LastShow(output).StartsWith("scene " + index + ",") || output.Contains("Scene " + index + " is not built yet");
        }

        public static string[] Lines(string output)
        {
            return output.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
        }

        public void Dispose()
        {
            if (Directory.Exists(Folder))
            {
                Directory.Delete(Folder, true);
            }
        }
    }
}
