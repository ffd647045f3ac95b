using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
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

        private Host _host;
        private StringWriter _output;

        /// <summary>
        /// Types LINES into one running program, started on the first call, and returns what
        /// they printed.
        /// </summary>
        public string Type(params string[] lines)
        {
            if (_host == null)
            {
                _output = new StringWriter();
                _host = new Host(Folder, new StringReader(string.Empty), _output);
            }
            var start = _output.GetStringBuilder().Length;
            foreach (var line in lines)
            {
                _host.Execute(line);
            }
            return _output.ToString().Substring(start);
        }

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
        /// True when the last show is of scene INDEX.
        /// </summary>
        public static bool Loaded(string output, int index)
        {
            return LastShow(output).StartsWith("scene " + index + ",");
        }

        public static string[] Lines(string output)
        {
            return output.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
        }

        /// <summary>
        /// Writes save.dat as the editor does: the placeholder entry, then COUNT questions "Q1?"
        /// with the correct answer "C1", the wrong ones "W1a" and "W1b" and the video "video1.mp4".
        /// </summary>
        public void Questions(int count)
        {
            var data = new SaveData();
            data.questions.Add(new QuestionData("Selecione uma questão...", string.Empty, string.Empty, string.Empty, string.Empty));
            for (var i = 1; i <= count; i++)
            {
                data.questions.Add(new QuestionData("Q" + i + "?", "C" + i, "W" + i + "a", "W" + i + "b", "video" + i + ".mp4"));
            }
            Directory.CreateDirectory(Folder);
            using var file = File.Create(Path.Combine(Folder, "save.dat"));
            new BinaryFormatter().Serialize(file, data);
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
