/*
 * Writes the counts of correct and wrong answers into two result labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatisticResults : MonoBehaviour
{
    /* *** UI *** */
    public Text correctNumber;
    public Text wrongNumber;

    public void SetValues(int correct, int wrong)
    {
        correctNumber.text = correct.ToString();
        wrongNumber.text = wrong.ToString();
    }
}
