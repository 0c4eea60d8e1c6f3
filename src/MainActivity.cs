/*
 * Main scene activity. On Awake it makes itself the static instance, registers with
 * ActivityManager, finds the toolbar and builds the organ lists from the matrix. Start opens it,
 * wires the toolbar's three buttons to learnButton, optionsButton and quitButton, and starts
 * ARManager. Escape goes back through ActivityManager.
 */
using UnityEngine;

public class MainActivity : Activity
{
    protected static MainActivity _instance;
    public static MainActivity getInstance() { return _instance; }

    public ManagerMBUs managerMBUs;
    private MainToolbarGUI _mainToolbarGUI_Control;

    void Awake()
    {
        _instance = this;
        ActivityManager.getInstance().register(this);
        _mainToolbarGUI_Control = GameObject.Find("MainToolbarGUI").GetComponent<MainToolbarGUI>();
        managerMBUs = new ManagerMBUs();
    }

    /// <summary>
    /// init runs before the buttons are wired, so the toolbar is already shown when its targets are
    /// set.
    /// </summary>
    void Start()
    {
        init();
        _mainToolbarGUI_Control.setButtonsFunctions(gameObject, "learnButton", "optionsButton", "quitButton");
        ARManager.GetInstance().Init();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ActivityManager.getInstance().back();
        }
    }

    public override bool init()
    {
        if (!base.init())
        {
            return false;
        }
        _mainToolbarGUI_Control.show();
        setState = State.OPENED;
        return true;
    }

    public override bool finish()
    {
        if (!base.finish())
        {
            return false;
        }
        _mainToolbarGUI_Control.hide();
        setState = State.CLOSED;
        return true;
    }

    /// <summary>
    /// Freezing locks the toolbar before the base activity, and unfreezing restores them in reverse
    /// order.
    /// </summary>
    public override void freeze()
    {
        _mainToolbarGUI_Control.freeze();
        base.freeze();
    }

    public override void unfreeze()
    {
        base.unfreeze();
        _mainToolbarGUI_Control.unfreeze();
    }

    private void learnButton()
    {
        ActivityManager.getInstance().popAll();
    }

    private void optionsButton()
    {
        AnatomyOptionsActivity.instance.init();
    }

    private void quitButton()
    {
        Application.Quit();
    }
}
