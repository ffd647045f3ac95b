/*
 * Checks the main menu: scene buttons, Quit, the editor login window, button hover styling and the
 * tutorial image switch. Each test runs commands in a fresh Console and reads the dumps,
 * Console.Loaded, or component state found through Host.Find.
 */
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MainMenuTests
    {
        /// <summary>
        /// Button-to-scene numbers: Play 1, Gallery 2, Options 4, Files 5. Scene 3, the editor, is
        /// reached only through the password window.
        /// </summary>
        [Theory]
        [InlineData("Play", 1)]
        [InlineData("Gallery", 2)]
        [InlineData("Options", 4)]
                [InlineData("Files", 5)]
        public void SceneButtonsLoadTheirScene(string button, int scene)
        {
            using var console = new Console();
            var output = console.Run("click " + button, "show");
            Assert.True(Console.Loaded(output, scene));
        }

        [Fact]
        public void QuitEndsTheProgram()
        {
            using var console = new Console();
            var output = console.Run("click Quit", "show");
            // After Quit the show prints no dump, so the output has no "scene" at all.
            Assert.DoesNotContain("scene", output);
        }

        [Fact]
        public void TheDefaultPasswordOpensTheEditorAndAWrongOneIsRefused()
        {
            using var console = new Console();
            var output = console.Run("click Editor", "type _passwordField wrong", "click Login", "show",
                "type _passwordField <default-password>", "click Login", "show");
            // A wrong password prints "Código errado", and the default password then loads scene
            // 3.
            Assert.Contains("feedbackMessage: Código errado", Console.Lines(output));
            Assert.True(Console.Loaded(output, 3));
        }

        [Fact]
        public void ReturnLogsInOnlyWhileTheWindowIsOpen()
        {
            using var console = new Console();
            // Return with the window closed leaves the menu, so the output begins with scene 0.
            // With the window open and the password typed, Return logs in.
            var output = console.Run("key Return", "show", "click Editor", "type _passwordField <default-password>", "key Return", "show");
            Assert.StartsWith("scene 0,", output);
            Assert.True(Console.Loaded(output, 3));
        }

        [Fact]
        public void CloseClearsTheFieldHidesTheMessageAndTheWindow()
        {
            using var console = new Console();
            var output = console.Run("click Editor", "type _passwordField wrong", "click Login", "click Close", "show", "click Editor", "show");
            // Cuts the output from the first dump up to the last one, so it covers only the show
            // taken after Close.
            var closed = output.Substring(output.IndexOf("scene "), output.LastIndexOf("scene ") - output.IndexOf("scene "));
            Assert.DoesNotContain("LoginText", closed);
            Assert.DoesNotContain("Código errado", output.Substring(output.LastIndexOf("scene ")));
            // The field's text is read from its live InputField component, and it must be empty
            // after Close.
            Assert.Equal(string.Empty, Host.Find("_passwordField").GetComponent<InputField>().text);
        }

        [Fact]
        public void HoverSwapsSpriteAndTextColourAndLeaveSwapsBack()
        {
            using var console = new Console();
            var output = console.Run("hover Play", "show");
            Assert.Contains("Play: button_selected", Console.Lines(output));
            // Hovering sets the button_selected sprite and the text colour (1, 0.8, 0). Leaving
            // restores the plain sprite and white.
            Assert.Equal(new Color(1, 0.8f, 0), Host.Find("PlayText").GetComponent<Text>().color);
            output = console.Run("hover Play", "leave Play", "show");
            Assert.Contains("Play: button", Console.Lines(output));
            Assert.Equal(Color.white, Host.Find("PlayText").GetComponent<Text>().color);
        }

        [Fact]
        public void TheTutorialImageSwitchesBetweenGamepadAndKeyboard()
        {
            using var console = new Console();
            // The menu starts with the gamepad image, and each Tutorial click swaps between
            // gamepad and keyboard.
            var output = console.Run("show", "click Tutorial", "show", "click Tutorial", "show");
            var shows = output.Split("scene ");
            Assert.Contains("gamepadTutorial", shows[1]);
            Assert.DoesNotContain("keyboardTutorial", shows[1]);
            Assert.Contains("keyboardTutorial", shows[2]);
            Assert.DoesNotContain("gamepadTutorial", shows[2]);
            Assert.Contains("gamepadTutorial", shows[3]);
        }
    }
}
