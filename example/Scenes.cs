/*
 * Builds the objects the scripts expect, by name and wiring, since the launcher and main scenes
 * have no art. Register hands Host one builder per scene index, and Program.Main calls it before
 * Host.LoadScene(0). Each builder creates root objects with add, fills the public fields of each
 * window or manager with children made by add, button and label, and deactivates the children of
 * every window so that it starts hidden. The scripts then find these objects again through
 * GameObject.Find and name lookups such as "AlertText", "CardButton" or "MainToolbarGUI", so
 * renaming an object here breaks the script that looks for it.
 */
using System;
using UnityEngine;
using Vuforia;

// Unity's part: the two scenes the scripts expect, objects named and wired as the scripts find them.
// The art is missing: models are empty objects.
public static class Scenes
{
    /// <summary>
    /// Program.Show goes through these names in this order and prints each window it finds that has
    /// at least one active child, with its visible label texts. A window left out of this list
    /// never appears on the text screen, even when it is shown.
    /// </summary>
    public static readonly string[] windows = { "LoadingWindowGUI", "UpdateWindowGUI", "KeyCodeWindowGUI", "MainToolbarGUI", "OptionsGUI",
        "AlertWindowGUI", "AlertWindowTabletGUI", "PopupGUI", "ClickPlayGUI" };

