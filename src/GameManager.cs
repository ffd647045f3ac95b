/*
 * Runs a two-player quiz game as one Unity component that switches between a shared shop and a
 * timed gameplay phase, for three rounds. In gameplay, each player stands in a room showing a
 * question. Walking through a door reports the choice to SetCurrentRoom, which scores it, moves
 * the player into the next room or sends them back, and records the answer for the final
 * statistics. RequestRoomSpawn places new rooms next to the current one, and the question video
 * for each room is loaded by RequestVideo and played by PlayQuestionVideo. The shop phase ends
 * when both players stand on the portal for two seconds, and ProcessPowerup applies item effects
 * to the buyer or the opponent, some undone later by timed coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

// This class is responsible for managing the State of the game.

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so other components can reach the game state through it from then on.
    /// </summary>
    public static GameManager Instance;

    /// <summary>
    /// Door sides of a room, used both for the chosen answer and for where the next room is
    /// spawned.
    /// </summary>
    public enum DIRECTION
    {
        RIGHT, BOTTOM, LEFT, TOP
    }

    /// <summary>
    /// Player 1 uses the first set of references and player 2 the second, mirrored through almost
    /// every method.
    /// </summary>
    [Header("Players")]
    [SerializeField] private Player _player1;
    [SerializeField] private Player _player2;
    [SerializeField] private GameObject _player1RoomPrefab;
    [SerializeField] private GameObject _player2RoomPrefab;
    /// <summary>
    /// Sprites indexed by round minus one, so with rounds 1 to 3 at least three sprites are needed.
    /// </summary>
    [SerializeField] private Sprite[] _differentRooms;
    [SerializeField] private GameObject _shopPrefab;

    [Space]
    [Header("Videos")]
    [SerializeField] private Animator _player1VideoTextureAnimator;
    [SerializeField] private Animator _player2VideoTextureAnimator;

    [Space]
    [Header("Render Textures")]
    [SerializeField] private RawImage _shopRenderTexture;
    [SerializeField] private RawImage _player1RenderTexture;
    [SerializeField] private RawImage _player2RenderTexture;

    [Space]
    [Header("Cheats")]
    [SerializeField] private KeyCode _timerCheatKeycode;
    [SerializeField] private KeyCode _moneyCheatKeycode;


    /// <summary>
    /// The room each player is answering in now; a room the player walks into only replaces it when
    /// the answer was correct.
    /// </summary>
    private RoomManager _player1CurrentRoom;
    private RoomManager _player1PreviousRoom;

    private RoomManager _player2CurrentRoom;
    private RoomManager _player2PreviousRoom;

    /// <summary>
    /// Size of one room, taken from the player 1 room prefab in Start and used as the step between
    /// neighbouring rooms.
    /// </summary>
    private Bounds _roomBounds;

    /// <summary>
    /// Each player draws questions from a separate copy of the saved list, and drawn questions are
    /// removed so a player gets no repeats.
    /// </summary>
    private List<QuestionData> _allP1Questions;
    private List<QuestionData> _allP2Questions;

    /// <summary>
    /// Counts from 1; the game ends when the timer runs out in round 3 or later.
    /// </summary>
    private int _round;

    [Space]
    [Header("Rounds")]
    [SerializeField] private float _roundDuration = 60f;
    /// <summary>
    /// Seconds left in the current round, counted down by UpdateTimer only while _timerRunning is
    /// true.
    /// </summary>
    private float _timer;

    [SerializeField] private int _coinsIncrease = 10;
    [SerializeField] private int _coinsDecrease = 5;

    [SerializeField] private int _pointsIncrease = 30;
    [SerializeField] private int _pointsDecrease = 10;

    private bool _timerRunning = true;

    /// <summary>
    /// Rooms a player entered through a wrong door; they stay on screen, darkened, until the next
    /// correct answer or the shop clears them.
    /// </summary>
    private List<RoomManager> _player1WrongRooms;
    private List<RoomManager> _player2WrongRooms;

    public bool onShop { get { return _onShop; } }
    private bool _onShop;

    private GameObject _shop;

    /// <summary>
    /// True while the two-second portal charge runs; PortalCharge checks it after waiting, so
    /// clearing it cancels the switch to gameplay.
    /// </summary>
    private bool _portalCharging;

    /// <summary>
    /// Multiplies points for a correct answer; set to 2 by powerup 9 and never set back to 1 in
    /// this class.
    /// </summary>
    private int _player1Multiplier = 1;
    private int _player2Multiplier = 1;

    public RoomManager player1CurrentRoom
    {
        get
        {
            return _player1CurrentRoom;
        }
    }

    public RoomManager player2CurrentRoom
    {
        get
        {
            return _player2CurrentRoom;
        }
    }

    private VideoPlayer _videoPlayer1;
    private VideoPlayer _videoPlayer2;

    [SerializeField] GameObject _statisticsObject;
    [SerializeField] GameObject _statisticsQuestionPrefab;
    [SerializeField] GameObject _statisticsContentObjectP1;
    [SerializeField] StatisticResults _statisticsResultsP1;
    [SerializeField] GameObject _statisticsContentObjectP2;
    [SerializeField] StatisticResults _statisticsResultsP2;
    /// <summary>
    /// Three parallel lists per player: the question shown, the answer text chosen and whether it
    /// was correct. ShowStatistics reads them by the same index, so they must stay the same length
    /// once an unanswered last question is trimmed.
    /// </summary>
    List<QuestionData> _p1AnsweredQuestions;
    List<string> _p1Answers;
    List<bool> _p1CorrectAnswers;
    List<QuestionData> _p2AnsweredQuestions;
    List<string> _p2Answers;
    List<bool> _p2CorrectAnswers;

    [SerializeField] GameObject player1VideoGO;
    [SerializeField] GameObject player2VideoGO;
    
    // Start is called before the first frame update

    void Start()
    {
        // Needs at least two VideoPlayer components among the children: the first goes to player 1
        // and the second to player 2.
        Instance = this;
        _videoPlayer1 = this.GetComponentsInChildren<VideoPlayer>()[0];
        _videoPlayer2 = this.GetComponentsInChildren<VideoPlayer>()[1];

        _videoPlayer1.loopPointReached += EndReached1;
        _videoPlayer2.loopPointReached += EndReached2;

        _videoPlayer1.Prepare();
        _videoPlayer2.Prepare();

        _round = 1;

        _player1WrongRooms = new List<RoomManager>();
        _player2WrongRooms = new List<RoomManager>();

        _allP1Questions = new List<QuestionData>();
        _allP2Questions = new List<QuestionData>();

        _p1AnsweredQuestions = new List<QuestionData>();
        _p1Answers = new List<string>();
        _p1CorrectAnswers = new List<bool>();

        _p2AnsweredQuestions = new List<QuestionData>();
        _p2Answers = new List<string>();
        _p2CorrectAnswers = new List<bool>();

        // Save data is initialised before its question list is read; both players' pools get the
        // same questions.
        SaveDataManager.Instance.InitSaveData();

        for (int i = 0; i < SaveDataManager.Instance.saveData.questions.Count; i++)
        {
            _allP1Questions.Add(SaveDataManager.Instance.saveData.questions[i]);
            _allP2Questions.Add(SaveDataManager.Instance.saveData.questions[i]);
        }

        if (_player1RoomPrefab != null)
        {
            _roomBounds = CalculateRoomBounds();
        }

        // The game starts in the shop with the timer stopped; it runs only after GoToGameplay sets
        // _timerRunning.
        _timer = _roundDuration;
        _timerRunning = false;

        GoToShop();
        UIManager.Instance.UpdateTimer("Loja");
        UIManager.Instance.UpdateRoundInfo("Ronda " + _round.ToString());

        _statisticsObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Every frame: cheats and Escape first, then the round countdown, then the portal check
        // while in the shop. F3 gives both players 1000 money.
        CheckForCheats();

        if (_timerRunning)
        {
            UpdateTimer();
        }

        if (_onShop)
        {
            CheckForLobbyWait();
        }

        if(Input.GetKeyDown(KeyCode.F3))
        {
            _player1.UpdatePlayerCurrency(1000, 0);
            _player2.UpdatePlayerCurrency(1000, 0);
        }
    }

    /// <summary>
    /// Counts the round down and formats it as minutes and seconds, e.g. 65.3 gives "1 : 05". At
    /// zero it either shows the winner after round 3 or moves to the next round's shop.
    /// </summary>
    private void UpdateTimer()
    {
        if (_timer > 0)
        {
            _timer -= Time.deltaTime;

            int minutes = Mathf.FloorToInt(_timer / 60);
            // Rounding can give 60, e.g. 59.6 gives 0 minutes and 60 seconds, which the next check
            // turns into "1 : 00".
            int seconds = Mathf.RoundToInt(_timer - (60 * minutes));

            if (seconds == 60)
            {
                seconds = 0;
                minutes += 1;
            }

            if (seconds >= 10)
                UIManager.Instance.UpdateTimer(minutes.ToString() + " : " + seconds.ToString());
            else
                UIManager.Instance.UpdateTimer(minutes.ToString() + " : 0" + seconds.ToString());
        }
        else
        {
            _timerRunning = false;

            // Winner code 1 or 2 names the player with the higher score, and 3 means a tie.
            if (_round >= 3)
            {
                // Check score and decide winner
                if (_player1.score > _player2.score)
                {
                    UIManager.Instance.ShowWinningScreen(1, _player1.score, _player2.score);
                }
                else if (_player1.score < _player2.score)
                {
                    UIManager.Instance.ShowWinningScreen(2, _player1.score, _player2.score);
                }
                else
                {
                    UIManager.Instance.ShowWinningScreen(3, _player1.score, _player2.score);
                }
            }
            else
            {
                // The round number is raised before GoToShop so the next gameplay uses the next
                // room sprite.
                _round++;

                GoToShop();
            }
        }
    }

    private void CheckForCheats()
    {
        if (Input.GetKeyDown(_timerCheatKeycode))
        {
            // Cuts the current countdown to ten seconds; it has no effect while the timer is
            // stopped in the shop.
            _timer = 10f;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape reloads the first scene in the build settings, dropping all game state.
            SceneManager.LoadScene(0);
        }
    }

    /// <summary>
    /// Called every frame while in the shop. The coroutine is started and stopped by name so that
    /// StopCoroutine with the same string can find it.
    /// </summary>
    private void CheckForLobbyWait()
    {
        // Both players must stand on the portal. The charge starts only once, and it is stopped
        // and _portalCharging cleared as soon as either player steps off, so a new charge takes
        // the full two seconds.
        if (_player1.onPortal && _player2.onPortal)
        {
            if (!_portalCharging)
            {
                StartCoroutine("PortalCharge");
                _portalCharging = true;
            }
        }
        else
        {
            _portalCharging = false;
            StopCoroutine("PortalCharge");
        }
    }

    /// <summary>
    /// Draws a random question from the player's pool, removes it so it cannot come back, gives it
    /// to that player's current room and logs it as asked. If the pool is too small, it only prints
    /// a message and the room gets no new question.
    /// </summary>
    private void SetQuestion(bool isPlayer1)
    {
        if (isPlayer1)
        {
            QuestionData p1Question = null;

            // Randomly selects a question from the P1 List
            if (_allP1Questions.Count > 1)
            {
                p1Question = _allP1Questions[Random.Range(1, _allP1Questions.Count)];

                _allP1Questions.Remove(p1Question);
                _player1CurrentRoom.SetQuestion(p1Question);
                // The question is logged before it is answered; the matching answer is added in
                // SetCurrentRoom, which is why the last entry may have no answer.
                _p1AnsweredQuestions.Add(p1Question);
            }
            else
            {
                print("No questions remaining");
            }
        }
        else
        {
            QuestionData p2Question = null;

            // Randomly selects a question from the P2 List
            if (_allP2Questions.Count > 1)
            {
                p2Question = _allP2Questions[Random.Range(1, _allP2Questions.Count)];
                _allP2Questions.Remove(p2Question);

                _player2CurrentRoom.SetQuestion(p2Question);
                _p2AnsweredQuestions.Add(p2Question);
            }
            else
            {
                print("No questions remaining");
            }
        }
    }

    /// <summary>
    /// Combines the bounds of every renderer in the player 1 room prefab into one box for room
    /// spacing.
    /// </summary>
    private Bounds CalculateRoomBounds()
    {
        // Starting from a zero-size box at the origin means the origin is always inside the
        // result.
        Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);

        Renderer[] allRenderers = _player1RoomPrefab.GetComponentsInChildren<Renderer>();

        foreach (Renderer renderer in allRenderers)
        {
            bounds.Encapsulate(renderer.bounds);
        }

        return bounds;
    }

    /// <summary>
    /// Fades every renderer under the room to 20% alpha to mark a wrong choice.
    /// </summary>
    public void DarkenRoom(Transform room)
    {
        Renderer[] sprites = room.GetComponentsInChildren<Renderer>();

        foreach (Renderer s in sprites)
        {
            // Reading Renderer.material gives each renderer its own material instance, so only
            // this room fades and not others sharing the same material.
            Color color = s.material.color;
            color.a = 0.2f;

            s.material.color = color;        
        }
    }

    /// <summary>
    /// Handles a player entering a room through door lastDoor. With no current room, the room
    /// simply becomes the first one. Otherwise lastDoor is checked against the current room's
    /// correct answer: if it is right, the player moves on; if it is wrong, the room is darkened
    /// and the player is sent back.
    /// </summary>
    public void SetCurrentRoom(RoomManager room, DIRECTION lastDoor, bool isPlayer1)
    {
        // The entered room's collider is turned off first, for both correct and wrong entries.
        room.GetComponent<Collider2D>().enabled = false;

        if (isPlayer1)
        {
            if (_player1CurrentRoom != null)
            {
                _player1CurrentRoom.HideAnswers();
                // The answer is judged by which door of the current room the player used, not by
                // anything in the entered room.
                bool correctAnswer = _player1CurrentRoom.correctAnswer.Equals(lastDoor);

                if (correctAnswer)
                {
                    // Only records an answer while a logged question still has none, so each
                    // question gets at most one answer and one correct flag.
                    if(_p1Answers.Count < _p1AnsweredQuestions.Count)
                    {
                        _p1Answers.Add(_player1CurrentRoom.GetAnswer(lastDoor));
                        _p1CorrectAnswers.Add(true);
                    }

                    // Example: with 10 coins and 30 points per correct answer and the double
                    // multiplier active, the player gains 10 coins and 60 points.
                    _player1.UpdatePlayerCurrency(_coinsIncrease, _pointsIncrease * _player1Multiplier);

                    // The video object is moved off the old room before that room is destroyed; in
                    // Unity, destroying a parent also destroys its children.
                    player1VideoGO.transform.SetParent(this.transform);

                    Destroy(_player1CurrentRoom.gameObject);

                    if (_player1WrongRooms.Count > 0)
                    {
                        foreach (RoomManager r in _player1WrongRooms)
                        {
                            if (r != null)
                                Destroy(r.gameObject);
                        }
                    }

                    // Wrong rooms are destroyed above and the list is replaced, so the next
                    // question starts with no darkened rooms.
                    _player1WrongRooms = new List<RoomManager>();
                    _player1CurrentRoom = room;
                    

                    // Places the shared video screen at the centre of the new room's canvas at a
                    // fixed small scale. The room must have a Canvas child, or this throws.
                    player1VideoGO.transform.SetParent(_player1CurrentRoom.GetComponentInChildren<Canvas>().transform);
                    player1VideoGO.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
                    player1VideoGO.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
                    player1VideoGO.GetComponent<RectTransform>().localScale = new Vector3(0.055f, 0.055f, 0.055f);
                    player1VideoGO.GetComponent<RectTransform>().localPosition = Vector3.zero;

                    _player1CurrentRoom.CloseAllDoors();
                    // The door facing the one the player came through is removed in the new room,
                    // which keeps the way back open.
                    _player1CurrentRoom.DestroyDoorInverted(lastDoor);
                    _player1CurrentRoom.ShowAnswers();
                    room.GetComponent<RoomManager>().GetQuestionUI(isPlayer1);

                    // A new question is drawn before the video request, because RequestVideo reads
                    // the current room's questionVideoURL.
                    SetQuestion(true);
                    RequestVideo(true);
                }
                else
                {
                    if (_p1Answers.Count < _p1AnsweredQuestions.Count)
                    {
                        _p1Answers.Add(_player1CurrentRoom.GetAnswer(lastDoor));
                        _p1CorrectAnswers.Add(false);
                    }

                    // A wrong answer costs coins and points only if the player has neither shield.
                    // The one-hit shield absorbs one mistake and is then removed, while the bubble
                    // shield stays.
                    if (!_player1.hasBubbleShield)
                    {
                        if(_player1.hasOneHitShield)
                            _player1.DisableOneHitShield();
                        else
                            _player1.UpdatePlayerCurrency(-_coinsDecrease, -_pointsDecrease);
                    }

                    // The wrong room stays in the scene but is tracked so it can be destroyed
                    // later.
                    _player1WrongRooms.Add(room);

                    DarkenRoom(room.transform);

                    // The player is moved back to the current room's position and stopped, then
                    // the answers are shown again so another door can be tried.
                    _player1.transform.position = _player1CurrentRoom.transform.position;
                    _player1.StopMovement();
                    _player1CurrentRoom.ShowAnswers();
                    // The tried door is removed from the current room.
                    _player1CurrentRoom.DestroyDoor(lastDoor);
                }
            }
            else
            {
                // First room of a round, reached from GoToGameplay. In Unity, a destroyed room
                // compares equal to null, so this branch also runs after the shop destroyed the
                // previous round's rooms.
                _player1CurrentRoom = room;
                _player1CurrentRoom.DestroyDoor(DIRECTION.LEFT);
                _player1CurrentRoom.ShowAnswers();
                
                _player1CurrentRoom.CloseAllDoors();
                room.GetComponent<RoomManager>().GetQuestionUI(isPlayer1);

                SetQuestion(true);
            }
        }
        else
        {
            // Mirrors player 1's logic for player 2, except for the order of the question,
            // video-parenting and video-request steps.
            if (_player2CurrentRoom != null)
            {
                _player2CurrentRoom.HideAnswers();
                bool correctAnswer = _player2CurrentRoom.correctAnswer.Equals(lastDoor);

                if (correctAnswer)
                {
                    if (_p2Answers.Count < _p2AnsweredQuestions.Count)
                    {
                        _p2Answers.Add(_player2CurrentRoom.GetAnswer(lastDoor));
                        _p2CorrectAnswers.Add(true);
                    }

                    _player2.UpdatePlayerCurrency(_coinsIncrease, _pointsIncrease * _player2Multiplier);

                    player2VideoGO.transform.SetParent(this.transform);

                    Destroy(_player2CurrentRoom.gameObject);
                    
                    if (_player2WrongRooms.Count > 0)
                    {
                        foreach (RoomManager r in _player2WrongRooms)
                        {
                            if (r != null)
                                Destroy(r.gameObject);
                        }
                    }

                    _player2CurrentRoom = room;
                
                    _player2CurrentRoom.CloseAllDoors();
                    _player2CurrentRoom.DestroyDoorInverted(lastDoor);
                    _player2CurrentRoom.ShowAnswers();
                    room.GetComponent<RoomManager>().GetQuestionUI(isPlayer1);

                    // The question is set here before the video object is moved, which is still
                    // before RequestVideo reads the room's video name.
                    SetQuestion(false);

                    player2VideoGO.transform.SetParent(_player2CurrentRoom.GetComponentInChildren<Canvas>().transform);
                    player2VideoGO.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
                    player2VideoGO.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
                    player2VideoGO.GetComponent<RectTransform>().localScale = new Vector3(0.055f, 0.055f, 0.055f);
                    player2VideoGO.GetComponent<RectTransform>().localPosition = Vector3.zero;
                    
                    RequestVideo(false);
                }
                else
                {
                    if (_p2Answers.Count < _p2AnsweredQuestions.Count)
                    {
                        _p2Answers.Add(_player2CurrentRoom.GetAnswer(lastDoor));
                        _p2CorrectAnswers.Add(false);
                    }

                    if (!_player2.hasBubbleShield)
                    {
                        if (_player2.hasOneHitShield)
                            _player2.DisableOneHitShield();
                        else
                            _player2.UpdatePlayerCurrency(-_coinsDecrease, -_pointsDecrease);
                    }

                    _player2WrongRooms.Add(room);

                    DarkenRoom(room.transform);                

                    _player2.transform.position = _player2CurrentRoom.transform.position;
                    _player2.StopMovement();
                    _player2CurrentRoom.ShowAnswers();
                    _player2CurrentRoom.DestroyDoor(lastDoor);
                }
            }
            else
            {
                _player2CurrentRoom = room;
                _player2CurrentRoom.DestroyDoor(DIRECTION.LEFT);
                _player2CurrentRoom.ShowAnswers();

                _player2CurrentRoom.CloseAllDoors();
                room.GetComponent<RoomManager>().GetQuestionUI(isPlayer1);
                SetQuestion(false);
            }
        }
    }

    /// <summary>
    /// Opens the named door of the player's current room. This throws if the player has no current
    /// room yet.
    /// </summary>
    public void ProcessDoorTriggerEnter(DIRECTION door, bool isPlayer1)
    {
        if (isPlayer1)
        {
            _player1CurrentRoom.OpenDoor(door);
        }
        else
        {
            _player2CurrentRoom.OpenDoor(door);
        }
    }

    public void ProcessDoorTriggerExit(DIRECTION door, bool isPlayer1)
    {
        if (isPlayer1)
        {
            _player1CurrentRoom.CloseDoor(door);
        }
        else
        {
            _player2CurrentRoom.CloseDoor(door);
        }
    }

    // Production spawning rooms
    public GameObject RequestRoomSpawn(DIRECTION direction, bool isPlayer1)
    {
        Vector3 newPosition = Vector3.zero;

        if (isPlayer1)
        {
            newPosition = _player1CurrentRoom.transform.position;
        }
        else
        {
            newPosition = _player2CurrentRoom.transform.position;
        }

        // Offsets the new room by one room size from the current room, e.g. with a room 20 units
        // wide and the current room at the origin, RIGHT gives x = 20.
        switch (direction)
        {
            case DIRECTION.RIGHT:
                newPosition.x += _roomBounds.size.x;
                break;
            case DIRECTION.BOTTOM:
                newPosition.y -= _roomBounds.size.y;
                break;
            case DIRECTION.LEFT:
                newPosition.x -= _roomBounds.size.x;
                break;
            case DIRECTION.TOP:
                newPosition.y += _roomBounds.size.y;
                break;
        }

        GameObject room = null;

        if (isPlayer1)
        {
            // Spawning a room also stops that player's video and its screen animation, because the
            // current question's video is finished with.
            room = SpawnRoom(_player1RoomPrefab, newPosition);
            _videoPlayer1.Stop();
            _player1VideoTextureAnimator.SetBool("Playing", false);
        }
        else
        {
            room = SpawnRoom(_player2RoomPrefab, newPosition);
            _videoPlayer2.Stop();
            _player2VideoTextureAnimator.SetBool("Playing", false);
        }

        // The new room's sprite matches the round; the caller owns the returned room and decides
        // when it becomes current.
        room.GetComponent<SpriteRenderer>().sprite = _differentRooms[_round-1];
        return room;
    }

    /// <summary>
    /// Fills the end-of-game statistics panel with one entry per answered question for each player,
    /// plus counts of right and wrong answers.
    /// </summary>
    public void ShowStatistics()
    {
        // Drops a question that was shown but never answered, so every remaining question has a
        // matching answer and correct flag.
        if(_p1AnsweredQuestions.Count > 0 && _p1Answers.Count < _p1AnsweredQuestions.Count)
            _p1AnsweredQuestions.RemoveAt(_p1AnsweredQuestions.Count - 1);
        if (_p2AnsweredQuestions.Count > 0 && _p2Answers.Count < _p2AnsweredQuestions.Count)
            _p2AnsweredQuestions.RemoveAt(_p2AnsweredQuestions.Count - 1);

        _statisticsObject.SetActive(true);

        // Example: 5 answered questions with 3 correct gives SetValues(3, 2).
        int totalCorrectAnswers = 0;

        for (int i = 0; i < _p1AnsweredQuestions.Count; i++)
        {
            StatisticQuestion newQuestionComponent = Instantiate(_statisticsQuestionPrefab, _statisticsContentObjectP1.transform).GetComponent<StatisticQuestion>();

            if (_p1CorrectAnswers[i])
            {
                newQuestionComponent.CorrectQuestion(_p1AnsweredQuestions[i].question, _p1AnsweredQuestions[i].correctAnswer, _p1AnsweredQuestions[i].wrongAnswer1, _p1AnsweredQuestions[i].wrongAnswer2);
                totalCorrectAnswers++;
            }
            else
            {
                newQuestionComponent.WrongQuestion(_p1AnsweredQuestions[i].question, _p1AnsweredQuestions[i].correctAnswer, _p1AnsweredQuestions[i].wrongAnswer1, _p1AnsweredQuestions[i].wrongAnswer2, _p1Answers[i]);
            }
        }

        _statisticsResultsP1.SetValues(totalCorrectAnswers, _p1AnsweredQuestions.Count - totalCorrectAnswers);

        totalCorrectAnswers = 0;

        for (int i = 0; i < _p2AnsweredQuestions.Count; i++)
        {
            StatisticQuestion newQuestionComponent = Instantiate(_statisticsQuestionPrefab, _statisticsContentObjectP2.transform).GetComponent<StatisticQuestion>();

            if (_p2CorrectAnswers[i])
            {
                newQuestionComponent.CorrectQuestion(_p2AnsweredQuestions[i].question, _p2AnsweredQuestions[i].correctAnswer, _p2AnsweredQuestions[i].wrongAnswer1, _p2AnsweredQuestions[i].wrongAnswer2);
                totalCorrectAnswers++;
            }
            else
            {
                newQuestionComponent.WrongQuestion(_p2AnsweredQuestions[i].question, _p2AnsweredQuestions[i].correctAnswer, _p2AnsweredQuestions[i].wrongAnswer1, _p2AnsweredQuestions[i].wrongAnswer2, _p2Answers[i]);
            }
        }

        _statisticsResultsP2.SetValues(totalCorrectAnswers, _p2AnsweredQuestions.Count - totalCorrectAnswers);
    }

    /// <summary>
    /// Loads the first scene in the build settings, as Escape does.
    /// </summary>
    public void GoToMainMenu()
    {
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Removes the rooms the class tracks, then every RoomManager left in the scene, which also
    /// catches spawned rooms the players never entered.
    /// </summary>
    private void DeleteAllRooms()
    {
        // Fields are not cleared; Unity's null check on destroyed objects is what makes
        // SetCurrentRoom treat them as missing later.
        if (_player1CurrentRoom != null)
            Destroy(_player1CurrentRoom.gameObject);

        if (_player1WrongRooms.Count > 0)
        {
            foreach (RoomManager r in _player1WrongRooms)
            {
                if (r != null)
                    Destroy(r.gameObject);
            }
        }

        if (_player2CurrentRoom != null)
            Destroy(_player2CurrentRoom.gameObject);

        if (_player2WrongRooms.Count > 0)
        {
            foreach (RoomManager r in _player2WrongRooms)
            {
                if (r != null)
                    Destroy(r.gameObject);
            }
        }

        RoomManager[] allRooms = FindObjectsOfType<RoomManager>();

        for (int i = 0; i < allRooms.Length; i++)
        {
            Destroy(allRooms[i].gameObject);
        }
    }

    /// <summary>
    /// Switches to the shop: it hides and unparents the videos, trims an unanswered question,
    /// clears all rooms, places the players and swaps the shop render texture in for the two player
    /// screens.
    /// </summary>
    private void GoToShop()
    {
        // The video objects are detached first so that DeleteAllRooms does not destroy them with
        // their rooms.
        player1VideoGO.transform.SetParent(this.transform);
        player2VideoGO.transform.SetParent(this.transform);
        _player1VideoTextureAnimator.SetBool("Playing", false);
        _player2VideoTextureAnimator.SetBool("Playing", false);

        // Trims each player's unanswered last question at the end of every round, so the parallel
        // statistics lists stay aligned.
        if(_p1AnsweredQuestions.Count > 0 && _p1Answers.Count < _p1AnsweredQuestions.Count)
            _p1AnsweredQuestions.RemoveAt(_p1AnsweredQuestions.Count - 1);
        if (_p2AnsweredQuestions.Count > 0 && _p2Answers.Count < _p2AnsweredQuestions.Count)
            _p2AnsweredQuestions.RemoveAt(_p2AnsweredQuestions.Count - 1);

        DeleteAllRooms();

        UIManager.Instance.HideDivider();
        UIManager.Instance.UpdateTimer("Loja");

        // Both players start one unit left and right of the origin, where the shop is spawned.
        Vector3 p1Pos = new Vector3(-1, 0, 0);
        Vector3 p2Pos = new Vector3(1, 0, 0);

        _player1.transform.position = p1Pos;
        _player2.transform.position = p2Pos;

        // A new shop is spawned on each visit, and GoToGameplay destroys it.
        _shop = Instantiate(_shopPrefab, Vector3.zero, Quaternion.identity);

        // Disable both video screens, enable shop render texture.
        _player1RenderTexture.enabled = false;
        _player2RenderTexture.enabled = false;
        _shopRenderTexture.enabled = true;

        _onShop = true;
    }

    /// <summary>
    /// Spawns a copy of the prefab at the position without rotation and returns it.
    /// </summary>
    private GameObject SpawnRoom(GameObject prefab, Vector3 spawnPosition)
    {
        return Instantiate(prefab, spawnPosition, Quaternion.identity);
    }

    /// <summary>
    /// Starts a round: resets the timer, spawns each player's first room at the origin, makes those
    /// rooms current and draws their questions, attaches the videos, starts the countdown and
    /// removes the shop.
    /// </summary>
    private void GoToGameplay()
    {
        // The charge flag is cleared so that a later shop visit needs a fresh two-second charge.
        _timer = _roundDuration;
        _portalCharging = false;

        UIManager.Instance.ShowDivider();

        GameObject p1Room = SpawnRoom(_player1RoomPrefab, Vector3.zero);
        GameObject p2Room = SpawnRoom(_player2RoomPrefab, Vector3.zero);

        p1Room.GetComponent<SpriteRenderer>().sprite = _differentRooms[_round-1];
        p1Room.GetComponent<RoomManager>().GetQuestionUI(true);

        p2Room.GetComponent<SpriteRenderer>().sprite = _differentRooms[_round-1];
        p2Room.GetComponent<RoomManager>().GetQuestionUI(false);

        // SetCurrentRoom has to run first, because the video parenting below and RequestVideo read
        // the current room it sets.
        SetCurrentRoom(p1Room.GetComponent<RoomManager>(), DIRECTION.LEFT, true);
        player1VideoGO.transform.SetParent(_player1CurrentRoom.GetComponentInChildren<Canvas>().transform);
        player1VideoGO.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
        player1VideoGO.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
        player1VideoGO.GetComponent<RectTransform>().localScale = new Vector3(0.055f, 0.055f, 0.055f);
        player1VideoGO.GetComponent<RectTransform>().localPosition = Vector3.zero;

        SetCurrentRoom(p2Room.GetComponent<RoomManager>(), DIRECTION.LEFT, false);
        player2VideoGO.transform.SetParent(_player2CurrentRoom.GetComponentInChildren<Canvas>().transform);
        player2VideoGO.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
        player2VideoGO.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
        player2VideoGO.GetComponent<RectTransform>().localScale = new Vector3(0.055f, 0.055f, 0.055f);
        player2VideoGO.GetComponent<RectTransform>().localPosition = Vector3.zero;

        // Loads each player's first question video; both rooms must have a question by now.
        RequestVideo(true);
        RequestVideo(false);

        _timerRunning = true;

        Vector3 p1Pos = new Vector3(-1, 0, 0);
        Vector3 p2Pos = new Vector3(1, 0, 0);

        _player1.transform.position = p1Pos;
        _player2.transform.position = p2Pos;

        // The shop is destroyed only after the new rooms exist, and _onShop is cleared so the
        // portal check stops.
        Destroy(_shop);
        UIManager.Instance.UpdateRoundInfo("Ronda " + _round.ToString());    
        
        _onShop = false;

        _player1RenderTexture.enabled = true;
        _player2RenderTexture.enabled = true;
        _shopRenderTexture.enabled = false;
    }

    /// <summary>
    /// Waits two seconds of real time, ignoring time scale, then enters gameplay only if the charge
    /// was not cancelled in the meantime.
    /// </summary>
    private IEnumerator PortalCharge()
    {
        // Charge the portal for two seconds
        yield return new WaitForSecondsRealtime(2f);

        if (_portalCharging)
        {
            GoToGameplay();
        }
    }

    /// <summary>
    /// After the powerup duration, removes the immunity shield from the player who bought it.
    /// </summary>
    private IEnumerator ImunityShield(bool isPlayer1, float duration)
    {
        yield return new WaitForSecondsRealtime(duration);

        if (isPlayer1)
        {
            _player1.DisableImunityShield();
        }
        else
        {
            _player2.DisableImunityShield();
        }
    }

    /// <summary>
    /// After the duration, unfreezes the opponent of the player who used the powerup.
    /// </summary>
    private IEnumerator FreezeEnemy(bool isPlayer1, float duration)
    {
        yield return new WaitForSecondsRealtime(duration);

        if (isPlayer1)
        {
            _player2.UnFreeze();
        }
        else
        {
            _player1.UnFreeze();
        }
    }

    /// <summary>
    /// After the duration, shows the answers again in the opponent's current room, as it is at that
    /// moment, which may be a newer room.
    /// </summary>
    private IEnumerator HideAnswers(bool isPlayer1, float duration)
    {
        yield return new WaitForSecondsRealtime(duration);

        if (isPlayer1)
        {
            _player2CurrentRoom.ShowAnswers();
        }
        else
        {
            _player1CurrentRoom.ShowAnswers();
        }
    }

    /// <summary>
    /// After the duration, calls InvertControls on the opponent again, the same call used to apply
    /// the powerup.
    /// </summary>
    private IEnumerator InvertControls(bool isPlayer1, float duration)
    {
        yield return new WaitForSecondsRealtime(duration);

        if (isPlayer1)
        {
            _player2.InvertControls();
        }
        else
        {
            _player1.InvertControls();
        }
    }

    // Processing powerups
    public void ProcessPowerup(bool isPlayer1, int pID)
    {
        // IDs 0 and 7 do nothing here. The timed effects get their duration from PowerupManager,
        // and their coroutines run even if the round ends first.
        switch (pID)
        {
            // Increase Score
            case 0:
                break;
            // Imunity
            case 1:
                if (isPlayer1)
                {
                    _player1.EnableImunityShield();
                }
                else
                {
                    _player2.EnableImunityShield();
                }
                // The shield is removed later by ImunityShield, which runs in parallel and is not
                // linked to other shield types.
                StartCoroutine(ImunityShield(isPlayer1, PowerupManager.Instance.GetPowerupDuration(pID)));

                break;
            // One-hit
            case 2:
                if (isPlayer1)
                {
                    _player1.EnableOneHitShield();
                }
                else
                {
                    _player2.EnableOneHitShield();
                }
                break;
            // Freeze
            case 3:
                if (isPlayer1)
                {
                    _player2.Freeze();
                }
                else
                {
                    _player1.Freeze();
                }

                StartCoroutine(FreezeEnemy(isPlayer1, PowerupManager.Instance.GetPowerupDuration(pID)));

                break;
            // Heist
            case 4:
                if (isPlayer1)
                {
                    // Heist takes half of the opponent's money, rounded down by integer division;
                    // e.g. 25 money moves 12 and leaves 13.
                    _player1.UpdatePlayerCurrency(_player2.money / 2, 0);
                    _player2.UpdatePlayerCurrency(-(_player2.money / 2), 0);
                }
                else
                {
                    _player2.UpdatePlayerCurrency(_player1.money / 2, 0);
                    _player1.UpdatePlayerCurrency(-(_player1.money / 2), 0);
                }
                break;
            // Free Question
            case 5:
                if (isPlayer1)
                {
                    // Shows the correct door in the buyer's current room.
                    _player1CurrentRoom.ShowCorrect(_player1CurrentRoom.correctAnswer);
                }
                else
                {
                    _player2CurrentRoom.ShowCorrect(_player2CurrentRoom.correctAnswer);
                }
                break;
            // Hide Answers
            case 6:
                if (isPlayer1)
                {
                    _player2CurrentRoom.HideAnswers();
                }
                else
                {
                    _player1CurrentRoom.HideAnswers();
                }
                StartCoroutine(HideAnswers(isPlayer1, PowerupManager.Instance.GetPowerupDuration(pID)));
                break;
            // Portal Skip
            case 7:
                break;
            // Opposite
            case 8:
                if (isPlayer1)
                {
                    _player2.InvertControls();
                }
                else
                {
                    _player1.InvertControls();
                }

                // The controls go back when the InvertControls coroutine repeats the call after
                // the duration.
                StartCoroutine(InvertControls(isPlayer1, PowerupManager.Instance.GetPowerupDuration(pID)));
                break;
            // Double Score Multiplier
            case 9:
                if (isPlayer1)
                {
                    // Lasts for the rest of the game, since nothing in this class sets the
                    // multiplier back to 1.
                    _player1Multiplier = 2;
                }
                else
                {
                    _player2Multiplier = 2;
                }
                break;
        }
    }

    /// <summary>
    /// Plays a player's prepared video only if the file at its URL exists on disk. Otherwise it
    /// stops that screen's "Playing" animation.
    /// </summary>
    public void PlayQuestionVideo(bool isPlayer1)
    {
        if (isPlayer1)
        {
            // First, verify if the path string is valid. If it is we can proceed
            if (System.IO.File.Exists(_videoPlayer1.url))
            {
                _videoPlayer1.Play();
            }
            else // If not, we stop the animation of the screen
            {
                if (_player1VideoTextureAnimator.GetBool("Playing"))
                    _player1VideoTextureAnimator.SetBool("Playing", false);
            }
        }
        else
        {
            // First, verify if the path string is valid. If it is we can proceed
            if (System.IO.File.Exists(_videoPlayer2.url))
            {
                _videoPlayer2.Play();
            }
            else
            {
                if (_player2VideoTextureAnimator.GetBool("Playing"))
                    _player2VideoTextureAnimator.SetBool("Playing", false);
            }
        }
    }

    /// <summary>
    /// Builds the full path to the current room's video inside a Videos folder next to the data
    /// folder, and starts the screen animation only if that file exists.
    /// </summary>
    public void RequestVideo(bool isPlayer1)
    {
        if (isPlayer1)
        {
            if (_player1CurrentRoom.questionVideoURL != null)
            {
                // GetFullPath resolves the "../" segment, so the URL is an absolute path on disk.
                _videoPlayer1.url = Path.GetFullPath(Path.Combine(Path.Combine(Application.dataPath, "../Videos"), _player1CurrentRoom.questionVideoURL));
                if (System.IO.File.Exists(_videoPlayer1.url))
                {
                    _player1VideoTextureAnimator.SetBool("Playing", true);
                }
            }
        }
        else
        {
            if (_player2CurrentRoom.questionVideoURL != null)
            {
                _videoPlayer2.url = Path.GetFullPath(Path.Combine(Path.Combine(Application.dataPath, "../Videos"), _player2CurrentRoom.questionVideoURL));
                if (System.IO.File.Exists(_videoPlayer2.url))
                {
                    _player2VideoTextureAnimator.SetBool("Playing", true);
                }
            }
        }
    }

    /// <summary>
    /// Registered in Start for when player 1's video reaches its end; it stops that screen's
    /// animation.
    /// </summary>
    void EndReached1(VideoPlayer vp)
    {
        _player1VideoTextureAnimator.SetBool("Playing", false);
    }

    /// <summary>
    /// Same as EndReached1, for player 2's video.
    /// </summary>
    void EndReached2(VideoPlayer vp)
    {
        _player2VideoTextureAnimator.SetBool("Playing", false);
    }
}
