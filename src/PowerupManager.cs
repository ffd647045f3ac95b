/*
 * Builds both players' power-up shops at startup and answers lookups about power-ups. Awake keeps
 * only entries with pActive set and sorts them by ascending cost. It then creates a shop item and
 * a detail panel for each one under player 1's lists, and again under player 2's, so index i of
 * both shop arrays refers to the same power-up. Ownership lives in the bought flag of each
 * PowerUpSpriteSwap, which the buy, check and unblock methods read and write; the sprite and
 * duration lookups search allPowerups by pId instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PowerupManager : MonoBehaviour
{
    public static PowerupManager Instance;

    public Sprite emptyBlue;
    public Sprite emptyRed;
    public Sprite emptyBW;
    public Sprite blueCoin;
    public Sprite redCoin;

    [SerializeField]
    private Transform player1ShopList;
    [SerializeField]
    private Transform player1ShopDetailsList;
    [SerializeField]
    private Transform player2ShopList;
    [SerializeField]
    private Transform player2ShopDetailsList;
    [SerializeField]
    private GameObject shopItemPrefab;
    [SerializeField]
    private GameObject shopItemDetailPrefab;

    public Powerup[] allPowerups;
    [HideInInspector]
    public Powerup[] orderedPowerups;
    [HideInInspector]
    public PowerUpSpriteSwap[] player1ShopPowerups;
    [HideInInspector]
    public PowerUpSpriteSwap[] player2ShopPowerups;

    private List<Powerup> _activePowerups;

    void Awake()
    {
        // Instance is only assigned here, so other scripts can use it only after this Awake has
        // run.
        Instance = this;
        _activePowerups = new List<Powerup>();

        for(int i = 0; i < allPowerups.Length; i++)
        {
            if (allPowerups[i].pActive)
            {
                _activePowerups.Add(allPowerups[i]);
            }
        }
        orderedPowerups = _activePowerups.ToArray();
        player1ShopPowerups = new PowerUpSpriteSwap[orderedPowerups.Length];
        player2ShopPowerups = new PowerUpSpriteSwap[orderedPowerups.Length];

        //bubble sort
        bool ordered = false;
        // Repeats passes until one makes no swap. Only strictly greater costs are swapped, so
        // power-ups of equal cost keep their order from allPowerups. Example: costs 5, 2, 8 become
        // 2, 5, 8 after the first pass; the second pass swaps nothing and ends the loop.
        while(!ordered)
        {
            bool swapedThisLoop = false;
            // Stopping at Length - 1 keeps i + 1 in range; with zero or one entries no swap
            // happens and the while loop exits after one pass.
            for(int i = 0; i < orderedPowerups.Length - 1; i++)
            {
                if(orderedPowerups[i].pCost > orderedPowerups[i+1].pCost)
                {
                    Powerup tmp = orderedPowerups[i];
                    orderedPowerups[i] = orderedPowerups[i + 1];
                    orderedPowerups[i + 1] = tmp;
                    swapedThisLoop = true;
                }
            }
            if (!swapedThisLoop)
                ordered = true;
        }
        //the list is now ordered

        //setup player shops
        for(int i = 0; i < orderedPowerups.Length; i++)
        {
            // Each player gets separate instances from the same prefabs, and only the selected
            // sprite differs between them (player 1 or player 2 art).
            player1ShopPowerups[i] = Instantiate(shopItemPrefab, player1ShopList).GetComponent<PowerUpSpriteSwap>();
            player1ShopPowerups[i].deselected = orderedPowerups[i].pDisabledSprite;
            player1ShopPowerups[i].selected = orderedPowerups[i].pPlayer1Sprite;
            player1ShopPowerups[i].pCost.text = orderedPowerups[i].pCost.ToString();
            player1ShopPowerups[i].pId = orderedPowerups[i].pId;
            PowerUpDetails player1Details = Instantiate(shopItemDetailPrefab, player1ShopDetailsList).GetComponent<PowerUpDetails>();
            player1Details.pName.text = orderedPowerups[i].pName;
            player1Details.pDescription.text = orderedPowerups[i].pDescription;

            player2ShopPowerups[i] = Instantiate(shopItemPrefab, player2ShopList).GetComponent<PowerUpSpriteSwap>();
            player2ShopPowerups[i].deselected = orderedPowerups[i].pDisabledSprite;
            player2ShopPowerups[i].selected = orderedPowerups[i].pPlayer2Sprite;
            player2ShopPowerups[i].pCost.text = orderedPowerups[i].pCost.ToString();
            player2ShopPowerups[i].pId = orderedPowerups[i].pId;
            PowerUpDetails player2Details = Instantiate(shopItemDetailPrefab, player2ShopDetailsList).GetComponent<PowerUpDetails>();
            player2Details.pName.text = orderedPowerups[i].pName;
            player2Details.pDescription.text = orderedPowerups[i].pDescription;
        }
        //setup player shops DONE
    }

    /// <summary>
    /// pID is used as a position in the cost-ordered shop array, not matched against pId, so it
    /// must lie between 0 and the number of active power-ups minus one.
    /// </summary>
    public bool CheckIfOwned(bool isPlayer1, int pID)
    {

        if (isPlayer1)
            return player1ShopPowerups[pID].bought;
        else
            return player2ShopPowerups[pID].bought;
    }

    public void BuyPowerup(bool isPlayer1, int pID)
    {
        if (isPlayer1)
            player1ShopPowerups[pID].bought = true;
        else
            player2ShopPowerups[pID].bought = true;
    }

    /// <summary>
    /// Unlike BuyPowerup and CheckIfOwned, this matches entries by their pId field and clears
    /// bought on every match, so array position does not matter here.
    /// </summary>
    public void UnblockPowerup(bool isPlayer1, int pID)
    {
        if(isPlayer1)
        {
            for(int i = 0; i < player1ShopPowerups.Length; i++)
            {
                if (player1ShopPowerups[i].pId == pID)
                    player1ShopPowerups[i].bought = false;
            }
        }
        else
        {
            for (int i = 0; i < player2ShopPowerups.Length; i++)
            {
                if (player2ShopPowerups[i].pId == pID)
                    player2ShopPowerups[i].bought = false;
            }
        }
    }

    /// <summary>
    /// Searches allPowerups, inactive entries included, and returns the first pId match; when
    /// nothing matches, the emptyBW sprite comes back.
    /// </summary>
    public Sprite GetPowerupSprite(bool isPlayer1, int powerupID)
    {
        for(int i = 0; i < allPowerups.Length; i++)
        {
            if(allPowerups[i].pId == powerupID)
            {
                if (isPlayer1)
                    return allPowerups[i].pPlayer1Sprite;
                else
                    return allPowerups[i].pPlayer2Sprite;
            }
        }
        return emptyBW;//this should never happen
    }

    /// <summary>
    /// Same search as GetPowerupSprite; an unknown id yields a duration of zero.
    /// </summary>
    public float GetPowerupDuration(int powerupID)
    {
        for (int i = 0; i < allPowerups.Length; i++)
        {
            if (allPowerups[i].pId == powerupID)
            {
                return allPowerups[i].pDuration;
            }
        }
        return 0.0f;
    }
}

/// <summary>
/// Inspector-editable definition of one power-up: pActive decides whether PowerupManager puts it in
/// the shops, and pCost sets both its shop order and its displayed price.
/// </summary>
[System.Serializable]
public class Powerup
{
    public string pName;
    public int pId;
    [TextArea]
    public string pDescription;
    public Sprite pDisabledSprite;
    public Sprite pPlayer1Sprite;
    public Sprite pPlayer2Sprite;
    public float pDuration;
    public int pCost;
    public bool pSelf;
    public bool pActive = true;
}
