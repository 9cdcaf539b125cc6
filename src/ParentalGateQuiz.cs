/*
 * Parental gate that asks a small sum, checks the typed answer and reports the result to
 * BillingController, which starts the purchase only on a correct answer.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParentalGateQuiz : MonoBehaviour {
    
    public Text QuestionText;
    public InputField AnswerText;

    public BillingController BillingControllerGO;

    private int _createdAnswer = 0;

    private string GenerateQuiz()
    {
        int num1, num2;
        int extraNumber = 0;

        // Integer Random.Range excludes its maximum, so num1 is 1 to 9, num2 is always 1 and
        // extraNumber is 3 to 9.
        num1 = Random.Range(1, 10);
        num2 = Random.Range(1, 2);

        //also use an extra number
        extraNumber = Random.Range(3, 10);

        int operatorIndex = Random.Range(0, 100);

        // Because num2 is 1, the plus form needs operatorIndex above 50 and num1 at least
        // extraNumber. Example: 7, 1, 4 gives "7 + 1 + 4 = " with answer 12, or 7 - 1 + 4 = 10 in
        // the other form.
        if (operatorIndex > 50 && (num1 * num2 - extraNumber >= 0))
        {
            _createdAnswer = num1 + num2 + extraNumber;
            return  num1 + " + " + num2 + " + " + extraNumber + " = ";
        }
        else {
            _createdAnswer = num1 - num2 + extraNumber;
            return num1 + " - " + num2 + " + " + extraNumber + " = ";
        }
    }

    // Use this for initialization
    void Start () {
        AnswerText.onEndEdit.AddListener(value => { CheckInput(value); });
    }
	
    void OnEnable()
    {
        // A new question on every enable means reopening the gate never reuses the previous
        // answer.
        QuestionText.text = GenerateQuiz();
        AnswerText.text = string.Empty;
        // Passing true resets the field colours to white.
        MarkAsWrong(true);
    }

	public void CheckInput (string answer) {

        // An empty submission is ignored, so clearing the field does not count as a wrong answer.
        if (answer == string.Empty)
        {
            return;
        }

        int parsedAnswer;
        // Text that does not parse as an integer counts as wrong.
        bool isAnswerCorrect = int.TryParse(answer, out parsedAnswer) && parsedAnswer == _createdAnswer ? true : false;

        Debug.Log("Answer is correct: " + isAnswerCorrect + " Expected: " + _createdAnswer + " got: " + answer);
        MarkAsWrong(isAnswerCorrect);
        UnityEngine.Analytics.Analytics.CustomEvent(isAnswerCorrect ? "ParentalGateSolved" : "Parental Gate before buy screen wrong answer");

        BillingControllerGO.ParentalGateSuccess(isAnswerCorrect);
    }

    /// <summary>
    /// The argument means the answer was correct: true paints white, false paints red.
    /// </summary>
    private void MarkAsWrong(bool wasCorrect)
    {
        ColorBlock block = AnswerText.colors;
        block.normalColor = wasCorrect ? Color.white : Color.red;
        block.highlightedColor = wasCorrect ? Color.white : Color.red;
        AnswerText.colors = block;
    }

    public void CloseQuiz()
    {
        // The next OnEnable generates a fresh question.
        gameObject.SetActive(false);
        UnityEngine.Analytics.Analytics.CustomEvent("ParentalGateCanceled");
    }
}
