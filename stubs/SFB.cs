// Small replacement for the StandaloneFileBrowser plug-in: the native dialogs become a console
// prompt. It prints the dialog's title and reads the chosen path from the next input line; an
// empty line is a cancel. It is not the plug-in's code.
using System.IO;
using System.Linq;
using UnityEngine;

namespace SFB
{
    public struct ExtensionFilter
    {
        public string Name;
        public string[] Extensions;

        public ExtensionFilter(string filterName, params string[] filterExtensions)
        {
            Name = filterName;
            Extensions = filterExtensions;
        }
    }

    public static class StandaloneFileBrowser
    {
        public static string[] OpenFilePanel(string title, string directory, string extension, bool multiselect)
        {
            var filters = string.IsNullOrEmpty(extension) ? new ExtensionFilter[0] : new[] { new ExtensionFilter(string.Empty, extension) };
            return OpenFilePanel(title, directory, filters, multiselect);
        }

        /// <summary>
        /// With multiselect, several paths are separated by ';'.
        /// </summary>
        public static string[] OpenFilePanel(string title, string directory, ExtensionFilter[] extensions, bool multiselect)
        {
            var filter = string.Join(", ", extensions.Select(f => (f.Name + " " + string.Join(" ", f.Extensions.Select(e => "*." + e))).Trim()));
            var answer = Ask(title + (filter.Length > 0 ? " [" + filter + "]" : string.Empty));
            if (answer.Length == 0)
            {
                return new string[0];
            }
            var paths = multiselect ? answer.Split(';') : new[] { answer };
            return paths.Select(p => InDirectory(directory, p.Trim())).ToArray();
        }

        public static string SaveFilePanel(string title, string directory, string defaultName, string extension)
        {
            var answer = Ask(title);
            return answer.Length == 0 ? string.Empty : InDirectory(directory, answer);
        }

        private static string Ask(string title)
        {
            Engine.Out.WriteLine(title);
            return (Engine.In.ReadLine() ?? string.Empty).Trim();
        }

        private static string InDirectory(string directory, string path)
        {
            return Path.GetFullPath(Path.Combine(string.IsNullOrEmpty(directory) ? Directory.GetCurrentDirectory() : directory, path));
        }
    }
}
