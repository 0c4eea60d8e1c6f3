/// <summary>
/// Holds a single expression string and has no behaviour of its own.
/// </summary>
public class FormulaClass
{
    public string expression;
}
