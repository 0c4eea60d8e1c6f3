/*
 * Exercises the 3D anatomy viewer: the accelerometer tilt detector, and Visor_Manager, which shows
 * one main body system along with linked systems, skins and shared groups. Viewer loads scene 1
 * and runs a frame before finding the manager. The helpers turn active flags into strings of 1s
 * and 0s in the order given, so one assertion covers several objects. Group derives a system's
 * group object from its enum name.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using S = AnatomySharedData.TYPE_SYSTEM;

public class ViewerTests : EngineTest
{
    static Visor_Manager Viewer() { Host.LoadScene(1); Host.Frame(); return Find<Visor_Manager>("Visor_Manager"); }

    static bool On(GameObject group, string part) => group.transform.Find(part).gameObject.activeSelf;

    static string States(params GameObject[] gs) => string.Concat(gs.Select(g => g.activeSelf ? "1" : "0"));

    static string Parts(GameObject group, params string[] parts) => string.Concat(parts.Select(p => On(group, p) ? "1" : "0"));

    /// <summary>
    /// Finds the numbered urethra variants by their original names.
    /// </summary>
    static GameObject U(Visor_Manager v, int i) => v.excretory_system_group.transform.Find("urethra_" + i).gameObject;

    /// <summary>
    /// The first two enum values are skipped; the rest are the systems the loops load.
    /// </summary>
    static readonly S[] systems = System.Enum.GetValues(typeof(S)).Cast<S>().Skip(2).ToArray();

    /// <summary>
    /// For example, CIRCULATION_SYSTEM becomes circulatory_system_group.
    /// </summary>
    static GameObject Group(Visor_Manager v, S s) => v.BodySystem.transform.Find(s.ToString().ToLower().Replace("circulation", "circulatory") + "_group").gameObject;

    [Fact]
    public void TiltFollowsTheZAxisAndBigMovesBlockHalfASecond()
    {
        AccelerometerActivity acc = AccelerometerActivity.instance;
        int on = 0, off = 0;
        acc.OnTiltOn = () => on++; acc.OnTiltOff = () => off++;
        // A z of -0.5 counts as tilted, but nothing fires before init, and after init the reading
        // must hold for 0.6 of Run before OnTiltOn fires.
        Input.acceleration = new Vector3(0, 0, -0.5f);
        Host.Frame();
        Assert.Equal(0, on);
        Assert.True(acc.init());
        Host.Frame();
        Assert.True(!acc.isTilted && on == 0);
        Host.Run(0.6f);
        Assert.True(acc.isTilted && on == 1);
        // -0.95 counts as untilted, and OnTiltOff also waits for the hold.
        Input.acceleration = new Vector3(0, 0, -0.95f);
        Host.Frame();
        Assert.True(acc.isTilted && off == 0);
        Host.Run(0.6f);
        Assert.True(!acc.isTilted && off == 1);
        // -0.85, -0.3 and 0.5 count as tilted and -0.2 does not. That fires on at -0.85, off at
        // -0.2 and on at -0.3, while 0.5 keeps the tilt: 3 ons and 2 offs in all.
        foreach (float z in new[] { -0.85f, -0.2f, -0.3f, 0.5f })
        {
            Input.acceleration = new Vector3(0, 0, z);
            Host.Run(0.6f);
            Assert.Equal(z != -0.2f, acc.isTilted);
        }
        Assert.True(on == 3 && off == 2);
        Input.acceleration = new Vector3(0, 0, -0.88f);
        Host.Run(0.6f);
        // From a settled tilt at -0.88, this reading untilts within a single frame.
        Input.acceleration = new Vector3(0.04f, 0, -0.92f);
        Host.Frame();
        Assert.True(!acc.isTilted && off == 3);
        // After finish, new readings fire nothing.
        acc.finish();
        Input.acceleration = new Vector3(0, 0, -0.5f);
        Host.Run(0.6f);
        Assert.True(!acc.isTilted && on == 3);
    }

    [Fact]
    public void LoadMainSystemShowsEachSystemWithItsMatrixPartsAndResetsTheCamera()
    {
        Visor_Manager v = Viewer();
        GameObject[] groups = systems.Select(s => Group(v, s)).ToArray();
        // Indexed in the same order as systems; both reproductive systems share one null.
        Transform[] nulls = { v.nullDigestive, v.nullRespiratory, v.nullSkeletal, v.nullMuscular, v.nullCirculation, v.nullExcretory, v.nullNervous, v.nullReproductive, v.nullReproductive };
        Transform camera = GameObject.Find("Visor3DCamera").transform;
        for (int i = 0; i < systems.Length; i++)
        {
            // Each null gets a distinct position, so the check can tell it was copied to objNull.
            nulls[i].position = new Vector3(i, 1, 2);
            // The camera is moved and selected and the group's parts hidden, so the load has to
            // reset all three.
            camera.localPosition = new Vector3(9, 9, 9);
            Visor3DActivity.getInstance().objectSelected = camera.gameObject;
            foreach (Transform part in groups[i].transform) part.gameObject.SetActive(false);
            v.loadMainSystem(systems[i]);
            Assert.True(groups[i].activeSelf);
            // The urethra variant in use is renamed urethra, as the skins test shows, so every
            // part still named urethra_ stays hidden.
            foreach (Transform part in groups[i].transform) Assert.Equal(!part.name.StartsWith("urethra_"), part.gameObject.activeSelf);
            // Loading a system hides the groups loaded before it.
            Assert.All(groups.Take(i), g => Assert.False(g.activeSelf));
            Assert.Equal(new Vector3(i, 1, 2), v.objNull.transform.position);
            Assert.Equal(Vector3.zero, camera.localPosition);
            Assert.Null(Visor3DActivity.getInstance().objectSelected);
        }
    }

    [Fact]
    public void SkinsFollowSexAndArabicLanguage()
    {
        Visor_Manager v = Viewer();
        // The state strings read girl, boy, girl neutral and boy neutral skins, then urethra_1 to
        // urethra_3.
        GameObject[] skins = { v.skin_girl, v.skin_boy, v.skin_girl_neutral, v.skin_boy_neutral }, urethras = { U(v, 1), U(v, 2), U(v, 3) };
        GameObject boy = v.reproductive_boy_system_group;
        // The default load picks the girl skin and urethra_1.
        v.loadMainSystem(S.EXCRETORY_SYSTEM);
        Assert.Equal("1000100", States(skins) + States(urethras));
        Assert.Same(v.skin_girl.transform.Find("body").gameObject, v.Skin_body);
        // false picks the boy skin and urethra_2, which is renamed urethra and points Skin_hair at
        // the boy's hair.
        v.loadMainSystem(S.EXCRETORY_SYSTEM, false);
        Assert.Equal("0100010", States(skins) + States(urethras));
        Assert.True(v.Skin_hair == v.skin_boy.transform.Find("hair").gameObject && urethras[1].name == "urethra");
        v.loadMainSystem(S.REPRODUCTIVE_BOY_SYSTEM, false);
        Assert.True(On(boy, "penis_right"));
        // With AR, SwitchArabicBoy hides penis_right. Reloading then uses the neutral boy skin
        // with no hair, and penis_left stays shown.
        AppPlayerPrefs.language = "AR";
        v.SwitchArabicBoy();
        Assert.False(On(boy, "penis_right"));
        v.loadMainSystem(S.REPRODUCTIVE_BOY_SYSTEM, false);
        Assert.Equal("0001", States(skins));
        Assert.True(v.Skin_hair == null && v.Skin_body == v.skin_boy_neutral.transform.Find("body_boy_neutral").gameObject);
        Assert.True(!On(boy, "penis_right") && On(boy, "penis_left"));
        // Under AR the girl system also takes the neutral skin.
        v.loadMainSystem(S.REPRODUCTIVE_GIRL_SYSTEM);
        Assert.Equal("0010", States(skins));
    }

    [Fact]
    public void LinkedSystemsAndSharedGroupsFollowTheActiveGroups()
    {
        Visor_Manager v = Viewer();
        foreach (S s in systems) v.loadMainSystem(s);
        // The check strings read mouth, teeth, pulmonary vessels and renal vessels.
        GameObject[] shared = { v.mouth_group, v.teeth_group, v.pulmonary_veins_arteries, v.renal_veins_arteries };
        System.Action<string> check = expected => Assert.Equal(expected, States(shared));
        v.loadMainSystem(S.DIGESTIVE_SYSTEM);
        Assert.Equal("100", States(v.digestive_system_group, v.respiratory_system_group, v.skeletal_system_group));
        check("1100");
        v.addLinkedSystem(S.RESPIRATORY_SYSTEM);
        v.addLinkedSystem(S.CIRCULATION_SYSTEM);
        // After both links, the respiratory group and pulmonary vessels show but the circulatory
        // group doesn't.
        Assert.Equal("1011", States(v.respiratory_system_group, v.circulatory_system_group, v.pulmonary_veins_arteries, v.mouth_group));
        v.removeLinkedSystem(S.RESPIRATORY_SYSTEM);
        // Removing the link hides the respiratory group and the pulmonary vessels again.
        Assert.Equal("00", States(v.respiratory_system_group, v.pulmonary_veins_arteries));
        // Each main system brings its own shared set: skeletal shows teeth, respiratory shows
        // mouth, teeth and pulmonary, circulation shows both vessel groups, and excretory shows
        // renal.
        v.loadMainSystem(S.SKELETAL_SYSTEM);
        check("0100");
        v.loadMainSystem(S.RESPIRATORY_SYSTEM);
        check("1110");
        v.loadMainSystem(S.CIRCULATION_SYSTEM);
        check("0011");
        v.loadMainSystem(S.EXCRETORY_SYSTEM);
        check("0001");
        // activeSystem(false) hides every shared group, and true restores the excretory set.
        v.activeSystem(false);
        check("0000");
        v.activeSystem(true);
        check("0001");
        v.addLinkedSystem(S.CIRCULATION_SYSTEM);
        Assert.Equal("11", States(v.circulatory_system_group, v.pulmonary_veins_arteries));
        // Muscular shows none, which also clears the circulation link.
        v.loadMainSystem(S.MUSCULAR_SYSTEM);
        check("0000");
    }

    [Fact]
    public void SwitchesAndFindObjectInMainSystem()
    {
        Visor_Manager v = Viewer();
        GameObject r = v.respiratory_system_group, d = v.digestive_system_group, e = v.excretory_system_group;
        v.loadMainSystem(S.DIGESTIVE_SYSTEM);
        // Finds the group itself or one of its parts by name, within the main system only, so
        // trachea and heart give null.
        Assert.Same(d, v.FindObjectInMainSystem("digestive_system_group"));
        Assert.Same(d.transform.Find("stomach").gameObject, v.FindObjectInMainSystem("stomach"));
        Assert.True(v.FindObjectInMainSystem("trachea") == null && v.FindObjectInMainSystem("heart") == null);
        GameObject[] anim = { v.mouth_group, v.mouth_group_anim, v.teeth_group, v.teeth_group_anim, v.circulatory_system_group, v.renal_veins_arteries, v.circulation_group_anim };
        // true shows each anim variant and hides the static one; circulation also hides the
        // circulatory group and renal vessels.
        v.SwitchMouth(true); v.SwitchTeeth(true); v.SwitchCirculation(true);
        Assert.Equal("0101001", States(anim));
        v.SwitchMouth(false); v.SwitchTeeth(false); v.SwitchCirculation(false);
        Assert.Equal("1010110", States(anim));
        // Hiding the lungs hides both pleura as well and leaves the trachea.
        v.SwitchLungs(false);
        Assert.Equal("00001", Parts(r, "lungs_left", "lungs_right", "pleura_left", "pleura_right", "trachea"));
        v.SwitchLungs(true);
        // showPleura(false) hides the left lung and pleura and leaves the right ones shown.
        v.showPleura(false);
        Assert.Equal("0011", Parts(r, "lungs_left", "pleura_left", "lungs_right", "pleura_right"));
        v.showPleura(true);
        Assert.Equal("11", Parts(r, "lungs_left", "pleura_left"));
        // The esophagus view shows the digestive group with only the esophagus; turning it off
        // hides the group and brings stomach and liver back.
        v.showEsophagus(true);
        Assert.Equal("1100", States(d) + Parts(d, "esophagus", "stomach", "liver"));
        v.showEsophagus(false);
        Assert.Equal("011", States(d) + Parts(d, "stomach", "liver"));
        // The kidneys toggle on their own, and the bladder stays shown.
        v.showKidneyExcretory(false);
        Assert.Equal("001", Parts(e, "kidney_left", "kidney_right", "bladder"));
        v.showKidneyExcretory(true);
        Assert.Equal("11", Parts(e, "kidney_left", "kidney_right"));
    }
}
