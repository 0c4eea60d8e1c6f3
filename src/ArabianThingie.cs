/*
 * Passes text through ArabicFixer only while the current language is "AR". It works either as a
 * static helper or in place on the UILabel of the same object, which ForceFix requires.
 */
using UnityEngine;
using ArabicSupport;

public class ArabianThingie : MonoBehaviour
{
    public static string Fix(string text)
    {
        return AppPlayerPrefs.language == "AR" ? ArabicFixer.Fix(text) : text;
    }

    public void ForceFix()
    {
        UILabel label = GetComponent<UILabel>();
        label.text = Fix(label.text);
    }
}
