/*
 * Drives the game through scripted input with the game helper, then checks the outcome through the
 * text dump from game.show(), tagged objects, transforms and part data. Each test first starts a
 * scene, either the tutorial or the fps scene with a chosen part, then runs commands that aim the
 * view, scroll the part wheel, press or hold keys, click or type into named UI objects and let
 * frames pass. The cases cover placing and removing parts, where placement is allowed, snapping
 * and motor direction, the part properties editor, and the pause menu's save, mouse setting and
 * exit.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Building, part properties and the pause menu.</summary>
public class buildingtests
{
    /// <summary>
    /// A placement the game refuses leaves this count unchanged, which is how several tests detect
    /// it.
    /// </summary>
    static int blocks() => GameObject.FindGameObjectsWithTag("robotblock").Length;
    /// <summary>
    /// Tests read this transform to check movement, and one test sets its position directly to put
    /// the view inside a part.
    /// </summary>
    static Transform body() => GameObject.FindWithTag("Player").transform;

    /// <summary>The fps scene with no mission, the part at that index of the wheel chosen.</summary>
    static void free(int part)
    {
        game.start("fps");
        // One frame runs before the wheel is scrolled by the part index, and 15 frames follow, as
        // after every scroll in this file, before the chosen part is used.
        game.run("frames 1", "scroll " + part, "frames 15");
    }

    [Fact]
    public void building_places_removes_and_switches_views()
    {
        game.tutorial();
        // Looking 13.3 down is the aim at which the placed cube is expected at 0 0 -1; later tests
        // reuse this aim.
        game.run("look 0 -13.3", "frames 2");
        game.place();
        Assert.Contains("object robotblock cube 0 0 -1", game.show());
        // One scroll step selects the motor, and the block text names it.
        game.run("scroll 1", "frames 15");
        Assert.Contains("text blocktext: motor", game.show());
        // With the aim lowered to -2 the motor is expected one step further along z, at 0 0 -2.
        game.run("look 0 -2", "frames 2");
        game.place();
        Assert.Contains("object robotblock motor 0 0 -2", game.show());
        // Mouse0 with the aim unchanged removes the motor just placed, so its line leaves the
        // dump.
        game.run("press Mouse0", "frames 2");
        Assert.DoesNotContain("motor 0 0 -2", game.show());

        // Holding W and then Space for ten frames each is expected to carry the body past z -6 and
        // above y 3.
        game.run("hold W", "frames 10", "release W", "hold Space", "frames 10", "release Space");
        Assert.True(body().position.z > -6 && body().position.y > 3);
        // Q switches to program mode, whose label and program camera appear in the dump; a second
        // Q returns to placement mode.
        game.run("press Q", "frames 2");
        Assert.Contains("プログラムモード", game.show());
        Assert.Contains("camera programcamera", game.show());
        game.run("press Q", "frames 2");
        Assert.Contains("設置モード", game.show());
    }

    [Fact]
    public void fixedcube_goes_on_the_floor_inside_the_frame_only()
    {
        // Wheel index 8 is the fixedcube, as the placed line below shows, and -22.5 aims at the
        // floor.
        free(8);
        game.run("look 0 -22.5", "frames 2");
        game.place();
        Assert.Contains("object robotblock fixedcube 0 0 -3", game.show());
        // After 60 frames holding D the aim has moved along the floor, the second place is refused
        // and the count stays at one.
        game.run("hold D", "frames 60", "release D", "frames 2");
        game.place();
        Assert.Equal(1, blocks());
    }

    [Fact]
    public void other_parts_do_not_go_on_the_floor()
    {
        // Index 0, the cube, aimed at the same floor spot, is not placed at all.
        free(0);
        game.run("look 0 -22.5", "frames 2");
        game.place();
        Assert.Equal(0, blocks());
    }

    [Fact]
    public void a_place_takes_one_part_only()
    {
        free(8);
        game.run("look 0 -22.5", "frames 2");
        game.place();
        // Scrolling back 8 returns to index 0, the cube, and aiming up at 2.6 puts it on top of
        // the fixedcube, at 0 1 -3.
        game.run("scroll -8", "frames 15", "look 0 2.6", "frames 2");
        game.place();
        Assert.Contains("object robotblock cube 0 1 -3", game.show());
        // from inside the cube the ray passes it and meets the fixedcube's top, whose place the cube holds
        body().position = new Vector3(0, 1, -3);
        game.run("look 0 -40", "frames 2");
        game.place();
        // No third part appears; the count stays at two.
        Assert.Equal(2, blocks());
    }

    [Fact]
    public void placing_snaps_turns_to_quarters_and_motors_reverse_from_facing()
    {
        game.tutorial();
        // The motor is chosen before the first place, so it takes the spot the cube takes in the
        // first test.
        game.run("scroll 1", "frames 15", "look 0 -13.3", "frames 2");
        game.place();
        GameObject motor = GameObject.Find("motor");
        // Placed at this aim the motor faces -z and its reverse flag is 1.
        Assert.Equal("1", motor.GetComponent<robotBlock>().blockdata["reverse"]);
        Assert.Equal(new Vector3(0, 0, -1), motor.transform.position);
        Assert.Equal(new Vector3(0, 0, -1), motor.transform.forward);

        game.run("look 2.5 -2.4", "frames 2");
        game.place();
        // Index 2 picks the third robotblock found, expected to be this second motor: it faces the
        // same way as the first, yet its reverse flag is 0.
        GameObject second = GameObject.FindGameObjectsWithTag("robotblock")[2];
        Assert.Equal("0", second.GetComponent<robotBlock>().blockdata["reverse"]);
        Assert.Equal(new Vector3(0, 0, -1), second.transform.forward);
        Assert.Equal(new Vector3(0, 0, -2), second.transform.position);
    }

    [Fact]
    public void part_properties_show_edit_and_apply()
    {
        game.tutorial();
        game.run("look 0 -13.3", "frames 2");
        // Aimed at a part without data, the data text shows the no-data message.
        Assert.Contains("text blockdatatext: データがありません", game.show());
        game.run("scroll 1", "frames 15");
        game.place();
        game.run("frames 2");
        // After placing, the same text lists the motor's name, power and reverse; the dump writes
        // its line breaks as \n.
        Assert.Contains("text blockdatatext: name:A\\npower:0\\nreverse:1", game.show());
        game.run("press E", "frames 2");
        // E opens one row tagged blockdata per key, three for the motor; rows are named by index,
        // so key#2 holds power.
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("blockdata").Length);
        Assert.Contains("text key#2: power", game.show());
        // Typing 120 into the power value and clicking apply removes the rows and writes the value
        // into the motor's data.
        game.run("type value#2 120", "click applybutton", "frames 2");
        Assert.Empty(GameObject.FindGameObjectsWithTag("blockdata"));
        Assert.Equal("120", GameObject.Find("motor").GetComponent<robotBlock>().blockdata["power"]);

        // rows left open when the menu opens are dropped, not applied
        game.run("press E", "frames 2", "type value#2 7", "press Escape", "frames 2");
        Assert.Empty(GameObject.FindGameObjectsWithTag("blockdata"));
        Assert.Equal("120", GameObject.Find("motor").GetComponent<robotBlock>().blockdata["power"]);
    }

    [Fact]
    public void pause_menu_saves_exits_and_sets_the_mouse()
    {
        game.tutorial();
        game.run("look 0 -13.3", "frames 2");
        game.place();
        game.run("press Escape", "frames 10");
        string shown = game.show();
        // The pause text gives the mission name and its not-cleared status, and the preview holds
        // a robot section starting with the fixedcube, then a program section starting with a
        // start block.
        Assert.Contains("text pausetext: ミッション名:tutorial\\n未クリア", shown);
        Assert.Contains("text dataTextPreview: :robot\\n{\"blocktype\":\"fixedcube\"", shown);
        Assert.Contains(":program\\n{\"blocktype\":\"start\"", shown);

        game.run("click savebutton");
        // The save file is game.folder plus the save component's filename and .rbo, and the
        // clipboard is expected to hold exactly its text, including the cube placed above.
        string file = Path.Combine(game.folder, game.find<save>("EventSystem").filename + ".rbo");
        Assert.Equal(File.ReadAllText(file), GUIUtility.systemCopyBuffer);
        Assert.Contains("\"blocktype\":\"cube\"", GUIUtility.systemCopyBuffer);

        game.run("click configbutton", "frames 10");
        // Sensitivity shows 2 at first; typing 4 stores it in the prefs and on the player, and the
        // non-number typed next changes neither.
        Assert.Contains("text mouseSensitivity: 2", game.show());
        game.run("type mouseSensitivity 4", "type mouseSensitivity fast");
        Assert.Equal(4, PlayerPrefs.GetFloat("mouseSensitivity"));
        Assert.Equal(4, game.find<player>("Player").mouseSensitivity);
        game.run("click configback", "frames 1");
        // Going back removes the settings from the dump.
        Assert.DoesNotContain("mouseSensitivity", game.show());

        // Start, pause and exit run twice: after the first run the dump still starts with scene
        // fps, and after the second, which waits one frame longer, it starts with scene title and
        // the placed cube is still listed.
        game.run("click startbutton", "frames 2", "press Escape", "frames 2", "click exitbutton", "frames 2");
        Assert.StartsWith("scene fps", game.show());
        game.run("click startbutton", "frames 2", "press Escape", "frames 2", "click exitbutton", "frames 3");
        Assert.StartsWith("scene title", game.show());
        Assert.Contains("object robotblock cube", game.show());
    }
}
