/*
 * Drives the question editor through typed commands and checks the scene dumps those commands
 * print. Editor logs in from the main menu, and OneQuestion adds one filled question on top of
 * that, so each test starts from a known list. Each "show" prints a block beginning with "scene ",
 * and the tests split the output on that marker to compare the dumps in order. A second Run on the
 * same console starts again from the main menu, which is how saving and the Return button are
 * checked. Videos and save.dat live under console.Folder.
 */
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.EventSystems;
using Xunit;

namespace Tests
{
    public class EditorTests
    {
        /// <summary>
        /// Puts the three commands that open the login window, type the default password and log in
        /// ahead of the test's own commands, so the test's commands run inside the editor scene.
        /// </summary>
        private static string[] Editor(params string[] commands)
        {
            return new[] { "click Editor", "type _passwordField <default-password>", "click Login" }.Concat(commands).ToArray();
        }

        /// <summary>
        /// Adds one question on top of Editor: Add, then the question text, the correct answer and
        /// two wrong answers. The list then holds "Capital?" before the caller's commands run.
        /// </summary>
        private static string[] OneQuestion(params string[] commands)
        {
            return Editor(new[] { "click Add", "type _question Capital?", "type _correctAnswer Lisboa", "type _wrongAnswer1 Porto", "type _wrongAnswer2 Faro" }.Concat(commands).ToArray());
        }

        [Fact]
        public void AnEmptyListSaysSoAndAddShowsANewQuestion()
        {
            using var console = new Console();
            // The first show comes before Add and the second after it, so the two dumps show the
            // empty list and then the new blank question.
            var output = console.Run(Editor("show", "click Add", "show"));
            // Splitting on "scene " leaves the text before the first dump in shows[0], so shows[1]
            // is the first show and shows[2] the second.
            var shows = output.Split("scene ");
            Assert.Contains("captionText: Não existem questões", shows[1]);
            // With no questions the URL box is absent from the dump. After Add it appears with its
            // no-video caption.
            Assert.DoesNotContain("_urlBox", shows[1]);
            Assert.Contains("captionText: Questão...", shows[2]);
            Assert.Contains("_questionURL: Sem video selecionado...", shows[2]);
        }

        [Fact]
        public void TypedFieldsAreKeptAndChoosingAQuestionShowsThem()
        {
            using var console = new Console();
            // Selector index 0 is the "Selecione uma questão..." entry and prints no question
            // fields. Index 1 is the question typed by OneQuestion.
            var output = console.Run(OneQuestion("select _questionSelector 0", "show", "select _questionSelector 1", "show"));
            var shows = output.Split("scene ");
            Assert.Contains("captionText: Selecione uma questão...", shows[1]);
            Assert.DoesNotContain("_questionText", shows[1]);
            foreach (var line in new[] { "captionText: Capital?", "_questionText: Capital?", "_correctAnswerText: Lisboa", "_wrongAnswer1Text: Porto", "_wrongAnswer2Text: Faro", "_questionURL: Sem video selecionado..." })
            {
                // Console.Lines splits a dump into lines, so each expected text must be a whole
                // line, not just a substring of one.
                Assert.Contains(line, Console.Lines(shows[2]));
            }
        }

        [Fact]
        public void RemoveTakesTheSelectedQuestionAndTheLastOneEmptiesTheList()
        {
            using var console = new Console();
            // Trace: OneQuestion gives one question and Add makes a second, which Remove then
            // takes, so "Capital?" is still the caption. Selecting index 1 and removing again
            // leaves the list empty.
            var output = console.Run(OneQuestion("click Add", "click Remove", "show", "select _questionSelector 1", "click Remove", "show"));
            var shows = output.Split("scene ");
            Assert.Contains("captionText: Capital?", Console.Lines(shows[1]));
            Assert.Contains("captionText: Não existem questões", shows[2]);
        }

        [Fact]
        public void SavedQuestionsComeBackAfterALoginAndARestart()
        {
            using var console = new Console();
            // Saves, logs in again and shows index 1; the save must have created save.dat in
            // console.Folder.
            console.Run(OneQuestion("click Save", "click Editor", "type _passwordField <default-password>", "click Login", "select _questionSelector 1", "show"));
            Assert.True(File.Exists(Path.Combine(console.Folder, "save.dat")));
            // This Run starts over from the main menu, so "Lisboa" can only come back from
            // save.dat.
            var output = console.Run(Editor("select _questionSelector 1", "show"));
            Assert.Contains("_correctAnswerText: Lisboa", Console.Lines(output));
        }

