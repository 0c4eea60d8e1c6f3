/*
 * Base for windows. Showing and hiding act on the direct children, so the window object stays
 * findable. freeze and unfreeze switch every collider below, inactive ones included, and so block
 * or restore clicks without hiding anything.
 */
using UnityEngine;

public class Gui : MonoBehaviour
{
    public static string languageSheetGeneral = "General";

    protected virtual void Awake()
    {
    }

    public virtual void show()
    {
        foreach (Transform child in transform)
            child.gameObject.SetActive(true);
        // refresh runs after the children are active, so subclasses can set texts on visible
        // labels.
        refresh();
    }

    // The GUI's own object stays active, so GameObject.Find still finds it
    public virtual void hide()
    {
        foreach (Transform child in transform)
            child.gameObject.SetActive(false);
    }

    public virtual void freeze()
    {
        foreach (Collider c in GetComponentsInChildren<Collider>(true))
            c.enabled = false;
    }

    public virtual void unfreeze()
    {
        foreach (Collider c in GetComponentsInChildren<Collider>(true))
            c.enabled = true;
    }

    public virtual void refresh()
    {
    }

    public T getComponentInChildren<T>(string name) where T : Component
    {
        // Returns null when no child has that name or when that child lacks a T component.
        Transform t = transform.FindChildByName(name);
        return t == null ? null : t.GetComponent<T>();
    }
}
