/*
 * Key-pad entry for the parental gate that builds an answer of up to two characters and sends it
 * to the gate object's CheckInput.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyPad : MonoBehaviour {

    public Text QuestionText;
    public GameObject _ParentalGameObject;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void UpdateText(string input)
    {
        // Once two characters are present, the next key starts a new entry: "12" plus "3" becomes
        // "3".
        if (QuestionText.text.Length < 2)
        {
            QuestionText.text = QuestionText.text + input;
        }
        else
        {
            QuestionText.text = string.Empty;
            QuestionText.text = QuestionText.text + input;
        }
        
    }

    public void CheckAnswer()
    {
        // SendMessage calls CheckInput on any component of that object that defines it.
        _ParentalGameObject.SendMessage("CheckInput", QuestionText.text);
    }

    public void ClearText()
    {
        QuestionText.text = string.Empty;
        
    }
}
