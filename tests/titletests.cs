/*
 * Covers the title scene. It moves through the rows with key presses, and the camera's x, y and
 * selectstage show where the selection lands. The stage list reads cleared stages and best times
 * from a prefs file. The robot library lists .rbo files from the game folder and copies and pastes
 * robot text through the clipboard. Entering a stage loads its mission together with the chosen
 * robot and program. robotline and programline are single JSON block records used to build robot
 * and program text with :robot and :program sections.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The title rows, the stage list, the robot library and entering a stage.</summary>
public class titletests
{
    const string robotline = "{\"blocktype\":\"motor\",\"position\":{\"x\":0,\"y\":0,\"z\":-1},\"angle\":{\"x\":0,\"y\":0,\"z\":0,\"w\":1},\"blockdata\":\"name:A,power:50,reverse:0\"}";
    const string programline = "{\"blocktype\":\"set\",\"position\":{\"x\":-2,\"y\":1,\"z\":47},\"name\":\"set\",\"inputs\":[\"A.power\",\"1\",\"5\"]}";

    /// <summary>
    /// Writes the prefs file before the title scene loads, because the file has to exist when the
    /// scene reads it. Each line holds a stage name, a tab and a best time.
    /// </summary>
    static void prefs(string text)
    {
        game.start();
        File.WriteAllText(Path.Combine(game.folder, "prefs"), text);
        Engine.LoadScene("title");
    }

    static titlecamera camera() => game.find<titlecamera>("Main Camera");

    [Fact]
    public void title_to_stage_row_to_a_stage()
    {
        game.start();
        game.run("press Space", "frames 30", "press D", "frames 30", "press D", "frames 30", "press W", "frames 30", "press D", "frames 20",
            "type textLoadField :robot\\n:program\\n" + game.startline, "frames 60");
        Assert.StartsWith("scene fps", game.show());
        game.run("press Escape", "frames 2");
        Assert.Equal("ミッション名:bringitem\n未クリア", game.find<UnityEngine.UI.Text>("pausetext").text);
    }

    [Fact]
    public void stage_row_starts_at_first_uncleared_stage()
    {
        // With tutorial and goal cleared, the stage row opens at x 10 and y 10 rather than on the
        // first stage.
        prefs("tutorial\t10\ngoal\t12\n");
        game.run("frames 1", "press Space", "frames 30");
        Assert.Equal(10, camera().x);
        Assert.Equal(10, camera().y);
    }

    [Fact]
    public void stage_row_skips_the_door_once_all_are_cleared_and_stops_at_celebration()
    {
        prefs("tutorial\t1\ngoal\t2\nbringitem\t3\nblockstack\t4\ncheckpoint\t5\nclimbing\t6\n");
        game.run("frames 1", "press Space", "frames 30");
        // With all six stages cleared, the row opens at x 5. Five D presses end at x 35 and one A
        // press steps back by 10. Two more D presses and W then select celebration.
        Assert.Equal(5, camera().x);
        for (int i = 0; i < 5; i++) game.run("press D", "frames 40");
        Assert.Equal(35, camera().x);
        game.run("press A", "frames 40");
        Assert.Equal(25, camera().x);
        game.run("press D", "frames 40", "press D", "frames 40", "press W", "frames 30");
        Assert.Equal("celebration", camera().selectstage);
        Assert.Equal(10, camera().y);
    }

    [Fact]
    public void stage_list_shows_best_times_total_and_clear_rate()
    {
        prefs("goal\t12.5\n");
        game.run("frames 1");
        Assert.Contains("text label#2: Highscore:12.5s", game.show());
        prefs("tutorial\t1\ngoal\t2\nbringitem\t3\n");
        game.run("frames 1");
        // Three of six stages cleared shows 50 percent. With all six cleared, the total 1 + 2 + 3
        // + 4 + 5 + 6.5 is shown with two decimals as 21.50s.
        Assert.Contains("text clearlate: 50%", game.show());
        prefs("tutorial\t1\ngoal\t2\nbringitem\t3\nblockstack\t4\ncheckpoint\t5\nclimbing\t6.5\n");
        game.run("frames 1");
        string shown = game.show();
        Assert.Contains("text clearlate: 100%", shown);
        Assert.Contains("あなたのタイムの合計は21.50sでした", shown);
    }

    [Fact]
    public void robot_library_lists_newest_first_and_copies_and_pastes()
    {
        game.start();
        string older = Path.Combine(game.folder, "older.rbo"), newer = Path.Combine(game.folder, "newer.rbo");
        File.WriteAllText(older, ":robot\n" + robotline + "\n:program\n");
        File.WriteAllText(newer, ":robot\n" + robotline.Replace("motor", "servo").Replace("power", "angle") + "\n" + robotline.Replace("motor", "cube") + "\n:program\n");
        // Setting the older file's write time one second back makes the newest-first order
        // certain, so the newer file comes right after the newrobot and otherload entries.
        File.SetLastWriteTime(older, System.DateTime.Now.AddSeconds(-1));
        Engine.LoadScene("title");
        game.run("frames 2");
        Transform robots = GameObject.Find("robots").transform;
        Assert.Equal(new[] { "newrobot", "otherload", "newer", "older" }, new[] { robots.GetChild(0).name, robots.GetChild(1).name, robots.GetChild(2).name, robots.GetChild(3).name });
        Assert.Equal(10, robots.GetChild(2).localPosition.x);
        Assert.Equal(2, robots.GetChild(2).GetChild(1).childCount);
        Assert.Equal("robotblock", robots.GetChild(3).GetChild(1).GetChild(0).tag);

        game.run("press Space", "frames 30", "press D", "frames 20", "press W", "frames 30", "press D", "frames 20", "press D", "frames 20");
        Assert.True(robots.GetChild(2).GetComponent<robottable>().spotlight.activeSelf);
        game.run("hold LeftControl", "press C", "frames 1", "release LeftControl");
        // The clipboard is compared with the file after trailing newlines are reduced to exactly
        // one, so a difference only in trailing newlines does not fail the test.
        Assert.Equal(File.ReadAllText(newer), game.run("clipboard").TrimEnd('\n') + "\n");

        game.run("clipboard :robot\\n" + robotline.Replace("\"", "\"") + "\\n:program\\n", "hold LeftControl", "press V", "frames 2", "release LeftControl");
        Assert.Contains("object robotblock motor 0 0 -1", game.show());
    }

    [Fact]
    public void otherload_takes_pasted_text_only_with_both_sections()
    {
        game.start();
        game.run("press Space", "frames 30", "press D", "frames 20", "press W", "frames 30", "press D", "frames 20", "type textLoadField :robot\\n", "press W", "frames 30");
        // Text with only a :robot section is not accepted. Pressing W leaves the camera on its row
        // at y 20, and the scene does not change.
        Assert.Equal(20, camera().y);
        game.run("type textLoadField :robot\\n" + robotline + "\\n:program\\n" + programline, "frames 60");
        Assert.StartsWith("scene fps", game.show());
    }

    [Fact]
    public void entering_a_stage_places_its_mission_robot_and_program()
    {
        game.start();
        File.WriteAllText(Path.Combine(game.folder, "mine.rbo"), ":robot\n" + robotline + "\n:program\n" + programline + "\n");
        Engine.LoadScene("title");
        game.run("frames 1", "press Space", "frames 30", "press D", "frames 20", "press W", "frames 30", "press D", "frames 20", "press D", "frames 20", "press W", "frames 30");
        Assert.Equal("goal", game.find<misson>("misson").nowmission);
        Assert.NotNull(GameObject.Find("goal(Clone)"));
        // The save's filename is the file name without its .rbo extension.
        Assert.Equal("mine", game.find<save>("EventSystem").filename);
        Assert.Equal("50", GameObject.Find("motor").GetComponent<robotBlock>().blockdata["power"]);
        GameObject set = GameObject.Find("set");
        Assert.Equal(new Vector3(-2, 1, 47), set.transform.position);
        Assert.Equal("A.power", set.GetComponent<programblock>().customobject[0].GetComponent<UnityEngine.UI.InputField>().text);
        // The set block's inputs fill its custom fields in order. A.power goes into the input
        // field, and the second input, 1, shows as dropdown value 1.
        Assert.Equal(1, set.GetComponent<programblock>().customobject[1].GetComponent<UnityEngine.UI.Dropdown>().value);
    }
}
