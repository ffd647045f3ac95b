/*
 * Fills one results row for a past question. The background shows whether the question was
 * answered right, and the first answer is always coloured with correctTextColor. WrongQuestion
 * also marks the player's choice when it equals a2 or a3.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatisticQuestion : MonoBehaviour {

    /* *** UI *** */
    public Image questionBackground;
    public Text questionUI;
    public Text answer1UI;
    public Text answer2UI;
    public Text answer3UI;

    /* *** CONTENTS */
    [Space]
    public Sprite correctBackground;
    public Sprite wrongBackground;
    public Color correctTextColor;
    public Color wrongTextColor;

	void Start ()
    {
	
	}
	
	public void CorrectQuestion(string question, string a1, string a2, string a3)
    {
        questionBackground.sprite = correctBackground;

        questionUI.text = "P: " + question;
        answer1UI.text = "R1: " + a1;
        answer2UI.text = "R2: " + a2;
        answer3UI.text = "R3: " + a3;

        answer1UI.color = correctTextColor;
    }

    public void WrongQuestion(string question, string a1, string a2, string a3, string playerAnswer)
    {
        questionBackground.sprite = wrongBackground;

        questionUI.text = "P: " + question;
        answer1UI.text = "R1: " + a1;
        answer2UI.text = "R2: " + a2;
        answer3UI.text = "R3: " + a3;

        answer1UI.color = correctTextColor;

        // Uses exact string comparison with a2 tested first; if the answer matches neither, no
        // wrong colour is set. Colours are never reset here, so a reused row keeps earlier ones.
        if (playerAnswer.Equals(a2))
            answer2UI.color = wrongTextColor;
        else if (playerAnswer.Equals(a3))
            answer3UI.color = wrongTextColor;
    }
}
