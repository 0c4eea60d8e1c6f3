using UnityEngine;

using ArabicSupport;

public class Fix3dTextCS : MonoBehaviour
{
    public string text; //Enter your text
    public bool tashkeel = true; //Enable correct display of tashkeel.
    public bool hinduNumbers = true; //Convert English numbers to Hindu numbers.

    void Start()
    {
        //Make your changes here
        gameObject.GetComponent<TextMesh>().text = ArabicFixer.Fix(text, tashkeel, hinduNumbers);
    }

    void Update()
    {
    }
}
