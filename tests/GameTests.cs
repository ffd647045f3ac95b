/*
 * Plays matches with keyboard commands, using Game's helpers for the start, the doors and walking.
 * Questions(n) seeds the question list, and the questions print as Q1?, Q2? and so on. Type keeps
 * sending commands to the running session and returns their output, so state carries over from one
 * call to the next. Results are read from dumps and from live Unity objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class GameTests
    {
        [Fact]
        public void TheMatchOpensInTheShop()
        {
            using var console = new Console();
            // A match is only played after questions have been seeded.
            console.Questions(3);
            var lines = Console.Lines(console.Run("click Play", "show"));
            Assert.Contains("_timer: Loja", lines);
            Assert.Contains("_round: Ronda 1", lines);
            Assert.Contains("_player1Money: 1000", lines);
            Assert.Contains("_player2Money: 1000", lines);
        }

        [Fact]
        public void TheShopOpensOnItsTriggerAndSellsWhatTheMoneyCovers()
        {
            using var console = new Console();
            console.Questions(3);
            // Holding W for 0.7 s walks player 1 into the shop. Z then shows an item costing 100,
            // and the balance line shows 1000 − 100 = 900.
            var show = console.Type("click Play", "key W 0.7", "wait 0.5", "key Z", "wait 0.5", "show");
            Assert.Contains("player1ItemCost: 100", show);
            Assert.Contains("player1Balance: 900", show);
            // Eight X presses move to the item costing 300.
            for (var i = 0; i < 8; i++)
            {
                console.Type("key X", "wait 0.5");
            }
            show = console.Type("show");
            Assert.Contains("player1ItemCost: 300", show);
            // After the G presses the money is 1000 − 300 = 700 and p9_blue is the current power.
            show = console.Type("key G", "wait 0.5", "key G", "wait 0.5", "show");
            Assert.Contains("_player1Money: 700", show);
            Assert.Contains("_player1CurrentPower: p9_blue", show);
            foreach (var cost in new[] { 250, 220, 200 })
            {
                console.Type("key Z", "wait 0.5", "key G", "wait 0.5");
            }
            // Trace: 700 − 250 − 220 − 200 leaves 30. So the next item, at 180, is shown but
            // cannot be bought, and the money stays 30.
            show = console.Type("key Z", "wait 0.5", "key G", "wait 0.5", "show");
            Assert.Contains("player1ItemCost: 180", show);
            Assert.Contains("_player1Money: 30", show);
            // F closes the shop, so no cost line is printed. R brings back a cost line of 100.
            Assert.DoesNotContain("player1ItemCost", console.Type("key F", "wait 0.5", "show"));
            Assert.Contains("player1ItemCost: 100", console.Type("key R", "wait 0.5", "show"));
        }

        [Fact]
        public void BothPlayersOnTheirPortalsForTwoSecondsStartTheRound()
        {
            using var console = new Console();
            console.Questions(3);
            // Both players stand on their portals, then player 1 steps off after 1 s, so two more
            // seconds do not start the round. Stepping back on for 2.1 s does start it.
            var show = console.Type("click Play", "key S+DownArrow 1", "wait 1", "key W 0.5", "wait 2", "show");
            Assert.Contains("_timer: Loja", show);
            show = console.Type("key S 0.5", "wait 2.1", "show");
            Assert.Contains("_round: Ronda 1", show);
            // The round timer counts down from a minute, so shortly after the start it reads 0 :
            // 5x.
            Assert.Matches("_timer: 0 : 5[0-9]", show);
            Assert.Matches("player1Question: Q[1-3]\\?", show);
            // Exactly three of player 1's door lines carry an answer beginning with C or W.
            Assert.Equal(3, Console.Lines(show).Count(l => System.Text.RegularExpressions.Regex.IsMatch(l, "^Player1[A-Za-z]+Answer: [CW]")));
        }

        [Fact]
        public void TheTimerShowsAFullMinuteAsOneMinute()
        {
            using var console = new Console();
            console.Questions(3);
            var output = console.Run(Game.Start.Concat(new[] { "show", "wait 1", "show" }).ToArray());
            var shows = output.Split("scene ");
            // At the start the full minute prints as "1 : 00" rather than "0 : 60"; one second
            // later it reads 0 : 59.
            Assert.Contains("_timer: 1 : 00", Console.Lines(shows[1]));
            Assert.Contains("_timer: 0 : 59", Console.Lines(shows[2]));
        }

        [Fact]
        public void ACorrectDoorPaysAndAsksANewQuestionInTheNextRoom()
        {
            using var console = new Console();
            console.Questions(3);
            var show = console.Type(Game.Start.Append("show").ToArray());
            var question = Console.Lines(show).First(l => l.StartsWith("player1Question:"));
            // Door finds the side whose answer starts with "C", and Walk turns that side into a
            // held key. The correct answer pays 1000 → 1010 and scores 30.
            show = console.Type(Game.Walk(1, Game.Door(show, 1, "C")), "show");
            Assert.Contains("_player1Money: 1010", show);
            Assert.Contains("_player1Score: 30", show);
            Assert.DoesNotContain(question, show);
            Assert.Matches("player1Question: Q[1-3]\\?", show);
            // After the correct door only two rooms exist, and exactly one of player 1's door
            // labels is blank.
            Assert.Equal(2, Object.FindObjectsOfType<RoomManager>().Length);
            Assert.Equal(1, Console.Lines(show).Count(l => l.StartsWith("Player1") && l.EndsWith("Answer: ")));
        }

        [Fact]
        public void AWrongDoorCostsDimsThatRoomAndSendsThePlayerBack()
        {
            using var console = new Console();
            console.Questions(3);
            var show = console.Type(Game.Start.Append("show").ToArray());
            var door = Game.Door(show, 1, "W");
            show = console.Type(Game.Walk(1, door), "show");
            // A wrong door costs 5 (1000 → 995) and scores nothing, and that door's answer is
            // blanked.
            Assert.Contains("_player1Money: 995", show);
            Assert.Contains("_player1Score: 0", show);
            Assert.Contains("Player1" + door + "Answer: ", Console.Lines(show));
            var player = GameObject.FindObjectsOfType<Player>().First(p => p.name == "Player1").transform.position;
            // The player is sent back near the origin, checked as |x| < 5 and |y| < 3.
            Assert.True(System.Math.Abs(player.x) < 5 && System.Math.Abs(player.y) < 3);
            var rooms = Object.FindObjectsOfType<RoomManager>();
            Assert.Equal(3, rooms.Length);
            // Three rooms remain, and exactly one is dimmed to alpha 0.2.
            Assert.Single(rooms, r => r.GetComponent<SpriteRenderer>().material.color.a == 0.2f);
        }

        [Fact]
        public void TurningBackInADoorwayRemovesTheRoomItSpawned()
        {
            using var console = new Console();
            console.Questions(3);
            // Holding W for 1.2 s enters a doorway and spawns a third room. Walking back out with
            // S removes it again.
            console.Type(Game.Start.Append("key W 1.2").ToArray());
            Assert.Equal(3, Object.FindObjectsOfType<RoomManager>().Length);
            console.Type("key S 1.2");
            Assert.Equal(2, Object.FindObjectsOfType<RoomManager>().Length);
        }

        /// <summary>
        /// If player 1 answers one question correctly, blue wins with 30 points; without an answer
        /// the result is a draw at 0.
        /// </summary>
        [Theory]
        [InlineData(true, "blueEnd: blue_won", "player1FinalPoints: 30 PONTOS")]
        [InlineData(false, "drawEnd: draw", "player1FinalPoints: 0 PONTOS")]
        public void ThreeRoundsEndWithTheResultAndThenTheStatistics(bool answer, string banner, string points)
        {
            using var console = new Console();
            console.Questions(6);
            var show = console.Type(Game.Start.Append("show").ToArray());
            if (answer)
            {
                console.Type(Game.Walk(1, Game.Door(show, 1, "C")));
            }
            // T sets the timer to 10 s (see TheCheatsSetTheTimerAndGiveMoney), so waiting 10.1 s
            // ends the round and the shop returns.
            show = console.Type("key T", "wait 10.1", "show");
            Assert.Contains("_timer: Loja", show);
            show = console.Type("key S+DownArrow 1", "wait 1.8", "show");
            Assert.Contains("_round: Ronda 2", show);
            // Rounds 2 and 3 are cut short the same way. After the third round the result banner
            // and the final points show.
            console.Type("key T", "wait 10.1", "key S+DownArrow 1", "wait 1.8", "key T", "wait 10.1");
            show = console.Type("show");
            Assert.Contains(banner, Console.Lines(show));
            Assert.Contains(points, Console.Lines(show));
            Assert.Contains("player2FinalPoints: 0 PONTOS", Console.Lines(show));
            // The statistics are not in the dump yet. Five seconds later they list the correct and
            // wrong counts, plus a correct row only when an answer was given.
            Assert.DoesNotContain("P1Correct", show);
            show = console.Type("wait 5", "show");
            Assert.Contains("P1Correct: " + (answer ? 1 : 0), Console.Lines(show));
            Assert.Contains("P2Wrong: 0", Console.Lines(show));
            Assert.Equal(answer, show.Contains("StatisticRow(Clone): statistic_correct"));
            // Back from the statistics loads scene 0.
            Assert.True(Console.Loaded(console.Type("click Back", "show"), 0));
        }

        [Fact]
        public void EscapeLoadsTheMainMenu()
        {
            using var console = new Console();
            console.Questions(3);
            Assert.StartsWith("scene 0,", Console.LastShow(console.Run("click Play", "key Escape", "show")));
        }

        [Fact]
        public void TheEditorsPlaceholderIsNeverAsked()
        {
            using var console = new Console();
            // With one question, answering it leaves "No questions remaining". The editor's
            // "Selecione..." entry is never asked as a question.
            console.Questions(1);
            var show = console.Type(Game.Start.Append("show").ToArray());
            Assert.Contains("player1Question: Q1?", show);
            show = console.Type(Game.Walk(1, Game.Door(show, 1, "C")), "show");
            Assert.Contains("No questions remaining", show);
            Assert.DoesNotContain("Selecione", show);
        }

        /// <summary>
        /// Without a shield a wrong answer costs 5 (995). With item 0 only the purchase is spent,
        /// 1000 − 100 = 900. With item 2 the money is 850 and the bubble shield is still shown.
        /// </summary>
        [Theory]
        [InlineData(null, 995, null)]
        [InlineData(0, 900, null)]
        [InlineData(2, 850, "Player1BubbleShield: bubbleshield")]
        public void AShieldTakesTheCostOfAWrongAnswer(int? shieldIndex, int money, string shieldAfter)
        {
            using var console = new Console();
            console.Questions(3);
            // When a shield is bought, E uses it before the show. Otherwise the plain start is
            // used.
            var show = console.Type((shieldIndex.HasValue ? Game.BuyAndStart(shieldIndex.Value).Append("key E") : Game.Start).Append("show").ToArray());
            show = console.Type(Game.Walk(1, Game.Door(show, 1, "W")), "show");
            Assert.Contains("_player1Money: " + money, show);
            // The one-hit shield line must never be in the dump after the wrong answer.
            Assert.DoesNotContain("OneHitShield", show);
            Assert.Equal(shieldAfter != null, show.Contains(shieldAfter ?? "BubbleShield"));
        }
    }
}
