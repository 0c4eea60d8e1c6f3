/*
 * When its object receives OnClick, it calls the method named message on target through
 * SendMessage. The activities fill both fields when they wire their windows.
 */
using UnityEngine;

public class ButtonSendMessage : MonoBehaviour
{
    public GameObject target;
    public string message;

    void OnClick()
    {
        target.SendMessage(message);
    }
}
