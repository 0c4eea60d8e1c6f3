using UnityEngine;
using System;
using System.Text;
using System.Globalization;
using System.Collections.Generic;



public class FormulaUtils
{
	
	
	/// <summary>
	/// An operator's index in this array gives its precedence, lowest first, except that "-" and "+"
	/// share one rank and "/" and "*" share the next. _operations must stay aligned with it entry
	/// by entry.
	/// </summary>
	private string[] _operators = { "-", "+", "/", "*", "^", "R", "S" };
		
	/// <summary>
	/// Entry i applies operator i, and a1 is the left operand. For R and S the left operand is the
	/// root degree, so 3 R 8 = 8^(1/3) = 2.
	/// </summary>
	private Func<double, double, double>[] _operations = {
			(a1, a2) => a1-a2,
			(a1, a2) => a1+a2,
			(a1, a2) => a1/a2,
			(a1, a2) => a1*a2,
			(a1, a2) => Math.Pow(a1, a2),
			(a1, a2) => Math.Pow(a2, 1/a1),
			(a1, a2) => Math.Pow(a2, 1/a1)
	};
	
	public FormulaUtils()
	{
	}
	
	
	/// <summary>
	/// Calculates the value of the selected formula
	/// </summary>
	/// <param name="formula">Formula object to calculate</param>
	/// <param name="variableValues">Optional - Used for variable based formulas. Contains the values
	///     of the variables.</param>
	/// <returns>Evaluated value from the formula</returns>
	public double Calculate(FormulaClass formula, Dictionary<string, double> variableValues = null)
	{
		return EvaluateExpressionRecursive(formula.expression, variableValues);
	}
	
	/// <summary>
	/// Parses an expression for all of the tokens
	/// </summary>
	/// <param name="expression">Expression to parse</param>
	public List<string> GetTokensFromExpression(string expression, bool acceptSpace = false)
	{
		// Each listed character becomes its own token, so variables are single letters. Any other
		// run of characters, such as "12.5", is collected into one number token.
		string validTokens = "()[]{}<>^*/+-RSabcdefghijklmnopqrstuvwxyz=P_|";
		List<string> tokens = new List<string>();
		StringBuilder sb = new StringBuilder();

		string tmpExpression = expression;

		if (!acceptSpace) {
			// When spaces are kept, they fall into the number buffer, because space is not a
			// listed token.
			tmpExpression = expression.Replace(" ", String.Empty);
		}
		foreach(char c in tmpExpression)
		{
			if (validTokens.IndexOf(c) >= 0)
			{
				if (sb.Length > 0)
				{
					tokens.Add(sb.ToString());
					sb.Length = 0;
				}
				tokens.Add(c.ToString());
			}
			else
			{
				sb.Append(c);
			}
		}
		if (sb.Length > 0)
		{
			tokens.Add(sb.ToString());
		}
		
		return tokens;
	}
	
	/// <summary>
	/// Parses through the tokens list returning a list of variables from the expression
	/// </summary>
	/// <param name="tokens">Tokens to get variables from.</param>
	public List<string> GetVariablesFromTokens(List<string> tokens)
	{
		List<string> variables = new List<string>();
		
		foreach(string t in tokens)
		{
			if(_variables.Contains(t))
			{
				variables.Add(t);
			}
		}
		return variables;
	}
	
	/// <summary>
	/// Uses a number stack and an operator stack. An incoming "-", "+", "/" or "*" reduces the pending
	/// operators of its own rank or above, so these run left to right: for 10-2-3, the second "-"
	/// reduces 10-2 to 8 and the result is 5. An incoming "^", "R" or "S" reduces only what ranks
	/// strictly above it, so 2^3^2 = 2^9.
	/// </summary>
	private double EvaluateExpressionRecursive(string expression, Dictionary<string, double> variableValues)
	{
		List<string> tokens = GetTokensFromExpression(expression);
		Stack<double> numberStack = new Stack<double>();
		Stack<string> operStack = new Stack<string>();

		int i = 0;
		while (i < tokens.Count)
		{
			string token = tokens[i];
			if (token == "(" || token == "[" || token == "{" || token == "<")
			{
				// Every bracket kind is evaluated recursively in the same way. GetSubExpression
				// leaves i past the closing bracket, so the increment is skipped.
				string subExpression = GetSubExpression(tokens, ref i);
				numberStack.Push(EvaluateExpressionRecursive(subExpression, variableValues));
				continue;
			}
			if (token == ")" || token == "]" || token == "}"||token==">")
			{
				Debug.LogError("ERROR: Mis-matched parenthesis in expression (while evaluating) in position "+i+".");
			}
			else if (_variables.Contains(token))
			{
				if(variableValues == null || !variableValues.ContainsKey(token))
				{
					// A variable with no supplied value counts as 0.
					numberStack.Push(0);
				} else {
					numberStack.Push(variableValues[token]);
				}
			}
			else if (Array.IndexOf(_operators, token) >= 0)
			{
				int incoming = Array.IndexOf(_operators, token);
				while (operStack.Count > 0 && (incoming < 4 ? incoming / 2 <= Array.IndexOf(_operators, operStack.Peek()) / 2 : incoming < Array.IndexOf(_operators,operStack.Peek())))
				{
					string op = operStack.Pop();
					double arg2 = numberStack.Pop();
					double arg1 = numberStack.Pop();
					numberStack.Push(_operations[Array.IndexOf(_operators, op)](arg1, arg2));
				}
				
				operStack.Push(token);
			}
			else if(token.Equals("P")) {
				numberStack.Push(Math.PI);
			}
			else
			{
				// Anything else is parsed as a number with "." as the decimal point, whatever the
				// culture. Non-numeric text throws FormatException.
				numberStack.Push(double.Parse(token, CultureInfo.InvariantCulture));
			}
			i++;
		}
		while (operStack.Count > 0)
		{
			string op = operStack.Pop();
			double arg2 = numberStack.Pop();
			double arg1 = numberStack.Pop();
			numberStack.Push(_operations[Array.IndexOf(_operators, op)](arg1, arg2));
		}
		
		return numberStack.Pop();
	}
	
	private string GetSubExpression(List<string> tokens, ref int index)
	{
		StringBuilder subExpr = new StringBuilder();
		// The opening bracket is skipped. The matching closing bracket is consumed but not
		// appended, because depth is 0 by then.
		index++;
		int depth = 1;
		while (index < tokens.Count && depth > 0)
		{
			string token = tokens[index];
			if (tokens[index] == "(" || tokens[index] == "[" || tokens[index] == "{"||tokens[index]=="<")
			{
				depth++;
			}
			else if (tokens[index] == ")" || tokens[index] == "]" || tokens[index] == "}"||tokens[index]==">")
			{
				depth--;
			}
			if (depth > 0) subExpr.Append(token);
			index++;
		}
		if (depth > 0) {
			Debug.LogError("ERROR: Mis-matched parentheses in expression (while getting subexpression) in position "+index+".");
		}
		
		return subExpr.ToString();
	}
	
	private const string _variables = "abcdefghijklmnopqrstuvwxyz";
	
}
