/*
 * Checks each shop power-up, the help video and the cheats during a live round. Game.BuyAndStart
 * buys items by shop index and starts the round, E uses the current power and R moves to the next
 * one. Effects are read from dumps, from positions through Host.Find, or from GameManager and
 * PowerupManager.
 */
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PowerupAndHelpTests
    {
        /// <summary>
        /// Reads the live world position of the object with this name.
        /// </summary>
        private static Vector3 Position(string name)
        {
            return Host.Find(name).transform.position;
        }

        [Fact]
        public void OwnedPowerupsAreBrowsedAndAUsedOneCanBeBoughtAgain()
        {
            using var console = new Console();
            console.Questions(3);
            // Buying items 0 and 1 makes p2 current and p5 next. R moves on to p5, and E uses it,
            // leaving p2 and an empty next slot. Item 1 is then no longer owned, so it can be
            // bought again.
            var show = console.Type(Game.BuyAndStart(0, 1).Append("show").ToArray());
            Assert.Contains("_player1CurrentPower: p2_blue", show);
            Assert.Contains("_player1NextPower: p5_blue", show);
            show = console.Type("key R", "wait 0.5", "show");
            Assert.Contains("_player1PreviousPower: p2_blue", show);
            Assert.Contains("_player1CurrentPower: p5_blue", show);
            show = console.Type("key E", "wait 0.5", "show");
            Assert.Contains("_player1CurrentPower: p2_blue", show);
            Assert.Contains("_player1NextPower: empty", show);
            Assert.False(PowerupManager.Instance.CheckIfOwned(true, 1));
            Assert.True(PowerupManager.Instance.CheckIfOwned(true, 0));
        }

        [Fact]
        public void ImmunityAndFreezeLastTheirDuration()
        {
            using var console = new Console();
            console.Questions(3);
            // Items 2 and 4 are used one after the other. Player 2 is frozen, so holding UpArrow
            // leaves it at (1.00, 0.00).
            var show = console.Type(Game.BuyAndStart(2, 4).Concat(new[] { "key E", "wait 0.5", "key R", "wait 0.5", "key E", "wait 0.5", "key UpArrow 1", "show" }).ToArray());
            Assert.Contains("Player1BubbleShield: bubbleshield", show);
            Assert.Contains("Player2Frozen: frozen", show);
            Assert.Contains("Player2: (1.00, 0.00)", show);
            // The freeze is over after 4 s, while the shield lasts past it and is gone 5 s later.
            show = console.Type("wait 4", "key UpArrow 0.5", "show");
            Assert.DoesNotContain("Frozen", show);
            Assert.DoesNotContain("Player2: (1.00, 0.00)", show);
            Assert.Contains("Player1BubbleShield", show);
            Assert.DoesNotContain("BubbleShield", console.Type("wait 5", "show"));
        }

        [Fact]
        public void HeistTakesHalfTheOthersMoney()
        {
            using var console = new Console();
            console.Questions(3);
            // Player 2's 1000 is halved to 500, and player 1 ends at 1250.
            var show = console.Type(Game.BuyAndStart(6).Concat(new[] { "key E", "show" }).ToArray());
            Assert.Contains("_player1Money: 1250", show);
            Assert.Contains("_player2Money: 500", show);
        }

        [Fact]
        public void FreeQuestionOpensTheCorrectDoor()
        {
            using var console = new Console();
            console.Questions(3);
            // Exactly one door sprite is door_open, and its name in upper case matches the room's
            // correctAnswer.
            console.Type(Game.BuyAndStart(1).Append("key E").ToArray());
            var room = GameManager.Instance.player1CurrentRoom;
            var open = room.GetComponentsInChildren<SpriteRenderer>().Where(r => r.sprite != null && r.sprite.name == "door_open").ToList();
            Assert.Single(open);
            Assert.Equal(room.correctAnswer.ToString(), open[0].name.ToUpperInvariant());
        }

        [Fact]
        public void HideAnswersHidesTheOthersAnswersForItsDuration()
        {
            using var console = new Console();
            console.Questions(3);
            // Player 2's question and answers disappear while player 1's stay. After 8 s they are
            // back.
            var show = console.Type(Game.BuyAndStart(3).Concat(new[] { "key E", "show" }).ToArray());
            Assert.DoesNotContain("Player2TopAnswer", show);
            Assert.DoesNotContain("player2Question:", show);
            Assert.Contains("Player1TopAnswer", show);
            show = console.Type("wait 8", "show");
            Assert.Contains("Player2TopAnswer", show);
            Assert.Contains("player2Question:", show);
        }

        [Fact]
        public void OppositeInvertsTheOthersControlsForItsDuration()
        {
            using var console = new Console();
            console.Questions(3);
            // With inverted controls UpArrow moves player 2 down below −0.5. After 8 s the same
            // key raises it by more than 0.5.
            console.Type(Game.BuyAndStart(5).Concat(new[] { "key E", "key UpArrow 0.5" }).ToArray());
            Assert.True(Position("Player2").y < -0.5f);
            var y = Position("Player2").y;
            console.Type("wait 8", "key UpArrow 0.5");
            Assert.True(Position("Player2").y > y + 0.5f);
        }

        [Fact]
        public void DoubleScoreDoublesTheNextCorrectAnswersPoints()
        {
            using var console = new Console();
            console.Questions(3);
            // The correct answer's 30 points are doubled to 60.
            var show = console.Type(Game.BuyAndStart(7).Concat(new[] { "key E", "wait 0.5", "show" }).ToArray());
            show = console.Type(Game.Walk(1, Game.Door(show, 1, "C")), "show");
            Assert.Contains("_player1Score: 60", show);
        }

        [Fact]
        public void HelpPlaysTheQuestionsVideoUntilItsEndOrADoor()
        {
            using var console = new Console();
            console.Questions(3);
            Directory.CreateDirectory(Path.Combine(console.Folder, "Videos"));
            for (var i = 1; i <= 3; i++)
            {
                File.WriteAllText(Path.Combine(console.Folder, "Videos", "video" + i + ".mp4"), "video");
            }
            var show = console.Type(Game.Start.Concat(new[] { "wait 2", "show", "key Q", "wait 0.6", "show" }).ToArray());
            // "player1Question: Q3?" has the digit at index 18, so "3" selects video3.mp4.
            var question = Console.Lines(show).First(l => l.StartsWith("player1Question:")).Substring(18, 1);
            Assert.Contains("Player1Video: playing " + Path.Combine(console.Folder, "Videos", "video" + question + ".mp4"), Console.Lines(show));
            Assert.DoesNotContain("Player2Video: playing", show);
            // The clip ends within one more second, which clears "playing" and the Animator flag.
            // A second Q is then cut off by walking into a doorway.
            Assert.DoesNotContain("playing", console.Type("wait 1", "show"));
            Assert.False(Host.Find("Player1Video").GetComponent<Animator>().GetBool("Playing"));
            Assert.DoesNotContain("playing", console.Type("key Q", "wait 0.6", "key W 1.2", "show"));
        }

        [Fact]
        public void HelpWithoutTheVideoFilePlaysNothing()
        {
            using var console = new Console();
            console.Questions(3);
            // Without a Videos folder, Q plays nothing.
            Assert.DoesNotContain("playing", console.Type(Game.Start.Concat(new[] { "key Q", "wait 0.6", "show" }).ToArray()));
        }

        [Fact]
        public void TheCheatsSetTheTimerAndGiveMoney()
        {
            using var console = new Console();
            console.Questions(3);
            // T sets the timer to 10 s and F3 brings both players from 1000 to 2000.
            var show = console.Type(Game.Start.Concat(new[] { "key T", "key F3", "show" }).ToArray());
            Assert.Contains("_timer: 0 : 10", show);
            Assert.Contains("_player1Money: 2000", show);
            Assert.Contains("_player2Money: 2000", show);
        }

        [Fact]
        public void EachCameraFollowsItsPlayerAndTheVideoScreenKeepsToItsRoom()
        {
            using var console = new Console();
            console.Questions(3);
            // The camera follows player 1's x to one decimal at z = −10. The video screen's
            // anchors use swapped axes: the room's screen y over the pixel height for x, and 1 −
            // screen x over the width for y. Both are clamped to 0..1.
            console.Type(Game.Start.Concat(new[] { "key D 1", "wait 1" }).ToArray());
            var camera = Host.Find("Player1Camera").GetComponent<Camera>();
            Assert.Equal(Position("Player1").x, camera.transform.position.x, 1);
            Assert.Equal(-10, camera.transform.position.z, 1);
            var room = camera.WorldToScreenPoint(GameManager.Instance.player1CurrentRoom.transform.position);
            var screen = (RectTransform)Host.Find("Player1Video").transform;
            Assert.Equal(Mathf.Clamp01(room.y / camera.pixelHeight), screen.anchorMin.x, 3);
            Assert.Equal(1 - Mathf.Clamp01(room.x / camera.pixelWidth), screen.anchorMin.y, 3);
            Assert.True(screen.anchorMin.y > 0.5f);
        }
    }
}
