/*
 * Checks small scripts through the values they compute. createframe scales to the entered robot
 * and moves up during a run and back down after it. overlap keeps the preview tinted while any
 * collision is still open. player_human turns and walks with the view, limits its neck pitch and
 * jumps only when grounded.
 */
using UnityEngine;
using Xunit;

/// <summary>The smaller scripts where they compute something.</summary>
public class smallscripttests
{
    [Fact]
    public void createframe_scales_from_size_rises_in_a_run_and_comes_back()
    {
        game.enter(game.part("cube", 0, 0, -1, Quaternion.identity));
        Transform frame = GameObject.Find("createframe").transform;
        // For a single cube, the frame settles at scale 460, 460, 50 with its height near 2.5.
        // After a start it climbs past 50 within 50 frames and sits at 100 by 110 frames. A second
        // start brings it back to 2.5.
        game.run("frames 100");
        Assert.Equal(new Vector3(460, 460, 50), frame.localScale);
        Assert.InRange(frame.position.y, 2.25f, 2.75f);
        game.startbutton();
        game.run("frames 50");
        Assert.InRange(frame.position.y, 50, 56);
        game.run("frames 60");
        Assert.Equal(100, frame.position.y, 3);
        game.startbutton();
        game.run("frames 25");
        Assert.InRange(frame.position.y, 20, 50);
        game.run("frames 60");
        Assert.InRange(frame.position.y, 2.25f, 2.75f);
    }

    [Fact]
    public void overlap_tints_the_preview_while_it_touches()
    {
        game.enter();
        game.run("frames 2");
        GameObject preview = game.find<player>("Player").previewobj;
        overlap tint = preview.GetComponent<overlap>();
        Engine.Send(tint, "OnCollisionEnter", null);
        game.run("frames 1");
        Assert.Equal((Color)new Color32(255, 150, 150, 150), preview.GetComponent<Renderer>().material.color);
        // Two enters and one exit leave one contact open, so the red tint stays. Only the second
        // exit brings back white, which shows that touches are counted rather than toggled.
        Engine.Send(tint, "OnCollisionEnter", null);
        Engine.Send(tint, "OnCollisionExit", null);
        game.run("frames 1");
        Assert.Equal((Color)new Color32(255, 150, 150, 150), preview.GetComponent<Renderer>().material.color);
        Engine.Send(tint, "OnCollisionExit", null);
        game.run("frames 1");
        Assert.Equal((Color)new Color32(255, 255, 255, 150), preview.GetComponent<Renderer>().material.color);
    }

    [Fact]
    public void player_human_turns_walks_keeps_its_neck_and_jumps()
    {
        game.start("fps");
        GameObject body = new GameObject("human");
        Rigidbody rb = body.AddComponent<Rigidbody>();
        body.AddComponent<BoxCollider>();
        body.AddComponent<player_human>().neck = new GameObject("humanneck").transform;
        body.GetComponent<player_human>().neck.parent = body.transform;
        game.run("look 30 0", "frames 1");
        Assert.Equal(30, body.transform.eulerAngles.y, 3);
        game.run("hold W", "frames 50", "release W");
        // Holding W for 50 frames moves the body 3 units, along the 30 degree heading set by the
        // earlier look.
        Assert.Equal(3, Vector3.Distance(Vector3.zero, body.transform.position), 3);
        Assert.Equal(30, System.Math.Atan2(body.transform.position.x, body.transform.position.z) * 180 / System.Math.PI, 3);
        game.run("look 0 10", "frames 1");
        Assert.Equal(350, body.GetComponent<player_human>().neck.localEulerAngles.z, 3);
        // Neck pitch is clamped to 80 degrees either way. From 350, meaning -10, a look of -100
        // would reach 90 but stops at 80. A look of 170 from 80 would reach -90 but stops at 280,
        // meaning -80.
        game.run("look 0 -100", "frames 1");
        Assert.Equal(80, body.GetComponent<player_human>().neck.localEulerAngles.z, 3);
        game.run("look 0 170", "frames 1");
        Assert.Equal(280, body.GetComponent<player_human>().neck.localEulerAngles.z, 3);
        game.run("press Space", "frames 1");
        Assert.Equal(5, rb.velocity.y);
        rb.velocity = new Vector3(0, 1, 0);
        // A jump from rest sets the upward velocity to 5. Starting from an upward velocity of 1, a
        // jump yields 1.5.
        game.run("press Space", "frames 1");
        Assert.Equal(1.5f, rb.velocity.y);
        // off the ground, holding Space adds nothing
        body.transform.position += new Vector3(0, 10, 0);
        rb.velocity = Vector3.zero;
        game.run("hold Space", "frames 3", "release Space");
        Assert.Equal(0, rb.velocity.y);
    }
}