    /// <summary>
    /// Index 0, the launcher, is the scene Program.Main loads first. Index 1 builds the main scene
    /// with the activities, the toolbar and the body models.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene(0, BuildLauncher);
        Host.RegisterScene(1, BuildMain);
    }

    /// <summary>
    /// Creates a named object with the given components. With a null parent the object stays at the
    /// root, which is where the scripts look up windows and managers by name with GameObject.Find.
    /// </summary>
    static GameObject add(string name, GameObject parent, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>
    /// A clickable button: the sender component that takes the click, a sprite, and a BoxCollider
    /// so it can be hit. It always gets a child named "Label" as its first child, and callers rely
    /// on that when they take transform.GetChild(0) as the button's text.
    /// </summary>
    static GameObject button(string name, GameObject parent, Type sender)
    {
        GameObject go = add(name, parent, sender, typeof(UISprite), typeof(BoxCollider));
        add("Label", go, typeof(UILabel));
        return go;
    }

    static UILabel label(string name, GameObject parent) { return add(name, parent, typeof(UILabel)).GetComponent<UILabel>(); }

    /// <summary>
    /// Deactivates only the direct children and leaves the window object itself active, so
    /// GameObject.Find still reaches it and Gui.show can turn the children back on. For example,
    /// UpdateWindowGUI's two buttons start inactive, so Program.Show skips that window until it is
    /// shown.
    /// </summary>
    static void hideChildren(GameObject window)
    {
        foreach (Transform child in window.transform) child.gameObject.SetActive(false);
    }

    /// <summary>
    /// Scene 0: a UI root with its camera, and CommonData filled with the app id, name, version,
    /// three languages and a 144x144 icon. It also holds the launcher scripts and three windows
    /// (loading, update and key code) whose fields are wired to their own children.
    /// </summary>
    public static void BuildLauncher()
    {
        add("Camera", add("UI Root", null), typeof(Camera), typeof(UICamera));

        CommonData data = add("CommonData", null, typeof(CommonData)).GetComponent<CommonData>();
        data.ApplicationID = 1;
        data.ApplicationName = "Example App";
        data.CurrentVersion = "1.1.0";
        data.availableLanguages = new[] { AppPlayerPrefs.Languages.EN, AppPlayerPrefs.Languages.ES, AppPlayerPrefs.Languages.AR };
        data.icon144x = new Texture2D(144, 144);

        add("Launcher_PreloadAd", null, typeof(Launcher_PreloadAd));
        add("LightLauncherGUIController", null, typeof(LightLauncherGUIController));

        GameObject loading = add("LoadingWindowGUI", null, typeof(LoadingWindowGUI));
        add("Icon", loading, typeof(UISprite), typeof(LoadImageRotation));
        hideChildren(loading);

        UpdateWindowGUI update = add("UpdateWindowGUI", null, typeof(UpdateWindowGUI)).GetComponent<UpdateWindowGUI>();
        update.updateButton = button("UpdateButton", update.gameObject, typeof(ButtonSendMessage));
        update.laterButton = button("LaterButton", update.gameObject, typeof(ButtonSendMessage));
        hideChildren(update.gameObject);

        KeyCodeWindowGUI key = add("KeyCodeWindowGUI", null, typeof(KeyCodeWindowGUI)).GetComponent<KeyCodeWindowGUI>();
        GameObject window = key.gameObject;
        key.titleGame = label("Title", window);
        key.uitexture = add("Icon", window, typeof(UITexture)).GetComponent<UITexture>();
        key.keyCodeInput = add("KeyCodeInput", window, typeof(UIInput), typeof(BoxCollider)).GetComponent<UIInput>();
        key.keyCodeInput.label = label("Label", key.keyCodeInput.gameObject);
        // Only the label of EnterButton is kept. GetChild(0) is the "Label" child that button()
        // added.
        key.enterButtonLabel = button("EnterButton", window, typeof(ButtonSendMessage)).transform.GetChild(0).GetComponent<UILabel>();
        // The description label also carries ArabianThingie, whose ForceFix rewrites this same
        // label's text when the language is Arabic.
        key.licenseTextDesc = add("Description", window, typeof(UILabel), typeof(ArabianThingie)).GetComponent<UILabel>();
        key.languageLabel = label("LanguageLabel", window);
        key.languagePopUpList = add("LanguageList", window, typeof(UIPopupList), typeof(BoxCollider)).GetComponent<UIPopupList>();
        key.buttonContactUs = button("ContactButton", window, typeof(ButtonSendMessage)).GetComponent<ButtonSendMessage>();
        key.labelLink = label("LinkLabel", window);
        key.popUp = add("PopUpSprite", window, typeof(UISprite));
        key.popUpTitle = label("PopUpTitle", key.popUp);
        key.popUpButton = button("PopUpButtonSprite", key.popUp, typeof(ButtonSendMessage)).transform.GetChild(0).GetComponent<UILabel>();
        hideChildren(window);
    }

    /// <summary>
    /// Scene 1 holds MainActivity, the toolbar, the options panel, two alert windows, the popup and
    /// click-to-play windows, the 3D camera, the AR objects and the body models. MainActivity.Awake
    /// finds "MainToolbarGUI" by name.
    /// </summary>
    public static void BuildMain()
    {
        add("MainActivity", null, typeof(MainActivity));

        MainToolbarGUI toolbar = add("MainToolbarGUI", null, typeof(MainToolbarGUI)).GetComponent<MainToolbarGUI>();
        toolbar.button_1 = button("LearnButton", toolbar.gameObject, typeof(UIButtonMessage));
        ButtonToolbar learn = toolbar.button_1.AddComponent<ButtonToolbar>();
        // Text takes the learn button's "Label" child. That child is still child 0, because
        // APRENDE_Icon is only added afterwards as the second child.
        learn.Text = toolbar.button_1.transform.GetChild(0).gameObject;
        learn.pressed = new Color(0.2f, 0.6f, 1f);
        add("APRENDE_Icon", toolbar.button_1, typeof(UISprite));
        toolbar.button_options = button("OptionsButton", toolbar.gameObject, typeof(UIButtonMessage));
        toolbar.button_quit = button("QuitButton", toolbar.gameObject, typeof(UIButtonMessage));

        // The panel's own UISprite serves as its background, so background and window are the same
        // object.
        OptionsGUI options = add("OptionsGUI", null, typeof(OptionsGUI), typeof(UISprite)).GetComponent<OptionsGUI>();
        GameObject o = options.gameObject;
        options.background = o.GetComponent<UISprite>();
        options.headerBox = add("Header", o, typeof(UISprite)).GetComponent<UISprite>();
        options.titleLabel = label("Title", options.headerBox.gameObject);
        options.soundLabel = label("SoundLabel", o);
        options.languageLabel = label("LanguageLabel", o);
        options.loadingLabel = label("LoadingLabel", o);
        options.toggleSound = add("SoundToggle", o, typeof(UIToggle), typeof(UISprite), typeof(BoxCollider)).GetComponent<UIToggle>();
        options.toggleSprite = options.toggleSound.GetComponent<UISprite>();
        options.toggleLabel = label("Label", options.toggleSound.gameObject);
        options.spanishButton = button("SpanishButton", o, typeof(ButtonSendMessage));
        options.englishButton = button("EnglishButton", o, typeof(ButtonSendMessage));
        options.arabicButton = button("ArabicButton", o, typeof(ButtonSendMessage));
        options.greekButton = button("GreekButton", o, typeof(ButtonSendMessage));
        options.portugueseBrButton = button("PortugueseBrButton", o, typeof(ButtonSendMessage));
        options.spanishSprite = add("SpanishSprite", options.spanishButton, typeof(UISprite)).GetComponent<UISprite>();
        options.englishSprite = add("EnglishSprite", options.englishButton, typeof(UISprite)).GetComponent<UISprite>();
        options.arabicBackground = add("ArabicBackground", options.arabicButton, typeof(UISprite)).GetComponent<UISprite>();
        options.greekSprite = add("GreekSprite", options.greekButton, typeof(UISprite)).GetComponent<UISprite>();
        options.portugueseBrSprite = add("PortugueseBrSprite", options.portugueseBrButton, typeof(UISprite)).GetComponent<UISprite>();
        options.icons = new[] { add("SoundIcon", o, typeof(UISprite)).GetComponent<UISprite>(), add("LanguageIcon", o, typeof(UISprite)).GetComponent<UISprite>() };

        // Both alert variants get the same layout. AlertWindowGUI.Awake looks up the child named
        // "AlertText", so the label below must keep that name.
        foreach (string name in new[] { "AlertWindowGUI", "AlertWindowTabletGUI" })
        {
            AlertWindowGUI alert = add(name, null, typeof(AlertWindowGUI)).GetComponent<AlertWindowGUI>();
            label("AlertText", alert.gameObject);
            alert.acceptButton = button("AcceptButton", alert.gameObject, typeof(ButtonSendMessage));
            alert.acceptText = alert.acceptButton.transform.GetChild(0).GetComponent<UILabel>();
            alert.cancelButton = button("CancelButton", alert.gameObject, typeof(ButtonSendMessage));
            alert.cancelText = alert.cancelButton.transform.GetChild(0).GetComponent<UILabel>();
            hideChildren(alert.gameObject);
        }

        // A plain Gui that only shows and hides its children. It holds a text label and one button
        // whose target is not set here.
        GameObject popup = add("PopupGUI", null, typeof(Gui));
        label("PopupText", popup);
        button("PopupButton", popup, typeof(ButtonSendMessage));
        hideChildren(popup);

        // ClickPlayActivity.Awake finds this window and its CardButton and UDTButton children by
        // name, and points them at cardSelected and udtSelected.
        GameObject clickPlay = add("ClickPlayGUI", null, typeof(Gui));
        button("CardButton", clickPlay, typeof(ButtonSendMessage));
        button("UDTButton", clickPlay, typeof(ButtonSendMessage));
        hideChildren(clickPlay);

        add("Visor3DCamera", null, typeof(Camera));

        // ARManager gets the card marker, the user-defined-target handler (a child of
        // UserDefinedTargetBuilder) and ARCamera. AugmentedRealityActivity.toggleMode turns
        // ArCamera on only for the mode "AR".
        ARManager ar = add("ARManager", null, typeof(ARManager)).GetComponent<ARManager>();
        ar.CardMarker = add("CardMarker", null, typeof(TrackableBehaviour), typeof(MyTrackableEventHandler));
        ar.HandlerUDTTarget = add("UserDefinedTargetHandler", add("UserDefinedTargetBuilder", null), typeof(MyUserDefinedTargetEventHandler))
            .GetComponent<MyUserDefinedTargetEventHandler>();
        ar.ArCamera = add("ARCamera", null);
        add("Camera", ar.ArCamera, typeof(Camera));

        BuildBody();
    }

    /// <summary>
    /// Makes an empty parent with one MeshRenderer child per part name. With no parts, as for the
    /// three *_anim groups, the result is an empty object.
    /// </summary>
    static GameObject group(string name, GameObject parent, params string[] parts)
    {
        GameObject g = add(name, parent);
        foreach (string part in parts) add(part, g, typeof(MeshRenderer));
        return g;
    }

    /// <summary>
    /// Builds Visor_Manager and the BodySystem hierarchy: an empty anchor per system, four skin
    /// variants, one group per body system, and the shared mouth, teeth and vein groups. Every
    /// object is a child of BodySystem except objNull, which stays at the root.
    /// </summary>
    static void BuildBody()
    {
        Visor_Manager v = add("Visor_Manager", null, typeof(Visor_Manager)).GetComponent<Visor_Manager>();
        GameObject body = v.BodySystem = add("BodySystem", null);
        v.objNull = add("objNull", null);
        v.nullRespiratory = add("nullRespiratory", body).transform;
        v.nullDigestive = add("nullDigestive", body).transform;
        v.nullSkeletal = add("nullSkeletal", body).transform;
        v.nullMuscular = add("nullMuscular", body).transform;
        v.nullCirculation = add("nullCirculation", body).transform;
        v.nullExcretory = add("nullExcretory", body).transform;
        v.nullNervous = add("nullNervous", body).transform;
        v.nullReproductive = add("nullReproductive", body).transform;

        v.skin_girl = group("skin_girl", body, "hair", "body");
        v.skin_boy = group("skin_boy", body, "hair", "body_boy");
        v.skin_girl_neutral = group("skin_girl_neutral", body, "body_neutral");
        v.skin_boy_neutral = group("skin_boy_neutral", body, "body_boy_neutral");

        v.digestive_system_group = group("digestive_system_group", body, "esophagus", "stomach", "liver", "small_intestine", "large_intestine");
        v.respiratory_system_group = group("respiratory_system_group", body, "trachea", "lungs_left", "lungs_right", "pleura_left", "pleura_right", "diaphragm");
        v.skeletal_system_group = group("skeletal_system_group", body, "skull", "spine", "ribs", "femur_left", "femur_right");
        v.muscular_system_group = group("muscular_system_group", body, "pectoral_left", "pectoral_right", "abdominal", "biceps_left", "biceps_right");
        v.circulatory_system_group = group("circulatory_system_group", body, "heart", "aorta", "vena_cava");
        v.excretory_system_group = group("excretory_system_group", body, "kidney_left", "kidney_right", "ureter_left", "ureter_right", "bladder", "urethra_1", "urethra_2", "urethra_3");
        v.central_nervous_system_group = group("central_nervous_system_group", body, "brain", "spinal_cord", "cerebellum");
        v.reproductive_boy_system_group = group("reproductive_boy_system_group", body, "penis_left", "penis_right", "testicle_left", "testicle_right", "prostate");
        v.reproductive_girl_system_group = group("reproductive_girl_system_group", body, "uterus", "ovary_left", "ovary_right");

        // The teeth, mouth and vein groups are not in the list at the end, and neither are the
        // four skins. They stay active after the build.
        v.teeth_group = group("teeth_group", body, "teeth_upper", "teeth_lower");
        v.mouth_group = group("mouth_group", body, "tongue", "lips");
        v.pulmonary_veins_arteries = group("pulmonary_veins_arteries", body, "pulmonary_artery", "pulmonary_vein_left", "pulmonary_vein_right");
        v.renal_veins_arteries = group("renal_veins_arteries", body, "renal_artery_left", "renal_artery_right", "renal_vein_left", "renal_vein_right");
        v.teeth_group_anim = group("teeth_group_anim", body);
        v.mouth_group_anim = group("mouth_group_anim", body);
        v.circulation_group_anim = group("circulation_group_anim", body);
        // Nothing is shown until a system is loaded.
        foreach (GameObject g in new[] { v.digestive_system_group, v.respiratory_system_group, v.skeletal_system_group, v.muscular_system_group,
            v.circulatory_system_group, v.excretory_system_group, v.central_nervous_system_group, v.reproductive_boy_system_group,
            v.reproductive_girl_system_group, v.teeth_group_anim, v.mouth_group_anim, v.circulation_group_anim })
            g.SetActive(false);
    }
}
