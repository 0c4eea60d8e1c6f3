/*
 * Checks the standalone helpers: the formula evaluator, the math and list helpers, the linear
 * state machine, the CSV matrix reader and the PersistentData accessors. Calc builds a new
 * FormulaUtils and FormulaClass on every call, so no evaluator state carries over between
 * expressions. The static imports let MathFunctions and PersistentData members be called
 * unqualified. The error cases are checked against the captured Log.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;
using static MathFunctions;
using static PersistentData;

public class UtilityTests : EngineTest
{
    /// <summary>
    /// A variable missing from the dictionary, or any variable when no dictionary is given, counts
    /// as 0.
    /// </summary>
    static double Calc(string e, Dictionary<string, double> v = null) { return new FormulaUtils().Calculate(new FormulaClass { expression = e }, v); }

    [Fact]
    public void FormulaAddSubtractAndMultiplyDivideRunLeftToRightBelowPowers()
    {
        // * and / bind tighter than + and -, and each pair runs left to right: 10-2-3 is 5 and
        // 8/2*2 is 8. ^ groups from the right, so 2^3^2 is 2^9, 512.
        Assert.Equal(10, Calc("2*3+4"));
        Assert.Equal(14, Calc("2+3*4"));
        Assert.Equal(5, Calc("10-2-3"));
        Assert.Equal(3, Calc("2-3+4"));
        Assert.Equal(8, Calc("8/2*2"));
        Assert.Equal(2, Calc("8/2/2"));
        Assert.Equal(512, Calc("2^3^2"));
        // es-ES uses a comma for decimals, yet 1.5 still reads as one and a half, so number
        // parsing doesn't follow the current culture. The culture is restored afterwards.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("es-ES");
        Assert.Equal(3, Calc("1.5*2"));
        CultureInfo.CurrentCulture = culture;
    }

    [Fact]
    public void FormulaBracketsRootsVariablesAndPi()
    {
        // (), {}, <> and [] all group: (3)*{3+2}-1 is 14.
        Assert.Equal(14, Calc("(1+2)*{3+<1+1>}-[1]"));
        // With a number on each side, 3R8 gives 2 and 2S9 gives 3.
        Assert.Equal(2, Calc("((3R8))"), 9);
        Assert.Equal(3, Calc("2S9"), 9);
        // c is absent, so the result is 2*3+0.
        Assert.Equal(6, Calc("a*b+c", new Dictionary<string, double> { { "a", 2 }, { "b", 3 } }));
        Assert.Equal(0, Calc("x*y+z"));
        // P evaluates to pi.
        Assert.Equal(2 * Math.PI, Calc("2*P"), 9);
        var f = new FormulaUtils();
        // Spaces drop out, and R, P and each bracket become tokens of their own. Passing true
        // keeps the spaces attached to the operands.
        Assert.Equal(new[] { "12.5", "*", "(", "x", "+", "3", ")", "R", "P" }, f.GetTokensFromExpression("12.5 * (x+ 3)RP"));
        Assert.Equal(new[] { "1 ", "+", " 2" }, f.GetTokensFromExpression("1 + 2", true));
        // Only x and y are reported as variables; R and P are not.
        Assert.Equal(new[] { "x", "y" }, f.GetVariablesFromTokens(f.GetTokensFromExpression("x*2+R+y-P")));
    }

    [Fact]
    public void FormulaMismatchedBracketsAreLogged()
    {
        // A missing or extra bracket is logged with its position, and the rest still evaluates to
        // 3.
        Assert.Equal(3, Calc("(1+2"));
        Assert.Contains("Error: ERROR: Mis-matched parentheses in expression (while getting subexpression) in position 4.", Log);
        Assert.Equal(3, Calc("1+2)"));
        Assert.Contains("Error: ERROR: Mis-matched parenthesis in expression (while evaluating) in position 3.", Log);
    }

    [Fact]
    public void MathFunctionsCalls()
    {
        // gcd(0,5) and lcm(0,5) both give 0.
        Assert.Equal(new[] { 6, 0, 12, 0 }, new[] { gcd(12, 18), gcd(0, 5), lcm(4, 6), lcm(0, 5) });
        var list = Enumerable.Range(0, 20).ToList();
        shuffle(list);
        Assert.Equal(Enumerable.Range(0, 20), list.OrderBy(i => i));
        // The second argument is a start time, so t-1 means one second into a duration of 2. That
        // gives 0.5 linearly, (e^0.5-1)/(e-1) with exp and 0.5 with easeInOut. Past the end the
        // result is 1; a start in the future gives -0.5, unclamped.
        float t = Time.time;
        Assert.Equal(0.5f, curveAnimation(2, t - 1), 5);
        Assert.Equal((Math.Exp(0.5) - 1) / (Math.E - 1), curveAnimation(2, t - 1, "exp"), 5);
        Assert.Equal(0.5f, curveAnimation(2, t - 1, "easeInOut", 4), 5);
        Assert.Equal(1, curveAnimation(2, t - 5));
        Assert.Equal(-0.5f, curveAnimation(2, t + 1), 5);
        // -1 clamps to 0 and 12 clamps to 20; between them each step of 2.5 adds 5.
        Assert.Equal(new[] { 0f, 5f, 10f, 15f, 20f }, new[] { -1f, 2.5f, 5f, 7.5f, 12f }.Select(x => PiecewiseFunction(x, 5, 10, 0, 10, 0, 20)));
    }

    [Fact]
    public void ListUtilsShufflesAndChecksContainment()
    {
        var source = Enumerable.Range(0, 20).ToList();
        // Shuffle copies the list at once, while ShuffleYield reads the source only when
        // enumerated, so only the lazy result sees the 20 added afterwards.
        var eager = ListUtils.Shuffle(source);
        var lazy = ListUtils.ShuffleYield(source);
        source.Add(20);
        Assert.Equal(Enumerable.Range(0, 20), eager.OrderBy(i => i));
        Assert.Equal(Enumerable.Range(0, 21), lazy.OrderBy(i => i));
        ListUtils u = ListUtils.getInstance();
        // Duplicates in the first list don't matter: two a's are contained in one a.
        Assert.True(u.IsContained(new[] { "a", "a" }, new List<string> { "a", "b" }));
        Assert.False(u.IsContained(new[] { "a", "c" }, new List<string> { "a", "b" }));
    }

    [Fact]
    public void LinealFSMStepsThroughItsStates()
    {
        string s = "";
        // The machine has 3 states named step0 to step2, and -1 reads as unstarted. Passing true
        // lets it wrap from the last state to the first and back. Without it, moving past either
        // end returns false.
        var fsm = new LinealFSM("step", 3);
        fsm.onReset = () => s += "R";
        fsm.onFirstState = () => s += "F";
        fsm.onLastState = () => s += "L";
        fsm.onAdvanceState = () => s += "A";
        fsm.onRewindState = () => s += "W";
        Assert.Equal("unstarted", fsm.GetCurrentState());
        Assert.False(fsm.PreviousState());
        Assert.True(fsm.NextState() && fsm.NextState() && fsm.NextState());
        Assert.Equal("step2", fsm.GetCurrentState());
        Assert.False(fsm.NextState());
        Assert.True(fsm.NextState(true));
        Assert.Equal(0, fsm.GetCurrentStateInt());
        Assert.True(fsm.PreviousState(true));
        Assert.Equal("step2", fsm.GetCurrentState());
        Assert.True(fsm.PreviousState());
        fsm.ResetState();
        Assert.Equal(-1, fsm.GetCurrentStateInt());
        // The string holds the callbacks fired over the whole run, in order.
        Assert.Equal("FAAALLAFWWR", s);
    }

    [Fact]
    public void MatrixParserReadsTheTableAndLogsAMissingFile()
    {
        // Setting file loads the table. Its 40 rows and 11 columns include the header row and the
        // organ column, so the key lists hold 39 rows and 10 columns.
        MatrixParserCSV m = MatrixParserCSV.Instance;
        m.file = "Matrix";
        Assert.Equal((40, 11), (m.total_rows, m.total_columns));
        Assert.Equal("1", m.getValue("esophagus", "DIGESTIVE_SYSTEM"));
        Assert.Equal("0", m.getValue("esophagus", "RESPIRATORY_SYSTEM"));
        Assert.Null(m.getValue("nothing", "DIGESTIVE_SYSTEM"));
        Assert.Equal("organ", m.getValue(0, 0));
        Assert.Equal((10, "DIGESTIVE_SYSTEM"), (m.getColumnsKeys().Count, m.getColumnsKeys().First()));
        Assert.Equal((39, "renal_vein"), (m.getRowsKeys().Count, m.getRowsKeys().Last()));
        Assert.Equal("1", m.getValuesFromColumn("COMMON_GROUPS").Last());
        Assert.Equal(new[] { "1", "0", "0", "0", "0", "0", "0", "0", "0", "0" }, m.getValuesFromRow("esophagus"));
        Assert.Null(m.getValuesFromRow("nothing"));
        // A missing file is only logged and leaves no table behind, so the next read throws.
        m.file = "Missing";
        Assert.Contains("Error: Couldn't load resources data file matrix: Data/Missing.extension", Log);
        Assert.Throws<NullReferenceException>(() => m.getValue("esophagus", "DIGESTIVE_SYSTEM"));
    }

    [Fact]
    public void PersistentDataReadsNullUntilSaved()
    {
        // The getters and keys run in parallel, and each getter returns null until its key is
        // saved.
        Func<string>[] getters = { getLastKnownUser, getLastKnownPassword, getLastKnownCode, getLastKnownConnectionDate, getLastKnownTrialDate, getLastKnownTrialExpireDate };
        string[] keys = { _lastKnownUser_Key, _lastKnownPassword_Key, _lastKnownCode_Key, _lastConnectionDate_key, _lastTrialDate_key, _trialExpireDate_Key };
        Assert.All(getters, g => Assert.Null(g()));
        // The defaults are secure check on, UDT unused and no stored info; saving 0 to each flag
        // flips all three.
        Assert.True(getDoSecureCheck() && !getUDTUsed() && !getHasStoredInfo());
        foreach (string k in keys) saveDataString(k, k + "!");
        Assert.Equal(keys.Select(k => k + "!"), getters.Select(g => g()));
        foreach (string k in new[] { _secureFlag_Key, _UDTUsed_Key, _wantsSavedInfo_Key }) saveDataInt(k, 0);
        Assert.True(!getDoSecureCheck() && getUDTUsed() && getHasStoredInfo());
        // The keys are plain PlayerPrefs names.
        Assert.Equal("LastKnownUser!", PlayerPrefs.GetString("LastKnownUser"));
    }
}
