/*
 * Checks the gallery's hover previews and click-to-play explanations, Back from three screens, and
 * the file screen's open and save dialogs. Each test runs commands in a fresh Console and reads
 * the printed dumps or the files written under console.Folder. The command after a dialog-opening
 * click is the dialog's answer, and an empty string cancels the dialog.
 */
using System;
using System.IO;
using Xunit;

namespace Tests
{
    public class GalleryAndFilesTests
    {
        [Fact]
        public void HoverPlaysAPreviewAndLeaveStopsIt()
        {
            using var console = new Console();
            // Hovering starts Video2's preview in the first dump, and leaving stops it, so the
            // second dump has no "playing" at all.
            var output = console.Run("click Gallery", "hover Video2", "show", "leave Video2", "show");
            var shows = output.Split("scene ");
            Assert.Contains("Video2: playing preview_2", Console.Lines(shows[1]));
            Assert.DoesNotContain("playing", shows[2]);
        }

        [Fact]
        public void AClickPlaysTheExplanationInTheFramedWindowUntilItsEnd()
        {
            using var console = new Console();
            // Before the click there is no video window. Clicking Video3 shows frame_3 and plays
            // explanation_3. One second later the window is gone because the clip has ended.
            var output = console.Run("click Gallery", "show", "click Video3", "show", "wait 1", "show");
            var shows = output.Split("scene ");
            Assert.DoesNotContain("_videoWindow", shows[1]);
            Assert.Contains("_videoWindow: frame_3", Console.Lines(shows[2]));
            Assert.Contains("GalleryManager: playing explanation_3", Console.Lines(shows[2]));
            Assert.DoesNotContain("_videoWindow", shows[3]);
        }

        /// <summary>
        /// The theory runs once per screen name; for each one, Back must print scene 0.
        /// </summary>
        [Theory]
        [InlineData("Gallery")]
        [InlineData("Files")]
        [InlineData("Options")]
        public void BackLoadsTheMainMenu(string screen)
        {
            using var console = new Console();
            var output = console.Run("click " + screen, "click Back", "show");
            Assert.StartsWith("scene 0,", Console.LastShow(output));
        }

        [Fact]
        public void OpenShowsTheChosenFilesText()
        {
            using var console = new Console();
            Directory.CreateDirectory(console.Folder);
            var path = Path.Combine(console.Folder, "note.txt");
            File.WriteAllText(path, "some text");
            // The path typed after Open answers the "*.txt" dialog, and the 0.02 s wait lets the
            // text reach the output field before the show.
            var output = console.Run("click Files", "click Open", path, "wait 0.02", "show");
            Assert.Contains("Open File [*.txt]", output);
            Assert.Contains("output: some text", Console.Lines(output));
        }

        [Fact]
        public void SaveImageWritesAHundredByHundredPng()
        {
            using var console = new Console();
            var path = Path.Combine(console.Folder, "red.png");
            console.Run("click Files", "click SaveImage", path);
            var png = File.ReadAllBytes(path);
            // The first eight bytes must equal the fixed PNG signature. Width and height sit
            // big-endian at bytes 16–19 and 20–23. They are reversed here because BitConverter
            // reads in host byte order, which is little-endian on the usual hosts.
            Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png[..8]);
            Assert.Equal(100, BitConverter.ToInt32(new[] { png[19], png[18], png[17], png[16] }));
            Assert.Equal(100, BitConverter.ToInt32(new[] { png[23], png[22], png[21], png[20] }));
        }

        [Fact]
        public void SaveTextWritesTheExampleTextAndACancelWritesNothing()
        {
            using var console = new Console();
            var path = Path.Combine(console.Folder, "out.txt");
            // Both dialogs are cancelled, so the folder must hold only playerprefs.json
            // afterwards. GetFiles returns full paths, which ConvertAll cuts down to file names.
            console.Run("click Files", "click SaveText", "", "click SaveImage", "");
            Assert.Equal(new[] { "playerprefs.json" }, Array.ConvertAll(Directory.GetFiles(console.Folder), Path.GetFileName));
            console.Run("click Files", "click SaveText", path);
            // With a real path, SaveText writes this exact example text.
            Assert.Equal("Example text created by StandaloneFileBrowser", File.ReadAllText(path));
        }
    }
}
