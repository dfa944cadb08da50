/*
 * Drives a flying builder camera and its edit modes, chosen by the integer mode: 0 places blocks,
 * 2 hands the view to the program camera with a free cursor, and -1 plays with timing and camera
 * cycling. Each frame Update reads the mouse and keys, turns the body and pitches the neck, and
 * moves along the neck's axes. It then calls putmode, which keeps a translucent preview block
 * under the gaze and makes it solid on right click, and propertymode, which shows and edits the
 * looked-at block's robotBlock data. Q runs modechange, which steps the mode or cycles cameras,
 * and modereload sets the cameras and cursor lock for the new mode. Escape runs stop, which
 * toggles the pause screen and discards pending edits through apply; outside mode 2 an unlocked
 * cursor makes Update skip all movement and raycasting.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class player : MonoBehaviour
{
    /// <summary>
    /// Pitch pivot; its position and forward axis are also the origin and direction of the 20-unit
    /// gaze rays and the frame for movement.
    /// </summary>
    public Transform neck;
    /// <summary>
    /// Supplies itemname, the block to place, and blocktext; both are shown only in mode 0.
    /// </summary>
    public itemselect itemselect;

    /// <summary>
    /// Translucent ghost of the block about to be placed, named after its item; null when none
    /// exists, and set to null after a placement so the next frame builds a fresh one.
    /// </summary>
    public GameObject previewobj;

    /// <summary>
    /// Accumulated pitch in degrees, kept between -80 and 80 and written to the neck each frame
    /// rather than read back from it.
    /// </summary>
    public float neck_Y;

    // 0:設置 , 2:プロパティ , -1:プレイ
    public int mode;

    /// <summary>
    /// Flipped only by stop; true while the pause screen is shown.
    /// </summary>
    public bool pause;
    public GameObject pauseUi;

    //プロパティ編集
    public GameObject selectedblock;
    /// <summary>
    /// Shows the looked-at block's data, one entry per line, or a status message.
    /// </summary>
    public Text blockdatatext;
    /// <summary>
    /// Its parent also holds the generated input rows; apply hides it again.
    /// </summary>
    public GameObject applybutton;

    //camera
    public Camera playercamera;
    /// <summary>
    /// Active in mode 2 or when the play camera cycle reaches program; while it is in use
    /// playercamera is off, which makes Update skip movement.
    /// </summary>
    public GameObject programcamera;

    // ミッション
    public float missontime;
    /// <summary>
    /// missontime grows by frame time in mode -1 until this becomes true.
    /// </summary>
    public bool clearflag;

    //プレイ時のカメラ
    public string cameramode;

    //offのときにブロック画像を消す
    public Transform createframe;

    //十字線
    public GameObject crosshair;

    //マウス感度
    public float mouseSensitivity;


    /// <summary>
    /// Begins in placement mode with a locked cursor and the pause screen hidden.
    /// </summary>
    void Start(){
        Cursor.lockState = CursorLockMode.Locked;
        mode = 0;
        pauseUi.SetActive(false);
        // If nothing was ever saved under this key, GetFloat returns 0 and mouse look does
        // nothing.
        mouseSensitivity = PlayerPrefs.GetFloat("mouseSensitivity");
    }


    void Update()
    {
        print(Cursor.lockState);

        // K relocks the cursor, which resumes movement and raycasting after the cursor was freed,
        // for example by opening a block's input rows.
        if (Input.GetKey(KeyCode.K))
        {
            Cursor.lockState = CursorLockMode.Locked;
        }

        // アイテムセレクター無効
        itemselect.blocktext.enabled = (mode == 0);
        // Outside mode 0 the whole item selector is hidden, not only its text.
        itemselect.gameObject.SetActive(mode == 0);


        // 入力フィールドの選択を解除
        if (mode == 2)
        {
            // Return clears the focused UI element; modechange will not leave mode 2 while an
            // InputField has focus, so this lets Q work again after typing.
            if (Input.GetKeyDown(KeyCode.Return))
            {
                print("リセット");
                EventSystem.current.SetSelectedGameObject(null);
            }
        }

        // 開始状態ならタイム増加
        if (mode == -1)
        {
            if (clearflag == false) missontime += Time.deltaTime;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            stop();
        }

        // The crosshair is hidden only in mode 2, where the cursor is free.
        crosshair.SetActive(mode != 2);

        // ゲーム中メインの動き
        if (Cursor.lockState == CursorLockMode.Locked || mode == 2)
        {
            // Q is read even in mode 2, where the cursor is unlocked, so that mode can be left
            // again.
            if (Input.GetKeyDown(KeyCode.Q))
            {
                modechange();
            }

            // プロパティモード、開始モードを無視
            if (mode == 2 || playercamera.enabled == false)
                return;

            // カメラ制御
            float mousex = Input.GetAxis("Mouse X") * mouseSensitivity;
            float mousey = Input.GetAxis("Mouse Y") * mouseSensitivity;

            // プレイヤーの水平方向の制御
            transform.Rotate(0.0f, mousex, 0.0f);

            // カメラ首振りからの制御。上下の角度は90°制限
            neck_Y -= mousey;
            // Stops 10 degrees short of straight up or down, so neck_Y stays in [-80, 80]; e.g. 75
            // with a mouse delta of -8 gives 83, clamped to 80.
            int limit_y = 10;
            neck_Y = Mathf.Clamp(neck_Y, -90 + limit_y, 90 - limit_y);
            neck.localEulerAngles = new Vector3(neck_Y, 0, 0);

            //　プレイヤーの移動。カメラの邪魔なので角度は無関係に。
            Vector3 playerMove = new Vector3(0, 0, 0);
            // 5 units per second per axis; both inputs add, so a full diagonal moves about 7.07
            // units per second.
            float playermoveSpeed = Time.deltaTime * 5;

            // Motion follows the neck's axes, pitch included, so walking forward while looking up
            // also climbs; position is changed directly, with no collision.
            playerMove += neck.transform.right * Input.GetAxis("Horizontal") * playermoveSpeed;
            playerMove += neck.transform.forward * Input.GetAxis("Vertical") * playermoveSpeed;

            // Space and LeftShift move along the neck's up axis, which tilts with pitch.
            if (Input.GetKey(KeyCode.Space))
            {
                playerMove += neck.transform.up * 1f * playermoveSpeed;
            }
            if (Input.GetKey(KeyCode.LeftShift))
            {
                playerMove += -neck.transform.up * 1f * playermoveSpeed;
            }

            transform.position += playerMove;


            // 設置モード
            if (mode == 0)
            {
                putmode();
            }

            // 編集モード
            propertymode();

            // プレイモードの時プレビュー削除
            if (mode == -1)
            {
                // Play mode shows no preview, and since putmode runs only in mode 0 none is
                // rebuilt there.
                if (previewobj != null) Destroy(previewobj);
            }

        }
    }

    /// <summary>
    /// From 0 or 1 goes to 2 and from 2 back to 0; in mode -1 the mode stays and the view camera
    /// cycles instead.
    /// </summary>
    void modechange()
    {
        if (mode != -1)
        {
            if (mode == 0)
            {
                // プロパティモード
                mode = 2;
            }
            else if (mode == 1)
            {
                // プロパティモード
                mode = 2;
            }
            else if (mode == 2)
            {
                GameObject selectobj = EventSystem.current.currentSelectedGameObject;
                // Leaving mode 2 is refused while the selected UI object has an InputField, so a Q
                // typed into a field does not switch modes; the ?. also covers nothing being
                // selected.
                if (selectobj?.GetComponent<InputField>() == null)
                {
                    // 設置モード
                    mode = 0;
                }
            }

            modereload();
        }



        // カメラ切り替え
        if (mode == -1)
        {
            // Robot cameras are found by tag on each call; their positions in this array are the
            // numeric indices held in cameramode.
            GameObject[] cameraobjs = GameObject.FindGameObjectsWithTag("robotcamera");

            // プレイヤー＞プログラム＞ロボット1＞　>ロボット2＞プレイヤー
            if (cameramode == "player")
            {
                // With two robot cameras the cycle runs player, program, "0", "1", then "1" + 1 =
                // 2 equals the count and wraps to player; with none, program goes straight back to
                // player.
                cameramode = "program";
            }
            else if (cameramode == "program")
            {
                if (cameraobjs.Length == 0)
                {
                    cameramode = "player";
                }
                else
                {
                    cameramode = "0";
                }
            }
            else
            {
                // Any value other than player or program is parsed as an integer, so cameramode
                // must hold a decimal index here.
                cameramode = (int.Parse(cameramode) + 1).ToString();

                if (cameraobjs.Length == int.Parse(cameramode))
                    cameramode = "player";
            }

            // 変更反映
            playercamera.enabled = (cameramode == "player");
            programcamera.SetActive(cameramode == "program");

            foreach (GameObject cameraobj in cameraobjs)
            {
                // All robot cameras are turned off first, so at most one of them renders.
                cameraobj.GetComponent<Camera>().enabled = false;

            }

            int index = 0;
            // TryParse fails for player and program, leaving every robot camera off.
            if (int.TryParse(cameramode, out index)) cameraobjs[index].GetComponent<Camera>().enabled = true;
        }
    }

    //プロパティモード処理
    void propertymode()
    {
        // 視線レイ
        Ray ray = new Ray(neck.transform.position, neck.transform.forward);
        // Looks from the neck along its forward axis for up to 20 units; the debug ray lasts 0.1
        // seconds.
        Debug.DrawRay(ray.origin, ray.direction * 20, Color.blue, 0.1f);

        // 衝突検知
        RaycastHit hit;
        // Called whenever Update reaches the movement code, which mode 2 never does, so this runs
        // in modes 0 and -1; outside play mode E or middle click opens editable rows for the hit
        // block.
        if (Physics.Raycast(ray, out hit, 20f))
        {
            // 表示オブジェクト切り替え
            if (mode == -1 || selectedblock != hit.collider.gameObject)
            {
                // In play mode the text is rebuilt every frame so changing values stay current;
                // otherwise only when the gaze reaches a different object, including the first hit
                // after apply clears selectedblock.
                selectedblock = hit.collider.gameObject;

                //情報表示
                robotBlock robotblock = selectedblock.GetComponent<robotBlock>();
                if (robotblock != null)
                {
                    // dicTotext output is split onto separate lines at each comma.
                    blockdatatext.text = robotblock.dicTotext().Replace(",", "\n");
                }
                else
                {
                    blockdatatext.text = "データがありません";
                }
            }

            if (mode != -1 && (Input.GetMouseButtonDown(2) || Input.GetKeyDown(KeyCode.E)))
            {
                // プロパティを読み込む。

                robotBlock robotblock = selectedblock.GetComponent<robotBlock>();
                if (robotblock != null)
                {
                    // Freeing the cursor makes Update skip movement and raycasting from the next
                    // frame, so the rows stay bound to this block until apply or the K key relocks
                    // it.
                    Cursor.lockState = CursorLockMode.None;
                    int i = 0;

                    foreach (string key in robotblock.blockdata.Keys)
                    {
                        string value = robotblock.blockdata[key];
                        // 入力欄を作成
                        print(key + ":" + value);

                        // 入力欄オブジェクトの生成
                        GameObject obj = (GameObject)Instantiate(Resources.Load("blockdata"), new Vector3(0, 0, 0), Quaternion.identity);
                        // Rows sit in the apply button's UI container.
                        obj.transform.parent = applybutton.transform.parent;
                        // Rows stack 55 units apart from the top: row i sits at y = -i*55, so
                        // three entries land at 0, -55 and -110.
                        obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f, -i * 55);
                        // Scale is reset to 1 because assigning transform.parent keeps the world
                        // scale.
                        obj.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

                        // 入力欄の名前を付ける
                        obj.transform.GetChild(0).gameObject.GetComponent<Text>().text = key;

                        // 入力欄の初期値
                        obj.transform.GetChild(1).gameObject.GetComponent<InputField>().text = robotblock.blockdata[key];
                        i++;

                    }

                    applybutton.SetActive(true);

                    // Made the last sibling so it draws over the rows, then placed one slot below
                    // them, e.g. at -165 for three rows.
                    applybutton.transform.SetAsLastSibling();
                    applybutton.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f, -i * 55);

                    // The summary text is cleared while the rows are shown.
                    blockdatatext.text = "";
                }
            }
        }
        else
        {
            blockdatatext.text = "ブロックが選択されていません";
        }

    }

    //設置モード処理
    void putmode()
    {
        // The preview is built on demand from Resources under blocks/ plus the item name; with no
        // item selected nothing is built and the rest is skipped.
        if (previewobj == null)
        {
            // 選択しているブロック
            string blockname = itemselect.itemname;

            GameObject blockprefab = (GameObject)Resources.Load("blocks/" + blockname);

            // アイテムを選択していない時はプレビュー表示しない
            if (blockname == "")
            {
                print("アイテムが選択されていない");
                return;
            }

            previewobj = Instantiate(blockprefab, new Vector3(0, 5, 0), Quaternion.identity);
            // Preview setup: overlap is added, colliders are disabled so the gaze ray passes
            // through it, turned into triggers at 0.99 scale, faded, and untagged so neither the
            // tag checks nor the duplicate search treat it as placed; the name records its item.
            previewobj.AddComponent<overlap>();
            enabledCollider(previewobj, false);
            isTriggerCollider(previewobj, true);
            tofades(previewobj, true);
            previewobj.tag = "Untagged";
            previewobj.name = itemselect.itemname;
        }

        // プレビューオブジェクトが違うものを参照していたら作り直す
        if (previewobj.name != itemselect.itemname)
        {
            // A changed selection replaces the preview with one built the same way.
            Destroy(previewobj);
            string blockname = itemselect.itemname;

            GameObject blockprefab = (GameObject)Resources.Load("blocks/" + blockname);

            previewobj = Instantiate(blockprefab, new Vector3(0, 5, 0), Quaternion.identity);
            previewobj.AddComponent<overlap>();
            enabledCollider(previewobj, false);
            isTriggerCollider(previewobj, true);
            tofades(previewobj, true);
            previewobj.tag = "Untagged";
            previewobj.name = itemselect.itemname;
        }

        // 視線レイ
        Ray ray = new Ray(neck.transform.position, neck.transform.forward);
        Debug.DrawRay(ray.origin, ray.direction * 20, Color.blue, 0.1f);

        // 衝突検知
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 20f))
        {
            // 接触オブジェクトがブロック、地面じゃないとき処理終了
            if (hit.collider.gameObject.tag != "robotblock" && hit.collider.gameObject.name != "Terrain")
                return;

            //削除処理(ブロック設置と切り替え？)
            if (Input.GetMouseButtonDown(0))
            {
                // Left click deletes the aimed object only if it is tagged robotblock, never
                // Terrain; the rest of this frame still uses it, as Destroy takes effect at frame
                // end.
                if (hit.collider.gameObject.tag == "robotblock")
                {
                    Destroy(hit.collider.gameObject);
                }
            }


            // 固定ブロック以外の設置は床に設置できない
            if (itemselect.itemname == "fixedcube" && hit.collider.gameObject.name != "Terrain")
            {
                // fixedcube may only be aimed at Terrain; the placement step below refuses every
                // other item on Terrain.
                return;
            }

            // Aiming at a wheel, sensor, camera or, unless a slider is chosen, a sliderbase leaves
            // the preview where it was, so nothing can be attached to these.
            if (hit.collider.gameObject.name == "wheel" ||
                hit.collider.gameObject.name == "distancesensor" ||
                hit.collider.gameObject.name == "colorsensor" ||
                hit.collider.gameObject.name == "camera" ||
                (hit.collider.gameObject.name == "sliderbase" && itemselect.itemname != "slider")
            )
            {
                //常時ホバー
                return;
            }

            // 配置場所をレイの交点＋法線の向きに法線の長さ（0.5）をした場所に置く
            Vector3 pos = hit.normal + hit.collider.transform.position;
            // The candidate cell is one unit from the hit object's centre along the face normal,
            // e.g. a block at (2, 1, 0) hit on its top face gives (2, 2, 0).
            previewobj.transform.position = pos;


            // 壁固定物
            if (itemselect.itemname == "wheel" ||
                itemselect.itemname == "distancesensor" ||
                itemselect.itemname == "colorsensor" ||
                itemselect.itemname == "camera" ||
                itemselect.itemname == "sliderbase")
            {
                // 垂直向きなら横に回す
                Vector3 angle = Quaternion.FromToRotation(Vector3.forward, hit.normal).eulerAngles;

                // Wall-mounted items turn so their forward axis points out of the hit face.
                previewobj.transform.eulerAngles = angle;

                previewobj.transform.rotation *= new Quaternion(0, 0, 0, 90);
            }
            else if (itemselect.itemname == "fixedcube")
            {
                // fixedcube uses the hit point instead of the cell beside the object, with x and z
                // rounded to whole units and y left at the surface height; y is rounded only on
                // placement.
                pos = hit.point;
                pos.x = Mathf.Round(pos.x);
                pos.z = Mathf.Round(pos.z);

                previewobj.transform.position = pos;
                // ブロックに対して固定ブロックは真っすぐ置けるようにする
                previewobj.transform.eulerAngles = new Vector3(0, 90, 0);
            }
            else if (itemselect.itemname == "slider")
            {
                // A slider takes the position and rotation of the object it is aimed at.
                previewobj.transform.position = hit.collider.transform.position;
                previewobj.transform.rotation = hit.collider.gameObject.transform.rotation;

            }
            else
            {
                // カメラの向きに合わせて配置。90度単位に丸めて置く

                //回転を90単位にスナップ。
                Vector3 ang = neck.transform.eulerAngles;
                // Snaps each gaze angle to the nearest multiple of 90 after turning the pitch by
                // 180; e.g. (20, 130, 0) gives x 200 → 180, y 90, z 0, and yaws from 315 up snap
                // to 360.
                ang.x += 180;
                ang.x = Mathf.Floor((ang.x + 45) / 90) * 90;
                ang.y = Mathf.Floor((ang.y + 45) / 90) * 90;
                ang.z = Mathf.Floor((ang.z + 45) / 90) * 90;

                // モーターの回転方向
                if (itemselect.itemname == "motor" || itemselect.itemname == "servo")
                {
                    // Records which side of the snapped yaw the real yaw lay on: yaw 130 snaps to
                    // 90 and is larger, so reverse is "0" and child 1 keeps scale 1; yaw 80 also
                    // snaps to 90 but is smaller, so child 1 is mirrored on x and reverse is "1".
                    bool roundeddown = false;
                    if (neck.transform.eulerAngles.y > ang.y) roundeddown = !roundeddown;

                    if (roundeddown == true)
                    {
                        previewobj.transform.GetChild(1).localScale = new Vector3(1, 1, 1);
                        previewobj.GetComponent<robotBlock>().blockdata["reverse"] = "0";
                    }
                    else
                    {
                        previewobj.transform.GetChild(1).localScale = new Vector3(-1, 1, 1);

                        previewobj.GetComponent<robotBlock>().blockdata["reverse"] = "1";
                    }
                }

                previewobj.transform.eulerAngles = ang;
            }

            //設置処理
            if (Input.GetMouseButtonDown(1))
            {
                // Refuses positions outside the build frame: its x scale / 100 bounds |x| and its
                // y scale / 100 bounds |z|, so an x scale of 1000 allows x from -10 to 10.
                if (createframe.localScale.x / 100f < Mathf.Abs(previewobj.transform.position.x) ||
                    createframe.localScale.y / 100f < Mathf.Abs(previewobj.transform.position.z)
                )
                {
                    return;
                }
                else
                {
                    // 配置不可能
                    if (hit.collider.gameObject.name == "Terrain")
                    {
                        // Only fixedcube may stand on Terrain.
                        if (itemselect.itemname != "fixedcube")
                        {
                            return;
                        }
                    }

                    // すでに同じ位置にオブジェクトがある
                    GameObject[] blockobjs = GameObject.FindGameObjectsWithTag("robotblock");
                    // Placement is refused if any placed block already sits at the preview's
                    // position.
                    foreach (GameObject blockobj in blockobjs)
                    {
                        if (blockobj.transform.position == previewobj.transform.position)
                        {
                            return;
                        }
                    }

                    // Reverses the preview setup: opaque, colliders on, non-trigger at full scale,
                    // and tagged so later rays, deletion and the duplicate check see it.
                    tofades(previewobj, false);
                    enabledCollider(previewobj, true);
                    isTriggerCollider(previewobj, false);

                    // 判定をつけて固める
                    previewobj.tag = "robotblock";


                    // 整数に丸める。
                    Vector3 fixedpos = previewobj.transform.position;
                    // Rounds half up to whole units: 2.5 becomes 3, -2.5 becomes -2, 1.49 becomes
                    // 1.
                    fixedpos.x = Mathf.Floor(fixedpos.x + 0.5f);
                    fixedpos.y = Mathf.Floor(fixedpos.y + 0.5f);
                    fixedpos.z = Mathf.Floor(fixedpos.z + 0.5f);
                    previewobj.transform.position = fixedpos;

                    // Dropping the reference leaves the object in the scene; putmode builds a new
                    // preview next frame.
                    previewobj = null;
                }

            }
        }

    }

    //色調整
    void tofades(GameObject obj, bool fade)
    {
        // Only the object and its direct children are changed; deeper descendants keep their look.
        tofade(obj, fade);
        int childCount = obj.transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            tofade(obj.transform.GetChild(i).gameObject, fade);
        }
    }

    //色調整
    void tofade(GameObject obj, bool fade)
    {
        // Objects tagged blockmark and ones without a MeshRenderer keep their material.
        if (obj.tag == "blockmark" || obj.GetComponent<MeshRenderer>() == null) return;

        // 透過描写器
        Material material = obj.GetComponent<Renderer>().material;
        Color materialcolor = material.color;

        if (fade)
        {
            // These match the Standard shader's fade setup: alpha blending, no depth writes and
            // the transparent queue 3000, with a white tint at alpha 150 of 255, about 59%.
            material.SetOverrideTag("RenderType", "Transparent");
            material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
            material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
            material.SetInt("_ZWrite", 0);
            material.DisableKeyword("_ALPHATEST_ON");
            material.EnableKeyword("_ALPHABLEND_ON");
            material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
            material.renderQueue = 3000;
            material.color = new Color32(255, 255, 255, 150);
        }
        else
        {
            // Restores opaque blending with depth writes; queue -1 falls back to the shader's own
            // queue, and the tint becomes white, its alpha not used by this blending.
            material.SetOverrideTag("RenderType", "");
            material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
            material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
            material.SetInt("_ZWrite", 1);
            material.DisableKeyword("_ALPHATEST_ON");
            material.DisableKeyword("_ALPHABLEND_ON");
            material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
            material.renderQueue = -1;
            material.color = new Color32(255, 255, 255, 0);
        }
    }

    // コライダーをTrigger切り替え
    void enabledCollider(GameObject obj, bool enable)
    {
        // Only BoxCollider and MeshCollider are switched; a null object is ignored.
        if (obj != null)
        {
            if (obj.GetComponent<BoxCollider>() != null)
            {
                obj.GetComponent<BoxCollider>().enabled = enable;
            }
            if (obj.GetComponent<MeshCollider>() != null)
            {
                obj.GetComponent<MeshCollider>().enabled = enable;
            }
        }
    }


    // コライダーを変更
    void isTriggerCollider(GameObject obj, bool isTrigger)
    {
        if (isTrigger)
        {
            // Trigger mode sets scale 0.99 and leaving it sets 1, overwriting any prefab scale.
            obj.transform.localScale = new Vector3(0.99f, 0.99f, 0.99f);
        }
        else
        {
            obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }

        if (obj.GetComponent<BoxCollider>() != null)
        {
            obj.GetComponent<BoxCollider>().isTrigger = isTrigger;
        }
        if (obj.GetComponent<MeshCollider>() != null)
        {
            obj.GetComponent<MeshCollider>().isTrigger = isTrigger;
        }
    }

    /// <summary>
    /// Pausing discards open input rows through apply(false) and frees the cursor; resuming locks
    /// it and reapplies the current mode through modereload, which unlocks it again in mode 2.
    /// </summary>
    public void stop()
    {
        if (pause == false)
        {
            pause = true;
            // ポーズがかかった時の処理
            apply(false);

            // カーソルを表示
            Cursor.lockState = CursorLockMode.None;
        }
        else if (pause == true)
        {
            pause = false;
            // ポーズが解除された時の処理
            Cursor.lockState = CursorLockMode.Locked;

            modereload();
        }

        pauseUi.SetActive(pause);
        // The pause screen's config panel is hidden on every toggle.
        pauseUi.GetComponent<pause>().config.SetActive(false);

        // ミッションテキスト変更
        if (pause) GameObject.Find("misson").GetComponent<misson>().missontextupdate();

        // On pause the mission text is refreshed at once and robotTextPreview on the pause
        // component runs 0.1 seconds later.
        if (pause) pauseUi.GetComponent<pause>().Invoke("robotTextPreview", 0.1f);

    }

    // ブロックのデータ登録
    public void apply(bool isOK)
    {
        // With isOK, every row's label and field text is written into the selected block's
        // blockdata, so selectedblock must still hold a robotBlock; otherwise rows are only
        // discarded. Either way every object tagged blockdata is destroyed and selectedblock
        // cleared.
        applybutton.SetActive(false);

        robotBlock robotblock = null;
        if (isOK)
        {
            robotblock = selectedblock.GetComponent<robotBlock>();
        }

        GameObject[] blockdatas = GameObject.FindGameObjectsWithTag("blockdata");

        foreach (GameObject blockdata in blockdatas)
        {
            if (isOK)
            {
                string key = blockdata.transform.GetChild(0).gameObject.GetComponent<Text>().text;
                string value = blockdata.transform.GetChild(1).gameObject.GetComponent<InputField>().text;
                robotblock.blockdata[key] = value;
            }
            Destroy(blockdata);
        }

        selectedblock = null;

        // Relocking resumes movement and raycasting in Update.
        Cursor.lockState = CursorLockMode.Locked;
    }

    //mode反映
    void modereload()
    {
        // Mode -1 has no branch, so cameras and cursor keep their state.
        if (mode == 0)
        {
            playercamera.enabled = true;
            programcamera.SetActive(false);
            Cursor.lockState = CursorLockMode.Locked;
        }
        else if (mode == 1)
        {
            // Modes 1 and 2 drop the preview; mode 0 keeps it for putmode to move.
            if (previewobj != null) Destroy(previewobj);

            playercamera.enabled = true;
            programcamera.SetActive(false);
            Cursor.lockState = CursorLockMode.Locked;
        }
        else if (mode == 2)
        {
            // Mode 2 views through the program camera with a free cursor.
            playercamera.enabled = false;
            programcamera.SetActive(true);

            if (previewobj != null) Destroy(previewobj);

            Cursor.lockState = CursorLockMode.None;
        }

    }
}
