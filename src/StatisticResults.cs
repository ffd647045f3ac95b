using UnityEngine;
using UnityEngine.UI;

public class StatisticResults : MonoBehaviour
{
    /* *** UI *** */
    public Text correctNumber;
    public Text wrongNumber;

    public void SetValues(int correct, int wrong)
    {
        // Concatenating with the empty string converts the count to text.
        correctNumber.text = string.Empty + correct;
        wrongNumber.text = string.Empty + wrong;
    }
}
