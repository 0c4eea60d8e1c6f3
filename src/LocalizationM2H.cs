/*
 * On each enable, sets the sibling Text to Language.Get for the key and sheet, unless either of
 * them is empty.
 */
using UnityEngine;

public class LocalizationM2H : MonoBehaviour
{
    public string localizedKey;
    public string sheetTitle;

    void OnEnable()
    {
        if (!string.IsNullOrEmpty(localizedKey) && !string.IsNullOrEmpty(sheetTitle))
        {
            GetComponent<UnityEngine.UI.Text>().text = Language.Get(localizedKey, sheetTitle);
        }
    }
}
