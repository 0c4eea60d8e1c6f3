/// <summary>
/// Loading window that adds nothing to Gui's show and hide of its children.
/// </summary>
public class LoadingWindowGUI : Gui
{
}
