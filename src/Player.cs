using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// One instance per player; _isPlayer1 picks the blue or red portal and shop tags and the UI side
/// to update.
/// </summary>
public class Player : MonoBehaviour {
    // Input Keycodes
    [Space()]
    [Header("Inputs")]
    /// <summary>
    /// Keycode for the horizontal positive axix
    /// </summary>
    [SerializeField] private KeyCode _horizontalPositive;
    /// <summary>
    /// Keycode for the horizontal negative axis
    /// </summary>
    [SerializeField] private KeyCode _horizontalNegative;
    /// <summary>
    /// Keycode for the vertical positive axix
    /// </summary>
    [SerializeField] private KeyCode _verticalPositive;
    /// <summary>
    /// Keycode for the vertical negative axis
    /// </summary>
    [SerializeField] private KeyCode _verticalNegative;

    /// <summary>
    /// Keycode for the 'Help' Input
    /// </summary>
    [Space()]
    [SerializeField] private KeyCode _helpKeycode;

    /// <summary>
    /// Keycode for the 'Use Powerup' Input
    /// </summary>
    [SerializeField] private KeyCode _usePowerupKeycode;

    /// <summary>
    /// Keycode for the Shop 'Open' Input
    /// </summary>
    [Space()]
    [SerializeField] private KeyCode _shopOpenKeycode;

    /// <summary>
    /// Keycode for the Shop 'Close' Input
    /// </summary>
    [SerializeField]
    private KeyCode _shopCloseKeycode;

    /// <summary>
    /// Keycode for the Shop 'Buy' Input
    /// </summary>
    [SerializeField] private KeyCode _shopBuyKeycode;

    /// <summary>
    /// Keycode for the Shop 'Previous Powerup' Input
    /// </summary>
    [SerializeField] private KeyCode _shopPreviousPowerupKeycode;

    /// <summary>
    /// Keycode for the Shop 'Next Powerup' Input
    /// </summary>
    [SerializeField] private KeyCode _shopNextPowerupKeycode;

    /// <summary>
    /// Rigidbody compoenent of the player
    /// </summary>
    private Rigidbody2D _rBody;
    /// <summary>
    /// Float that contains information of how much should the player move in the X axis
    /// </summary>
    private float _xSpeed;
    /// <summary>
    /// Float that contains information of how much should the player move in the Y axis
    /// </summary>
    private float _ySpeed;

    /// <summary>
    /// Animator component of the player
    /// </summary>
    private Animator _Anim;

    /// <summary>
    /// Decides which tagged portal and shop this player reacts to and which half of the UI it
    /// updates.
    /// </summary>
    [Space()]
    [Header("General Properties")]
    /// <summary>
    /// Boolean that is true if this GameObject is Player1
    /// </summary>
    [SerializeField] private bool _isPlayer1;

    [Space()]
    [Header("Movement")]
    /// <summary>
    /// Variable that can be set on Editor regarding player Move Speed
    /// </summary>
    [SerializeField] private float _moveSpeed = 2f;

    /// <summary>
    /// Briefly false after StopMovement until WaitToMove sets it back.
    /// </summary>
    private bool _canMove = true;

    /// <summary>
    /// Shared debounce for all action keys: after any press, further presses are ignored for
    /// waitBeforePress seconds.
    /// </summary>
    private bool _canPress = true;

    public float waitBeforePress = 0.5f;

    private int _score;
    public int score { get { return _score; } }
    private int _money;
    public int money { get { return _money; } }

    /// <summary>
    /// Index into _inventory for the powerup that will be used next.
    /// </summary>
    private int _selectedPowerup;

    /// <summary>
    /// Index into PowerupManager.orderedPowerups while the shop is open; reset to 0 each time the
    /// shop opens or closes.
    /// </summary>
    private int _shopSelectedPowerup;

    /// <summary>
    /// Variable that contains a reference to the last room GameObject
    /// </summary>
    private GameObject _lastRoomGO;

    /// <summary>
    /// Variable that contains a reference to the last door GameObject
    /// </summary>
    private GameObject _lastDoorGO;

    /// <summary>
    /// Variable that contains a List of Powerup's that represents the players inventory
    /// </summary>
    private List<Powerup> _inventory;
    public List<Powerup> inventory { get { return _inventory; } }


    /// <summary>
    /// Enum that contains information regarding the last door the player has used
    /// </summary>
    private GameManager.DIRECTION _lastDoor;

