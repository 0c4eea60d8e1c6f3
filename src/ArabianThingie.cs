using UnityEngine;
using ArabicSupport;

public class ArabianThingie : MonoBehaviour
{
    public void ForceFix()
    {
        if (AppPlayerPrefs.language == "AR")
        {
            UILabel label = GetComponent<UILabel>();
            label.text = ArabicFixer.Fix(label.text);
        }
    }
}
