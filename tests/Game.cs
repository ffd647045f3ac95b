using System.Linq;
using System.Text.RegularExpressions;

namespace Tests
{
    /// <summary>
    /// Typed commands for the game scene, with player 1's keys W A S D and player 2's arrows.
    /// </summary>
    public static class Game
    {
        /// <summary>
        /// From the main menu to the first round: both players walk onto their portals.
        /// </summary>
        public static readonly string[] Start = { "click Play", "key S+DownArrow 1", "wait 1.8" };

        /// <summary>
        /// Player 1 walks into its shop, buys the item at INDEX of the cost-ordered shop, closes
        /// it, and both players walk onto their portals and start the round.
        /// </summary>
        public static string[] BuyAndStart(params int[] indexes)
        {
            var commands = new[] { "click Play", "key W 0.7", "wait 0.5" }.ToList();
            var at = 0;
            foreach (var index in indexes)
            {
                for (; at < index; at++)
                {
                    commands.AddRange(new[] { "key X", "wait 0.5" });
                }
                commands.AddRange(new[] { "key G", "wait 0.5" });
            }
            commands.AddRange(new[] { "key F", "wait 0.5", "key S 1.6", "key DownArrow 1", "wait 2.1" });
            return commands.ToArray();
        }

        /// <summary>
        /// The door of PLAYER's room whose answer starts with PREFIX ("C" the correct one, "W" a
        /// wrong one), read from a show.
        /// </summary>
        public static string Door(string show, int player, string prefix)
        {
            return Regex.Match(show, "Player" + player + "(Top|Right|Bottom|Left)Answer: " + prefix).Groups[1].Value;
        }

        /// <summary>
        /// Walks PLAYER through DOOR into the next room.
        /// </summary>
        public static string Walk(int player, string door)
        {
            var keys = player == 1 ? new[] { "W", "D", "S", "A" } : new[] { "UpArrow", "RightArrow", "DownArrow", "LeftArrow" };
            var index = new[] { "Top", "Right", "Bottom", "Left" }.ToList().IndexOf(door);
            return "key " + keys[index] + (index % 2 == 0 ? " 3" : " 4");
        }
    }
}
