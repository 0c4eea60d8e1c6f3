/// <summary>
/// Holds the body-system kinds, an Arabic flag and, for each system, the other systems loaded
/// beside it.
/// </summary>
public static class AnatomySharedData
{
    /// <summary>
    /// ManagerMBUs parses the Matrix column headers into these names with Enum.Parse, so a header
    /// must spell a member exactly.
    /// </summary>
    public enum TYPE_SYSTEM
    {
        DEFAULT,
        COMMON_GROUPS,
        DIGESTIVE_SYSTEM,
        RESPIRATORY_SYSTEM,
        SKELETAL_SYSTEM,
        MUSCULAR_SYSTEM,
        CIRCULATION_SYSTEM,
        EXCRETORY_SYSTEM,
        CENTRAL_NERVOUS_SYSTEM,
        REPRODUCTIVE_BOY_SYSTEM,
        REPRODUCTIVE_GIRL_SYSTEM
    }

    public static bool is_arabic = false;

    // Systems loaded beside each one: those sharing a common group (mouth, teeth, pulmonary and renal veins).
    public static TYPE_SYSTEM[] digestive_system_links = { TYPE_SYSTEM.RESPIRATORY_SYSTEM, TYPE_SYSTEM.SKELETAL_SYSTEM };
    /// <summary>
    /// Each link is listed in both directions. For example, circulation names excretory and
    /// excretory names circulation. An empty array means the system is loaded alone.
    /// </summary>
    public static TYPE_SYSTEM[] respiration_system_links = { TYPE_SYSTEM.DIGESTIVE_SYSTEM, TYPE_SYSTEM.SKELETAL_SYSTEM, TYPE_SYSTEM.CIRCULATION_SYSTEM };
    public static TYPE_SYSTEM[] skeletal_system_links = { TYPE_SYSTEM.DIGESTIVE_SYSTEM, TYPE_SYSTEM.RESPIRATORY_SYSTEM };
    public static TYPE_SYSTEM[] muscular_system_links = { };
    public static TYPE_SYSTEM[] circulation_system_links = { TYPE_SYSTEM.RESPIRATORY_SYSTEM, TYPE_SYSTEM.EXCRETORY_SYSTEM };
    public static TYPE_SYSTEM[] nervous_system_links = { };
    public static TYPE_SYSTEM[] excretor_system_links = { TYPE_SYSTEM.CIRCULATION_SYSTEM };
    public static TYPE_SYSTEM[] reproductive_boy_system_links = { };
    public static TYPE_SYSTEM[] reproductive_girl_system_links = { };
}