        [Fact]
        public void ReturningWithoutSavingDropsTheEdits()
        {
            using var console = new Console();
            // After saving one question, Add creates a second one that is left by Return without a
            // save. After logging in again and selecting index 2, the dump must still be the
            // editor and the caption must still read "Capital?".
            var output = console.Run(OneQuestion("click Save", "click Editor", "type _passwordField <default-password>", "click Login",
                "click Add", "click Return", "click Editor", "type _passwordField <default-password>", "click Login", "select _questionSelector 2", "show"));
            // LastShow returns the final dump; scene 3 is the editor scene, the same number
            // Console.Loaded checks in the menu tests.
            Assert.StartsWith("scene 3,", Console.LastShow(output));
            Assert.Contains("captionText: Capital?", Console.Lines(Console.LastShow(output)));
        }

        [Fact]
        public void TabAndShiftTabMoveBetweenTheFields()
        {
            using var console = new Console();
            // Two Tabs from _question must land on _wrongAnswer1. The second Run checks that
            // Shift+Tab after one Tab comes back to _question.
            console.Run(OneQuestion("click _question", "key Tab", "key Tab"));
            // Focus is read from Unity's EventSystem, because the dump does not print which field
            // is selected.
            Assert.Equal("_wrongAnswer1", EventSystem.current.currentSelectedGameObject.name);
            console.Run(OneQuestion("click _question", "key Tab", "key LeftShift+Tab"));
            Assert.Equal("_question", EventSystem.current.currentSelectedGameObject.name);
        }

        [Fact]
        public void BrowseListsEachVideoOnceAndAClickedRowBecomesTheQuestionsVideo()
        {
            using var console = new Console();
            Directory.CreateDirectory(Path.Combine(console.Folder, "Videos"));
            File.WriteAllText(Path.Combine(console.Folder, "Videos", "a.mp4"), "a");
            File.WriteAllText(Path.Combine(console.Folder, "Videos", "b.mp4"), "b");
            // Opening Browse, closing it and opening it again must still list each of the two
            // files once, so the rows are not added twice. Clicking b.mp4 closes the list and sets
            // the question's URL.
            var output = console.Run(OneQuestion("click Browse", "click Close", "click Browse", "show", "click b.mp4", "show"));
            var shows = output.Split("scene ");
            Assert.Equal(2, Console.Lines(shows[1]).Count(l => l.StartsWith("VideoName:")));
            Assert.Contains("_questionURL: b.mp4", Console.Lines(shows[2]));
            Assert.DoesNotContain("VideoName", shows[2]);
        }

        [Fact]
        public void PlayShowsTheVideoUntilItsEnd()
        {
            using var console = new Console();
            Directory.CreateDirectory(Path.Combine(console.Folder, "Videos"));
            File.WriteAllText(Path.Combine(console.Folder, "Videos", "question.mp4"), "a");
            // Play with no video chosen plays nothing. After choosing question.mp4, Play shows it
            // by 0.6 s, and after one more second the clip has ended.
            var output = console.Run(OneQuestion("click Play", "wait 0.6", "show", "click Browse", "click question.mp4", "click Play", "wait 0.6", "show", "wait 1", "show"));
            var shows = output.Split("scene ");
            Assert.DoesNotContain("playing", shows[1]);
            Assert.Contains("EditorManager: playing " + Path.Combine(console.Folder, "Videos", "question.mp4"), Console.Lines(shows[2]));
            Assert.DoesNotContain("playing", shows[3]);
            // The videoTexture Animator's "Playing" flag must also be back to false once the clip
            // ends.
            Assert.False(Example.Host.Find("videoTexture").GetComponent<UnityEngine.Animator>().GetBool("Playing"));
        }

        [Fact]
        public void LoadPrintsTheChosenVideoPathsAndACancelNothing()
        {
            using var console = new Console();
            // The line after each "click Load" answers the file dialog: "x.mp4;y.webm" picks two
            // files and "" cancels.
            var output = console.Run(Editor("click Load", "x.mp4;y.webm", "click Load", "", "show"));
            Assert.Contains("Open File [Video Files *.mp4 *.mpg *.mpeg *.dv *.m4v *.ogv *.vp8 *.webm]", output);
            // Each chosen file is printed as its full path on its own line, in the chosen order.
            Assert.Contains(Path.GetFullPath("x.mp4") + "\n" + Path.GetFullPath("y.webm") + "\n\n", output);
            // Single proves the cancelled Load printed no path of its own.
            Assert.Single(Console.Lines(output), l => l.EndsWith("x.mp4"));
        }

        [Fact]
        public void ASaveFileOfAnotherTypeIsRefused()
        {
            using var console = new Console();
            Directory.CreateDirectory(console.Folder);
            // Writes a save.dat holding a serialized List<string>. Opening the editor must then
            // report a SerializationException for the unexpected type.
            using (var file = File.Create(Path.Combine(console.Folder, "save.dat")))
            {
                new BinaryFormatter().Serialize(file, new System.Collections.Generic.List<string> { "x" });
            }
            var output = console.Run(Editor("show"));
            Assert.Contains("SerializationException: Unexpected type in save data", output);
        }
    }
}
