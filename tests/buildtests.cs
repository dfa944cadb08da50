/*
 * Checks the formula evaluator in math.calculate, the conversion between a part's data dictionary
 * and its text, and the save component's lines for parts and program blocks. Each test starts the
 * fps scene, creates what it needs from resources and calls these methods directly instead of
 * through input scripts. The save test writes a line, destroys the object, lets a frame pass and
 * loads the line back, expecting the same name, pose and fields.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules under every job: math.calculate, robotBlock's text and save's part lines.</summary>
public class buildtests
{
    static math calculator()
    {
        game.start("fps");
        // Each test gets a fresh copy of the execuiton resource, whose math component evaluates
        // the formulas.
        return ((GameObject)Object.Instantiate(Resources.Load("execuiton"))).GetComponent<math>();
    }

    static float value(math m, string formula)
    {
        // A failed evaluation fails the assertion with the evaluator's error text as its message.
        Assert.True(m.calculate(formula, out float answer, out string error), error);
        return answer;
    }

    [Fact]
    public void calculate_follows_precedence_brackets_and_logic()
    {
        math m = calculator();
        // Multiplication goes before addition: 3*4 is 12, plus 2 gives 14; 7%4 is 3, plus 1 gives
        // 4; and (8)/2*4 runs left to right as 4*4, giving 16.
        Assert.Equal(14, value(m, "2+3*4"));
        Assert.Equal(8, value(m, "10-4/2"));
        Assert.Equal(4, value(m, "7%4+1"));
        Assert.Equal(9, value(m, "(1+2)*3"));
        Assert.Equal(14, value(m, "2*(3+4)"));
        Assert.Equal(13, value(m, "(1+2)*3+4"));
        Assert.Equal(16, value(m, "(8)/2*4"));
        Assert.Equal(2, value(m, "-3+5"));
        // Comparisons and logic give 1 for true and 0 for false; single and doubled & and | are
        // both accepted, and 1<2&2<3 gives 1, so comparisons are taken before &.
        Assert.Equal(1, value(m, "3>2"));
        Assert.Equal(0, value(m, "3<=2"));
        Assert.Equal(1, value(m, "2==2"));
        Assert.Equal(1, value(m, "!0"));
        Assert.Equal(0, value(m, "1&0"));
        Assert.Equal(1, value(m, "0|1"));
        Assert.Equal(1, value(m, "1<2&2<3"));
        Assert.Equal(0, value(m, "1<2&&2>3"));
        Assert.Equal(1, value(m, "1>2||2<3"));
    }

    [Fact]
    public void calculate_reads_variables_and_part_fields()
    {
        math m = calculator();
        // x is set in the static variables store before evaluation, so x*2 reads 5 and gives 10.
        variables.variable["x"] = 5;
        Object.Instantiate(Resources.Load("blocks/motor"));
        // After a frame the new motor's data is readable by its name A; the results below show
        // power 0 and reverse 0.
        game.run("frames 1");
        Assert.Equal(10, value(m, "x*2"));
        Assert.Equal(1, value(m, "A.power+1"));
        Assert.Equal(0, value(m, "A.reverse"));
    }

    [Fact]
    public void calculate_fails_with_what_was_left()
    {
        math m = calculator();
        Assert.False(m.calculate("1+", out _, out string error));
        // The error appends each token left over in braces: 1+ leaves {1}{+}, an unknown word
        // leaves itself, empty input leaves just the prefix, and an unknown field on A also fails.
        Assert.Equal("計算失敗{1}{+}", error);
        Assert.False(m.calculate("nothing", out _, out error));
        Assert.Equal("計算失敗{nothing}", error);
        Assert.False(m.calculate("", out _, out error));
        Assert.Equal("計算失敗", error);
        Assert.False(m.calculate("A.nofield", out _, out _));
    }

    [Fact]
    public void robotblock_text_and_data_turn_into_each_other()
    {
        game.start("fps");
        robotBlock rb = ((GameObject)Object.Instantiate(Resources.Load("blocks/motor"))).GetComponent<robotBlock>();
        // The doubled comma is an empty entry that is skipped, so three keys remain and writing
        // back gives single commas.
        rb.textToDic("name:A,,power:120,reverse:1");
        Assert.Equal("120", rb.blockdata["power"]);
        Assert.Equal(3, rb.blockdata.Count);
        Assert.Equal("name:A,power:120,reverse:1", rb.dicTotext());
    }

    [Fact]
    public void savestart_then_robotload_brings_a_part_back()
    {
        game.start("fps");
        GameObject motor = (GameObject)Object.Instantiate(Resources.Load("blocks/motor"), new Vector3(1, 2, -3), Quaternion.Euler(0, 90, 0));
        motor.name = "motor";
        game.run("frames 1");
        motor.GetComponent<robotBlock>().blockdata["power"] = "75";
        save sv = game.find<save>("EventSystem");
        // With the motor the only part in the fps scene, savestart gives one line; Trim drops the
        // surrounding whitespace before robotload reads it.
        string line = sv.savestart().Trim();
        Object.Destroy(motor);
        // The frame lets the destroy take effect before the line is loaded back.
        game.run("frames 1");

        GameObject back = sv.robotload(line);
        game.run("frames 1");
        Assert.Equal("motor", back.name);
        Assert.Equal(new Vector3(1, 2, -3), back.transform.position);
        // The yaw is read back as Euler angles and compared to three decimal places.
        Assert.Equal(90, back.transform.eulerAngles.y, 3);
        Assert.Equal("name:A,power:75,reverse:0", back.GetComponent<robotBlock>().dicTotext());

        // a program block's fields come back whole, commas and all
        sv.programloadstart(game.line("set|a,b|2|1,5", 0, 0));
        game.run("frames 1");
        string saved = sv.programsavestart();
        Object.Destroy(GameObject.Find("set"));
        game.run("frames 1");
        sv.programloadstart(saved.Trim());
        programblock set = GameObject.Find("set").GetComponent<programblock>();
        Assert.Equal("a,b", set.customobject[0].GetComponent<UnityEngine.UI.InputField>().text);
        Assert.Equal(2, set.customobject[1].GetComponent<UnityEngine.UI.Dropdown>().value);
        Assert.Equal("1,5", set.customobject[2].GetComponent<UnityEngine.UI.InputField>().text);
    }
}
