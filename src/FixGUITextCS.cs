using UnityEngine;

using ArabicSupport;

public class FixGUITextCS : MonoBehaviour
{
    public string text; //Enter your text
    public bool tashkeel = true; //Enable correct display of tashkeel.
    public bool hinduNumbers = true; //Convert English numbers to Hindu numbers.

    void Start()
    {
        //Make your changes here
        gameObject.guiText.text = ArabicFixer.Fix(text, tashkeel, hinduNumbers);
    }

    void Update()
    {
    }
}