    [Space()]
    [Header("Powerups")]
    /// <summary>
    /// GameObject that represents the OneHitShield powerup
    /// </summary>
    [SerializeField]
    private GameObject _oneHitShieldGO;

    /// <summary>
    /// GameObject that represents the BubbleShield powerup
    /// </summary>
    [SerializeField]
    private GameObject _bubbleShieldGO;

    /// <summary>
    /// GameObject that represents the Frozen powerup
    /// </summary>
    [SerializeField]
    private GameObject _frozenGO;

    /// <summary>
    /// Boolean that defines if the player has invertedControls
    /// </summary>
    private bool _invertedControls;

    private bool _onShop;

    private bool _onPortal;
    public bool onPortal { get { return _onPortal; } }
    
    private bool _canOpenShop;

    private bool _isFrozen;
    private bool _hasBubbleShield;
    public bool hasBubbleShield { get { return _hasBubbleShield; } }

    private bool _hasOneHitShield;
    public bool hasOneHitShield { get { return _hasOneHitShield; } }

    /// <summary>
    /// Method called on the first frame
    /// </summary>
    private void Start()
    {
        _Anim = GetComponent<Animator>();
        _lastDoor = GameManager.DIRECTION.RIGHT;

        _rBody = GetComponent<Rigidbody2D>();

        _inventory = new List<Powerup>();

        // Every player starts each game with 1000 money.
        _money = 1000;
        RequesteUIUpdate();

        UIManager.Instance.UpdateCurrency(_isPlayer1, _money, _score);
    }

    /// <summary>
    /// Method called once every frame
    /// </summary>
    private void Update()
    {
        // While frozen, in the shop or briefly stopped, movement, help and powerup keys are all
        // ignored.
        if (_canMove && !_onShop && !_isFrozen) //Only moves if the player can move and if it is not on the shop and is not frozen
        {
            CheckMovementInputs();

            Move();
            Rotate();

            CheckUtilityInputs();
            CheckPowerupInputs();
        }

        if (GameManager.Instance.onShop) //Only updates the shop if it is open
        {
            UpdateShop();
        }

        // The debounce starts on any action key, even when that press did nothing, so the next
        // press must wait.
        if (Input.GetKeyDown(_helpKeycode) || Input.GetKeyDown(_usePowerupKeycode) || Input.GetKeyDown(_shopBuyKeycode) || Input.GetKeyDown(_shopOpenKeycode) || Input.GetKeyDown(_shopCloseKeycode) || Input.GetKeyDown(_shopPreviousPowerupKeycode) || Input.GetKeyDown(_shopNextPowerupKeycode))
        {
            if (_canPress)
            {
                _canPress = false;
                StartCoroutine("WaitBeforePress");
            }
        }
    }

    /// <summary>
    /// Method thats called when a trigger was entered
    /// </summary>
    /// <param name="col"></param>
    private void OnTriggerEnter2D(Collider2D col)
    {
        // The last door used is passed on so the manager knows which side the player came in from.
        if (col.CompareTag("Room")) //Triggers when the player is entering a room
        {
            GameManager.Instance.SetCurrentRoom(col.GetComponent<RoomManager>(), _lastDoor, _isPlayer1);
        }

        if (col.CompareTag("Door")) //Triggers when the player is entering a door's trigger
        {
            ProcessDoorEnter(col.gameObject);
        }

        //Processes everything regarding player 1 or 2's trigger enters
        if (_isPlayer1)
        {
            // Player 1 only reacts to blue objects and player 2 only to red ones, so neither uses
            // the other's portal or shop.
            if (col.CompareTag("Blue Portal"))
            {
                _onPortal = true;
            }

            if (col.CompareTag("Blue Shop"))
            {
                _canOpenShop = true;

                // Walking into the shop opens it straight away; the buy cooldown stops the key
                // press that brought the player here from also buying.
                if (!_onShop)
                {
                    if (_canBuy)
                    {
                        _canBuy = false;
                        StartCoroutine("WaitBeforeBuy");
                    }

                    _rBody.velocity = Vector2.zero;
                    _onShop = true;
                    UIManager.Instance.ShowHideShop(_isPlayer1, _onShop);
                    // Clears the old highlight before the index is reset to 0.
                    UIManager.Instance.UpdateShop(_isPlayer1, _shopSelectedPowerup, 0);
                    _shopSelectedPowerup = 0;
                }
            }
        }

        else
        {
            if (col.CompareTag("Red Portal"))
            {
                _onPortal = true;
            }

            if (col.CompareTag("Red Shop"))
            {
                _canOpenShop = true;

                if (!_onShop)
                {
                    if (_canBuy)
                    {
                        _canBuy = false;
                        StartCoroutine("WaitBeforeBuy");
                    }

                    _rBody.velocity = Vector2.zero;
                    _onShop = true;
                    UIManager.Instance.ShowHideShop(_isPlayer1, _onShop);
                    UIManager.Instance.UpdateShop(_isPlayer1, _shopSelectedPowerup, 0);
                    _shopSelectedPowerup = 0;
                }
            }
        }
    }

