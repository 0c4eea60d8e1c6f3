/*
 * Checks how the ActivityManager singleton keeps its activity stack in scene 1. Each test starts
 * with Begin and then opens activities with init. It then reads each activity's state and the
 * lines collected in Log. The tests cover these cases: opening an activity closes the one below,
 * back, popAll and popActivityFromStack return down the stack, and trigger callbacks take over
 * back, home and exit. They also cover finishAll sparing some activities and an unregistered
 * activity being refused.
 */
using UnityEngine;
using Xunit;
using S = Activity.State;

public class ActivityStackTests : EngineTest
{
    /// <summary>
    /// Looked up on every use rather than stored, so each test gets whatever getInstance returns
    /// after its own scene load.
    /// </summary>
    static ActivityManager am { get { return ActivityManager.getInstance(); } }
    MainActivity main;
    AnatomyOptionsActivity options;
    PopupActivity popup;

    /// <summary>
    /// One frame is run after the load before the three singletons are read, and every test's state
    /// checks use these fields.
    /// </summary>
    void Begin()
    {
        Host.LoadScene(1);
        Host.Frame();
        main = MainActivity.getInstance();
        options = AnatomyOptionsActivity.instance;
        popup = PopupActivity.instance;
    }

    [Fact]
    public void ActivatePushesAndFinishesTheOneBelowAndBackReturns()
    {
        Begin();
        // Opening options is expected to close MainActivity below it.
        options.init();
        Assert.Equal(S.CLOSED, main.state);
        Assert.Equal(S.OPENED, options.state);
        // AccelerometerActivity opening leaves options open, and the stack printed next lists only
        // options and main, so it is not pushed on top.
        AccelerometerActivity.instance.init();
        Assert.Equal(S.OPENED, options.state);
        // Without an argument the line starts with "Current activity stack: ", and with one the
        // argument is the prefix; both list the top activity first, each followed by a comma and a
        // space.
        am.PrintCurrentStack();
        am.PrintCurrentStack("Now: ");
        Assert.Contains("Log: Current activity stack: AnatomyOptionsActivity, MainActivity, ", Log);
        Assert.Contains("Log: Now: AnatomyOptionsActivity, MainActivity, ", Log);
        // The first back closes options and reopens main; the second, with only main left, keeps
        // main open.
        am.back();
        Assert.Equal(S.CLOSED, options.state);
        Assert.Equal(S.OPENED, main.state);
        am.back();
        Assert.Equal(S.OPENED, main.state);
        // Once popup is off the exception list, opening options, popup and then main leaves popup
        // closed and a stack holding only MainActivity, so reopening main unwinds to it instead of
        // pushing it again.
        am.removeActivityFromExceptionList(popup);
        options.init();
        popup.init();
        main.init();
        Assert.Equal(S.CLOSED, popup.state);
        Assert.Equal(S.OPENED, main.state);
        am.PrintCurrentStack("Then: ");
        // Carriage returns are dropped so the check on the line end holds whichever newline the
        // log writes.
        Assert.Contains("Log: Then: MainActivity, \n", Log.Replace("\r", ""));
    }

    [Fact]
    public void TriggersReplaceBackHomeAndExit()
    {
        Begin();
        string called = "";
        // With main alone only the exit trigger is set, so this back calls it; after options
        // opens, the back and home triggers take over back and popAll, giving "exit back home"
        // while options stays open and main closed.
        am.OnExitRequestTrigger = () => called += "exit ";
        am.back();
        options.init();
        am.OnBackRequestTrigger = () => called += "back ";
        am.OnHomeRequestTrigger = () => called += "home";
        am.back();
        am.popAll();
        Assert.Equal("exit back home", called);
        Assert.Equal(S.OPENED, options.state);
        Assert.Equal(S.CLOSED, main.state);
    }

    [Fact]
    public void PopAllPopActivityAndClearStack()
    {
        Begin();
        // popup has to leave the exception list to be affected; popAll then closes it and reopens
        // main.
        am.removeActivityFromExceptionList(popup);
        options.init();
        popup.init();
        am.popAll();
        Assert.Equal(S.CLOSED, popup.state);
        Assert.Equal(S.OPENED, main.state);
        options.init();
        popup.init();
        // clearActivitiesStack closes popup and main alike, so the pop that follows finds nothing
        // and logs an error.
        am.clearActivitiesStack();
        Assert.Equal(S.CLOSED, popup.state);
        Assert.Equal(S.CLOSED, main.state);
        am.popActivityFromStack();
        Assert.Contains("Error: No activities to return to", Log);
        // With main and then options opened, one pop closes options without reopening main.
        main.init();
        options.init();
        am.popActivityFromStack();
        Assert.Equal(S.CLOSED, options.state);
        Assert.Equal(S.CLOSED, main.state);
    }

    [Fact]
    public void FinishAllSparesExceptionsAndTheNeverCloseList()
    {
        Begin();
        AccelerometerActivity acc = AccelerometerActivity.instance;
        acc.init();
        popup.init();
        // Opening acc and popup over main is expected to leave main open.
        Assert.Equal(S.OPENED, main.state);
        options.init();
        // With acc off the exception list, finishAll(options) closes it but keeps its argument
        // options and popup open; the plain finishAll after it closes options and still keeps
        // popup.
        am.removeActivityFromExceptionList(acc);
        am.finishAll(options);
        Assert.Equal(S.OPENED, options.state);
        Assert.Equal(S.CLOSED, acc.state);
        Assert.Equal(S.OPENED, popup.state);
        am.finishAll();
        Assert.Equal(S.CLOSED, options.state);
        Assert.Equal(S.OPENED, popup.state);
    }

    [Fact]
    public void ActivatingAnUnregisteredActivityLogsAnError()
    {
        Begin();
        // After unregister, init on options only logs an error, and main stays open.
        am.unregister(options);
        options.init();
        Assert.Contains("Error: Trying to activate an unregistered activity", Log);
        Assert.Equal(S.OPENED, main.state);
    }
}
