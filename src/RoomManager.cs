/*
 * Controls one room's four doors and the answer labels placed on them. Each door has a solid
 * BoxCollider2D set in the inspector plus a second child collider found in Awake. The methods
 * switch these colliders and the door sprites between opened, closed and destroyed looks.
 * SetQuestion writes the question into the current player's question text, scatters the correct
 * and wrong answers at random over doors that are not destroyed, and records which direction holds
 * the correct answer. GetQuestionUI must run before SetQuestion, because only it assigns the
 * question text.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class RoomManager : MonoBehaviour
{
    /* *** COLLIDERS *** */
    [Header("Colliders")]
    [Space]
    [SerializeField]
    private BoxCollider2D _rightDoor;
    /// <summary>
    /// Second collider under the door, found in Awake; OpenAllDoors and CloseAllDoors switch it
    /// together with the solid one, while the single-door methods leave it alone.
    /// </summary>
    private BoxCollider2D _rightDoorTrigger;

    [SerializeField]
    private BoxCollider2D _bottomDoor;
    private BoxCollider2D _bottomDoorTrigger;

    [SerializeField]
    private BoxCollider2D _leftDoor;
    private BoxCollider2D _leftDoorTrigger;

    [SerializeField]
    private BoxCollider2D _topDoor;
    private BoxCollider2D _topDoorTrigger;

    /* *** UI *** */
    [Space]
    [Header("UI")]
    private Text _questionUI;
    [SerializeField]
    private Text _topAnswerUI;
    [SerializeField]
    private Text _rightAnswerUI;
    [SerializeField]
    private Text _bottomAnswerUI;
    [SerializeField]
    private Text _leftAnswerUI;

    /* *** DOOR SPRITES DAFAULT *** */
    [Space]
    [SerializeField]
    private Sprite _openedDoorSprite;
    [SerializeField]
    private Sprite _closedDoorSprite;
    [SerializeField]
    private Sprite _destryoedDoorSprite;

    /* *** Variables */
    private List<GameManager.DIRECTION> _destroyedDoors;

    /* *** Answer */
    private GameManager.DIRECTION _correctAnswer;

    /* *** Question Data */
    private string _questionVideoURL;

    /* *** PROPERTIES ***/
    public GameManager.DIRECTION correctAnswer
    {
        // Direction whose label received the correct answer in the last SetQuestion call; before
        // any call it holds the enum's default value.
        get
        {
            return _correctAnswer;
        }
    }
    /// <summary>
    /// URL taken from the last question passed to SetQuestion; null before the first call.
    /// </summary>
    public string questionVideoURL
    {
        get
        {
            return _questionVideoURL;
        }
    }

    /* *** METHODS *** */
    void Awake()
    {
        // GetComponentsInChildren includes the door object's own collider, so element 1 is taken
        // as the trigger; each door needs at least two BoxCollider2D components in its hierarchy.
        // These lookups must come before OpenAllDoors, which uses the triggers.
        _topDoorTrigger = _topDoor.GetComponentsInChildren<BoxCollider2D>()[1];
        _rightDoorTrigger = _rightDoor.GetComponentsInChildren<BoxCollider2D>()[1];
        _bottomDoorTrigger = _bottomDoor.GetComponentsInChildren<BoxCollider2D>()[1];
        _leftDoorTrigger = _leftDoor.GetComponentsInChildren<BoxCollider2D>()[1];

        // Runs before any GetQuestionUI call, so it relies on HideAnswers' null check for the
        // question text.
        HideAnswers();
        OpenAllDoors();

        // No door is destroyed when the room wakes.
        _destroyedDoors = new List<GameManager.DIRECTION>();
    }

    /// <summary>
    /// Points the room at the given player's shared question text from UIManager and shows it; call
    /// it before SetQuestion or ShowAnswers so the question text is included.
    /// </summary>
    public void GetQuestionUI(bool isPlayer1)
    {
        if (isPlayer1)
            _questionUI = UIManager.Instance.player1Question;
        else
            _questionUI = UIManager.Instance.player2Question;
        _questionUI.enabled = true;
    }

    public void HideAnswers()
    {
        if (_questionUI != null)
            _questionUI.enabled = false;
        _rightAnswerUI.enabled = false;
        _bottomAnswerUI.enabled = false;
        _leftAnswerUI.enabled = false;
        _topAnswerUI.enabled = false;
    }

    public void ShowAnswers()
    {
        if (_questionUI != null)
            _questionUI.enabled = true;
        _rightAnswerUI.enabled = true;
        _bottomAnswerUI.enabled = true;
        _leftAnswerUI.enabled = true;
        _topAnswerUI.enabled = true;
    }

    /// <summary>
    /// Disables the solid collider and the trigger of all four doors without touching their
    /// sprites, so each door keeps its current look.
    /// </summary>
    public void OpenAllDoors()
    {
        _topDoor.enabled = false;
        _topDoorTrigger.enabled = false;

        _rightDoor.enabled = false;
        _rightDoorTrigger.enabled = false;

        _bottomDoor.enabled = false;
        _bottomDoorTrigger.enabled = false;

        _leftDoor.enabled = false;
        _leftDoorTrigger.enabled = false;
    }

    public void CloseAllDoors()
    {
        _topDoor.enabled = true;
        _topDoorTrigger.enabled = true;

        _rightDoor.enabled = true;
        _rightDoorTrigger.enabled = true;

        _bottomDoor.enabled = true;
        _bottomDoorTrigger.enabled = true;

        _leftDoor.enabled = true;
        _leftDoorTrigger.enabled = true;
    }

    /// <summary>
    /// Shows the opened sprite and disables only the solid collider; the door's trigger keeps
    /// whatever state it had.
    /// </summary>
    public void OpenDoor(GameManager.DIRECTION door)
    {
        switch (door)
        {
            case GameManager.DIRECTION.TOP:
                _topDoor.GetComponent<SpriteRenderer>().sprite = _openedDoorSprite;
                _topDoor.enabled = false;
                break;
            case GameManager.DIRECTION.RIGHT:
                _rightDoor.GetComponent<SpriteRenderer>().sprite = _openedDoorSprite;
                _rightDoor.enabled = false;
                break;
            case GameManager.DIRECTION.BOTTOM:
                _bottomDoor.GetComponent<SpriteRenderer>().sprite = _openedDoorSprite;
                _bottomDoor.enabled = false;
                break;
            case GameManager.DIRECTION.LEFT:
                _leftDoor.GetComponent<SpriteRenderer>().sprite = _openedDoorSprite;
                _leftDoor.enabled = false;
                break;
        }
    }

    /// <summary>
    /// Swaps in the opened sprite only and leaves every collider as it is, so the door looks open
    /// but still blocks if it was closed.
    /// </summary>
    public void ShowCorrect(GameManager.DIRECTION door)
    {
        switch (door)
        {
            case GameManager.DIRECTION.TOP:
                _topDoor.GetComponent<SpriteRenderer>().sprite = _openedDoorSprite;
                break;
            case GameManager.DIRECTION.RIGHT:
                _rightDoor.GetComponent<SpriteRenderer>().sprite = _openedDoorSprite;
                break;
            case GameManager.DIRECTION.BOTTOM:
                _bottomDoor.GetComponent<SpriteRenderer>().sprite = _openedDoorSprite;
                break;
            case GameManager.DIRECTION.LEFT:
                _leftDoor.GetComponent<SpriteRenderer>().sprite = _openedDoorSprite;
                break;
        }
    }

    /// <summary>
    /// Reverse of OpenDoor: closed sprite and solid collider enabled, trigger untouched.
    /// </summary>
    public void CloseDoor(GameManager.DIRECTION door)
    {
        switch (door)
        {
            case GameManager.DIRECTION.TOP:
                _topDoor.GetComponent<SpriteRenderer>().sprite = _closedDoorSprite;
                _topDoor.enabled = true;
                break;
            case GameManager.DIRECTION.RIGHT:
                _rightDoor.GetComponent<SpriteRenderer>().sprite = _closedDoorSprite;
                _rightDoor.enabled = true;
                break;
            case GameManager.DIRECTION.BOTTOM:
                _bottomDoor.GetComponent<SpriteRenderer>().sprite = _closedDoorSprite;
                _bottomDoor.enabled = true;
                break;
            case GameManager.DIRECTION.LEFT:
                _leftDoor.GetComponent<SpriteRenderer>().sprite = _closedDoorSprite;
                _leftDoor.enabled = true;
                break;
        }
    }

    /// <summary>
    /// Destroys the door's second Collider2D, shows the destroyed sprite and enables the solid
    /// collider, so the door keeps blocking; Unity removes the destroyed component at the end of
    /// the frame, not at once. The answer text is cleared, and the direction is added to
    /// _destroyedDoors, which SetQuestion then skips. Each call adds an entry, and the Count checks
    /// in SetQuestion count these entries.
    /// </summary>
    public void DestroyDoor(GameManager.DIRECTION door)
    {
        switch (door)
        {
            case GameManager.DIRECTION.TOP:
                Destroy(_topDoor.GetComponentsInChildren<Collider2D>()[1]);
                _topDoor.GetComponent<SpriteRenderer>().sprite = _destryoedDoorSprite;
                _topDoor.enabled = true;
                _topAnswerUI.text = string.Empty;
                _destroyedDoors.Add(GameManager.DIRECTION.TOP);
                break;
            case GameManager.DIRECTION.RIGHT:
                Destroy(_rightDoor.GetComponentsInChildren<Collider2D>()[1]);
                _rightDoor.GetComponent<SpriteRenderer>().sprite = _destryoedDoorSprite;
                _rightDoor.enabled = true;
                _rightAnswerUI.text = string.Empty;
                _destroyedDoors.Add(GameManager.DIRECTION.RIGHT);
                break;
            case GameManager.DIRECTION.BOTTOM:
                Destroy(_bottomDoor.GetComponentsInChildren<Collider2D>()[1]);
                _bottomDoor.GetComponent<SpriteRenderer>().sprite = _destryoedDoorSprite;
                _bottomDoor.enabled = true;
                _bottomAnswerUI.text = string.Empty;
                _destroyedDoors.Add(GameManager.DIRECTION.BOTTOM);
                break;
            case GameManager.DIRECTION.LEFT:
                Destroy(_leftDoor.GetComponentsInChildren<Collider2D>()[1]);
                _leftDoor.GetComponent<SpriteRenderer>().sprite = _destryoedDoorSprite;
                _leftDoor.enabled = true;
                _leftAnswerUI.text = string.Empty;
                _destroyedDoors.Add(GameManager.DIRECTION.LEFT);
                break;
        }
    }

    /// <summary>
    /// Same as DestroyDoor but acts on the door opposite the given direction: TOP destroys the
    /// bottom door, RIGHT the left, BOTTOM the top and LEFT the right. The direction recorded is
    /// the door actually destroyed.
    /// </summary>
    public void DestroyDoorInverted(GameManager.DIRECTION door)
    {
        switch (door)
        {
            case GameManager.DIRECTION.TOP:
                Destroy(_bottomDoor.GetComponentsInChildren<Collider2D>()[1]);
                _bottomDoor.GetComponent<SpriteRenderer>().sprite = _destryoedDoorSprite;
                _bottomDoor.enabled = true;
                _bottomAnswerUI.text = string.Empty;
                _destroyedDoors.Add(GameManager.DIRECTION.BOTTOM);
                break;
            case GameManager.DIRECTION.RIGHT:
                Destroy(_leftDoor.GetComponentsInChildren<Collider2D>()[1]);
                _leftDoor.GetComponent<SpriteRenderer>().sprite = _destryoedDoorSprite;
                _leftDoor.enabled = true;
                _leftAnswerUI.text = string.Empty;
                _destroyedDoors.Add(GameManager.DIRECTION.LEFT);
                break;
            case GameManager.DIRECTION.BOTTOM:
                Destroy(_topDoor.GetComponentsInChildren<Collider2D>()[1]);
                _topDoor.GetComponent<SpriteRenderer>().sprite = _destryoedDoorSprite;
                _topDoor.enabled = true;
                _topAnswerUI.text = string.Empty;
                _destroyedDoors.Add(GameManager.DIRECTION.TOP);
                break;
            case GameManager.DIRECTION.LEFT:
                Destroy(_rightDoor.GetComponentsInChildren<Collider2D>()[1]);
                _rightDoor.GetComponent<SpriteRenderer>().sprite = _destryoedDoorSprite;
                _rightDoor.enabled = true;
                _rightAnswerUI.text = string.Empty;
                _destroyedDoors.Add(GameManager.DIRECTION.RIGHT);
                break;
        }
    }

    /// <summary>
    /// Clears all four labels first, so a door left without an answer shows empty text and the
    /// free-slot tests below start from a clean state. It reads _questionUI, so GetQuestionUI must
    /// have run. Each answer is placed by drawing random doors until one is neither destroyed nor
    /// already labelled.
    /// </summary>
    public void SetQuestion(QuestionData question)
    {
        _topAnswerUI.text = string.Empty;
        _rightAnswerUI.text = string.Empty;
        _bottomAnswerUI.text = string.Empty;
        _leftAnswerUI.text = string.Empty;

        _questionUI.text = question.question;

        _questionVideoURL = question.questionURL;

        bool set = true;
        // Random.Range with int arguments excludes the upper bound, so door is 0 to 3, mapped to
        // TOP, RIGHT, BOTTOM and LEFT; the loop ends only when a free door is drawn.
        while (set)
        {
            int door = Random.Range(0, 4);
            switch (door)
            {
                case 0:
                    // A label counts as free while its text is empty, which is why every label is
                    // cleared at the top of the method.
                    if (!_destroyedDoors.Contains(GameManager.DIRECTION.TOP) && _topAnswerUI.text == string.Empty)
                    {
                        _topAnswerUI.text = question.correctAnswer;
                        _correctAnswer = GameManager.DIRECTION.TOP;
                        set = false;
                    }
                    break;
                case 1:
                    if (!_destroyedDoors.Contains(GameManager.DIRECTION.RIGHT) && _rightAnswerUI.text == string.Empty)
                    {
                        _rightAnswerUI.text = question.correctAnswer;
                        _correctAnswer = GameManager.DIRECTION.RIGHT;
                        set = false;
                    }
                    break;
                case 2:
                    if (!_destroyedDoors.Contains(GameManager.DIRECTION.BOTTOM) && _bottomAnswerUI.text == string.Empty)
                    {
                        _bottomAnswerUI.text = question.correctAnswer;
                        _correctAnswer = GameManager.DIRECTION.BOTTOM;
                        set = false;
                    }
                    break;
                case 3:
                    if (!_destroyedDoors.Contains(GameManager.DIRECTION.LEFT) && _leftAnswerUI.text == string.Empty)
                    {
                        _leftAnswerUI.text = question.correctAnswer;
                        _correctAnswer = GameManager.DIRECTION.LEFT;
                        set = false;
                    }
                    break;
            }
        }
        // Fewer answers are placed as doors are destroyed. With 0 entries, the correct and both
        // wrong answers go on three of the four doors and one stays empty. With 1 entry, the three
        // answers fill the three remaining doors. With 2, only the correct answer and wrongAnswer1
        // are placed. With 3, only the correct answer is placed.
        if (_destroyedDoors.Count > 2)
            return;

        set = true;
        while (set)
        {
            int door = Random.Range(0, 4);
            switch (door)
            {
                case 0:
                    if (!_destroyedDoors.Contains(GameManager.DIRECTION.TOP) && _topAnswerUI.text == string.Empty)
                    {
                        _topAnswerUI.text = question.wrongAnswer1;
                        set = false;
                    }
                    break;
                case 1:
                    if (!_destroyedDoors.Contains(GameManager.DIRECTION.RIGHT) && _rightAnswerUI.text == string.Empty)
                    {
                        _rightAnswerUI.text = question.wrongAnswer1;
                        set = false;
                    }
                    break;
                case 2:
                    if (!_destroyedDoors.Contains(GameManager.DIRECTION.BOTTOM) && _bottomAnswerUI.text == string.Empty)
                    {
                        _bottomAnswerUI.text = question.wrongAnswer1;
                        set = false;
                    }
                    break;
                case 3:
                    if (!_destroyedDoors.Contains(GameManager.DIRECTION.LEFT) && _leftAnswerUI.text == string.Empty)
                    {
                        _leftAnswerUI.text = question.wrongAnswer1;
                        set = false;
                    }
                    break;
            }
        }

        // Reached with at most one destroyed entry, so at least one door is still free for
        // wrongAnswer2.
        if (_destroyedDoors.Count > 1)
            return;

        set = true;
        while (set)
        {
            int door = Random.Range(0, 4);
            switch (door)
            {
                case 0:
                    if (!_destroyedDoors.Contains(GameManager.DIRECTION.TOP) && _topAnswerUI.text == string.Empty)
                    {
                        _topAnswerUI.text = question.wrongAnswer2;
                        set = false;
                    }
                    break;
                case 1:
                    if (!_destroyedDoors.Contains(GameManager.DIRECTION.RIGHT) && _rightAnswerUI.text == string.Empty)
                    {
                        _rightAnswerUI.text = question.wrongAnswer2;
                        set = false;
                    }
                    break;
                case 2:
                    if (!_destroyedDoors.Contains(GameManager.DIRECTION.BOTTOM) && _bottomAnswerUI.text == string.Empty)
                    {
                        _bottomAnswerUI.text = question.wrongAnswer2;
                        set = false;
                    }
                    break;
                case 3:
                    if (!_destroyedDoors.Contains(GameManager.DIRECTION.LEFT) && _leftAnswerUI.text == string.Empty)
                    {
                        _leftAnswerUI.text = question.wrongAnswer2;
                        set = false;
                    }
                    break;
            }
        }

    }

    /// <summary>
    /// Returns the label text now on the given door: empty for a door with no answer or a destroyed
    /// door, and null for a value outside the four directions.
    /// </summary>
    public string GetAnswer(GameManager.DIRECTION door)
    {
        switch (door)
        {
            case GameManager.DIRECTION.TOP:
                return _topAnswerUI.text;
            case GameManager.DIRECTION.RIGHT:
                return _rightAnswerUI.text;
            case GameManager.DIRECTION.BOTTOM:
                return _bottomAnswerUI.text;
            case GameManager.DIRECTION.LEFT:
                return _leftAnswerUI.text;
            default:
                return null;
        }
    }
}