    /// <summary>
    /// Method that's called once per frame when the player is still colliding with a trigger
    /// </summary>
    /// <param name="col"></param>
    private void OnTriggerStay2D(Collider2D col)
    {
        if (_isPlayer1)
        {
            if (col.CompareTag("Blue Portal"))
            {
                // Spins the player's portal 5 degrees each physics step while the player stands on
                // it.
                var currentTransform = col.gameObject.transform;
                var euler = currentTransform.localEulerAngles;
                euler.z += 5f;
                currentTransform.localEulerAngles = euler;
            }
        }
        else
        {
            if (col.CompareTag("Red Portal"))
            {
                var currentTransform = col.gameObject.transform;
                var euler = currentTransform.localEulerAngles;
                euler.z += 5f;
                currentTransform.localEulerAngles = euler;
            }
        }
    }

    /// <summary>
    /// Method that's called once per frame when the player has exited the trigger
    /// </summary>
    /// <param name="col"></param>
    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.CompareTag("Door")) //Triggers when the player is exiting a door's trigger
        {
            ProcessDoorExit();
        }

        //Processes everything regarding player 1 or 2's trigger exits
        if (_isPlayer1)
        {
            if (col.CompareTag("Blue Portal"))
            {
                _onPortal = false;
            }

            if (col.CompareTag("Blue Shop"))
            {

                _canOpenShop = false;
            }
        }

        else
        {
            if (col.CompareTag("Red Portal"))
            {
                _onPortal = false;
            }

            if (col.CompareTag("Red Shop"))
            {
                _canOpenShop = false;
            }
        }
    }

    #region Coroutines

    /// <summary>
    /// Uses real time so the delay still runs out when Time.timeScale is 0.
    /// </summary>
    private IEnumerator WaitBeforePress()
    {
        yield return new WaitForSecondsRealtime(waitBeforePress);

        _canPress = true;
    }

    /// <summary>
    /// A separate cooldown so the press that opens the shop is not also taken as a purchase.
    /// </summary>
    private bool _canBuy = true;

    private IEnumerator WaitBeforeBuy()
    {
        yield return new WaitForSecondsRealtime(waitBeforePress);

        _canBuy = true;
    }

    /// <summary>
    /// Method that is called to wait a couple of seconds and then make the player be able to move
    /// </summary>
    /// <returns></returns>
    private IEnumerator WaitToMove()
    {
        yield return new WaitForSecondsRealtime(0.5f);

        _canMove = true;
    }
    #endregion

    #region Moving and Rotation Methods

    /// <summary>
    /// Method that processes the player's inputs according to defined keycodes for the current player and current axis
    /// </summary>
    private void CheckMovementInputs()
    {
        // Each axis is -1, 0 or 1; when both keys of an axis are held, the positive key wins.
        var XSPEED = 0;
        var YSPEED = 0;

        if (!_invertedControls) //Only processes normal controls if the player does not have Inverted Controls
        {
            //X Axis Movement
            if (Input.GetKey(_horizontalPositive))
            {
                XSPEED = 1;
            }

            else if (Input.GetKey(_horizontalNegative))
            {
                XSPEED = -1;
            }

            //Y Axis Movement
            if (Input.GetKey(_verticalPositive))
            {
                YSPEED = 1;
            }

            else if (Input.GetKey(_verticalNegative))
            {
                YSPEED = -1;
            }
        }

        else //Only processes Inverted Controls if the player has the powerup
        {
            //X Axis Movement
            if (Input.GetKey(_horizontalPositive))
            {
                XSPEED = -1;
            }

            else if (Input.GetKey(_horizontalNegative))
            {
                XSPEED = 1;
            }

            //Y Axis Movement
            if (Input.GetKey(_verticalPositive))
            {
                YSPEED = -1;
            }

            else if (Input.GetKey(_verticalNegative))
            {
                YSPEED = 1;
            }
        }

        _xSpeed = XSPEED;
        _ySpeed = YSPEED;
    }

    /// <summary>
    /// Method that moves the player according to the contents of _xSpeed and _ySpeed
    /// </summary>
    private void Move()
    {
        // Diagonals are not normalised, so diagonal speed is about 1.41 times _moveSpeed.
        _rBody.velocity = new Vector2(_xSpeed * _moveSpeed, _ySpeed * _moveSpeed);

        // The animator gets 0 when idle and 1 when moving in any direction, including diagonally.
        _Anim.SetFloat("Speed", Mathf.Clamp01(Mathf.Abs(_xSpeed) + Mathf.Abs(_ySpeed)));
    }

    /// <summary>
    /// Method that stops the player's movement by putting both axis speed and rigidbody velocity at zero
    /// For this method to work properely the player must have turned off it's speed's normalization on the Editor
    /// </summary>
    public void StopMovement()
    {
        _xSpeed = 0;
        _ySpeed = 0;
        _rBody.velocity = Vector2.zero;
        _canMove = false;

        // Movement comes back 0.5 real seconds later.
        StartCoroutine(WaitToMove());
    }

    /// <summary>
    /// Method that rotates the player's transform according to what direction it is moving on
    /// </summary>
    private void Rotate()
    {
        // Angles assume the sprite faces down at 0 degrees: right is 90, up 180, left 270. With no
        // input the last rotation is kept.
        if (_xSpeed > 0)
        {
            if (_ySpeed > 0)
            {
                transform.eulerAngles = new Vector3(0, 0, 135);
            }

            else if (_ySpeed < 0)
            {
                transform.eulerAngles = new Vector3(0, 0, 45);
            }

            else
            {
                transform.eulerAngles = new Vector3(0, 0, 90);
            }
        }
        else if (_xSpeed < 0)
        {
            if (_ySpeed > 0)
            {
                transform.eulerAngles = new Vector3(0, 0, 225);
            }

            else if (_ySpeed < 0)
            {
                transform.eulerAngles = new Vector3(0, 0, 315);
            }

            else
            {
                transform.eulerAngles = new Vector3(0, 0, 270);
            }
        }


        else
        {
            if (_ySpeed > 0)
            {
                transform.eulerAngles = new Vector3(0, 0, 180);
            }

            else if (_ySpeed < 0)
            {
                transform.eulerAngles = new Vector3(0, 0, 0);
            }
        }

    }
    #endregion

    #region Shop

    /// <summary>
    /// Method that controls the shop inputs of the player
    /// </summary>
    private void UpdateShop()
    {
        //Open Shop
        if (_canOpenShop && !_onShop && Input.GetKeyDown(_shopOpenKeycode) && _canPress)
        {
            // Opening starts the buy cooldown so the same press cannot also buy.
            if (_canBuy)
            {
                _canBuy = false;
                StartCoroutine("WaitBeforeBuy");
            }

            _rBody.velocity = Vector2.zero;
            _onShop = !_onShop;
            UIManager.Instance.ShowHideShop(_isPlayer1, _onShop);
            UIManager.Instance.UpdateShop(_isPlayer1, _shopSelectedPowerup, 0);
            _shopSelectedPowerup = 0;
        }

        if (_onShop)
        {
            bool previousPressed = Input.GetKeyDown(_shopPreviousPowerupKeycode) && _canPress;
            bool nextPressed = Input.GetKeyDown(_shopNextPowerupKeycode) && _canPress;
            bool buyPressed = Input.GetKeyDown(_shopBuyKeycode) && _canPress && _canBuy;
            bool closePressed = Input.GetKeyDown(_shopCloseKeycode) && _canPress;
            int previousPowerup = _shopSelectedPowerup;
            
            if (previousPressed)
            {
                _shopSelectedPowerup--;
            }

            else if (nextPressed)
            {
                _shopSelectedPowerup++;
            }

            // Stops at the first and last item; the shop does not wrap around.
            _shopSelectedPowerup = Mathf.Clamp(_shopSelectedPowerup, 0, PowerupManager.Instance.orderedPowerups.Length - 1);
            UIManager.Instance.UpdateShop(_isPlayer1, previousPowerup, _shopSelectedPowerup);
            
            if (buyPressed)
            {
                // The same powerup can't be bought twice while the player still owns it, and money
                // must fully cover the cost.
                if (!PowerupManager.Instance.CheckIfOwned(_isPlayer1, _shopSelectedPowerup) && money >= PowerupManager.Instance.orderedPowerups[_shopSelectedPowerup].pCost)
                {
                    _inventory.Add(PowerupManager.Instance.orderedPowerups[_shopSelectedPowerup]);
                    PowerupManager.Instance.BuyPowerup(_isPlayer1, _shopSelectedPowerup);
                    // Paid as negative money; UpdatePlayerCurrency keeps the total from going
                    // below 0.
                    UpdatePlayerCurrency(-PowerupManager.Instance.orderedPowerups[_shopSelectedPowerup].pCost, 0);
                }

                RequesteUIUpdate();
            }
            
            if (closePressed)
            {
                _onShop = !_onShop;
                UIManager.Instance.ShowHideShop(_isPlayer1, _onShop);
                UIManager.Instance.UpdateShop(_isPlayer1, _shopSelectedPowerup, 0);
                _shopSelectedPowerup = 0;
            }
        }
    }
    #endregion

    /// <summary>
    /// Method that controls the utility inputs of the player
    /// </summary>
    private void CheckUtilityInputs()
    {
        if (Input.GetKeyDown(_helpKeycode))
        {
            if (_canPress)
            {
                GameManager.Instance.RequestVideo(_isPlayer1);
            }
        }
    }

    /// <summary>
    /// Method that calls the UpdatePowerups method in UIManager giving it the posible powerups to show
    /// </summary>
    private void RequesteUIUpdate()
    {
        // -1 means no neighbour in that slot, e.g. with 2 items and index 0, previous is -1 and
        // next is item 1.
        var previousPowerup = 0;
        var nextPowerup = 0;

        previousPowerup = _selectedPowerup - 1;
        if (previousPowerup < 0) { previousPowerup = -1; }


        nextPowerup = _selectedPowerup + 1;
        if (nextPowerup >= _inventory.Count) { nextPowerup = -1; }

        UIManager.Instance.UpdatePowerups(_isPlayer1, ((previousPowerup == -1) ? -1 : _inventory[previousPowerup].pId), ((_inventory.Count > 0) ? _inventory[_selectedPowerup].pId : -1), ((nextPowerup == -1) ? -1 : _inventory[nextPowerup].pId));
    }

    /// <summary>
    /// Method that's called to update the player's money and score values
    /// </summary>
    /// <param name="moneyAmount">Amount of money to add to the current money</param>
    /// <param name="scoreAmount">Amount of score to add to the current score</param>
    public void UpdatePlayerCurrency(int moneyAmount, int scoreAmount)
    {
        // Score and money are both kept at 0 or above, e.g. 50 money minus 80 becomes 0.
        _score += scoreAmount;
        if (_score < 0) { _score = 0; }
        _money += moneyAmount;
        if (_money < 0) { _money = 0; }

        UIManager.Instance.UpdateCurrency(_isPlayer1, _money, _score);
    }

    #region Triggers and Doors

    /// <summary>
    /// Method that processes what to do when a door's trigger has been entered (Spawns a room from the GameManager)
    /// </summary>
    /// <param name="door"></param>
    private void ProcessDoorEnter(GameObject door)
    {
        // The door's parent object must be named Top, Right, Bottom or Left; any other name leaves
        // _lastDoor and _lastRoomGO unchanged.
        switch (door.transform.parent.gameObject.name)
        {
            case "Top":
                _lastDoor = GameManager.DIRECTION.TOP;
                _lastRoomGO = GameManager.Instance.RequestRoomSpawn(GameManager.DIRECTION.TOP, _isPlayer1);
                break;

            case "Right":
                _lastDoor = GameManager.DIRECTION.RIGHT;
                _lastRoomGO = GameManager.Instance.RequestRoomSpawn(GameManager.DIRECTION.RIGHT, _isPlayer1);
                break;

            case "Bottom":
                _lastDoor = GameManager.DIRECTION.BOTTOM;
                _lastRoomGO = GameManager.Instance.RequestRoomSpawn(GameManager.DIRECTION.BOTTOM, _isPlayer1);
                break;

            case "Left":
                _lastDoor = GameManager.DIRECTION.LEFT;
                _lastRoomGO = GameManager.Instance.RequestRoomSpawn(GameManager.DIRECTION.LEFT, _isPlayer1);
                break;
        }

        _lastDoorGO = door;

        GameManager.Instance.ProcessDoorTriggerEnter(_lastDoor, _isPlayer1);
    }

    /// <summary>
    /// Method that processes what to do when a door's trigger has been exited (Destroys the last spawned room if the player went back)
    /// </summary>
    private void ProcessDoorExit()
    {
        // If the player ended on the near side of the door, they turned back, so the room spawned
        // on entering is destroyed.
        GameManager.Instance.ProcessDoorTriggerExit(_lastDoor, _isPlayer1);

        switch (_lastDoor)
        {
            case GameManager.DIRECTION.TOP:
                if (transform.position.y < _lastDoorGO.transform.position.y)
                {
                    Destroy(_lastRoomGO);
                }
                break;

            case GameManager.DIRECTION.RIGHT:
                if (transform.position.x < _lastDoorGO.transform.position.x)
                {
                    Destroy(_lastRoomGO);
                }
                break;

            case GameManager.DIRECTION.BOTTOM:
                if (transform.position.y > _lastDoorGO.transform.position.y)
                {
                    Destroy(_lastRoomGO);
                }
                break;

            case GameManager.DIRECTION.LEFT:
                if (transform.position.x > _lastDoorGO.transform.position.x)
                {
                    Destroy(_lastRoomGO);
                }
                break;
        }

        
    }
    #endregion

    #region Powerups

    /// <summary>
    /// MethodthatTriggers when the player wants to use the Powerup
    /// </summary>
    private void CheckPowerupInputs()
    {
        if (_inventory.Count > 0 && !GameManager.Instance.onShop) //Only checks inputs if the player has powerups and the shop is not open
        {
            // Outside the shop, the shop close and open keys also scroll the inventory back and
            // forward.
            bool previousPowerup = Input.GetKeyDown(_shopCloseKeycode) && _canPress;
            bool nextPowerup = Input.GetKeyDown(_shopOpenKeycode) && _canPress;
            bool usePowerup = Input.GetKeyDown(_usePowerupKeycode) && _canPress;

            if (previousPowerup)
            {
                _selectedPowerup--;
            }

            else if (nextPowerup)
            {
                _selectedPowerup++;
            }

            _selectedPowerup = Mathf.Clamp(_selectedPowerup, 0, _inventory.Count - 1);

            if (usePowerup)
            {
                // Using a powerup also releases it in PowerupManager so it can be bought again.
                GameManager.Instance.ProcessPowerup(_isPlayer1, _inventory[_selectedPowerup].pId);
                PowerupManager.Instance.UnblockPowerup(_isPlayer1, _inventory[_selectedPowerup].pId);
                _inventory.RemoveAt(_selectedPowerup);
                // Keeps the index inside the shorter list, e.g. using the last of 3 items moves
                // the index from 2 to 1.
                _selectedPowerup = Mathf.Clamp(_selectedPowerup, 0, Mathf.Max(0, _inventory.Count - 1));
            }

            RequesteUIUpdate();
        }
    }

    /// <summary>
    /// Method that Freezes the player
    /// </summary>
    public void Freeze()
    {
        _rBody.velocity = Vector2.zero;
        _isFrozen = true;
        _frozenGO.SetActive(true);
    }

    /// <summary>
    /// Method that makes the player able to move again
    /// </summary>
    public void UnFreeze()
    {
        _isFrozen = false;
        _frozenGO.SetActive(false);
    }

    /// <summary>
    /// Method that enables the imunity shield
    /// </summary>
    public void EnableImunityShield()
    {
        _hasBubbleShield = true;
        _bubbleShieldGO.SetActive(true);
    }

    /// <summary>
    /// Method that disables the imunity shield
    /// </summary>
    public void DisableImunityShield()
    {
        _hasBubbleShield = false;
        _bubbleShieldGO.SetActive(false);
    }

    /// <summary>
    /// Method that enables the OneHit shield
    /// </summary>
    public void EnableOneHitShield()
    {
        _hasOneHitShield = true;
        _oneHitShieldGO.SetActive(true);
    }

    /// <summary>
    /// Method that disables the OneHit shield
    /// </summary>
    public void DisableOneHitShield()
    {
        _hasOneHitShield = false;
        _oneHitShieldGO.SetActive(false);
    }

    /// <summary>
    /// Method that inverts the inputs the player has
    /// </summary>
    public void InvertControls()
    {
        // Each call toggles the state, so two calls bring back normal controls.
        _invertedControls = !_invertedControls;
    }
    #endregion
}
