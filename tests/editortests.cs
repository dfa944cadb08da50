/*
 * Drives the program editor as a player would. Each test loads a stage with game.program and calls
 * view. It then sends mouse commands whose screen points come from projecting world positions
 * through programcamera, and checks the prev and next links afterwards. view must come first,
 * because the drags are aimed through programcamera. drag spreads the hold, move and release over
 * separate frames and waits ten frames before any assertion.
 */
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The program editor, driven with the mouse on the program camera.</summary>
public class editortests
{
    /// <summary>
    /// The first slot after the start block. game.chain puts the first block here, one unit in x
    /// from the start block at -3 1 47.
    /// </summary>
    static readonly Vector3 startslot = new Vector3(-2, 1, 47);

    /// <summary>
    /// Formats with the invariant culture so the typed command always uses a period as decimal
    /// separator, whatever the machine's culture.
    /// </summary>
    static string at(Vector3 world)
    {
        Vector3 s = GameObject.Find("programcamera").GetComponent<Camera>().WorldToScreenPoint(world);
        return "mouse " + s.x.ToString(CultureInfo.InvariantCulture) + " " + s.y.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>Holds the button on the block, moves the mouse to the point and lets go.</summary>
    static void drag(GameObject block, Vector3 to, string button = "Mouse0")
    {
        game.run(at(block.transform.position), "hold " + button, "frames 1", at(to), "frames 2", "release " + button, "frames 10");
    }

    /// <summary>
    /// Looks the palette block up afresh on each call. A dragged palette block is replaced by a new
    /// one, so an earlier result no longer points into the palette.
    /// </summary>
    static GameObject palette(string name) => GameObject.Find("newblocks").transform.Find(name).gameObject;
    static programblock pb(GameObject g) => g.GetComponent<programblock>();
    static GameObject start() => GameObject.Find("start");

    static void view()
    {
        game.run("press Q", "frames 3");
        Assert.Equal(2, game.find<player>("Player").mode);
    }

    [Fact]
    public void blocks_come_from_the_palette_and_link_after_start()
    {
        game.program();
        view();
        GameObject set = palette("set");
        // Dropped half a unit left of the slot, the block is expected to snap to exactly -2 1 47
        // and link both ways with start.
        drag(set, startslot + new Vector3(-0.5f, 0, 0));
        Assert.Contains("object programblock set -2 1 47", game.show());
        Assert.Equal(set, pb(start()).next);
        Assert.Equal(start(), pb(set).prev);
        Assert.NotEqual(set, palette("set"));

        GameObject loop = palette("loop");
        drag(loop, new Vector3(0, 1, 52));
        Assert.Equal("programblock", loop.tag);
        Assert.Equal("end", pb(loop).next.name);
        Assert.Equal(loop, pb(pb(loop).next).prev);
    }

    [Fact]
    public void a_saved_program_brings_one_start_and_a_block_pulled_off_it_does_not_run()
    {
        game.start();
        File.WriteAllText(Path.Combine(game.folder, "p.rbo"), ":robot\n:program\n" + game.startline + "\n" + game.line("set|k|0|5", -2, 47) + "\n");
        Engine.LoadScene("title");
        game.run("frames 1", "press Space", "frames 30", "press D", "frames 20", "press W", "frames 30", "press D", "frames 20", "press D", "frames 20", "press W", "frames 30");
        Assert.Single(game.blocks("start"));
        view();
        drag(game.blocks("set")[0], new Vector3(0, 1, 52));
        Assert.Null(pb(start()).next);
        game.run("press Q", "frames 3");
        game.startbutton();
        game.run("frames 60");
        Assert.False(variables.variable.ContainsKey("k"));
    }

    [Fact]
    public void a_block_dropped_beside_a_linked_slot_is_inserted_with_its_chain()
    {
        game.program("set|a|0|1");
        view();
        GameObject set = game.blocks("set")[0];
        GameObject loop = palette("loop");
        drag(loop, new Vector3(0, 1, 52));
        GameObject end = pb(loop).next;
        // The loop carries its end with it. Inserted after start, the chain becomes start, loop,
        // end, set, with the old follower hooked onto the end.
        drag(loop, startslot + new Vector3(-0.5f, 0, 0.5f));
        Assert.Equal(loop, pb(start()).next);
        Assert.Equal(set, pb(end).next);
        Assert.Equal(end, pb(set).prev);
    }

    [Fact]
    public void left_drag_takes_the_body_to_its_end_and_right_drag_one_block()
    {
        game.program("loop|2", "loop|3", "set|a|0|1", "end", "end", "set|b|0|2");
        view();
        // blocks returns objects in creation order, so index 0 is the outer loop and the first end
        // is the inner loop's.
        GameObject outer = game.blocks("loop")[0], inner = game.blocks("loop")[1];
        GameObject innerend = game.blocks("end")[0], outerend = game.blocks("end")[1];
        // A left drag takes the inner loop, its body and its end, and the outer loop then links
        // straight to its own end.
        drag(inner, inner.transform.position + new Vector3(0, 0, 3));
        Assert.Null(pb(inner).prev);
        Assert.Equal(innerend, pb(game.blocks("set")[0]).next);
        Assert.Null(pb(innerend).next);
        Assert.Equal(outerend, pb(outer).next);
        Assert.Equal(game.blocks("set")[1], pb(outerend).next);

        GameObject body = game.blocks("set")[0];
        // A right drag lifts only the set block, and the inner loop closes the gap by linking to
        // its end.
        drag(body, body.transform.position + new Vector3(0, 0, 3), "Mouse1");
        Assert.Null(pb(body).prev);
        Assert.Null(pb(body).next);
        Assert.Equal(innerend, pb(inner).next);
    }

    [Fact]
    public void the_trash_deletes_a_block_and_all_after_it_but_not_start()
    {
        game.program("set|a|0|1", "set|b|0|2");
        view();
        Vector3 trash = GameObject.Find("trash").transform.position;
        GameObject first = game.blocks("set")[0];
        game.run(at(first.transform.position), "hold Mouse0", "frames 1", at(trash), "frames 2");
        Assert.Equal(new Vector3(340, 270, 90), GameObject.Find("trashlid").transform.localEulerAngles);
        game.run("release Mouse0", "frames 2");
        Assert.Empty(game.blocks("set"));
        Assert.Null(pb(start()).next);
        drag(start(), trash);
        // Unity's Object bool conversion is false for a destroyed object, so this checks that
        // start survived the trash.
        Assert.True(start());
    }

    [Fact]
    public void a_case_dropped_beside_a_switch_joins_it()
    {
        game.program();
        view();
        GameObject swich = palette("swich");
        drag(swich, new Vector3(0, 1, 50));
        GameObject casing = palette("case");
        // Dropped near the switch, the case is expected to snap 0.6 right of it and become its
        // child.
        drag(casing, swich.transform.position + new Vector3(0.8f, 0, 3.5f));
        game.run("frames 10");
        Assert.Equal(swich.transform, casing.transform.parent);
        Assert.Equal(swich.transform.position.x + 0.6f, casing.transform.position.x, 3);
        Assert.Equal(new[] { casing }, swich.GetComponent<swich>().cases);
        // For example, if the case's next block sits 1.6 right of the switch, reach is 2.6, the
        // switch's length is 2.6 and connectpos.x is 3.6.
        float reach = pb(casing).next.transform.position.x - swich.transform.position.x + 1;
        Assert.Equal(reach, swich.GetComponent<swich>().length, 3);
        Assert.Equal(reach + 1, pb(swich).connectpos.x, 3);
    }

    [Fact]
    public void a_block_with_a_body_finds_its_own_end_and_elseif()
    {
        game.program("if|1", "loop|2", "set|a|0|1", "end", "elseif", "set|b|0|2", "end");
        view();
        whileblock ifblock = game.blocks("if")[0].GetComponent<whileblock>(), loop = game.blocks("loop")[0].GetComponent<whileblock>();
        GameObject[] ends = game.blocks("end");
        Assert.Equal(ends[1], ifblock.end);
        Assert.Equal(game.blocks("elseif")[0], ifblock.elseif);
        Assert.Equal(ends[0], loop.end);
        // Each end refers back to its opening block through customobject[0], and the elseif refers
        // to the if's end.
        Assert.Equal(ifblock.gameObject, pb(ends[1]).customobject[0]);
        Assert.Equal(ends[1], pb(game.blocks("elseif")[0]).customobject[0]);
        game.run("frames 60");
        Assert.Equal(ends[1].transform.position.x - ifblock.transform.position.x, ifblock.connectend.localScale.x, 0);
    }

    [Fact]
    public void dragging_over_the_ground_pans_the_camera()
    {
        game.program();
        view();
        Vector3 before = GameObject.Find("programcamera").transform.position;
        // A 100 pixel drag to the right on empty ground is expected to move the camera 2 units
        // toward negative z.
        game.run("mouse 900 300", "hold Mouse0", "frames 1", "mouse 1000 300", "frames 1", "release Mouse0", "frames 1");
        Assert.Equal(before + new Vector3(0, 0, -2), GameObject.Find("programcamera").transform.position);
    }
}
