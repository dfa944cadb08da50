/*
 * Builds, out of plain boxes, every prefab and scene the game scripts are given, and wires the
 * scripts' public fields to the child objects they use. register must run before the first scene
 * loads: it stores part, program block, execution, blockdata, mission, table and clear-effect
 * prefabs under resource keys, then the title and fps builders, which run only when their scene
 * loads. Those builders read prefabs back through Resources.Load under the same keys. The
 * obj-based helpers set the parent before the local position, so every position given below is
 * relative to its parent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part of the engine: the prefabs that the scripts load and the scenes "title" and
/// "fps", built from the scripts' own classes with the objects and fields that they read. There is
/// no art: every model is a plain box with a plain colour.
/// </summary>
public static class scenes
{
    /// <summary>
    /// The order counts twice: register makes a prefab for each entry under "blocks/", and fps
    /// gives itemselect one model per entry at the same index, so parts[i] and gameobjects[i] are
    /// the same part.
    /// </summary>
    public static readonly string[] parts = { "cube", "motor", "servo", "wheel", "extend", "distancesensor", "colorsensor", "camera", "fixedcube", "sliderbase", "slider" };
    /// <summary>
    /// Each program block becomes a resource under its bare type name, with no folder prefix.
    /// </summary>
    public static readonly string[] programblocks = { "start", "set", "wait", "if", "elseif", "while", "loop", "swich", "case", "end" };
    /// <summary>A new robot's text, as save writes it: no parts and the start block where the program area begins.</summary>
    const string newrobot = ":robot\n:program\n{\"blocktype\":\"start\",\"position\":{\"x\":-3,\"y\":1,\"z\":47},\"name\":\"start\",\"inputs\":[\"\"]}\n";
    /// <summary>
    /// These are registered under the "missons/" prefix, and title uses the same six names as its
    /// first six stage columns.
    /// </summary>
    public static readonly string[] missions = { "tutorial", "goal", "bringitem", "blockstack", "checkpoint", "climbing" };

    public static void register()
    {
        foreach (string part in parts) Engine.AddResource("blocks/" + part, robotblock(part));
        foreach (string type in programblocks) Engine.AddResource(type, programblock(type));
        Engine.AddResource("execuiton", execuiton());
        Engine.AddResource("blockdata", blockdata());
        foreach (string mission in missions) Engine.AddResource("missons/" + mission, missionprefab(mission));
        Engine.AddResource("table", table());
        // The clear effect is a colliding white box at the origin that carries only the clear
        // script.
        GameObject effect = solid("cleareffect", null, 0, 0, 0, Color.white);
        effect.AddComponent<clear>();
        Engine.AddResource("cleareffect", effect);
        // Only the builder delegates are stored here; their objects are made when Engine.LoadScene
        // runs them.
        Engine.AddScene("title", title);
        Engine.AddScene("fps", fps);
    }

    // ---- helpers ----

    static GameObject obj(string name, Transform parent, float x, float y, float z)
    {
        GameObject g = new GameObject(name);
        // The parent is set before the local position: the parent setter keeps the world pose, so
        // with the opposite order the given numbers would end up as world coordinates.
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    /// <summary>A blank model: a unit box collider and a plain material.</summary>
    static GameObject solid(string name, Transform parent, float x, float y, float z, Color color)
    {
        // The collider is a unit box that grows with localScale. Callers resize either the
        // collider (terrain, target pad) or the scale (goal, tree).
        GameObject g = obj(name, parent, x, y, z);
        g.AddComponent<MeshRenderer>().material.color = color;
        g.AddComponent<BoxCollider>();
        return g;
    }

    static GameObject shape(string name, Transform parent, float x, float y, float z)
    {
        // A renderer with no collider, used for markers, joints and models that only need to be
        // seen or placed.
        GameObject g = obj(name, parent, x, y, z);
        g.AddComponent<MeshRenderer>();
        return g;
    }

    static GameObject ui(string name, Transform parent)
    {
        // Passing RectTransform makes the constructor give a RectTransform in place of a plain
        // Transform. No local position is set, so the object keeps world position zero under its
        // parent.
        GameObject g = new GameObject(name, typeof(RectTransform));
        g.transform.parent = parent;
        return g;
    }

    static Text text(string name, Transform parent, string value)
    {
        Text t = ui(name, parent).AddComponent<Text>();
        t.text = value;
        return t;
    }

    static InputField field(string name, Transform parent, string value)
    {
        InputField f = ui(name, parent).AddComponent<InputField>();
        f.text = value;
        return f;
    }

    static Button button(string name, Transform parent, params UnityAction[] onclick)
    {
        Button b = ui(name, parent).AddComponent<Button>();
        // Listeners are added, and so run, in argument order: exitbutton saves to file before
        // going to the title.
        foreach (UnityAction action in onclick) b.onClick.AddListener(action);
        return b;
    }

    // ---- prefabs ----

    static GameObject robotblock(string part)
    {
        // Every part is a grey colliding box tagged robotblock, a tag that host show lists. cube,
        // wheel, fixedcube, sliderbase and slider match no case below and stay bare boxes.
        GameObject g = solid(part, null, 0, 0, 0, new Color(0.8f, 0.8f, 0.8f));
        g.tag = "robotblock";
        switch (part)
        {
            case "motor":
            case "servo":
                // The settings text is a comma list of key:value pairs. The default names A to E
                // go to motor, servo, extend, distancesensor and colorsensor in that order.
                data(g, part == "motor" ? "name:A,power:0,reverse:0" : "name:B,angle:0,reverse:0");
                shape("conectparts", g.transform, 0, 0, 0.5f);
                // The mark sits at the block's centre and is tagged blockmark; conectparts sits
                // half a unit along z.
                shape("mark", g.transform, 0, 0, 0).tag = "blockmark";
                break;
            case "extend":
                robotBlock rb = data(g, "name:C,extend:0,kp:100,ki:0,kd:10");
                GameObject head = solid("head", g.transform, 0, 0, 0, Color.white);
                // The head keeps a collider, but it starts disabled, and extend receives that same
                // collider.
                head.GetComponent<BoxCollider>().enabled = false;
                shape("rod", g.transform, 0, 0, 0);
                extend e = g.AddComponent<extend>();
                e.robotBlock = rb;
                e.head = head.transform;
                e.headcollider = head.GetComponent<BoxCollider>();
                e.rodnum = 2;
                break;
            case "distancesensor":
                data(g, "name:D,distance:20");
                g.AddComponent<distancesensor>();
                break;
            case "colorsensor":
                data(g, "name:E,brightness:0,r:0,g:0,b:0");
                // Both this sensor camera and the robot camera below start disabled, so host show
                // does not list them among the cameras.
                obj("sensorcamera", g.transform, 0, 0, 0).AddComponent<Camera>().enabled = false;
                break;
            case "camera":
                GameObject eye = obj("robotcamera", g.transform, 0, 0, 0);
                eye.tag = "robotcamera";
                eye.AddComponent<Camera>().enabled = false;
                break;
        }
        return g;
    }

    /// <summary>
    /// Adds the robotBlock that holds a part's settings text and returns it, so that extend can be
    /// wired to it.
    /// </summary>
    static robotBlock data(GameObject g, string text)
    {
        robotBlock rb = g.AddComponent<robotBlock>();
        rb.blocktext = text;
        return rb;
    }

    /// <summary>
    /// A program block: children UI (its inputs, tagged programUI), the connector parts, and the bar
    /// of a block with a body; a swich has exactly five own children before its cases.
    /// </summary>
    static GameObject programblock(string type)
    {
        // Program blocks are orange boxes whose collider is flattened to 0.9 by 0.2 by 0.9.
        GameObject g = solid(type, null, 0, 0, 0, new Color(1, 0.8f, 0.2f));
        g.GetComponent<BoxCollider>().size = new Vector3(0.9f, 0.2f, 0.9f);
        g.tag = "programblock";
        programblock pb = g.AddComponent<programblock>();
        pb.blocktype = type;
        // The inputs hang under a child named UI, so they are grandchildren of the block.
        Transform inputs = obj("UI", g.transform, 0, 0, 0).transform;
        // The list order becomes the order of customobject: set gives left, operator and right;
        // wait gives time and then the gauge; loop gives count and then its label.
        var custom = new List<GameObject>();
        switch (type)
        {
            case "set":
                custom.Add(input(field("left", inputs, "a")));
                Dropdown operation = ui("operator", inputs).AddComponent<Dropdown>();
                operation.tag = "programUI";
                custom.Add(operation.gameObject);
                custom.Add(input(field("right", inputs, "0")));
                break;
            case "wait":
                custom.Add(input(field("time", inputs, "1")));
                custom.Add(ui("gauge", inputs).AddComponent<Image>().gameObject);
                break;
            case "loop":
                custom.Add(input(field("count", inputs, "3")));
                custom.Add(text("looptext", inputs, "回数ループ").gameObject);
                break;
            case "if":
            case "while":
                custom.Add(input(field("condition", inputs, "0")));
                break;
            case "swich":
            case "case":
                custom.Add(input(field("value", inputs, "0")));
                break;
            case "elseif":
            case "end":
                // elseif and end get a single null entry, while start, which no case matches, gets
                // an empty array.
                custom.Add(null);
                break;
        }
        pb.customobject = custom.ToArray();
        // Every block type gets prevjoint half a unit to the left; only blocks other than swich
        // get nextjoint half a unit to the right.
        pb.prevconnectpart = shape("prevjoint", g.transform, -0.5f, 0, 0).AddComponent<Animator>();
        if (type == "swich")
        {
            // what setsize gives with no cases, so that a loaded swich does not link to itself
            pb.connectpos = new Vector3(2, 0, 0);
            swich s = g.AddComponent<swich>();
            // UI, prevjoint, swichend, swichendconect and caseconect are the five own children, in
            // this order. The early return keeps a swich free of nextjoint, the bar and the start
            // and end scripts.
            s.swichend = shape("swichend", g.transform, 1, 0, 0);
            s.swichendconect = shape("swichendconect", g.transform, 0.5f, 0, 0).transform;
            GameObject caseconect = shape("caseconect", g.transform, 0, 0, 0);
            caseconect.AddComponent<Animator>();
            caseconect.AddComponent<programjoint>().aroow = true;
            s.caseconect = caseconect.transform;
            return g;
        }
        pb.nextconnectpart = shape("nextjoint", g.transform, 0.5f, 0, 0).AddComponent<Animator>();
        if (type == "loop" || type == "while" || type == "if" || type == "case")
            g.AddComponent<whileblock>().connectend = shape("bar", g.transform, 0, 0, 0).transform;
        if (type == "start") g.AddComponent<startblock>();
        if (type == "end") g.AddComponent<end>();
        return g;
    }

    static GameObject input(InputField f)
    {
        // Component.tag writes through to the GameObject, so the field's object carries the
        // programUI tag.
        f.tag = "programUI";
        return f.gameObject;
    }

    static GameObject execuiton()
    {
        // A bare object with no collider or renderer, carrying execution, math and a
        // TrailRenderer.
        GameObject g = new GameObject("execuiton");
        g.tag = "exection";
        g.AddComponent<execution>();
        g.AddComponent<math>();
        g.AddComponent<TrailRenderer>();
        return g;
    }

    static GameObject blockdata()
    {
        // A UI root tagged blockdata whose two children are a key Text followed by a value
        // InputField.
        GameObject g = ui("blockdata", null);
        g.tag = "blockdata";
        text("key", g.transform, "");
        field("value", g.transform, "");
        return g;
    }

    static GameObject table()
    {
        // The registered table prefab has its spotlight turned off; the tables that title builds
        // directly keep theirs on.
        robottable t = table("table", null, 0);
        t.spotlight.SetActive(false);
        return t.gameObject;
    }

    static robottable table(string name, Transform robots, float x)
    {
        GameObject g = solid(name, robots, x, 0, 0, new Color(0.6f, 0.4f, 0.2f));
        robottable t = g.AddComponent<robottable>();
        // The spotlight is a plain child three units above the table's centre.
        t.spotlight = obj("spotlight", g.transform, 0, 3, 0);
        return t;
    }

    static GameObject missionprefab(string mission)
    {
        GameObject root = obj(mission, null, 0, 0, 0);
        switch (mission)
        {
            case "tutorial":
                // The fixed cube is made at the origin with no parent and then parented. The root
                // is also at the origin, so the cube stays at the root's centre.
                robotblock("fixedcube").transform.parent = root.transform;
                tutorial t = root.AddComponent<tutorial>();
                t.textobj = text("tutorialtext", ui("tutorialpanel", root.transform).transform, "");
                t.robotimage = ui("robotimage", t.textobj.transform.parent).AddComponent<RawImage>();
                t.robotimages = new[] { new Texture2D(1, 1), new Texture2D(1, 1) };
                break;
            case "goal":
                goal(root.transform, 0, 0.5f, 15);
                break;
            case "bringitem":
                // The target is a flat blue pad, 4 by 0.1 by 4 through its collider size while its
                // scale stays 1. The red item falls under its Rigidbody from (-5, 2, 0), and its
                // bringitem script gets the pad.
                GameObject target = solid("target", root.transform, 10, 0.05f, 10, Color.blue);
                target.GetComponent<BoxCollider>().size = new Vector3(4, 0.1f, 4);
                GameObject item = solid("item", root.transform, -5, 2, 0, Color.red);
                item.AddComponent<Rigidbody>();
                item.AddComponent<bringitem>().target = target;
                break;
            case "blockstack":
                blockstack stack = root.AddComponent<blockstack>();
                stack.cubes = new GameObject[3];
                for (int i = 0; i < 3; i++)
                {
                    // The boxes step 5 units along -x: box0 at x -15, box1 at -20 and box2 at -25,
                    // all at y 2 and z 5.
                    stack.cubes[i] = solid("box" + i, root.transform, -15 - i * 5, 2, 5, Color.white);
                    stack.cubes[i].AddComponent<Rigidbody>();
                    stack.cubes[i].AddComponent<stackbox>();
                }
                break;
            case "checkpoint":
                checkpoint check = root.AddComponent<checkpoint>();
                check.checkpoints = new Transform[3];
                for (int i = 0; i < 3; i++)
                    check.checkpoints[i] = shape("checkpoint" + i, root.transform, i % 2 == 0 ? 8 : -8, 1, 10 + i * 10).transform;
                GameObject mountain = solid("mountain", root.transform, 0, -50, 45, new Color(0.5f, 0.4f, 0.3f));
                // The mountain is centred 50 below ground at z 45, with a 10-unit collider whose
                // top is at local y 5. The goal, 1 unit high at local y 5.5, rests on that face,
                // at world y -44.5.
                mountain.GetComponent<BoxCollider>().size = new Vector3(10, 10, 10);
                goal(mountain.transform, 0, 5.5f, 0);
                radiocontroller radio = root.AddComponent<radiocontroller>();
                radio.checkpoint = check;
                radio.mountain = mountain.transform;
                break;
            case "climbing":
                climbing c = root.AddComponent<climbing>();
                GameObject tree = solid("tree", root.transform, 0, 13, 0, new Color(0.4f, 0.3f, 0.1f));
                // The tree, scaled to 2 by 26 by 2 and centred at y 13, spans y 0 to 26.
                // isKinematic keeps physics from moving it, and all eight fruits below start
                // together at (0, 27, 0), just above its top.
                tree.transform.localScale = new Vector3(2, 26, 2);
                c.treerigidbody = tree.AddComponent<Rigidbody>();
                c.treerigidbody.isKinematic = true;
                c.fruits = new GameObject[8];
                for (int i = 0; i < 8; i++)
                {
                    c.fruits[i] = solid("fruit" + i, root.transform, 0, 27, 0, Color.red);
                    c.fruits[i].AddComponent<Rigidbody>();
                }
                break;
        }
        return root;
    }

    static void goal(Transform parent, float x, float y, float z)
    {
        GameObject g = solid("goal", parent, x, y, z, new Color(1, 1, 0));
        // Scaling the unit box to 4 by 1 by 4 sizes both its model and its collider. The goal
        // mission places it at y 0.5, so its bottom lies level with the fps terrain top at y 0.
        g.transform.localScale = new Vector3(4, 1, 4);
        g.AddComponent<GOAL>();
    }

    // ---- scenes ----

    /// <summary>The title: its camera walks the rows of stages (y 10) and robots (y 20).</summary>
    static void title()
    {
        // The title camera starts at (0, 2, -10) with the MainCamera tag; titlecamera is handed
        // the stage row and the robot row.
        GameObject cam = obj("Main Camera", null, 0, 2, -10);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        titlecamera tc = cam.AddComponent<titlecamera>();

        GameObject stages = obj("stages", null, 0, 10, 0);
        stages.AddComponent<stageselect>();
        tc.stages = stages.transform;
        string[] columns = { "tutorial", "goal", "bringitem", "blockstack", "checkpoint", "climbing", "allcleardoor", "free", "celebration" };
        for (int i = 0; i < columns.Length; i++)
        {
            // Columns are 5 units apart: tutorial at x 0, free at x 35 and celebration at x 40.
            GameObject stage = obj(columns[i], stages.transform, i * 5, 0, 0);
            shape("model", stage.transform, 0, 0, 0);
            // The six missions and free get the stages tag, and only the six missions get a
            // TextMesh label one unit below. allcleardoor and celebration get neither.
            if (i < 6 || columns[i] == "free") stage.tag = "stages";
            if (i < 6) obj("label", stage.transform, 0, -1, 0).AddComponent<TextMesh>();
        }
        // Transform.Find searches only direct children, which the columns are.
        GameObject door = stages.transform.Find("allcleardoor").gameObject;
        allclear all = door.AddComponent<allclear>();
        all.titlecamera = tc;
        all.right = shape("right", door.transform, 1, 0, 0).transform;
        all.left = shape("left", door.transform, -1, 0, 0).transform;
        all.key = shape("key", door.transform, 0, 0, -0.5f);
        all.crown = shape("crown", door.transform, 0, 2, 0).transform;
        all.text = obj("alltext", door.transform, 0, 3, 0).AddComponent<TextMesh>();
        all.clearlatetext = obj("clearlate", door.transform, 0, -1, 0).AddComponent<TextMesh>();

        GameObject robots = obj("robots", null, 0, 20, 0);
        robotselect select = robots.AddComponent<robotselect>();
        // The table is loaded from the registered "table" prefab, so register must have run before
        // this scene loads.
        select.tablepre = (GameObject)Resources.Load("table");
        select.robots = robots;
        // This save sits on the robots row; fps puts its own save on the EventSystem object.
        robots.AddComponent<save>();
        tc.robots = robots.transform;
        // two fixed tables before the saved ones: a new robot, whose text holds just the start block, and otherload
        table("newrobot", robots.transform, 0).robottext = newrobot;
        table("otherload", robots.transform, 5);

        tc.textLoadField = field("textLoadField", null, "");
        new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    /// <summary>The game: the player and the build frame near the origin, the program area around z 50.</summary>
    static void fps()
    {
        // Every HUD text, the crosshair and the data panel hang under this root Canvas, while
        // logtext, the pause menu and the program view stay roots.
        GameObject canvas = ui("Canvas", null);
        Transform hud = canvas.transform;

        // The player starts at (0, 3, -6). Its neck, at the body's centre, carries the player
        // camera and the MainCamera tag.
        GameObject body = obj("Player", null, 0, 3, -6);
        body.tag = "Player";
        player p = body.AddComponent<player>();
        GameObject neck = obj("neck", body.transform, 0, 0, 0);
        p.neck = neck.transform;
        p.playercamera = neck.AddComponent<Camera>();
        neck.tag = "MainCamera";
        // itemselect sits 2 ahead of and 1 below the neck, so its models follow the camera.
        GameObject items = obj("itemselect", neck.transform, 0, -1, 2);
        itemselect select = items.AddComponent<itemselect>();
        select.gameobjects = new GameObject[parts.Length];
        for (int i = 0; i < parts.Length; i++) select.gameobjects[i] = shape(parts[i], items.transform, 0, 0, 0);
        select.speed = 5;
        select.size = 1;
        select.blocktext = text("blocktext", hud, "");
        p.itemselect = select;

        // Besides the EventSystem, this object carries save, programblocksave and connectScratch;
        // sv and scratch are wired to the pause buttons below.
        GameObject eventsystem = obj("EventSystem", null, 0, 0, 0);
        save sv = eventsystem.AddComponent<save>();
        eventsystem.AddComponent<EventSystem>();
        eventsystem.AddComponent<programblocksave>();
        connectScratch scratch = eventsystem.AddComponent<connectScratch>();

        GameObject terrain = solid("Terrain", null, 0, -0.5f, 0, new Color(0.3f, 0.6f, 0.3f));
        // The terrain is 400 units square and 1 thick, centred at y -0.5, so its top lies at y 0.
        terrain.GetComponent<BoxCollider>().size = new Vector3(400, 1, 400);

        Text log = text("logtext", null, "");

        GameObject programview = obj("programcamera", null, 0, 10.5f, 50);
        // The program camera sits 10.5 up over z 50, pitched 90 degrees to look straight down with
        // a yaw of 270. Orthographic size 5 shows 10 units vertically.
        programview.transform.eulerAngles = new Vector3(90, 270, 0);
        Camera view = programview.AddComponent<Camera>();
        view.orthographic = true;
        view.orthographicSize = 5;
        programcamera pc = programview.AddComponent<programcamera>();
        grab gr = programview.AddComponent<grab>();
        // the palette and the trash keep a world rotation of none, as the blocks do
        GameObject newblocks = new GameObject("newblocks");
        newblocks.transform.parent = programview.transform;
        GameObject trash = new GameObject("trash");
        trash.transform.parent = programview.transform;
        GameObject lid = shape("trashlid", trash.transform, 0, 0.5f, 0);
        // insartarrow is made through shape, so it sits at the camera's own position, unlike
        // newblocks and trash, which keep world zero.
        GameObject arrow = shape("insartarrow", programview.transform, 0, 0, 0);
        pc.newblocks = newblocks;
        pc.trash = trash;
        pc.player = p;
        pc.movespeed = 50;
        gr.trash = trash;
        gr.trashlid = lid.transform;
        gr.insartarrow = arrow;
        // The program view is deactivated only after all its wiring, and the player keeps the
        // reference. host show still finds this camera by name while it is inactive.
        programview.SetActive(false);
        p.programcamera = programview;

        GameObject frame = obj("createframe", null, 0, 2.5f, 0);
        // The build frame sits 2.5 up, turned 90 degrees about x, with size 5.
        frame.transform.eulerAngles = new Vector3(90, 0, 0);
        frame.AddComponent<MeshRenderer>();
        createframe cf = frame.AddComponent<createframe>();
        cf.size = 5;
        p.createframe = frame.transform;

        p.blockdatatext = text("blockdatatext", hud, "");
        Text mode = text("modetext", hud, "");
        modeview mv = mode.gameObject.AddComponent<modeview>();
        mv.player = p;
        // An empty array, so modeview has no explanation panels here.
        mv.explanations = new GameObject[0];
        Text keys = text("keyview", hud, "");
        keys.gameObject.AddComponent<keyview>();
        keys.gameObject.AddComponent<keyinput>();
        Text time = text("missiontime", hud, "");
        p.crosshair = ui("crosshair", hud);
        p.crosshair.AddComponent<Image>();
        GameObject rows = ui("blockdatapanel", hud);
        // The apply button calls apply(true) and starts hidden.
        p.applybutton = button("applybutton", rows.transform, () => p.apply(true)).gameObject;
        p.applybutton.SetActive(false);

        GameObject menu = ui("pause", null);
        pause pa = menu.AddComponent<pause>();
        menu.AddComponent<conversionRobot>();
        misson mi = obj("misson", null, 0, 0, 0).AddComponent<misson>();
        mi.player = p;
        mi.pausetext = text("pausetext", menu.transform, "");
        mi.missiontime = time;
        // misson gets the cleareffect prefab that register stored.
        mi.cleareffect = (GameObject)Resources.Load("cleareffect");
        pa.player = p;
        pa.misson = mi;
        pa.createframe = cf;
        Button startbutton = button("startbutton", menu.transform, pa.start);
        pa.startbuttontext = text("startbuttontext", startbutton.transform, "start");
        pa.savebutton = button("savebutton", menu.transform, sv.savetofile);
        pa.exitbutton = button("exitbutton", menu.transform, sv.savetofile, pa.gototitle);
        button("configbutton", menu.transform, pa.configopen);
        pa.dataTextPreview = field("dataTextPreview", menu.transform, "");
        GameObject settings = ui("config", menu.transform);
        config co = settings.AddComponent<config>();
        co.mouseSensitivity = field("mouseSensitivity", settings.transform, "");
        // The value applies on onEndEdit, which host's type invokes, so a typed sensitivity takes
        // effect at once.
        co.mouseSensitivity.onEndEdit.AddListener(text => co.mouseSensitivityUpdate());
        button("configback", settings.transform, co.back);
        pa.config = settings;
        Button server = button("serverbutton", menu.transform, scratch.severswitch);
        scratch.serverbuttontext = text("serverbuttontext", server.transform, "Scratchの接続を待つ");
        scratch.openscratchbutton = button("openscratchbutton", menu.transform, scratch.OpenScratchURL).gameObject;
        scratch.scratchconnectingtext = text("scratchconnectingtext", menu.transform, "未接続");
        // The pause menu is fully wired before it is hidden and handed to the player as pauseUi.
        menu.SetActive(false);
        p.pauseUi = menu;
    }
}
