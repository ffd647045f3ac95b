// Scene 1, the game: what its scene file and prefabs would hold (../shared/design.md, "The game
// scene's data").
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Player 1 and its rooms collide on this layer, player 2 and its rooms on the next.
        /// </summary>
        internal const int Player1Layer = 8;
        internal const int Player2Layer = 9;

        private static void GameScene()
        {
            Physics2D.IgnoreLayerCollision(Player1Layer, Player2Layer);
            var canvas = Ui("Canvas", null);
            Obj("SaveDataManager", null).AddComponent<SaveDataManager>();
            var ui = Obj("UIManager", null).AddComponent<UIManager>();
            var powerups = Obj("PowerupManager", null).AddComponent<PowerupManager>();
            var game = Obj("GameManager", null).AddComponent<GameManager>();

            Set(ui, "_timer", TextOf("_timer", canvas, string.Empty));
            Set(ui, "_round", TextOf("_round", canvas, string.Empty));
            Set(ui, "_divider", ImageOf("_divider", canvas, "divider"));
            Set(game, "_shopRenderTexture", Ui("_shopRenderTexture", canvas).AddComponent<RawImage>());
            for (var p = 1; p <= 2; p++)
            {
                var n = "player" + p;
                var field = "_" + n;
                Set(game, field + "RenderTexture", Ui(field + "RenderTexture", canvas).AddComponent<RawImage>());
                var panel = ImageOf(n + "QuestionPanel", canvas, "question_panel").gameObject;
                Set(ui, n + "Question", TextOf(n + "Question", panel, string.Empty));
                Set(ui, field + "Money", TextOf(field + "Money", canvas, string.Empty));
                Set(ui, field + "Score", TextOf(field + "Score", canvas, string.Empty));
                Set(ui, field + "PreviousPower", ImageOf(field + "PreviousPower", canvas, null));
                Set(ui, field + "CurrentPower", ImageOf(field + "CurrentPower", canvas, null));
                Set(ui, field + "NextPower", ImageOf(field + "NextPower", canvas, null));

                var shop = Ui(n + "Shop", canvas);
                Set(ui, n + "Shop", shop);
                Set(ui, n + "DarkenBG", ImageOf(n + "DarkenBG", canvas, "darken").gameObject);
                var list = Ui(n + "ShopList", shop);
                var details = Ui(n + "ShopDetailsList", shop);
                Set(ui, n + "ShopList", list);
                Set(ui, n + "ShopDetailsList", details);
                Set(powerups, n + "ShopList", list.transform);
                Set(powerups, n + "ShopDetailsList", details.transform);
                Set(ui, n + "ItemCost", TextOf(n + "ItemCost", shop, string.Empty));
                Set(ui, n + "Wallet", TextOf(n + "Wallet", shop, string.Empty));
                Set(ui, n + "Balance", TextOf(n + "Balance", shop, string.Empty));
                Set(ui, n + "FinalPoints", TextOf(n + "FinalPoints", canvas, string.Empty));
            }
            Set(ui, "blueEnd", EndScreen("blueEnd", canvas, "blue"));
            Set(ui, "redEnd", EndScreen("redEnd", canvas, "red"));
            Set(ui, "drawEnd", ImageOf("drawEnd", canvas, "draw").gameObject);

            powerups.emptyBW = new Sprite("empty");
            powerups.emptyBlue = new Sprite("empty_blue");
            powerups.emptyRed = new Sprite("empty_red");
            powerups.blueCoin = new Sprite("coin_blue");
            powerups.redCoin = new Sprite("coin_red");
            powerups.allPowerups = Powerups();
            var item = Ui("ShopItem", null);
            item.AddComponent<Image>();
            var swap = item.AddComponent<PowerUpSpriteSwap>();
            swap.deselected = new Sprite("shop_item");
            swap.pCost = TextOf("Cost", item, string.Empty);
            swap.boughtImage = ImageOf("Bought", item, "bought");
            Set(powerups, "shopItemPrefab", Engine.MakePrefab(item));
            var detail = Ui("ShopItemDetail", null);
            var itemDetails = detail.AddComponent<PowerUpDetails>();
            itemDetails.pName = TextOf("pName", detail, string.Empty);
            itemDetails.pDescription = TextOf("pDescription", detail, string.Empty);
            Set(powerups, "shopItemDetailPrefab", Engine.MakePrefab(detail));

            Set(game, "_player1RoomPrefab", Engine.MakePrefab(Room(1, Player1Layer)));
            Set(game, "_player2RoomPrefab", Engine.MakePrefab(Room(2, Player2Layer)));
            Set(game, "_differentRooms", new[] { new Sprite("room_1"), new Sprite("room_2"), new Sprite("room_3") });
            Set(game, "_shopPrefab", Engine.MakePrefab(Shop()));
            Set(game, "_timerCheatKeycode", KeyCode.T);
            Set(game, "_moneyCheatKeycode", KeyCode.F3);

            var statistics = Ui("_statisticsObject", canvas);
            Set(game, "_statisticsObject", statistics);
            ButtonOf("Back", statistics, game.GoToMainMenu, "Voltar");
            for (var p = 1; p <= 2; p++)
            {
                Set(game, "_statisticsContentObjectP" + p, Ui("_statisticsContentObjectP" + p, statistics));
                var results = Ui("_statisticsResultsP" + p, statistics).AddComponent<StatisticResults>();
                results.correctNumber = TextOf("P" + p + "Correct", results.gameObject, string.Empty);
                results.wrongNumber = TextOf("P" + p + "Wrong", results.gameObject, string.Empty);
                Set(game, "_statisticsResultsP" + p, results);
            }
            var row = Ui("StatisticRow", null);
            var statistic = row.AddComponent<StatisticQuestion>();
            statistic.questionBackground = row.AddComponent<Image>();
            statistic.questionUI = TextOf("Question", row, string.Empty);
            statistic.answer1UI = TextOf("Answer1", row, string.Empty);
            statistic.answer2UI = TextOf("Answer2", row, string.Empty);
            statistic.answer3UI = TextOf("Answer3", row, string.Empty);
            statistic.correctBackground = new Sprite("statistic_correct");
            statistic.wrongBackground = new Sprite("statistic_wrong");
            statistic.correctTextColor = new Color(0, 1, 0);
            statistic.wrongTextColor = new Color(1, 0, 0);
            Set(game, "_statisticsQuestionPrefab", Engine.MakePrefab(row));

            var p1 = PlayerObject(1, Player1Layer, -1, new[] { KeyCode.D, KeyCode.A, KeyCode.W, KeyCode.S, KeyCode.Q, KeyCode.E, KeyCode.R, KeyCode.F, KeyCode.G, KeyCode.Z, KeyCode.X });
            var p2 = PlayerObject(2, Player2Layer, 1, new[] { KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.Keypad7, KeyCode.Keypad9, KeyCode.Keypad4, KeyCode.Keypad6, KeyCode.Keypad5, KeyCode.Keypad1, KeyCode.Keypad3 });
            Set(game, "_player1", p1);
            Set(game, "_player2", p2);
            for (var p = 1; p <= 2; p++)
            {
                var player = p == 1 ? p1 : p2;
                var camera = Obj("Player" + p + "Camera", null, player.transform.position.x, 0).AddComponent<Camera>();
                var follow = camera.gameObject.AddComponent<FollowTarget>();
                follow.target = player.transform;
                follow.offset = new Vector3(0, 0, -10);

                var video = Ui("Player" + p + "Video", game.gameObject);
                video.AddComponent<RawImage>();
                video.AddComponent<VideoPlayer>();
                var animator = video.AddComponent<Animator>();
                animator.AddEvent("Playing", AnimationEventDelay, "CallVideo");
                var videoAnimator = video.AddComponent<VideoTextureAnimator>();
                videoAnimator._gameManager = game;
                videoAnimator.isPlayer1 = p == 1;
                var position = video.AddComponent<VideoTexturePosition>();
                position._gameManager = game;
                position.isPlayer1 = p == 1;
                position.playerCamera = camera;
                Set(game, "player" + p + "VideoGO", video);
                Set(game, "_player" + p + "VideoTextureAnimator", animator);
            }
        }

        private static GameObject EndScreen(string name, GameObject canvas, string colour)
        {
            var end = ImageOf(name, canvas, null).gameObject;
            var swap = end.AddComponent<EndScreenSpriteSwap>();
            swap.won = new Sprite(colour + "_won");
            swap.lost = new Sprite(colour + "_lost");
            return end;
        }

        /// <summary>
        /// Ids 0 to 9 in ProcessPowerup's order; 0 and 7 have no effect there, so the shop leaves
        /// them out.
        /// </summary>
        private static Powerup[] Powerups()
        {
            var names = new[] { "Increase Score", "Imunity", "One-hit", "Freeze", "Heist", "Free Question", "Hide Answers", "Portal Skip", "Opposite", "Double Score" };
            var descriptions = new[]
            {
                "Aumenta a pontuação", "Imune a respostas erradas", "Protege de uma resposta errada", "Congela o adversário",
                "Rouba metade do dinheiro do adversário", "Mostra a porta certa", "Esconde as respostas do adversário",
                "Salta o portal", "Inverte os controlos do adversário", "Duplica os pontos de uma resposta certa",
            };
            var costs = new[] { 50, 150, 100, 200, 250, 120, 180, 400, 220, 300 };
            var durations = new[] { 0f, 10f, 0f, 5f, 0f, 0f, 8f, 0f, 8f, 0f };
            return Enumerable.Range(0, 10).Select(id => new Powerup
            {
                pName = names[id],
                pId = id,
                pDescription = descriptions[id],
                pDisabledSprite = new Sprite("p" + id + "_off"),
                pPlayer1Sprite = new Sprite("p" + id + "_blue"),
                pPlayer2Sprite = new Sprite("p" + id + "_red"),
                pDuration = durations[id],
                pCost = costs[id],
                pActive = id != 0 && id != 7,
            }).ToArray();
        }

        private static Player PlayerObject(int number, int layer, float x, KeyCode[] keys)
        {
            var go = Obj("Player" + number, null, x, 0);
            go.layer = layer;
            go.AddComponent<Rigidbody2D>();
            go.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
            go.AddComponent<Animator>();
            var player = go.AddComponent<Player>();
            var fields = new[] { "_horizontalPositive", "_horizontalNegative", "_verticalPositive", "_verticalNegative", "_helpKeycode", "_usePowerupKeycode", "_shopOpenKeycode", "_shopCloseKeycode", "_shopBuyKeycode", "_shopPreviousPowerupKeycode", "_shopNextPowerupKeycode" };
            for (var i = 0; i < fields.Length; i++)
            {
                Set(player, fields[i], keys[i]);
            }
            Set(player, "_isPlayer1", number == 1);
            foreach (var shield in new[] { "OneHitShield", "BubbleShield", "Frozen" })
            {
                var marker = ImageOf("Player" + number + shield, go, shield.ToLowerInvariant()).gameObject;
                marker.SetActive(false);
                Set(player, "_" + char.ToLowerInvariant(shield[0]) + shield.Substring(1) + "GO", marker);
            }
            return player;
        }

        /// <summary>
        /// A 10 x 6 room with a door at each edge: a solid collider with a child trigger tagged
        /// Door. Its own trigger, tagged Room, is smaller than the room.
        /// </summary>
        private static GameObject Room(int player, int layer)
        {
            var room = Obj("Room" + player, null);
            room.tag = "Room";
            room.AddComponent<SpriteRenderer>().size = new Vector2(10, 6);
            var trigger = room.AddComponent<BoxCollider2D>();
            trigger.isTrigger = true;
            trigger.size = new Vector2(7, 3);
            var manager = room.AddComponent<RoomManager>();
            var canvas = Ui("Canvas", room);
            canvas.AddComponent<Canvas>();
            var doors = new[] { ("Top", 0f, 2.75f, 10f, 0.5f), ("Right", 4.75f, 0f, 0.5f, 6f), ("Bottom", 0f, -2.75f, 10f, 0.5f), ("Left", -4.75f, 0f, 0.5f, 6f) };
            foreach (var (name, x, y, width, height) in doors)
            {
                var door = Obj(name, room, x, y);
                door.AddComponent<SpriteRenderer>().size = new Vector2(width, height);
                var solid = door.AddComponent<BoxCollider2D>();
                solid.size = new Vector2(width, height);
                var doorTrigger = Obj(name + "Trigger", door).AddComponent<BoxCollider2D>();
                doorTrigger.gameObject.tag = "Door";
                doorTrigger.isTrigger = true;
                doorTrigger.size = new Vector2(width == 10 ? 10 : 1, height == 6 ? 6 : 1);
                Set(manager, "_" + name.ToLowerInvariant() + "Door", solid);
                Set(manager, "_" + name.ToLowerInvariant() + "AnswerUI", TextOf("Player" + player + name + "Answer", canvas, string.Empty, x * 0.8f, y * 0.8f));
            }
            Set(manager, "_openedDoorSprite", new Sprite("door_open"));
            Set(manager, "_closedDoorSprite", new Sprite("door_closed"));
            Set(manager, "_destryoedDoorSprite", new Sprite("door_destroyed"));
            foreach (var go in room.GetComponentsInChildren<Transform>(true))
            {
                go.gameObject.layer = layer;
            }
            return room;
        }

        /// <summary>
        /// The shop room's triggers near the players' start positions (-1, 0) and (1, 0).
        /// </summary>
        private static GameObject Shop()
        {
            var shop = Obj("Shop", null);
            foreach (var (tag, x, y) in new[] { ("Blue Shop", -1f, 2f), ("Blue Portal", -1f, -2f), ("Red Shop", 1f, 2f), ("Red Portal", 1f, -2f) })
            {
                var trigger = Obj(tag.Replace(" ", string.Empty), shop, x, y);
                trigger.tag = tag;
                trigger.AddComponent<BoxCollider2D>().isTrigger = true;
            }
            return shop;
        }
    }
}
