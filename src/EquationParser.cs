using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Evaluates an equation of the game data: numbers, named parameters, + - * / ^, parentheses and the functions
/// min, max, pow, sqrt, floor, ceil, round, abs, log and exp.
/// </summary>
public class EquationParser
{
    #region Private Members
    private readonly string equation;
    private readonly Dictionary<string, double> parameters = new Dictionary<string, double>();
    private int position;
    #endregion

    public EquationParser(string equation)
    {
        this.equation = equation;
    }

    #region Public Methods
    public void SetParam(string name, double value)
    {
        parameters[name] = value;
    }

    public double Evaluate()
    {
        position = 0;
        double value = ParseSum();
        SkipSpaces();

        if (position < equation.Length)
        {
            throw new FormatException("EquationParser::Evaluate(): Unexpected '" + equation[position] + "' in " + equation + ".");
        }

        return value;
    }
    #endregion

    #region Private Methods
    private double ParseSum()
    {
        double value = ParseProduct();

        while (true)
        {
            if (Accept('+'))
            {
                value += ParseProduct();
            }
            else if (Accept('-'))
            {
                value -= ParseProduct();
            }
            else
            {
                return value;
            }
        }
    }

    private double ParseProduct()
    {
        double value = ParsePower();

        while (true)
        {
            if (Accept('*'))
            {
                value *= ParsePower();
            }
            else if (Accept('/'))
            {
                value /= ParsePower();
            }
            else
            {
                return value;
            }
        }
    }

    private double ParsePower()
    {
        double value = ParseUnary();

        if (Accept('^'))
        {
            value = Math.Pow(value, ParsePower());
        }

        return value;
    }

    private double ParseUnary()
    {
        if (Accept('-'))
        {
            return -ParseUnary();
        }

        if (Accept('+'))
        {
            return ParseUnary();
        }

        return ParseAtom();
    }

    private double ParseAtom()
    {
        SkipSpaces();

        if (Accept('('))
        {
            double inner = ParseSum();
            Expect(')');
            return inner;
        }

        int start = position;

        if (position < equation.Length && (char.IsDigit(equation[position]) || equation[position] == '.'))
        {
            while (position < equation.Length && (char.IsDigit(equation[position]) || equation[position] == '.'))
            {
                position++;
            }

            return double.Parse(equation.Substring(start, position - start), CultureInfo.InvariantCulture);
        }

        while (position < equation.Length && (char.IsLetterOrDigit(equation[position]) || equation[position] == '_'))
        {
            position++;
        }

        if (start == position)
        {
            throw new FormatException("EquationParser::ParseAtom(): Expected a value at " + position + " in " + equation + ".");
        }

        string name = equation.Substring(start, position - start);

        if (Accept('('))
        {
            List<double> args = new List<double>() { ParseSum() };
            while (Accept(','))
            {
                args.Add(ParseSum());
            }
            Expect(')');

            return CallFunction(name, args);
        }

        double value;
        if (!parameters.TryGetValue(name, out value))
        {
            throw new KeyNotFoundException("EquationParser::ParseAtom(): Parameter " + name + " of " + equation + " is not set.");
        }

        return value;
    }

    private static double CallFunction(string name, List<double> args)
    {
        switch (name.ToLowerInvariant())
        {
            case "min": return Math.Min(args[0], args[1]);
            case "max": return Math.Max(args[0], args[1]);
            case "pow": return Math.Pow(args[0], args[1]);
            case "sqrt": return Math.Sqrt(args[0]);
            case "floor": return Math.Floor(args[0]);
            case "ceil": return Math.Ceiling(args[0]);
            case "round": return Math.Round(args[0], MidpointRounding.AwayFromZero);
            case "abs": return Math.Abs(args[0]);
            case "log": return args.Count > 1 ? Math.Log(args[0], args[1]) : Math.Log(args[0]);
            case "exp": return Math.Exp(args[0]);
            default: throw new FormatException("EquationParser::CallFunction(): Unknown function " + name + ".");
        }
    }

    private void SkipSpaces()
    {
        while (position < equation.Length && char.IsWhiteSpace(equation[position]))
        {
            position++;
        }
    }

    private bool Accept(char c)
    {
        SkipSpaces();

        if (position < equation.Length && equation[position] == c)
        {
            position++;
            return true;
        }

        return false;
    }

    private void Expect(char c)
    {
        if (!Accept(c))
        {
            throw new FormatException("EquationParser: Expected '" + c + "' at " + position + " in " + equation + ".");
        }
    }
    #endregion
}
