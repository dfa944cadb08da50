/*
 * Checks each mission's clear and best time with no physics simulated. A stage is entered with a
 * one-cube robot, and run starts it and returns the part the robot becomes. The test then moves
 * that part, or the mission's objects, straight to where a run would bring them. prefs seeds the
 * stored best time before a run so that both the record and the no-record paths are reached. The
 * tutorial test instead steps the engine until each step is ready and sends the input that step
 * waits for.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each mission's clear, the best times and the tutorial. No dynamics are simulated, so a
/// test puts the bodies where a run would bring them.
/// </summary>
public class missiontests
{
    static string cube => game.part("cube", 0, 0, -1, Quaternion.identity);
    static string time => game.find<Text>("missiontime").text;
    /// <summary>
    /// missiontime is checked first so that time is read only when that object exists.
    /// </summary>
    static bool cleared => host.find("missiontime") != null && time.Contains("クリアおめでとう!");

    /// <summary>Starts a run and waits for the robot to turn into its part.</summary>
    static Transform run()
    {
        game.startbutton();
        game.run("frames 30");
        // After 30 frames, the first object tagged part is returned for the test to move.
        return GameObject.FindWithTag("part").transform;
    }

    static void prefs(string mission, float best)
    {
        PlayerPrefs.SetFloat(mission, best);
    }

    [Fact]
    public void goal_clears_after_two_seconds_of_touch_and_keeps_the_best_time()
    {
        game.stage(1, cube);
        run().position = new Vector3(0, 1.5f, 15);
        // A touch lasting 90 frames is not yet a clear, and 30 more frames bring it.
        game.run("frames 90");
        Assert.False(cleared);
        game.run("frames 30");
        Assert.Contains("初クリアおめでとう!", time);
        float first = PlayerPrefs.GetFloat("goal");
        Assert.InRange(first, 2.5f, 2.8f);
        Assert.NotNull(GameObject.Find("cleareffect(Clone)"));

        game.startbutton();
        game.run("frames 2");
        Assert.Null(GameObject.Find("cleareffect(Clone)"));
        // With a stored best of 100 the run is a record. The text shows 100 minus the new time to
        // three decimals, and the new time, equal to the first run's, is stored.
        prefs("goal", 100);
        run().position = new Vector3(0, 1.5f, 15);
        game.run("frames 120");
        Assert.Contains("ハイスコアを" + (100 - first).ToString("f3") + "秒更新", time);
        Assert.Equal(first, PlayerPrefs.GetFloat("goal"));

        game.startbutton();
        // A best of 1 is not beaten, so no record text appears and the stored value stays 1.
        prefs("goal", 1);
        run().position = new Vector3(0, 1.5f, 15);
        game.run("frames 120");
        Assert.Contains("\nクリアおめでとう!", time);
        Assert.DoesNotContain("更新", time);
        Assert.Equal(1, PlayerPrefs.GetFloat("goal"));
        game.run("press Escape", "frames 2");
        Assert.Contains("Highscore:1.000s", game.find<Text>("pausetext").text);
    }

    [Fact]
    public void bringitem_clears_when_the_item_rests_by_the_target()
    {
        game.stage(2, cube);
        GameObject item = GameObject.Find("item");
        item.transform.position = new Vector3(30, 5, 30);
        // An item put at 30 5 30 is expected back at -5 2 0 after one frame.
        game.run("frames 1");
        Assert.Equal(new Vector3(-5, 2, 0), item.transform.position);
        run();
        item.transform.position = new Vector3(11, 0.5f, 9);
        // By the target, the item does not clear within 40 frames but does within 60.
        game.run("frames 40");
        Assert.False(cleared);
        game.run("frames 20");
        Assert.True(cleared);
    }

    [Fact]
    public void blockstack_clears_with_three_boxes_resting_at_one_two_three()
    {
        game.stage(3, cube);
        Transform part = run();
        GameObject[] boxes = GameObject.Find("blockstack(Clone)").GetComponent<blockstack>().cubes;
        boxes[0].GetComponent<Rigidbody>().velocity = new Vector3(1, 0, 0);
        part.position = boxes[0].transform.position + new Vector3(0, 0, -1);
        // A touched box that is still moving turns red, and it turns white once it rests while
        // touched. Taking the part away leaves it white.
        game.run("frames 1");
        Assert.Equal(Color.red, boxes[0].GetComponent<Renderer>().material.color);
        // coming to rest while still touching
        boxes[0].GetComponent<Rigidbody>().velocity = Vector3.zero;
        game.run("frames 1");
        Assert.Equal(Color.white, boxes[0].GetComponent<Renderer>().material.color);
        part.position = new Vector3(0, 0, -20);
        game.run("frames 1");
        Assert.Equal(Color.white, boxes[0].GetComponent<Renderer>().material.color);

        boxes[0].GetComponent<Rigidbody>().velocity = Vector3.zero;
        for (int i = 0; i < 3; i++) boxes[i].transform.position = new Vector3(5, 1 + i, 5);
        part.position = new Vector3(5, 4, 5);
        // Three boxes at heights 1, 2 and 3 with the part resting on top do not clear, and the
        // clear comes once the part is moved off.
        game.run("frames 2");
        Assert.False(cleared);
        part.position = new Vector3(0, 0, -20);
        game.run("frames 2");
        Assert.True(cleared);
    }

    [Fact]
    public void checkpoints_raise_the_mountain_whose_goal_clears()
    {
        game.stage(4, cube);
        Transform part = run();
        checkpoint check = GameObject.Find("checkpoint(Clone)").GetComponent<checkpoint>();
        Transform mountain = GameObject.Find("mountain").transform;
        foreach (Transform point in check.checkpoints)
        {
            part.position = point.position + new Vector3(2, 0.5f, 0);
            game.run("frames 2");
        }
        Assert.Equal(new[] { -5f, -5f, -5f }, check.ischeck);
        Assert.True(check.allchecked);
        game.run("frames 30");
        Assert.True(check.checkpoints[0].position.y < 0);
        // Thirty frames after all checkpoints are checked, they have sunk and the mountain is
        // partway up; 80 more frames bring it to height 0.
        Assert.InRange(mountain.position.y, -40, -20);
        game.run("frames 80");
        Assert.Equal(0, mountain.position.y, 3);
        part.position = new Vector3(0, 6.5f, 45);
        game.run("frames 120");
        Assert.True(cleared);
    }

    [Fact]
    public void climbing_clears_when_a_fruit_falls_and_sets_them_again()
    {
        game.stage(5, cube);
        GameObject fruit = GameObject.Find("fruit3");
        Assert.Equal(GameObject.Find("tree").GetComponent<Rigidbody>(), fruit.GetComponent<FixedJoint>().connectedBody);
        Assert.Equal(10, fruit.GetComponent<FixedJoint>().breakForce);
        run();
        // The fruit is moved to the ground and its joint removed, as if it had broken off and
        // fallen.
        fruit.transform.position = new Vector3(-20, 1, 3);
        Object.Destroy(fruit.GetComponent<FixedJoint>());
        game.run("frames 2");
        Assert.True(cleared);
        game.startbutton();
        game.run("frames 2");
        // Stopping the run puts the fruit back at its start and gives it a joint again.
        Assert.Equal(new Vector3(-10.5f, 27, -1.5f), fruit.transform.position);
        Assert.NotNull(fruit.GetComponent<FixedJoint>());
    }

    [Fact]
    public void tutorial_walks_through_its_steps_to_the_clear()
    {
        game.tutorial();
        tutorial t = GameObject.Find("tutorial(Clone)").GetComponent<tutorial>();
        void at(int step)
        {
            // Steps the engine up to 2000 frames until the step matches, its text is fully shown
            // and wait is below zero.
            for (int i = 0; i < 2000 && !(t.step == step && t.textobj.text == t.text && t.wait < 0); i++) Engine.Step();
            Assert.Equal(step, t.step);
        }
        at(1); game.run("look 0.5 -13.3", "frames 1");
        at(2); game.run("press S", "frames 1");
        at(3); game.run("scroll 1", "frames 15");
        at(6); game.place();
        at(7); game.run("press E", "frames 2");
        at(8); game.run("click applybutton", "frames 100");
        // with the rows closed, step 8 waits for them
        Assert.Equal(8, t.step);
        Assert.DoesNotContain("Exception", game.log());
        // Reopening the rows and typing 120 into value#2 lets the next apply move on to step 9.
        game.run("press E", "frames 2", "type value#2 120");
        at(9); game.run("click applybutton");
        at(11); game.startbutton();
        at(12); game.startbutton();
        at(15); game.run("press Q", "frames 2");
        at(17); game.run("mouse 36 684", "hold Mouse0", "frames 1", "mouse 424 324", "frames 2", "release Mouse0", "frames 10");
        at(19); game.run("type left#1 A.power");
        at(21); game.run("type right#1 -50");
        at(22); game.run("mouse 36 630", "hold Mouse0", "frames 1", "mouse 460 324", "frames 2", "release Mouse0", "frames 10");
        at(23); game.run("press Return", "frames 1", "press Q", "frames 2");
        at(24); game.startbutton();
        // Starting the run at step 24 does not clear at once. The clear is checked only at step
        // 27, together with the tutorial key in PlayerPrefs.
        Assert.False(cleared);
        at(27);
        Assert.True(cleared);
        Assert.True(PlayerPrefs.HasKey("tutorial"));
    }
}
