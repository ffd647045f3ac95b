/*
 * Drives the two-player split-screen HUD and is reached through the static Instance. Other
 * managers push round, timer, currency, power-up and shop state into it as text and sprites. Start
 * caches the shop item and detail components from their lists, then hides the shops, end screens
 * and final scores so they start off. Most methods take isPlayer1 and write to one of two mirrored
 * sets of fields. ShowWinningScreen ends the flow: it reveals the result, then after five seconds
 * hands control to GameManager.ShowStatistics.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it is null until this component's Start has run, and a later
    /// UIManager's Start would overwrite it.
    /// </summary>
    public static UIManager Instance;

    [Header("In-Game")]
    [SerializeField]
    private Text _timer;

    [SerializeField]
    private Text _round;

    public Text player1Question;

    [SerializeField]
    private Text _player1Money;

    [SerializeField]
    private Text _player1Score;

    [SerializeField]
    private Image _player1PreviousPower;

    [SerializeField]
    private Image _player1CurrentPower;

    [SerializeField]
    private Image _player1NextPower;

    public Text player2Question;

    [SerializeField]
    private Text _player2Money;

    [SerializeField]
    private Text _player2Score;

    [SerializeField]
    private Image _player2PreviousPower;

    [SerializeField]
    private Image _player2CurrentPower;

    [SerializeField]
    private Image _player2NextPower;

    [SerializeField]
    private Image _divider;

    [Space]
    [Header("Shop")]
    [SerializeField]
    private GameObject player1Shop;

    [SerializeField]
    private GameObject player1DarkenBG;

    [SerializeField]
    private GameObject player1ShopList;

    [SerializeField]
    private GameObject player1ShopDetailsList;

    [SerializeField]
    private Text player1ItemCost;

    [SerializeField]
    private Text player1Wallet;

    [SerializeField]
    private Text player1Balance;

    [SerializeField]
    private GameObject player2Shop;

    [SerializeField]
    private GameObject player2DarkenBG;

    [SerializeField]
    private GameObject player2ShopList;

    [SerializeField]
    private GameObject player2ShopDetailsList;

    [SerializeField]
    private Text player2ItemCost;

    [SerializeField]
    private Text player2Wallet;

    [SerializeField]
    private Text player2Balance;

    /// <summary>
    /// An item's index here must match its entry in the matching details array, because UpdateShop
    /// uses the same index for both.
    /// </summary>
    private PowerUpSpriteSwap[] player1ShopSprites;

    private PowerUpDetails[] player1Shopdetails;

    private PowerUpSpriteSwap[] player2ShopSprites;

    private PowerUpDetails[] player2Shopdetails;

    [Space]
    [Header("Winning Screen")]
    [SerializeField]
    private GameObject blueEnd;

    [SerializeField]
    private GameObject redEnd;

    [SerializeField]
    private GameObject drawEnd;

    [SerializeField]
    private Text player1FinalPoints;

    [SerializeField]
    private Text player2FinalPoints;

    void Start()
    {
        Instance = this;

        // The order of children in the hierarchy sets the item indices that UpdateShop later
        // receives.
        player1ShopSprites  = player1ShopList.GetComponentsInChildren<PowerUpSpriteSwap>();
        player1Shopdetails  = player1ShopDetailsList.GetComponentsInChildren<PowerUpDetails>();

        player2ShopSprites  = player2ShopList.GetComponentsInChildren<PowerUpSpriteSwap>();
        player2Shopdetails  = player2ShopDetailsList.GetComponentsInChildren<PowerUpDetails>();

        // Runs after the arrays are filled, since it loops over the detail arrays.
        HideInitialUI();
    }

    public void UpdateRoundInfo(string info)
    {
        _round.text = info;
    }

    public void UpdateTimer(string info)
    {
        _timer.text = info;
    }

    void HideInitialUI()
    {
        for(int i = 0; i < player1Shopdetails.Length; i ++) player1Shopdetails[i].gameObject.SetActive(false);
        for(int i = 0; i < player2Shopdetails.Length; i ++) player2Shopdetails[i].gameObject.SetActive(false);

        player1Shop.SetActive(false);
        player2Shop.SetActive(false);

        player1DarkenBG.SetActive(false);
        player2DarkenBG.SetActive(false);

        blueEnd.SetActive(false);
        redEnd.SetActive(false);
        drawEnd.SetActive(false);

        player1FinalPoints.enabled = false;
        player2FinalPoints.enabled = false;
    }

    /// <summary>
    /// Looks up all three sprites from that player's own power-up set, then writes them to that
    /// player's previous, current and next slots.
    /// </summary>
    public void UpdatePowerups(bool isPlayer1, int previousID, int selectedID, int nextID)
    {
        Sprite previousSprite = PowerupManager.Instance.GetPowerupSprite(isPlayer1, previousID);
        Sprite selectedSprite = PowerupManager.Instance.GetPowerupSprite(isPlayer1, selectedID);
        Sprite nextSprite = PowerupManager.Instance.GetPowerupSprite(isPlayer1, nextID);

        if(isPlayer1)
        {
            _player1PreviousPower.sprite = previousSprite;
            _player1CurrentPower.sprite = selectedSprite;
            _player1NextPower.sprite = nextSprite;
        }
        else
        {
            _player2PreviousPower.sprite = previousSprite;
            _player2CurrentPower.sprite = selectedSprite;
            _player2NextPower.sprite = nextSprite;
        }
    }

    /// <summary>
    /// oldItem and selectedItem must be valid indices into both of the player's arrays. Passing the
    /// same value for both ends with that item selected and its details shown, because the select
    /// steps run after the deselect steps.
    /// </summary>
    public void UpdateShop(bool isPlayer1, int oldItem, int selectedItem)
    {
        if(isPlayer1)
        {
            player1ShopSprites[oldItem].Deselect();
            player1Shopdetails[oldItem].gameObject.SetActive(false);
            player1ShopSprites[selectedItem].Select();
            player1Shopdetails[selectedItem].gameObject.SetActive(true);
            player1ItemCost.text = player1ShopSprites[selectedItem].pCost.text;
            player1Wallet.text = _player1Money.text;
            // The balance is derived from displayed text, so the money text must already hold an
            // integer from UpdateCurrency, or int.Parse throws. Example: money 50 and cost 30 give
            // a balance of 20, while a cost of 70 gives -20, shown as is.
            int wallet = int.Parse(_player1Money.text);
            int balance = wallet - int.Parse(player1ShopSprites[selectedItem].pCost.text);
            player1Balance.text = "" + balance;
        }
        else
        {
            player2ShopSprites[oldItem].Deselect();
            player2Shopdetails[oldItem].gameObject.SetActive(false);
           
            player2ShopSprites[selectedItem].Select();
            player2Shopdetails[selectedItem].gameObject.SetActive(true);    
            player2ItemCost.text = player2ShopSprites[selectedItem].pCost.text;
            player2Wallet.text = _player2Money.text;
            int wallet = int.Parse(_player2Money.text);
            int balance = wallet - int.Parse(player2ShopSprites[selectedItem].pCost.text);
            player2Balance.text = "" + balance; 
        }
    }

    /// <summary>
    /// The money text set here is what UpdateShop later parses as the wallet.
    /// </summary>
    public void UpdateCurrency(bool isPlayer1, int money, int score)
    {
        if(isPlayer1)
        {
            _player1Money.text = money.ToString();
            _player1Score.text = score.ToString();
        }
        else
        {
            _player2Money.text = money.ToString();
            _player2Score.text = score.ToString();
        }
    }

    /// <summary>
    /// The darkening background follows the shop's state, so both show or hide together.
    /// </summary>
    public void ShowHideShop(bool isPlayer1, bool shopOn)
    {
        if(isPlayer1)
        {
            player1Shop.SetActive(shopOn);
            player1DarkenBG.SetActive(shopOn);
        }
        else
        {
            player2Shop.SetActive(shopOn);
            player2DarkenBG.SetActive(shopOn);
        }
    }

    /// <summary>
    /// With winner 1 the blue panel shows won and the red panel lost, with 2 the reverse, and with
    /// 3 only the draw panel appears. Any other value shows no panel, but the final points are
    /// still revealed and the statistics coroutine still starts.
    /// </summary>
    public void ShowWinningScreen(int winner, int p1Points, int p2Points)
    {
        switch(winner)
        {
            case 1:
                blueEnd.SetActive(true);
                redEnd.SetActive(true);
                // Each end panel carries its own won and lost sprites on an EndScreenSpriteSwap.
                blueEnd.GetComponent<Image>().sprite = blueEnd.GetComponent<EndScreenSpriteSwap>().won;
                redEnd.GetComponent<Image>().sprite = redEnd.GetComponent<EndScreenSpriteSwap>().lost;
                break;
            case 2:
                blueEnd.SetActive(true);
                redEnd.SetActive(true);
                blueEnd.GetComponent<Image>().sprite = blueEnd.GetComponent<EndScreenSpriteSwap>().lost;
                redEnd.GetComponent<Image>().sprite = redEnd.GetComponent<EndScreenSpriteSwap>().won;
                break;
            case 3:
                drawEnd.SetActive(true);
                break;
        }

        player1FinalPoints.enabled = true;
        player2FinalPoints.enabled = true;

        // For example, 12 points becomes the text "12 PONTOS".
        player1FinalPoints.text = p1Points + " PONTOS";
        player2FinalPoints.text = p2Points + " PONTOS";

        StartCoroutine(ProcessEndOfGame());
    }

    IEnumerator ProcessEndOfGame()
    {
        // The wait uses real time, so the five seconds still pass when Time.timeScale is zero or
        // reduced.
        yield return new WaitForSecondsRealtime(5.0f);
        GameManager.Instance.ShowStatistics();
    }

    /// <summary>
    /// The question's background is the nearest Image on or above the question text's object, and
    /// it is toggled together with the text.
    /// </summary>
    public void ShowDivider()
    {
        _divider.enabled = true;

        player1Question.GetComponentInParent<Image>().enabled = true;
        player1Question.enabled = true;

        player2Question.GetComponentInParent<Image>().enabled = true;
        player2Question.enabled = true;
    }

    /// <summary>
    /// Mirrors ShowDivider, disabling the same components.
    /// </summary>
    public void HideDivider()
    {
        _divider.enabled = false;

        player1Question.GetComponentInParent<Image>().enabled = false;
        player1Question.enabled = false;

        player2Question.GetComponentInParent<Image>().enabled = false;
        player2Question.enabled = false;
    }
}
