/*
 * Groups scene objects under one anatomy system value: each object is added at most once, the
 * group is switched on or off together, and names are searched in the objects and their
 * descendants.
 */
using System.Collections.Generic;
using UnityEngine;

public class VSU
{
    public AnatomySharedData.TYPE_SYSTEM System { get; set; }
    public List<GameObject> ListGameObjects { get; private set; }

    public VSU(AnatomySharedData.TYPE_SYSTEM system)
    {
        System = system;
        ListGameObjects = new List<GameObject>();
    }

    public void addGameObjectToList(GameObject go)
    {
        if (!ListGameObjects.Contains(go))
        {
            ListGameObjects.Add(go);
        }
    }

    public void cleanObjects()
    {
        // Objects are hidden before the list is emptied, so cleared objects stay inactive.
        enableObjects(false);
        ListGameObjects.Clear();
    }

    public void enableObjects(bool enable)
    {
        foreach (GameObject go in ListGameObjects)
        {
            go.SetActive(enable);
        }
    }

    public GameObject findObjInList(string name)
    {
        foreach (GameObject go in ListGameObjects)
        {
            if (go.name == name)
            {
                return go;
            }
            // An object's own name is checked before its descendants, so a deep child of an
            // earlier object wins over a later object.
            Transform child = go.transform.FindChildByName(name);
            if (child != null)
            {
                return child.gameObject;
            }
        }
        return null;
    }
}
