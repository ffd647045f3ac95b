/*
 * Checks the options screen: the resolution dropdown, the full-screen toggle and the
 * password-change window. The dump header prints the scene, the screen size and the window mode,
 * and a typed field keeps its text until the window is cancelled.
 */
using Example;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class OptionsTests
    {
        [Fact]
        public void TheDropdownListsTheResolutionsAndSetsTheChosenOne()
        {
            using var console = new Console();
            // The first dump shows 1280 x 720 as the caption. Choosing index 0 switches to 800 x
            // 600, windowed, and the header shows that.
            var output = console.Run("click Options", "show", "select resolutionsDropdown 0", "show");
            Assert.Contains("captionText: 1280 x 720", Console.Lines(output));
            Assert.StartsWith("scene 4, screen 800 x 600, windowed", Console.LastShow(output));
            Assert.Contains("captionText: 800 x 600", Console.Lines(Console.LastShow(output)));
        }

        [Fact]
        public void TheToggleSwitchesFullScreen()
        {
            using var console = new Console();
            // The toggle starts off. After toggling, the header reads full screen and the toggle
            // line reads on.
            var output = console.Run("click Options", "show", "toggle fullscreenToggle", "show");
            Assert.Contains("fullscreenToggle: off", Console.Lines(output));
            Assert.StartsWith("scene 4, screen 1280 x 720, full screen", Console.LastShow(output));
            Assert.Contains("fullscreenToggle: on", Console.Lines(Console.LastShow(output)));
        }

        [Fact]
        public void ANewPasswordIsKeptForTheNextStart()
        {
            using var console = new Console();
            // A correct old password and two matching new ones close the window, so no Confirm
            // button is left in the dump.
            var output = console.Run("click Options", "click ChangePassword", "type oldPassword <default-password>",
                "type newPassword abc", "type new2Password abc", "click Confirm", "show");
            Assert.DoesNotContain("ConfirmText", Console.LastShow(output));

            // A fresh Run refuses the default password and accepts "abc", so the change lasts
            // beyond the session.
            output = console.Run("click Editor", "type _passwordField <default-password>", "click Login", "show");
            Assert.Contains("feedbackMessage: Código errado", Console.Lines(output));
            output = console.Run("click Editor", "type _passwordField abc", "click Login", "show");
            Assert.True(Console.Loaded(output, 3));
        }

        [Fact]
        public void ThePasswordChecksRunInTheirOrder()
        {
            using var console = new Console();
            // Each Confirm reports the first failing check. First the wrong old password, even
            // though a new one was typed. Then, with the old one correct, the missing new
            // password. Finally "y" against "x" reports a mismatch, because the earlier typed text
            // stays in the fields.
            var output = console.Run("click Options", "click ChangePassword",
                "type oldPassword wrong", "type new2Password x", "click Confirm", "show",
                "type oldPassword <default-password>", "click Confirm", "show",
                "type newPassword y", "click Confirm", "show");
            var shows = output.Split("scene ");
            Assert.Contains("feedBackMessage: Código pessoal errado", shows[1]);
            Assert.Contains("feedBackMessage: Não é permitido não ter código", shows[2]);
            Assert.Contains("feedBackMessage: Códigos não correspondem", shows[3]);
        }

        [Fact]
        public void CancelClosesTheWindowAndClearsTheFields()
        {
            using var console = new Console();
            // Cancel after a failed Confirm closes the window. Reopening shows no old message, and
            // all three fields are empty.
            var output = console.Run("click Options", "click ChangePassword", "type oldPassword a", "type newPassword b",
                "type new2Password c", "click Confirm", "click Cancel", "show", "click ChangePassword");
            Assert.DoesNotContain("ConfirmText", Console.LastShow(output));
            Assert.DoesNotContain("Código pessoal errado", Console.LastShow(output));
            foreach (var field in new[] { "oldPassword", "newPassword", "new2Password" })
            {
                Assert.Equal(string.Empty, Host.Find(field).GetComponent<InputField>().text);
            }
        }
    }
}
