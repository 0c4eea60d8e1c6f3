/*
 * Controls which anatomy models the 3D viewer shows. loadMainSystem is the entry point: it picks a
 * skin for the sex and language, clears the previous VSU containers and puts the chosen system
 * group into mainSystem. It then binds that group's children to the MBU entries from
 * MainActivity's managerMBUs, builds VSU entries for the systems AnatomySharedData links to it,
 * moves objNull to that system's anchor, resets the camera, hides the linked systems and binds the
 * shared teeth, mouth and vessel groups. A shared group stays visible only while one of its owner
 * system groups is active, and the show and hide calls re-run that check through
 * manageCommon_groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Visor_Manager : MonoBehaviour
{
    public GameObject BodySystem;
    /// <summary>
    /// Marker moved onto the chosen system's anchor in loadMainSystem; nullReproductive serves both
    /// reproductive systems.
    /// </summary>
    public GameObject objNull;
    public Transform nullRespiratory;
    public Transform nullDigestive;
    public Transform nullSkeletal;
    public Transform nullMuscular;
    public Transform nullCirculation;
    public Transform nullExcretory;
    public Transform nullNervous;
    public Transform nullReproductive;

    /// <summary>
    /// Holds the selected system's group. It is created in Start, so loadMainSystem and the public
    /// show and hide calls need Start to have run first.
    /// </summary>
    private VSU mainSystem;
    /// <summary>
    /// Filled with the children of the four shared groups by createCommon_groups, which appends to
    /// it on every load.
    /// </summary>
    private VSU common_groups;
    /// <summary>
    /// One VSU per linked system other than the main one; its entries are cleaned and the list is
    /// replaced on each load.
    /// </summary>
    private List<VSU> listLinkedSystems;

    //Skins
    public GameObject skin_girl;
    public GameObject skin_boy;
    public GameObject skin_girl_neutral;

    public GameObject skin_boy_neutral;
    /// <summary>
    /// Hair and body of the active skin, exposed through Skin_hair and Skin_body; the neutral skins
    /// set hair to null.
    /// </summary>
    private GameObject skin_hair;
    private GameObject skin_body;

    //Main systems
    public GameObject digestive_system_group;
    public GameObject respiratory_system_group;
    public GameObject skeletal_system_group;
    public GameObject muscular_system_group;
    public GameObject circulatory_system_group;
    public GameObject excretory_system_group;
    /// <summary>
    /// Three urethra variants under the excretory group, cached by name in Awake; switchUrethra
    /// renames them so that only the shown one carries the name "urethra".
    /// </summary>
    private GameObject excretory_urethra_girl;
    private GameObject excretory_urethra_boy;
    private GameObject excretory_urethra_neutral_boy;

    public GameObject central_nervous_system_group;
    public GameObject reproductive_boy_system_group;
    public GameObject reproductive_girl_system_group;

    /// <summary>
    /// Shared groups: their visibility is set by manageCommon_groups from the owner arrays below
    /// rather than by any single system.
    /// </summary>
    public GameObject teeth_group;
    public GameObject mouth_group;
    public GameObject pulmonary_veins_arteries;
    public GameObject renal_veins_arteries;

    /// <summary>
    /// Animated copies swapped with the static groups by SwitchTeeth, SwitchMouth and
    /// SwitchCirculation.
    /// </summary>
    public GameObject teeth_group_anim;
    public GameObject mouth_group_anim;

    public GameObject circulation_group_anim;

    /// <summary>
    /// Owner lists for the shared groups, filled in Awake; their sizes of 2, 3, 2 and 2 must match
    /// the assignments made there.
    /// </summary>
    private GameObject[] mouth_common_group = new GameObject[2];
    private GameObject[] teeth_common_group = new GameObject[3];
    private GameObject[] pulmonary_veins_common_group = new GameObject[2];
    private GameObject[] renal_veins_common_group = new GameObject[2];

    public GameObject Skin_hair
    {
        get { return skin_hair; }
    }

    public GameObject Skin_body
    {
        get { return skin_body; }
    }

    /// <summary>
    /// Runs before Start and caches children by name. A missing "hair" or "body" child makes
    /// FindChild return null, and the .gameObject access then throws. The skin references point at
    /// the girl skin until SwitchSkin chooses another.
    /// </summary>
    void Awake()
    {
        skin_hair = skin_girl.transform.FindChild("hair").gameObject;
        skin_body = skin_girl.transform.FindChild("body").gameObject;

        excretory_urethra_girl = excretory_system_group.transform.FindChildByName("urethra_1").gameObject;
        excretory_urethra_boy = excretory_system_group.transform.FindChildByName("urethra_2").gameObject;
        excretory_urethra_neutral_boy = excretory_system_group.transform.FindChildByName("urethra_3").gameObject;

        // Teeth are owned by the digestive, respiratory and skeletal groups; the mouth by
        // digestive and respiratory; pulmonary vessels by respiratory and circulatory; renal
        // vessels by excretory and circulatory.
        mouth_common_group[0] = digestive_system_group;
        mouth_common_group[1] = respiratory_system_group;

        teeth_common_group[0] = digestive_system_group;
        teeth_common_group[1] = respiratory_system_group;
        teeth_common_group[2] = skeletal_system_group;

        pulmonary_veins_common_group[0] = respiratory_system_group;
        pulmonary_veins_common_group[1] = circulatory_system_group;

        renal_veins_common_group[0] = excretory_system_group;
        renal_veins_common_group[1] = circulatory_system_group;
    }

    // Use this for initialization
    void Start()
    {
        // The type passed here for mainSystem is replaced on every loadMainSystem call;
        // common_groups keeps COMMON_GROUPS.
        mainSystem = new VSU(AnatomySharedData.TYPE_SYSTEM.DEFAULT);
        common_groups = new VSU(AnatomySharedData.TYPE_SYSTEM.COMMON_GROUPS);
        listLinkedSystems = new List<VSU>();
    }

    /// <summary>
    /// Order matters here. SwitchSkin sets AnatomySharedData.is_arabic, which the reproductive
    /// check below reads, and mainSystem.System must be set before createMainSystem switches on it.
    /// </summary>
    public void loadMainSystem(AnatomySharedData.TYPE_SYSTEM tSystem, bool isFemale = true)
    {
        SwitchSkin(isFemale);
        mainSystem.System = tSystem;

        // The old main and linked containers are cleaned before the list is replaced, so nothing
        // from the previous load stays referenced here.
        mainSystem.cleanObjects();
        for (int i = 0; i < listLinkedSystems.Count; i++)
        {
            listLinkedSystems[i].cleanObjects();
        }
        listLinkedSystems = new List<VSU>();

        // createMainSystem also refreshes the shared groups. showMainSystem then activates the
        // children that match an MBU.
        createMainSystem(isFemale);

        showMainSystem();

        if (tSystem == AnatomySharedData.TYPE_SYSTEM.REPRODUCTIVE_BOY_SYSTEM && AnatomySharedData.is_arabic)
        {
            // Index 0 is the boy reproductive group, the only object createMainSystem adds for
            // this type; a null result from FindChild for "penis_right" would throw.
            GameObject penis = mainSystem.ListGameObjects[0];
            if (penis != null)
            {
                penis.transform.FindChild("penis_right").gameObject.SetActive(false);
            }
        }

        // Each case adds a VSU for every linked system listed in AnatomySharedData and moves
        // objNull to that system's anchor; addLinkedList skips an entry equal to the main system.
        // An unmatched type changes neither.
        switch (tSystem)
        {
            case AnatomySharedData.TYPE_SYSTEM.DIGESTIVE_SYSTEM:
                for (int i = 0; i < AnatomySharedData.digestive_system_links.Length; i++)
                {
                    addLinkedList(AnatomySharedData.digestive_system_links[i], isFemale);
                }
                objNull.transform.position = nullDigestive.transform.position;
                break;
            case AnatomySharedData.TYPE_SYSTEM.RESPIRATORY_SYSTEM:
                for (int i = 0; i < AnatomySharedData.respiration_system_links.Length; i++)
                {
                    addLinkedList(AnatomySharedData.respiration_system_links[i], isFemale);
                }
                objNull.transform.position = nullRespiratory.transform.position;
                break;
            case AnatomySharedData.TYPE_SYSTEM.SKELETAL_SYSTEM:
                for (int i = 0; i < AnatomySharedData.skeletal_system_links.Length; i++)
                {
                    addLinkedList(AnatomySharedData.skeletal_system_links[i], isFemale);
                }
                objNull.transform.position = nullSkeletal.transform.position;
                break;
            case AnatomySharedData.TYPE_SYSTEM.MUSCULAR_SYSTEM:
                for (int i = 0; i < AnatomySharedData.muscular_system_links.Length; i++)
                {
                    addLinkedList(AnatomySharedData.muscular_system_links[i], isFemale);
                }
                objNull.transform.position = nullMuscular.transform.position;
                break;
            case AnatomySharedData.TYPE_SYSTEM.CIRCULATION_SYSTEM:
                for (int i = 0; i < AnatomySharedData.circulation_system_links.Length; i++)
                {
                    addLinkedList(AnatomySharedData.circulation_system_links[i], isFemale);
                }
                objNull.transform.position = nullCirculation.transform.position;
                break;
            case AnatomySharedData.TYPE_SYSTEM.CENTRAL_NERVOUS_SYSTEM:
                for (int i = 0; i < AnatomySharedData.nervous_system_links.Length; i++)
                {
                    addLinkedList(AnatomySharedData.nervous_system_links[i], isFemale);
                }
                objNull.transform.position = nullNervous.transform.position;
                break;
            case AnatomySharedData.TYPE_SYSTEM.EXCRETORY_SYSTEM:
                for (int i = 0; i < AnatomySharedData.excretor_system_links.Length; i++)
                {
                    addLinkedList(AnatomySharedData.excretor_system_links[i], isFemale);
                }
                objNull.transform.position = nullExcretory.transform.position;
                break;
            case AnatomySharedData.TYPE_SYSTEM.REPRODUCTIVE_BOY_SYSTEM:
                for (int i = 0; i < AnatomySharedData.reproductive_boy_system_links.Length; i++)
                {
                    addLinkedList(AnatomySharedData.reproductive_boy_system_links[i], isFemale);
                }
                objNull.transform.position = nullReproductive.transform.position;
                break;
            case AnatomySharedData.TYPE_SYSTEM.REPRODUCTIVE_GIRL_SYSTEM:
                for (int i = 0; i < AnatomySharedData.reproductive_girl_system_links.Length; i++)
                {
                    addLinkedList(AnatomySharedData.reproductive_girl_system_links[i], isFemale);
                }
                objNull.transform.position = nullReproductive.transform.position;
                break;
        }

        // After the camera reset and deselection, removeAllLinkedSystem disables every linked VSU
        // just built, so linked systems start hidden until addLinkedSystem enables them. Shared
        // groups are bound to their MBUs last.
        Visor3DActivity.getInstance().resetCamera();
        Visor3DActivity.getInstance().objectSelected = null;
        removeAllLinkedSystem();
        createCommon_groups();
    }

    /// <summary>
    /// Adds one group to mainSystem for each of the nine known system types, and nothing for any
    /// other type. The excretory case also picks the urethra for the sex, and the shared groups are
    /// then re-evaluated against the owners' current active state.
    /// </summary>
    private void createMainSystem(bool isFemale)
    {
        switch (mainSystem.System)
        {
            case AnatomySharedData.TYPE_SYSTEM.DIGESTIVE_SYSTEM:
                mainSystem.addGameObjectToList(digestive_system_group);
                break;
            case AnatomySharedData.TYPE_SYSTEM.RESPIRATORY_SYSTEM:
                mainSystem.addGameObjectToList(respiratory_system_group);
                break;
            case AnatomySharedData.TYPE_SYSTEM.SKELETAL_SYSTEM:
                mainSystem.addGameObjectToList(skeletal_system_group);
                break;
            case AnatomySharedData.TYPE_SYSTEM.MUSCULAR_SYSTEM:
                mainSystem.addGameObjectToList(muscular_system_group);
                break;
            case AnatomySharedData.TYPE_SYSTEM.CIRCULATION_SYSTEM:
                mainSystem.addGameObjectToList(circulatory_system_group);
                break;
            case AnatomySharedData.TYPE_SYSTEM.EXCRETORY_SYSTEM:
                mainSystem.addGameObjectToList(excretory_system_group);
                switchUrethra(isFemale);
                break;
            case AnatomySharedData.TYPE_SYSTEM.CENTRAL_NERVOUS_SYSTEM:
                mainSystem.addGameObjectToList(central_nervous_system_group);
                break;
            case AnatomySharedData.TYPE_SYSTEM.REPRODUCTIVE_BOY_SYSTEM:
                mainSystem.addGameObjectToList(reproductive_boy_system_group);
                break;
            case AnatomySharedData.TYPE_SYSTEM.REPRODUCTIVE_GIRL_SYSTEM:
                mainSystem.addGameObjectToList(reproductive_girl_system_group);
                break;
        }

        manageCommon_groups();
    }

    /// <summary>
    /// Looks up the main system's MBU array and binds it to the group's children; alignWithMBU
    /// skips everything when the lookup gives null.
    /// </summary>
    private void showMainSystem()
    {
        MBU[] listMBU = MainActivity.getInstance().managerMBUs.getSystemMBU(mainSystem.System);
        alignWithMBU(mainSystem.ListGameObjects, listMBU);
    }

    /// <summary>
    /// Gives the three objects distinct numbered names and hides them all, then shows the girl or
    /// boy variant and names it "urethra". The neutral variant is never shown by this method.
    /// </summary>
    private void switchUrethra(bool isFemale)
    {
        excretory_urethra_girl.name = "urethra_1";
        excretory_urethra_neutral_boy.name = "urethra_2";
        excretory_urethra_boy.name = "urethra_3";

        excretory_urethra_girl.SetActive(false);
        excretory_urethra_neutral_boy.SetActive(false);
        excretory_urethra_boy.SetActive(false);

        if (isFemale)
        {
            excretory_urethra_girl.SetActive(true);
            excretory_urethra_girl.name = "urethra";
            excretory_urethra_girl.SetActive(true);
        }
        else
        {
            excretory_urethra_boy.SetActive(true);
            excretory_urethra_boy.name = "urethra";
        }
    }

    /// <summary>
    /// Skips the type already held by mainSystem, so it is never duplicated as a link. Otherwise it
    /// builds a VSU holding the matching group, stores it and binds its children to that system's
    /// MBUs, which activates the matched children and the group. The excretory case also switches
    /// the urethra.
    /// </summary>
    private void addLinkedList(AnatomySharedData.TYPE_SYSTEM new_system, bool isFemale)
    {
        if (new_system != mainSystem.System)
        {
            VSU auxSystem = new VSU(new_system);
            switch (new_system)
            {
                case AnatomySharedData.TYPE_SYSTEM.DIGESTIVE_SYSTEM:
                    auxSystem.addGameObjectToList(digestive_system_group);
                    break;
                case AnatomySharedData.TYPE_SYSTEM.RESPIRATORY_SYSTEM:
                    auxSystem.addGameObjectToList(respiratory_system_group);
                    break;
                case AnatomySharedData.TYPE_SYSTEM.SKELETAL_SYSTEM:
                    auxSystem.addGameObjectToList(skeletal_system_group);
                    break;
                case AnatomySharedData.TYPE_SYSTEM.MUSCULAR_SYSTEM:
                    auxSystem.addGameObjectToList(muscular_system_group);
                    break;
                case AnatomySharedData.TYPE_SYSTEM.CIRCULATION_SYSTEM:
                    auxSystem.addGameObjectToList(circulatory_system_group);
                    break;
                case AnatomySharedData.TYPE_SYSTEM.EXCRETORY_SYSTEM:
                    auxSystem.addGameObjectToList(excretory_system_group);
                    switchUrethra(isFemale);
                    break;
                case AnatomySharedData.TYPE_SYSTEM.CENTRAL_NERVOUS_SYSTEM:
                    auxSystem.addGameObjectToList(central_nervous_system_group);
                    break;
                case AnatomySharedData.TYPE_SYSTEM.REPRODUCTIVE_BOY_SYSTEM:
                    auxSystem.addGameObjectToList(reproductive_boy_system_group);
                    break;
                case AnatomySharedData.TYPE_SYSTEM.REPRODUCTIVE_GIRL_SYSTEM:
                    auxSystem.addGameObjectToList(reproductive_girl_system_group);
                    break;
            }
            listLinkedSystems.Add(auxSystem);

            MBU[] listMBU = MainActivity.getInstance().managerMBUs.getSystemMBU(auxSystem.System);
            alignWithMBU(auxSystem.ListGameObjects, listMBU);
        }
    }

    private void createCommon_groups()
    {
        // Uses the single common_groups MBU array from managerMBUs rather than a lookup per
        // system.
        MBU[] listMBU = MainActivity.getInstance().managerMBUs.common_groups;

        // Each direct child of the four shared groups is added to common_groups and bound to an
        // MBU; unlike alignWithMBU, no active state is changed here.
        foreach (Transform auxNChild in teeth_group.transform)
        {
            common_groups.addGameObjectToList(auxNChild.gameObject);
            linkCommon_groupsMBU(auxNChild.gameObject, listMBU);
        }

        foreach (Transform auxNChild in mouth_group.transform)
        {
            common_groups.addGameObjectToList(auxNChild.gameObject);
            linkCommon_groupsMBU(auxNChild.gameObject, listMBU);
        }

        foreach (Transform auxNChild in pulmonary_veins_arteries.transform)
        {
            common_groups.addGameObjectToList(auxNChild.gameObject);
            linkCommon_groupsMBU(auxNChild.gameObject, listMBU);
        }


        foreach (Transform auxNChild in renal_veins_arteries.transform)
        {
            common_groups.addGameObjectToList(auxNChild.gameObject);
            linkCommon_groupsMBU(auxNChild.gameObject, listMBU);
        }
    }

    /// <summary>
    /// Removes a side suffix, testing "_left" before "_right"; Replace drops every occurrence. For
    /// example, "canine_left" becomes "canine" with isLateralized true. Only the first MBU whose
    /// name matches exactly, with case, receives the object, and a name with no match stays
    /// unbound.
    /// </summary>
    private void linkCommon_groupsMBU(GameObject auxNChild, MBU[] listMbu)
    {
        string auxName = string.Empty;
        bool isLateralized = false;

        if (auxNChild.name.Contains("_left"))
        {
            auxName = auxNChild.name.Replace("_left", string.Empty);
            isLateralized = true;
        }
        else if (auxNChild.name.Contains("_right"))
        {
            auxName = auxNChild.name.Replace("_right", string.Empty);
            isLateralized = true;
        }
        else
        {
            auxName = auxNChild.name;
        }

        for (int i = 0; i < listMbu.Length; i++)
        {
            if (listMbu[i].name.Equals(auxName))
            {
                listMbu[i].setGO(auxNChild, isLateralized);
                break;
            }
        }
    }

    /// <summary>
    /// Returns the first top-level object of mainSystem whose name equals the argument exactly, or
    /// null when none does; children are not searched.
    /// </summary>
    private GameObject findGameObjectInMainSystem(string name)
    {
        GameObject rs = null;
        foreach (GameObject auxGameObj in mainSystem.ListGameObjects)
        {
            if (name.Equals(auxGameObj.name))
            {
                rs = auxGameObj;
                break;
            }
        }
        return rs;
    }

    /// <summary>
    /// For each direct child of each object, removes a side suffix as linkCommon_groupsMBU does and
    /// hands the child to the first MBU with the bare name. Example: children "lungs_left" and
    /// "lungs_right" both match an MBU named "lungs", each with isLateralized true, so setGO is
    /// called twice on that entry.
    /// </summary>
    private void alignWithMBU(List<GameObject> listGameObj, MBU[] listMbu)
    {
        // A null MBU array skips the whole pass and leaves every object as it was.
        if (listMbu != null)
        {
            foreach (GameObject auxGameObj in listGameObj)
            {
                bool isActiveGameObject = false;
                for (int i = 0; i < auxGameObj.transform.childCount; i++)
                {
                    // Only direct children are checked; deeper descendants are never bound here.
                    string auxGOChild = auxGameObj.transform.GetChild(i).name;
                    string auxName = string.Empty;
                    bool isLateralized = false;
                    if (auxGOChild.Contains("_left"))
                    {
                        auxName = auxGOChild.Replace("_left", string.Empty);
                        isLateralized = true;
                    }
                    else if (auxGOChild.Contains("_right"))
                    {
                        auxName = auxGOChild.Replace("_right", string.Empty);
                        isLateralized = true;
                    }
                    else
                    {
                        auxName = auxGOChild;
                    }

                    bool hasRelation = false;
                    for (int j = 0; j < listMbu.Length; j++)
                    {
                        if (listMbu[j].name.Equals(auxName))
                        {
                            hasRelation = true;
                            listMbu[j].setGO(auxGameObj.transform.GetChild(i).gameObject, isLateralized);
                            break;
                        }
                    }


                    // Unmatched children are not deactivated, so this pass never hides anything.
                    // The parent is activated once at least one child matched.
                    if (hasRelation)
                    {
                        isActiveGameObject = true;
                        auxGameObj.transform.GetChild(i).gameObject.SetActive(true);
                    }
                }

                if (isActiveGameObject)
                {
                    auxGameObj.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Shows or hides every object of the main system. Hiding also hides all linked systems, while
    /// showing leaves them as they are. The shared groups are re-checked afterwards because their
    /// owners' activeInHierarchy has just changed.
    /// </summary>
    public void activeSystem(bool active)
    {
        foreach (GameObject obj in mainSystem.ListGameObjects)
        {
            obj.SetActive(active);
        }
        if (!active)
        {
            removeAllLinkedSystem();
        }
        manageCommon_groups();
    }

    /// <summary>
    /// Enables each linked VSU of the given type. A type not built by the last loadMainSystem, or
    /// the main system's own type, matches nothing and only refreshes the shared groups.
    /// </summary>
    public void addLinkedSystem(AnatomySharedData.TYPE_SYSTEM tSystem)
    {
        for (int i = 0; i < listLinkedSystems.Count; i++)
        {
            if (listLinkedSystems[i].System == tSystem)
            {
                listLinkedSystems[i].enableObjects(true);
            }
        }

        manageCommon_groups();
    }

    /// <summary>
    /// For each shared group, sets it active when any owner is activeInHierarchy and inactive
    /// otherwise. Example: with only the skeletal group active, teeth stay on while the mouth,
    /// pulmonary and renal groups go off. activeInHierarchy also depends on parents, so an owner
    /// under an inactive parent counts as off.
    /// </summary>
    public void manageCommon_groups()
    {
        bool is_enabled = false;
        for (int i = 0; i < mouth_common_group.Length; i++)
        {
            if (mouth_common_group[i].activeInHierarchy == true)
            {
                is_enabled = true;
                break;
            }
        }

        mouth_group.SetActive(is_enabled);


        is_enabled = false;
        for (int i = 0; i < teeth_common_group.Length; i++)
        {
            if (teeth_common_group[i].activeInHierarchy == true)
            {
                is_enabled = true;
                break;
            }
        }
        teeth_group.SetActive(is_enabled);

        is_enabled = false;
        for (int i = 0; i < pulmonary_veins_common_group.Length; i++)
        {
            if (pulmonary_veins_common_group[i].activeInHierarchy == true)
            {
                is_enabled = true;
                break;
            }
        }
        pulmonary_veins_arteries.SetActive(is_enabled);


        is_enabled = false;
        for (int i = 0; i < renal_veins_common_group.Length; i++)
        {
            if (renal_veins_common_group[i].activeInHierarchy == true)
            {
                is_enabled = true;
                break;
            }
        }
        renal_veins_arteries.SetActive(is_enabled);
    }

    /// <summary>
    /// Mirror of addLinkedSystem: disables the linked VSUs of that type, then re-checks the shared
    /// groups. For example, hiding a circulatory link also hides the renal vessels unless the
    /// excretory group is active.
    /// </summary>
    public void removeLinkedSystem(AnatomySharedData.TYPE_SYSTEM tSystem)
    {
        for (int i = 0; i < listLinkedSystems.Count; i++)
        {
            if (listLinkedSystems[i].System == tSystem)
            {
                listLinkedSystems[i].enableObjects(false);
            }
        }

        manageCommon_groups();
    }

    /// <summary>
    /// Disables every linked VSU and leaves the main system untouched.
    /// </summary>
    public void removeAllLinkedSystem()
    {
        for (int i = 0; i < listLinkedSystems.Count; i++)
        {
            listLinkedSystems[i].enableObjects(false);
        }
        manageCommon_groups();
    }

    /// <summary>
    /// Hides the "penis_right" object found in mainSystem when the stored language is "AR"; it
    /// reads AppPlayerPrefs directly instead of is_arabic.
    /// </summary>
    public void SwitchArabicBoy()
    {
        if (AppPlayerPrefs.language == "AR")
        {
            GameObject penis = mainSystem.findObjInList("penis_right");
            penis.SetActive(false);
        }
    }

    /// <summary>
    /// Recomputes AnatomySharedData.is_arabic from AppPlayerPrefs.language on each call, then
    /// leaves exactly one of the four skins active: girl or boy, in the neutral form when the
    /// language is "AR". Skin_hair and Skin_body follow the new skin, and a neutral skin sets hair
    /// to null, so users of Skin_hair must allow null.
    /// </summary>
    public void SwitchSkin(bool isFemale)
    {
        var is_ar = false;
        AnatomySharedData.is_arabic = false;
        if (AppPlayerPrefs.language == "AR")
        {
            AnatomySharedData.is_arabic = true;
            is_ar = true;
        }
        if (isFemale)
        {
            skin_boy.SetActive(false);
            skin_boy_neutral.SetActive(false);
            if (is_ar)
            {
                skin_girl.SetActive(false);
                skin_girl_neutral.SetActive(true);
                skin_hair = null;
                skin_body = skin_girl_neutral.transform.FindChild("body_neutral").gameObject;
            }
            else
            {
                skin_girl.SetActive(true);
                skin_girl_neutral.SetActive(false);
                skin_hair = skin_girl.transform.FindChild("hair").gameObject;
                skin_body = skin_girl.transform.FindChild("body").gameObject;
            }
        }
        else
        {
            skin_girl.SetActive(false);
            skin_girl_neutral.SetActive(false);
            if (is_ar)
            {
                skin_boy.SetActive(false);
                skin_boy_neutral.SetActive(true);
                skin_hair = null;
                skin_body = skin_boy_neutral.transform.FindChild("body_boy_neutral").gameObject;
            }
            else
            {
                skin_boy.SetActive(true);
                skin_boy_neutral.SetActive(false);
                skin_hair = skin_boy.transform.FindChild("hair").gameObject;
                skin_body = skin_boy.transform.FindChild("body_boy").gameObject;
            }
        }
    }

    public GameObject FindObjectInMainSystem(string nameObj)
    {
        return mainSystem.findObjInList(nameObj);
    }

    /// <summary>
    /// Makes exactly one of the static and animated mouth active. A later manageCommon_groups call
    /// sets mouth_group again from its owners without touching the animated copy.
    /// </summary>
    public void SwitchMouth(bool isAnim)
    {
        if (isAnim)
        {
            mouth_group.SetActive(false);
            mouth_group_anim.SetActive(true);
        }
        else
        {
            mouth_group.SetActive(true);
            mouth_group_anim.SetActive(false);
        }
    }

    /// <summary>
    /// Same swap for the teeth; manageCommon_groups can later re-set teeth_group from its three
    /// owners.
    /// </summary>
    public void SwitchTeeth(bool isAnim)
    {
        if (isAnim)
        {
            teeth_group.SetActive(false);
            teeth_group_anim.SetActive(true);
        }
        else
        {
            teeth_group.SetActive(true);
            teeth_group_anim.SetActive(false);
        }
    }

    /// <summary>
    /// The animation replaces both the circulatory group and the renal vessels, while the pulmonary
    /// vessels are left alone. With circulatory off, a later manageCommon_groups keeps the renal
    /// vessels on only if the excretory group is active.
    /// </summary>
    public void SwitchCirculation(bool isAnim)
    {
        if (isAnim)
        {
            circulation_group_anim.SetActive(true);
            circulatory_system_group.SetActive(false);
            renal_veins_arteries.SetActive(false);
        }
        else
        {
            circulation_group_anim.SetActive(false);
            circulatory_system_group.SetActive(true);
            renal_veins_arteries.SetActive(true);
        }
    }

    /// <summary>
    /// Lungs: Lungs_left/right and Pleura_left/right
    /// </summary>
    public void SwitchLungs(bool enable)
    {
        // FindChild searches only direct children of the respiratory group, and each result is
        // dereferenced, so all four names must exist there.
        respiratory_system_group.transform.FindChild("lungs_left").gameObject.SetActive(enable);
        respiratory_system_group.transform.FindChild("lungs_right").gameObject.SetActive(enable);
        respiratory_system_group.transform.FindChild("pleura_left").gameObject.SetActive(enable);
        respiratory_system_group.transform.FindChild("pleura_right").gameObject.SetActive(enable);

    }

    /// <summary>
    /// Showing isolates the esophagus: the digestive group is turned on and every other direct
    /// child is hidden. Hiding first re-enables all the children, then turns the group off. Neither
    /// branch calls manageCommon_groups, so mouth and teeth keep their state until a call that
    /// does.
    /// </summary>
    public void showEsophagus(bool show)
    {
        if (show)
        {
            digestive_system_group.SetActive(true);
            for (int i = 0; i < digestive_system_group.transform.childCount; i++)
            {
                GameObject child = digestive_system_group.transform.GetChild(i).gameObject;
                if (child.name == "esophagus")
                {
                    child.SetActive(true);
                }
                else
                {
                    child.SetActive(false);
                }
            }
        }
        else
        {
            for (int i = 0; i < digestive_system_group.transform.childCount; i++)
            {
                GameObject child = digestive_system_group.transform.GetChild(i).gameObject;
                child.SetActive(true);
            }
            digestive_system_group.SetActive(false);
        }
    }

    /// <summary>
    /// Toggles only the left lung and left pleura through FindChildByName; unlike SwitchLungs, the
    /// right side is left as is.
    /// </summary>
    public void showPleura(bool show)
    {
        if (show)
        {
            respiratory_system_group.transform.FindChildByName("lungs_left").gameObject.SetActive(true);
            respiratory_system_group.transform.FindChildByName("pleura_left").gameObject.SetActive(true);

        }
        else
        {
            respiratory_system_group.transform.FindChildByName("lungs_left").gameObject.SetActive(false);
            respiratory_system_group.transform.FindChildByName("pleura_left").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Toggles both kidneys together; the group's own active state and the chosen urethra are left
    /// unchanged.
    /// </summary>
    public void showKidneyExcretory(bool show)
    {
        if (show)
        {
            excretory_system_group.transform.FindChildByName("kidney_left").gameObject.SetActive(true);
            excretory_system_group.transform.FindChildByName("kidney_right").gameObject.SetActive(true);
        }
        else
        {
            excretory_system_group.transform.FindChildByName("kidney_left").gameObject.SetActive(false);
            excretory_system_group.transform.FindChildByName("kidney_right").gameObject.SetActive(false);
        }
    }
}
