/*
 * Drives a panel of game covers. Start hides every cover icon that has no Android link and narrows
 * the icon's parent. ClickOnIcon matches the pressed button's name to a cover and opens that
 * cover's Android link. The other buttons open a website or a mail draft with a click sound, and
 * GoToCover closes the panel by deactivating this object. OnEnable resets a frame counter, which
 * Update then raises to CloseChangeScreen plus one and leaves there.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoreGames : MonoBehaviour
{
    #region variables declaration

    //UI REFERENCES
    public GameObject validationMenu;
    /// <summary>
    /// Matched to buttons by imageName in ClickOnIcon; an entry's icon is dereferenced in Start
    /// whenever its androidLink is empty.
    /// </summary>
    public coversData[] covers;

    private int updateCounter;
    private int CloseChangeScreen = 2;
    List<coversData> coversForCurrentDevice = new List<coversData>();
    [System.Serializable]
    public class coversData
    {
        public string imageName;
        public string iosLink;
        public string androidLink;
        public string otherLink;
        public GameObject icon;
    }

    #endregion

    #region initializations

    void Start()
    {
        for (int i = 0; i < covers.Length; i++)
        {
            if (string.IsNullOrEmpty(covers[i].androidLink))
            {
                covers[i].icon.SetActive(false);
                // Each hidden icon takes 380 from its parent's width; two hidden icons under one
                // parent cut 760, and y is kept.
                covers[i].icon.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(covers[i].icon.transform.parent.GetComponent<RectTransform>().sizeDelta.x - 380, covers[i].icon.transform.parent.GetComponent<RectTransform>().sizeDelta.y);
            }
        }

    }
    void OnEnable()
    {
        updateCounter = 0;
    }

    #endregion

    #region Update
    void Update()
    {
        // Counts 0, 1, 2, then one more step to 3; after that neither branch runs until OnEnable
        // resets the counter.
        if (updateCounter < CloseChangeScreen)
        { updateCounter++; }
        else if (updateCounter == CloseChangeScreen)
        {
            updateCounter++;
        }
    }

    #endregion

    #region Open Validation Menu
    public void OpenValidationMenuForURL(string destinationString)
    {
        Application.OpenURL(destinationString);
    }

    #endregion

    #region MenuValidation buttons options

    public void ClickOnIcon(GameObject buttonObject)
    {
        for (int i = 0; i < covers.Length; i++)
        {
            // Every cover whose imageName equals the button object's name plays the sound and
            // opens its Android link; when nothing matches, nothing happens.
            if (covers[i].imageName == buttonObject.name)
            {
                SoundManagerActivity.instance.PlaySound(SoundManagerActivity.button, 0, false, 1f);
                OpenValidationMenuForURL(covers[i].androidLink);
            }
        }
    }

    public void OpenBriviRixWebsite()
    {
        SoundManagerActivity.instance.PlaySound(SoundManagerActivity.button, 0, false, 1f);
        Application.OpenURL("http://brivirix.example");
    }
    public void OpenSendEmail()
    {
        SoundManagerActivity.instance.PlaySound(SoundManagerActivity.button, 0, false, 1f);
        Application.OpenURL("mailto:info@brivirix.example?subject=Info&body=EmailBody");
    }
    public void GoToCover()
    {
        gameObject.SetActive(false);
        SoundManagerActivity.instance.PlaySound(SoundManagerActivity.back, 0, false, 1f);
    }

    #endregion
}
