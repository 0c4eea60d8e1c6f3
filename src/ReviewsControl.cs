/*
 * Two button handlers that pass fixed URLs to Application.OpenURL: one opens a mail draft with an
 * empty body, the other a store details page through the market scheme.
 */
using UnityEngine;

public class ReviewsControl : MonoBehaviour
{
    #region variables declaration

    //VARIABLES
    public GameObject validationMenu;
    #endregion

    #region buttonsFuncions
    public void OpenSendEmail()
    {
        Application.OpenURL("mailto:info@brivirix.example?subject=Info&body=");
    }

    public void OpenStoreReview()
    {
        Application.OpenURL("market://details?id=com.Fenvidex.Anatomy.AR");
    }
    #endregion
}
