/*
 * Shows an update prompt whose later button is visible only when the update is optional.
 */
using UnityEngine;

public class UpdateWindowGUI : Gui
{
    public bool optional;
    public GameObject updateButton;
    public GameObject laterButton;

    public override void show()
    {
        base.show();
        laterButton.SetActive(optional);
    }
}
