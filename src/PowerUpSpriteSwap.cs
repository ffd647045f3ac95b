/*
 * Shows one power-up entry in a shop: its Image switches between the deselected sprite (set in
 * Awake) and the selected sprite, and each frame the bought marker is shown exactly when bought is
 * true.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUpSpriteSwap : MonoBehaviour
{
    public Sprite deselected;
    public Sprite selected;
    public int pId;
    public Text pCost;
    public Image boughtImage;
    public bool bought;//used to update the boughtimage to ctive or not

    private Image _myImage;

    void Awake()
    {
        _myImage = GetComponent<Image>();
        Deselect();
    }

    public void Deselect()
    {
        _myImage.sprite = deselected;
    }

    public void Select()
    {
        _myImage.sprite = selected;
    }

    void Update()
    {
        if(boughtImage.enabled != bought)
        {
            boughtImage.enabled = bought;
        }
    }
}
