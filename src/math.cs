/*
 * Evaluates an infix formula to one float by rewriting a token list in place. formulasplit spaces
 * out operators and joins signs to numbers. calculate then turns each word into a token in the
 * shared ops field: numbers stay as they are, variables and robot-block values become their text
 * values, and true and false become 1 and 0. It then repeats single rewrite steps, restarting
 * after each one, until one token is left or a step cap is reached. muldiv reads ops, so its
 * answers follow the list as calculate changes it. Every result is written back as a float string
 * and parsed again on the next step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class math : MonoBehaviour
{
    public string formula;
    public string input;
    /// <summary>
    /// Token list rebuilt by every calculate call and rewritten step by step. Each reduction leaves
    /// its result where the left operand was.
    /// </summary>
    public List<string> ops;
    public String[] words;
    public Stack<string> stack;

    /// <summary>
    /// Wraps each token in braces and joins them, so ["1","+"] gives "{1}{+}". The failure messages
    /// use it to show what was left unreduced.
    /// </summary>
    public string listprint(List<string> list)
    {
        string output = "";
        for (int i = 0; i < list.Count; i++)
        {
            output += "{" + list[i] + "}";
        }
        return output;
    }

    /// <summary>
    /// Returns true, with ans set, only when exactly one numeric token remains. Otherwise it
    /// returns false, ans stays -1, and error ends with the leftover tokens. Any exception is
    /// caught and reported the same way. Examples are empty input, an operator at either end of the
    /// list reading a neighbour past the bounds, and a robot block without the requested key.
    /// </summary>
    public bool calculate(string input, out float ans, out string error)
    {
        ans = -1f;
        ops = new List<string>();
        try
        {
            string formula = formulasplit(input);
            words = formula.Split(' ');
            foreach (string word in words)
            {
                float num;
                robotBlock target;
                GameObject[] robotblock;
                // Numbers are tried first, so "1.5" is read as a value and never as a dotted block
                // reference.
                if (float.TryParse(word, out num))
                {
                    ops.Add(word);
                }
                else if (variables.variable.TryGetValue(word, out num))
                {
                    // Values from the static variables table are substituted as text, so "x" with
                    // x = 4 becomes the token "4".
                    ops.Add(num.ToString());
                }
                else if (word.Split('.').Length > 1)
                {
                    // For "arm.angle", the first robotblock-tagged object whose blockdata "name"
                    // is "arm" supplies its "angle" entry. When no block matches, the word adds no
                    // token at all.
                    robotblock = GameObject.FindGameObjectsWithTag("robotblock");
                    foreach (GameObject block in robotblock)
                    {
                        target = block.GetComponent<robotBlock>();
                        if (target != null && target.blockdata["name"] == word.Split('.')[0])
                        {
                            print(word.Split('.')[1]);
                            ops.Add(target.blockdata[word.Split('.')[1]]);
                            break;
                        }
                    }
                }
                else if (word == "true")
                {
                    // Booleans become 1 and 0, the same numbers the comparison and logic steps
                    // produce.
                    ops.Add("1");
                }
                else if (word == "false")
                {
                    ops.Add("0");
                }
                else
                {
                    // Operators, brackets and unknown names are kept as text. An unknown name can
                    // never be reduced, so it ends in failure.
                    ops.Add(word);
                }
            }
            // Every pass of the loop makes at most one change. When nothing can change, the loop
            // spins until this cap and then falls through to failure.
            int count = 0;
            while (true)
            {
                if (ops.Count == 1)
                {
                    break;
                }
                count++;
                if (count > 1500)
                {
                    print("回数が1500を超えました");
                    break;
                }
                // Each pass below restarts the loop after a single change. A later pass therefore
                // runs only when no earlier one could act: first *, / and %, then + and -, then
                // single-token brackets, then !, then comparisons, then & and |.
                bool reduced = false;
                for (int i = 0; i < ops.Count; i++)
                {
                    // Multiplication, division and modulo are reduced before anything else,
                    // leftmost first; for "2*3+4" this yields "6 + 4". One whose left neighbour
                    // still waits on a bracket waits too.
                    if (muldiv(i) && !muldiv(i - 2))
                    {
                        float num1;
                        float num2;
                        // Both neighbours must already be numbers. A bracket on either side leaves
                        // the operator for a later pass.
                        if (float.TryParse(ops[i - 1], out num1) && float.TryParse(ops[i + 1], out num2))
                        {
                            if (ops[i] == "*")
                            {
                                ops[i - 1] = (float.Parse(ops[i - 1]) * float.Parse(ops[i + 1])).ToString();
                            }
                            if (ops[i] == "/")
                            {
                                ops[i - 1] = (float.Parse(ops[i - 1]) / float.Parse(ops[i + 1])).ToString();
                            }
                            if (ops[i] == "%")
                            {
                                ops[i - 1] = (float.Parse(ops[i - 1]) % float.Parse(ops[i + 1])).ToString();
                            }
                            // Removing at i twice drops the operator and the right operand, so
                            // ["2","*","3"] becomes ["6"].
                            ops.RemoveAt(i);
                            ops.RemoveAt(i);
                            reduced = true;
                            break;
                        }
                        // When the right operand is a bracket group and more tokens precede the
                        // product, the product is wrapped in its own brackets: "1 + 2 * ( 3 + 4 )"
                        // becomes "1 + ( 2 * ( 3 + 4 ) )". After the wrap, the token two places
                        // before the operator is "(", which stops the same product from being
                        // wrapped again. A left operand that is itself a closing bracket is not
                        // wrapped.
                        if (ops[i + 1] == "(" && i > 2 && ops[i - 2] != "(" && ops[i - 1] != ")")
                        {
                            ops.Insert(i - 1, "(");
                            int kakko = 0;
                            // The scan starts at the left operand and counts bracket depth. At the
                            // close that brings the depth back to zero, it inserts the extra ")"
                            // beside it. The scan is bounded at 100 tokens, and a missing close
                            // runs past the list into the catch.
                            for (int j = 0; j < 100; j++)
                            {
                                if (ops[i + j] == "(")
                                {
                                    kakko++;
                                }
                                if (ops[i + j] == ")")
                                {
                                    kakko--;
                                }
                                if (kakko == 0 && ops[i + j] == ")")
                                {
                                    ops.Insert(i + j, ")");
                                    break;
                                }
                            }
                            reduced = true;
                            break;
                        }
                    }
                }
                if (reduced)
                {
                    continue;
                }
                // The leftmost eligible + or - goes first, which keeps left-to-right order: "5 - 3
                // + 1" becomes "2 + 1" and then "3".
                for (int i = 0; i < ops.Count; i++)
                {
                    float num1;
                    float num2;
                    // A sum waits while a neighbour is still to be multiplied or divided.
                    if (ops[i] == "+" && !muldiv(i - 2) && !muldiv(i + 2) && float.TryParse(ops[i - 1], out num1) && float.TryParse(ops[i + 1], out num2))
                    {
                        ops[i - 1] = (float.Parse(ops[i - 1]) + float.Parse(ops[i + 1])).ToString();
                        ops.RemoveAt(i);
                        ops.RemoveAt(i);
                        reduced = true;
                        break;
                    }
                    else if (ops[i] == "-" && !muldiv(i - 2) && !muldiv(i + 2) && float.TryParse(ops[i - 1], out num1) && float.TryParse(ops[i + 1], out num2))
                    {
                        ops[i - 1] = (float.Parse(ops[i - 1]) - float.Parse(ops[i + 1])).ToString();
                        ops.RemoveAt(i);
                        ops.RemoveAt(i);
                        reduced = true;
                        break;
                    }
                }
                if (reduced)
                {
                    continue;
                }
                for (int i = 0; i < ops.Count; i++)
                {
                    // "( 7 )" becomes "7". After the first removal the ")" has shifted from i + 2
                    // to i + 1, hence the second index. An opening bracket among the last two
                    // tokens reads past the end and lands in the catch.
                    if (ops[i] == "(" && ops[i + 2] == ")")
                    {
                        ops.RemoveAt(i);
                        ops.RemoveAt(i + 1);
                        reduced = true;
                        break;
                    }
                }
                if (reduced)
                {
                    continue;
                }
                for (int i = 0; i < ops.Count; i++)
                {
                    float num;
                    // Only exact 1 and 0 are flipped. A "!" before any other number stays and
                    // blocks the result.
                    if (ops[i] == "!" && float.TryParse(ops[i + 1], out num))
                    {
                        if (num == 1f)
                        {
                            ops[i + 1] = "0";
                            ops.RemoveAt(i);
                            reduced = true;
                            break;
                        }
                        else if (num == 0f)
                        {
                            ops[i + 1] = "1";
                            ops.RemoveAt(i);
                            reduced = true;
                            break;
                        }
                    }
                }
                if (reduced)
                {
                    continue;
                }
                for (int i = 0; i < ops.Count; i++)
                {
                    float num1;
                    float num2;
                    // "=" is treated like "==". Each comparison leaves "1" or "0", so "3 < 5"
                    // becomes "1".
                    if (ops[i] == "==" || ops[i] == "=" || ops[i] == "!=" || ops[i] == "<" || ops[i] == ">" || ops[i] == "<=" || ops[i] == ">=")
                    {
                        if (float.TryParse(ops[i - 1], out num1) && float.TryParse(ops[i + 1], out num2))
                        {
                            switch (ops[i])
                            {
                                case "==":
                                    ops[i - 1] = (num1 == num2) ? "1" : "0";
                                    break;
                                case "=":
                                    ops[i - 1] = (num1 == num2) ? "1" : "0";
                                    break;
                                case "!=":
                                    ops[i - 1] = (num1 != num2) ? "1" : "0";
                                    break;
                                case "<":
                                    ops[i - 1] = (num1 < num2) ? "1" : "0";
                                    break;
                                case ">":
                                    ops[i - 1] = (num1 > num2) ? "1" : "0";
                                    break;
                                case "<=":
                                    ops[i - 1] = (num1 <= num2) ? "1" : "0";
                                    break;
                                case ">=":
                                    ops[i - 1] = (num1 >= num2) ? "1" : "0";
                                    break;
                            }
                            ops.RemoveAt(i);
                            ops.RemoveAt(i);
                            reduced = true;
                            break;
                        }
                    }
                }
                if (reduced)
                {
                    continue;
                }
                for (int i = 0; i < ops.Count; i++)
                {
                    float num1;
                    float num2;
                    // Only an exact 1 counts as true, so "2 & 1" gives "0" and "2 | 0" gives "0".
                    if ((ops[i] == "&" || ops[i] == "|" || ops[i] == "&&" || ops[i] == "||") && float.TryParse(ops[i - 1], out num1) && float.TryParse(ops[i + 1], out num2))
                    {
                        switch (ops[i])
                        {
                            case "&":
                            case "&&":
                                if (num1 == 1f && num2 == 1f)
                                {
                                    ops[i - 1] = "1";
                                }
                                else
                                {
                                    ops[i - 1] = "0";
                                }
                                break;
                            case "|":
                            case "||":
                                if (num1 == 1f || num2 == 1f)
                                {
                                    ops[i - 1] = "1";
                                }
                                else if (num1 != 1f && num2 != 1f)
                                {
                                    ops[i - 1] = "0";
                                }
                                break;
                        }
                        ops.RemoveAt(i);
                        ops.RemoveAt(i);
                        // This pass does not set reduced. Being the last pass, the loop restarts
                        // whether or not it acted.
                        break;
                    }
                }
            }
            float result = 0;
            if (ops.Count == 1 && float.TryParse(ops[0], out result))
            {
                error = "成功";
                ans = result;
                return true;
            }
            else
            {
                error = "計算失敗" + listprint(ops);
                return false;
            }
        }
        catch
        {
            error = "計算失敗" + listprint(ops);
            return false;
        }
    }

    /// <summary>
    /// Removes all spaces, then puts a space around every operator. "2*-3" becomes "2 * -3", and a
    /// leading sign gets a zero in front, so "-4+1" becomes "0 - 4 + 1". Empty input throws on the
    /// first-character check, and calculate's catch turns that into failure.
    /// </summary>
    private string formulasplit(string input)
    {
        string formula = input;
        formula = formula.Replace(" ", "");
        if (formula[0] == '+' || formula[0] == '-')
        {
            formula = "0" + formula;
        }
        // Single characters are spaced first, which already splits the two-character operators.
        // The later lines rejoin them: "a<=b" becomes "a <  = b", then "a < = b", then "a <= b".
        string[] ops = new string[] { "+", "-", "*", "/", "%", "(", ")", "<", ">", "!", "=", "==", "<=", ">=", "&", "|", "&&", "||" };
        foreach (string op in ops)
        {
            formula = formula.Replace(op, " " + op + " ");
        }
        // One pass collapses each double space left where two spaced operators meet.
        formula = formula.Replace("  ", " ");
        formula = formula.Replace("= =", "==");
        formula = formula.Replace("< =", "<=");
        formula = formula.Replace("> =", ">=");
        formula = formula.Replace("! =", "!=");
        formula = formula.Replace("& &", "&&");
        formula = formula.Replace("| |", "||");
        // A sign after an opening bracket or another operator belongs to the number after it.
        formula = Regex.Replace(formula, @"([-+*/%(<>=!&|] )([-+]) (?=[0-9.])", "$1$2");
        return formula.Trim();
    }

    /// <summary>
    /// True when ops[i] is a multiplication, division or modulo.
    /// </summary>
    bool muldiv(int i)
    {
        // An index outside the list gives false, so callers can probe i - 2 and i + 2 without
        // their own bounds checks.
        return i >= 0 && i < ops.Count && (ops[i] == "*" || ops[i] == "/" || ops[i] == "%");
    }

    void Update()
    {

    }
}
