/// <summary>
/// Typed static access to this options activity, looked up by its name.
/// </summary>
public class AnatomyOptionsActivity : OptionsActivity
{
    public static new AnatomyOptionsActivity instance { get { return (AnatomyOptionsActivity)getInstanceFromParent("AnatomyOptionsActivity", ref _instance); } }
}
