/*
 * Runs programs built by game.program and checks their effects. run presses the start button and
 * waits a number of frames, after which the shared variables dictionary and logtext show what the
 * blocks did. The set spec's second input picks the operation: as the numbers in the tests show, 0
 * assigns, 1 adds and 2 subtracts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Running a program, block by block.</summary>
public class programtests
{
    static Dictionary<string, float> vars => variables.variable;
    static string log => game.find<Text>("logtext").text;

    static void run(int frames = 60)
    {
        game.startbutton();
        game.run("frames " + frames);
    }

    [Fact]
    public void a_program_runs_from_start_to_its_end()
    {
        // Traced: x is 1+2*3, so 7. The loop adds 2 to y three times, giving 6. x>5 holds, so z is
        // 1.
        game.program("set|x|0|1+2*3", "set|y|0|0", "loop|3", "set|y|1|2", "end", "if|x>5", "set|z|0|1", "end");
        run();
        string shown = game.show();
        Assert.Contains("x:7\\ny:6\\nz:1", shown);
        Assert.Contains("ループ終了", log);
        Assert.EndsWith("終了", log);
        Assert.Empty(GameObject.FindGameObjectsWithTag("exection"));
        run();
        // The second run adds no new variables, so the count less five leaves x, y and z.
        Assert.Equal(3, vars.Count - 5);
    }

    [Fact]
    public void set_assigns_adds_and_takes_on_variables_and_parts()
    {
        // Both motors are named A, so each gets power 10+5-1 = 14 and reverse 1. v ends at 5+3 =
        // 8, and w at 8-1 = 7.
        game.load(new[] { game.part("motor", 0, 0, -1, Quaternion.identity, "name:A,power:10,reverse:0"), game.part("motor", 0, 0, -3, Quaternion.identity, "name:A,power:10,reverse:0") },
            game.chain("set|v|0|5", "set|v|1|3", "set|w|0|v", "set|w|2|1", "set|A.power|1|5", "set|A.reverse|0|1", "set|A.power|2|1"));
        run(40);
        Assert.Equal(8, vars["v"]);
        Assert.Equal(7, vars["w"]);
        foreach (GameObject motor in GameObject.FindGameObjectsWithTag("robotblock"))
            Assert.Equal("name:A,power:14,reverse:1", motor.GetComponent<robotBlock>().dicTotext());
    }

    [Fact]
    public void wait_holds_the_runner_while_its_gauge_empties()
    {
        game.program("wait|0.5", "set|a|0|1", "wait|0", "wait|-1", "wait|soon", "set|b|0|1", "wait|0.1");
        // After 15 frames the half-second wait is still running, with its gauge partly drained.
        run(15);
        Assert.False(vars.ContainsKey("a"));
        float gauge = game.blocks("wait")[0].GetComponent<programblock>().customobject[1].GetComponent<Image>().fillAmount;
        Assert.InRange(gauge, 0.1f, 0.9f);
        game.run("frames 30");
        Assert.Equal(1, vars["a"]);
        Assert.Equal(1, vars["b"]);
        // a wait that ends the chain ends the run
        Assert.EndsWith("終了", log);
        Assert.DoesNotContain("Exception", game.log());
    }

    [Fact]
    public void if_takes_its_branch_or_the_elseif_part()
    {
        game.program("if|1", "set|a|0|1", "elseif", "set|b|0|1", "end", "if|0", "set|c|0|1", "elseif", "set|d|0|1", "end",
            "if|0", "set|e|0|1", "end", "set|f|0|1");
        run();
        // The first if runs its body and skips the elseif part, the second runs only its elseif
        // part, and the third skips its body.
        Assert.Equal(new[] { "a", "d", "f" }, new[] { "a", "b", "c", "d", "e", "f" }.Where(vars.ContainsKey));
    }

    [Fact]
    public void while_repeats_while_its_condition_is_above_zero()
    {
        game.program("set|i|0|0", "while|i<3", "set|i|1|1", "end", "while|0", "set|never|0|1", "end");
        run();
        Assert.Equal(3, vars["i"]);
        Assert.False(vars.ContainsKey("never"));
    }

    [Fact]
    public void loop_runs_its_truncated_count()
    {
        // loop 0 runs no times and loop 2.7 runs twice. The label shows progress as 1/2 while
        // running and drops it afterwards.
        game.program("set|n|0|0", "set|m|0|0", "loop|0", "set|n|1|1", "end", "loop|2.7", "set|m|1|1", "end");
        game.startbutton();
        game.run("frames 4");
        Assert.Equal("回数ループ\n1/2", game.blocks("loop")[1].GetComponent<programblock>().customobject[1].GetComponent<Text>().text);
        game.run("frames 30");
        Assert.Equal(0, vars["n"]);
        Assert.Equal(2, vars["m"]);
        Assert.Equal("回数ループ", game.blocks("loop")[1].GetComponent<programblock>().customobject[1].GetComponent<Text>().text);
    }

    /// <summary>
    /// Places each case with its set and end below the switch. Case 1 must never run, and the block
    /// after the switch must.
    /// </summary>
    static void swich(string value)
    {
        string[] main = game.chain("swich|" + value, "set|after|0|1");
        game.load(new string[0], new[] { main[0], main[1],
            game.line("case|1", -1.4f, 51), game.line("set|one|0|1", -0.4f, 52), game.line("end", 0.6f, 52),
            game.line("case|2", -1.4f, 55), game.line("set|two|0|1", -0.4f, 56), game.line("end", 0.6f, 56) });
        run();
        Assert.Equal(1, vars["after"]);
        Assert.False(vars.ContainsKey("one"));
    }

    [Fact]
    public void swich_goes_into_the_matching_case_then_past_itself()
    {
        swich("1+1");
        Assert.Equal(2, GameObject.Find("swich").GetComponent<swich>().cases.Length);
        Assert.Equal(1, vars["two"]);
    }

    [Fact]
    public void swich_with_no_matching_case_goes_on()
    {
        swich("5");
        Assert.False(vars.ContainsKey("two"));
    }

    [Fact]
    public void a_failed_formula_is_logged_and_the_runner_goes_on()
    {
        // The formula 1+ cannot be evaluated, so the log records its pieces, a is left unset and
        // the next block still runs.
        game.program("set|a|0|1+", "set|b|0|2");
        run();
        Assert.Contains("\n計算失敗{1}{+}", log);
        Assert.Equal(2, vars["b"]);
        Assert.False(vars.ContainsKey("a"));
    }

    [Fact]
    public void keys_are_variables_during_a_run()
    {
        // An endless while keeps the run going, so key states can be read while UpArrow is held.
        game.program("while|1", "end");
        run(2);
        game.run("hold UpArrow", "frames 2");
        Assert.Contains("up:1\\ndown:0\\nright:0\\nleft:0\\nenter:0", game.show());
    }
}
