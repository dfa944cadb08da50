/*
 * Runs the camera-side mouse editing of program blocks. Each Update picks up a block under the
 * cursor, moves it by how far the cursor moved across a ground plane, and links or unlinks blocks
 * by rewriting their prev and next through conect. Blocks taken from the palette are turned into
 * normal blocks, and container types get a fresh end attached. A block dropped near the trash is
 * deleted along with everything after it, and a held case block is handled by swichcase instead.
 * The held block lives in grabing across frames, and a release frame does the final linking before
 * clearing it.
 */
using UnityEngine;

public class grab : MonoBehaviour
{
    /// <summary>
    /// Block currently held; null when nothing is held.
    /// </summary>
    public Transform grabing;
    /// <summary>
    /// Horizontal plane at height 1 (normal up through the point (0,1,0)), used to turn cursor
    /// positions into world points.
    /// </summary>
    public Plane ground;
    /// <summary>
    /// World-space cursor movement since the previous frame, added to the held block's position.
    /// </summary>
    public  Vector3 moveVector;
    private Vector3 lastpos;
    public  int movecount;
    /// <summary>
    /// Marker that shows where a drop would link. It is hidden at the start of every Update and
    /// shown again only where a spot qualifies.
    /// </summary>
    public GameObject insartarrow;
    public GameObject trash;
    public Transform trashlid;
    // Start is called before the first frame update
    void Start()
    {
        ground = new Plane(Vector3.up, Vector3.up);
        insartarrow.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        bool release = false;
        insartarrow.SetActive(false);
        //移動開始
        if ((Input.GetMouseButton(0) || Input.GetMouseButton(1)))
        {
            RaycastHit hit;
            // Picks up a block only when either button is held, nothing is held yet, and the hit
            // object is a placed or palette block. Break and end blocks can't be picked directly.
            if (Physics.Raycast(gameObject.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity)&&((hit.collider.tag == "programblock"||hit.collider.tag == "newprogramblock")&&(grabing == null&&(hit.transform.GetComponent<programblock>().blocktype != "break"&& hit.transform.GetComponent<programblock>().blocktype != "end"))))
            {
                grabing = hit.transform;
                grabing.GetComponent<programblock>().grabing = true;
                Transform n = grabing.transform.parent;
                if (n != null)
                {
                    // A palette block leaves the palette and becomes an ordinary block. Loop,
                    // while, if and case blocks also get a new end linked as their next, so each
                    // one arrives already closed. Instantiate appends "(Clone)" to the name, so
                    // the resource name is restored.
                    if (n.name == "newblocks")
                    {
                        grabing.transform.parent = null;
                        grabing.tag = "programblock";
                        string str = grabing.GetComponent<programblock>().blocktype;
                        if (str=="loop"|| str == "while" || str == "if" || str == "case" )
                        {
                            var obj  = (GameObject)Resources.Load("end");
                            var objname=obj.name;
                            obj = Instantiate(obj, new Vector3(0, 0, 0), Quaternion.identity);
                            obj.name = objname;
                            obj.transform.position = grabing.position;
                            print("end召喚");
                            conect(grabing.gameObject, obj);

                        }
                    }
                }
            }
        }
        else
        {
            // On the first frame with no button held, a block dropped within 0.3 of the trash is
            // deleted with its whole trailing chain, unless it is named "start". The release flag
            // lets the rest of this frame do the final linking before grabing is cleared.
            if (grabing)
            {
                print("離した");
                //捨てた時の措置
                var deistance = Vector3.Distance(grabing.position, trash.transform.position);
                print("ゴミ箱との距離" + deistance.ToString());
                if (grabing.name != "start")
                {
                    if (deistance < 0.3)
                    {
                        delete(grabing.gameObject);
                        trashlid.localEulerAngles = new Vector3(-90, -90, 90);
                    }
                }
               
                release = true;
            }
        }
        // Resetting lastpos on press keeps the first delta from carrying over the cursor jump
        // since the last drag.
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
        {
            lastpos = tappos();
        }
        if (Input.GetMouseButton(0) || Input.GetMouseButton(1))
        {
            moveVector = tappos() - lastpos;
            lastpos = tappos();
        }
        //動かしてるとき
        if (grabing!=null)
        {
            grabing.position += moveVector;
            // Case blocks only attach to switches, so this path returns before the trash and
            // linking code.
            if (grabing.GetComponent<programblock>().blocktype=="case")
            {
                print("case");
                swichcase(release);
                return;
            }
            //捨てるときにゴミ箱を開ける処理
            trashlid.localEulerAngles = new Vector3(-90, -90, 90);
            if (grabing != null)
            {
                var distance = Vector3.Distance(grabing.position, trash.transform.position);
                if (distance < 0.3)
                {
                    trashlid.localEulerAngles = new Vector3(-20, -90, 90);
                    print("捨てる位置");
                }
            }
            // つなげる動作
            //pre がないとき(移動が発動した時)
            if (grabing.GetComponent<programblock>().prev == null)
            {
                foreach (GameObject obj in GameObject.FindGameObjectsWithTag("programblock"))
                {
                    //離したブロック自身ではないとき
                    //newblocksのブロックではないとき
                    if (obj != grabing.gameObject)
                    {
                        Transform ntran  = obj.transform.parent;
                        if (ntran==null || ntran.name!="newblocks")
                        {
                            //上くっつけ
                            Vector3 last = obj.GetComponent<programblock>().connectpos + obj.transform.position;
                            if (0.5f > Vector3.Distance(last + new Vector3(-0.5f, 0, 0), grabing.position))
                            {
                                if ((grabing.GetComponent<programblock>().prev == null && obj.GetComponent<programblock>().next == null))
                                {
                                    insartarrow.SetActive(true);
                                insartarrow.transform.position = last;
                                    //離した位置がconnectposに近いとき
                                    //離したブロック が trueの時
                                    //ブロックをつなげる処理
                                    //  離したやつのprevをobj.nextそれ自身に、obj.next を離したやつのnextに
                                    if (release)
                                    {
                                        print("最後にくっついた");
                                        conect(obj,grabing.gameObject);
                                        insartarrow.SetActive(false);
                                    }
                                }
                            }
                            //多重ネストの挿入
                            if (0.5f > Vector3.Distance(last + new Vector3(-0.5f, 0, 0.5f), grabing.position) &&grabing.GetComponent<programblock>().prev == null && obj.GetComponent<programblock>().next != null)
                            {
                                insartarrow.SetActive(true);
                                insartarrow.transform.position = last+new Vector3(-0.6f,0,0);
                                if (release)
                                {
                                    GameObject prev = obj;
                                    GameObject next = obj.GetComponent<programblock>().next;
                                    GameObject last1= grabing.gameObject;
                                    while (last1.GetComponent<programblock>().next!=null)
                                    {
                                        last1 = last1.GetComponent<programblock>().next;
                                    }
                                    conect(prev,grabing.gameObject);
                                    conect(last1, next);
                                    print("挿入"+prev+","+next+"last:"+last1);
                                    insartarrow.SetActive(false);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // A linked block is pulled loose once it moves more than 1 unit from its prev's
                // connect point, with that point moved 0.5 back in z.
                Vector3  l = grabing.GetComponent<programblock>().prev.transform.position;
                l += grabing.GetComponent<programblock>().prev.GetComponent<programblock>().connectpos;
                l.z -= 0.5f;
                //はなれた処理
                if (1f<Vector3.Distance(l, grabing.position))
                {
                    print("はなれた");
                    var prev = grabing.GetComponent<programblock>().prev;
                    var next = grabing.GetComponent<programblock>().next;
                    conect(null, grabing.gameObject);
                    // A left drag carries the trailing blocks up to the first block that closes an
                    // enclosing structure. nestcount adds 1 for loop, while or if and subtracts 1
                    // for end, elseif or break, and the first -1 marks an outer closer. In
                    // loop→X→Y→end, dragging X gives X 0, Y 0, end -1, so X→Y is carried and the
                    // chain is cut before end, which is relinked to loop. An elseif is restored to
                    // +1 after the check, so a nested if/elseif/end stays balanced.
                    if ((Input.GetMouseButton(0))&&(grabing.GetComponent<programblock>().blocktype != "elseif"))
                    {
                        int nestcount = 0;
                        for (GameObject o = grabing.gameObject; o != null; o = o.GetComponent<programblock>().next)
                        {
                            var ot = o.GetComponent<programblock>().blocktype;
                            if (ot == "loop" || ot == "while" || ot == "if")
                            {
                                nestcount += 1;
                            }
                            if (ot == "end")
                            {
                                nestcount -= 1;
                            }
                            if (ot == "elseif")
                            {
                                nestcount -= 1;
                            }
                            if (ot == "break")
                            {
                                nestcount-= 1;
                            }
                            if ((nestcount <= -1)|| grabing.gameObject.GetComponent<programblock>().blocktype == "elseif")
                            {
                                conect(o.GetComponent<programblock>().prev, null);
                                conect(prev, o);
                                break;
                            }
                            if (ot == "elseif")
                            {
                                nestcount += 1;
                            }
                        }
                    }
                    // A right drag, or any elseif, lifts only the single block and joins its old
                    // prev directly to its old next.
                    if (grabing.GetComponent<programblock>().blocktype == "elseif"||Input.GetMouseButton(1))
                    {
                        conect(grabing.gameObject, null);
                        conect(prev, next);
                    }
                }

            }

        }
        if (release)
        {
            grabing.GetComponent<programblock>().grabing = false;
            grabing = null;
        }
    }
    /// <summary>
    /// Attaches to a switch only if the held case's x is within 0.5 of the switch's x + 0.6, its y
    /// is within 0.5, and its z is more than 3 above the switch's z. A qualifying switch becomes
    /// the parent, which the runner uses to leave the switch. The parent is cleared every frame,
    /// and when several switches qualify, the last one scanned wins. On release, move receives the
    /// x offset to the switch's x + 0.6.
    /// </summary>
    private void swichcase(bool release)
    {
    GameObject swicthobj = null;
        grabing.transform.parent = null;
        foreach (GameObject o in GameObject.FindGameObjectsWithTag("programblock"))
        {
            //swichであるか
            //case の左右が関連付けられるか
            //下に入れれるか
            if (o.GetComponent<programblock>().blocktype == "swich")
            {
               
                if (Mathf.Abs(o.transform.position.x +0.6f - grabing.gameObject.transform.position.x)<0.5f)
                {
                    if (Mathf.Abs(o.transform.position.y-grabing.gameObject.transform.position.y) < 0.5f)
                    {
                        if (o.transform.position.z+3< grabing.gameObject.transform.position.z)
                        {
                            grabing.transform.parent = o.transform;
                            insartarrow.SetActive(true);
                            insartarrow.transform.position = new Vector3(o.transform.position.x, o.transform.position.y, grabing.gameObject.transform.position.z);
                            swicthobj = o;

                        }
                    }
                }
            }            
        }
        if (release)
        {
            if (swicthobj!=null)
            {
                grabing.GetComponent<programblock>().move = new Vector3(swicthobj.transform.position.x-grabing.gameObject.transform.position.x+0.6f,0,0);
            }
            insartarrow.SetActive(false);
            grabing.GetComponent<programblock>().grabing = false;
            grabing = null;
        }
    }
/// <summary>
/// Links start→last in both directions. A null last unlinks whatever followed start, and a null
/// start unlinks whatever preceded last, which then must have a prev. For example, conect(null, b)
/// on a→b leaves a.next and b.prev both null.
/// </summary>
public void conect(GameObject start,GameObject last)
    {
        if (start != null)
        {
            if (last == null && start.GetComponent<programblock>().next != null)
            {
                start.GetComponent<programblock>().next.GetComponent<programblock>().prev = null;
            }
            start.GetComponent<programblock>().next = last;
        }
        if (last != null)
        {
            if (start == null)
            {
                last.GetComponent<programblock>().prev.GetComponent<programblock>().next = null;
            }
            last.GetComponent<programblock>().prev = start;
        }
    }
    /// <summary>
    /// Projects the cursor onto the ground plane. The 10 is always overwritten, because Raycast
    /// must assign its out parameter.
    /// </summary>
    private Vector3 tappos()
    {
        Ray ray =gameObject.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
        float distance = 10;
        ground.Raycast(ray, out distance);
        return ray.GetPoint(distance);
    }
    /// <summary>
    /// Recursively destroys the block and every block after it along next. Destroy takes effect at
    /// the end of the frame, so the next links are still readable during the recursion.
    /// </summary>
    void delete(GameObject deleteobj)
    {
        trashlid.localEulerAngles = new Vector3(-90, -90, 90);
        if (deleteobj.GetComponent<programblock>().next != null)
        {
            delete(deleteobj.GetComponent<programblock>().next);
        }
        Destroy(deleteobj);
    }
}
