/*
 * Checks the switch between building and running. enter loads a stage with the given parts, the
 * start button turns the build into physics parts with joints, and each running part reads its
 * blockdata every frame. Stopping must remove the parts and execution objects and bring the build
 * back as it was, which is checked by comparing savestart output from before the run.
 */
using UnityEngine;
using Xunit;

/// <summary>Running and stopping the robot, and its parts at run.</summary>
public class runtests
{
    static readonly Quaternion none = Quaternion.identity, back = Quaternion.Euler(0, 180, 0), down = Quaternion.Euler(90, 0, 0);

    /// <summary>
    /// The child named conectparts, which carries the hinge and fixed joints.
    /// </summary>
    static Transform shaft(string block) => GameObject.Find(block).transform.Find("conectparts");

    [Fact]
    public void start_converts_the_build_and_stop_restores_it()
    {
        game.enter(game.part("fixedcube", 0, 0, 0, none), game.part("motor", 0, 0, -1, back, "name:A,power:50,reverse:0"),
            game.part("camera", 1, 0, 0, none));
        save sv = game.find<save>("EventSystem");
        // Taken before the run, so the later comparison shows that stop undoes the power change
        // made during the run.
        string before = sv.savestart();
        game.startbutton();
        Assert.Equal(-1, game.find<player>("Player").mode);
        // Escape opens the pause menu for show and then closes it again.
        Assert.Contains("text startbuttontext: stop", game.run("press Escape", "frames 1", "show", "press Escape", "frames 1"));
        Assert.Contains("text modetext: ロボットが動くモード", game.show());
        // Parts do not exist yet right after start. After 30 frames the three blocks are one part
        // and the block marks are gone.
        Assert.Empty(GameObject.FindGameObjectsWithTag("part"));
        game.run("frames 30");
        Assert.Single(GameObject.FindGameObjectsWithTag("part"));
        Assert.Empty(GameObject.FindGameObjectsWithTag("blockmark"));
        Assert.NotNull(GameObject.Find("motor").GetComponent<motor>());
        Assert.Contains("text missiontime: 経過時間:0.6", game.show());
        Assert.EndsWith("\n終了", game.find<UnityEngine.UI.Text>("logtext").text);
        Assert.True(GameObject.Find("createframe").transform.position.y > 20);

        // Q cycles the cameras: program, robot, then back to neck.
        Assert.Contains("camera programcamera", game.run("press Q", "frames 1", "show"));
        Assert.Contains("camera robotcamera", game.run("press Q", "frames 1", "show"));
        Assert.Contains("camera neck", game.run("press Q", "frames 1", "show"));

        GameObject.Find("motor").GetComponent<robotBlock>().blockdata["power"] = "99";
        game.startbutton();
        game.run("frames 2");
        Assert.Empty(GameObject.FindGameObjectsWithTag("part"));
        Assert.Empty(GameObject.FindGameObjectsWithTag("exection"));
        Assert.Equal(before, sv.savestart());
        Assert.Single(GameObject.FindGameObjectsWithTag("blockmark"));
    }

    [Fact]
    public void touching_blocks_join_and_motors_split_them()
    {
        game.enter(game.part("fixedcube", 0, 0, 0, none), game.part("cube", 0, 1, 0, none),
            game.part("motor", 0, 1, -1, back, "name:A,power:0,reverse:0"), game.part("cube", 0, 1, -2, none), game.part("cube", 5, 0, 0, none));
        // Five blocks make three parts. The first part holds three blocks and is kinematic, the
        // motor's hinge joins it, and a fixed joint on the shaft holds the cube at 0 1 -2.
        game.startbutton();
        game.run("frames 30");
        GameObject[] parts = GameObject.FindGameObjectsWithTag("part");
        Assert.Equal(3, parts.Length);
        Assert.Equal(3, parts[0].transform.childCount);
        Assert.True(parts[0].GetComponent<Rigidbody>().isKinematic);
        Assert.False(parts[1].GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(0.5f, parts[1].GetComponent<Rigidbody>().mass);
        Assert.Equal(parts[0].GetComponent<Rigidbody>(), shaft("motor").GetComponent<HingeJoint>().connectedBody);
        Assert.Equal(new Vector3(0, 1, -2), shaft("motor").GetComponent<FixedJoint>().connectedBody.transform.position);
    }

    [Fact]
    public void parts_drive_from_their_data()
    {
        game.enter(game.part("fixedcube", 0, 0, 0, none), game.part("motor", 0, 1, 0, none, "name:A,power:50,reverse:1"),
            game.part("servo", 0, 2, 0, none, "name:B,angle:10,reverse:0"), game.part("extend", 0, 3, 0, none, "name:C,extend:1,kp:100,ki:0,kd:10"),
            game.part("distancesensor", 1, 1, 0, back, "name:D,distance:0"), game.part("cube", 1, 1, -4, none),
            game.part("colorsensor", -1, 1, 0, down, "name:E,brightness:0,r:0,g:0,b:0"));
        game.startbutton();
        game.run("frames 30");
        JointMotor motor = shaft("motor").GetComponent<HingeJoint>().motor;
        // reverse 1 turns power 50 into a target velocity of -50, with force 1000.
        Assert.Equal(-50, motor.targetVelocity);
        Assert.Equal(1000, motor.force);
        Assert.Equal(300, shaft("servo").GetComponent<HingeJoint>().motor.targetVelocity);
        Assert.Equal(new Vector3(0, 0, 50), GameObject.Find("head").GetComponent<Rigidbody>().force);
        // The distance sensor, turned 180 degrees with the cube at 1 1 -4 behind it, reports 3.5.
        Assert.Equal("name:D,distance:3.5", GameObject.Find("distancesensor").GetComponent<robotBlock>().dicTotext());
        Assert.Equal("name:E,brightness:40,r:30,g:60,b:30", GameObject.Find("colorsensor").GetComponent<robotBlock>().dicTotext());

        // Data changed mid-run takes effect on the next frame: both signs flip, and with the cube
        // moved away the distance reads 20.
        GameObject.Find("motor").GetComponent<robotBlock>().blockdata["reverse"] = "0";
        GameObject.Find("servo").GetComponent<robotBlock>().blockdata["reverse"] = "1";
        GameObject.Find("cube").transform.position = new Vector3(30, 0, 0);
        game.run("frames 1");
        Assert.Equal(50, shaft("motor").GetComponent<HingeJoint>().motor.targetVelocity);
        Assert.Equal(-300, shaft("servo").GetComponent<HingeJoint>().motor.targetVelocity);
        Assert.Equal("20", GameObject.Find("distancesensor").GetComponent<robotBlock>().blockdata["distance"]);
    }

    [Fact]
    public void looking_at_a_sensor_in_a_run_shows_its_reading()
    {
        game.enter(game.part("distancesensor", 0, 0, -1, back, "name:D,distance:0"));
        game.startbutton();
        // Looking at the sensor during a run shows its live data, with a newline between entries.
        game.run("look 0 -13.3", "frames 30");
        Assert.Contains("text blockdatatext: name:D\\ndistance:20", game.show());
    }
}
