/*
 * Holds lost and won sprites set in the Inspector, nothing more.
 */
using UnityEngine;

public class EndScreenSpriteSwap : MonoBehaviour
{
    public Sprite lost, won;
}
