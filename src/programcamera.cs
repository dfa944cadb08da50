/*
 * Camera for the programming view. At start it places the block palette and the trash relative to
 * a screen corner. Each frame it pans with the keyboard in mode -1 and with a mouse drag on the
 * terrain when nothing is held. It shows the palette only in mode 2 and puts back any palette
 * block that is missing.
 */
using UnityEngine;

public class programcamera : MonoBehaviour
{
    public GameObject newblocks;

    public Vector3 cameraTopLeft;

    public player player;

    public Vector2 lastmousePos;

    public GameObject trash;

    public float movespeed;
    // Start is called before the first frame update
    void Start()
    {
        // The camera is moved to the origin while the corner is measured, so the layout does not
        // depend on where it starts; the position is restored afterwards.
        Vector3 playpos = transform.position;
        transform.position = new Vector3(0, 0, 0);
        // The world point under the screen origin. The palette goes at its mirrored x, 10 units
        // lower. Flipping x back puts the trash at the original corner x, offset by -0.7 on x and
        // 0.5 on z.
        cameraTopLeft = GetComponent<Camera>().ScreenToWorldPoint(Vector3.zero);
        cameraTopLeft.x *= -1;
        cameraTopLeft.y = 0.5f;
        newblocks.transform.position = cameraTopLeft + new Vector3(0, -10, 0);
        cameraTopLeft.x *= -1;
        trash.transform.position = cameraTopLeft + new Vector3(-0.7f, -10, 0.5f);

        transform.position = playpos;
    }

    // Update is called once per frame
    void Update()
    {
        if (player.mode == -1)
        {
            transform.position += new Vector3(-Input.GetAxis("Vertical"), 0, Input.GetAxis("Horizontal")) * 8 * Time.deltaTime;
        }
        if (GetComponent<grab>().grabing == null && Input.GetMouseButton(0) && Physics.Raycast(GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), out RaycastHit hit, Mathf.Infinity))
        {
            if (hit.collider.name == "Terrain")
            {
                if (Input.GetMouseButtonDown(0))
                {
                    print(Input.mousePosition);
                    lastmousePos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                }
                if (Input.GetMouseButton(0))
                {
                    Vector2 nowmousePos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    // Pixel motion since the last frame is divided by movespeed. Screen y moves
                    // world x, and screen x moves world -z.
                    transform.position += new Vector3(nowmousePos.y - lastmousePos.y, 0, -(nowmousePos.x - lastmousePos.x)) / movespeed;
                }
                // Stored every frame, so each step uses only that frame's mouse motion.
                lastmousePos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            }
        }

        //blocks

        newblocks.SetActive(player.mode == 2);

        // Palette slots accumulate: set 0, wait 0.75, if 1.75, elseif 2.5, while 3.5, loop 4.25,
        // swich 5.25, case 7.75.
        float pos = 0;
        reroad("set", pos);
        pos += 0.75f;
        reroad("wait", pos);
        pos += 1;
        reroad("if", pos);
        pos += 0.75f;
        reroad("elseif", pos);
        pos += 1;
        reroad("while", pos);
        pos += 0.75f;
        reroad("loop", pos);
        pos += 1;
        reroad("swich", pos);
        pos += 2.5f;
        reroad("case", pos);
        pos += 0.75f;

    }
    /// <summary>
    /// Acts only when newblocks has no child with this name. The prefab from Resources is copied,
    /// its name is reset so the next frame's lookup finds it, and it is tagged "newprogramblock"
    /// and placed at local x = pos + 0.5. The elseif copy sits one unit further along z.
    /// </summary>
    void reroad(string blockname, float pos)
    {
        if (newblocks.transform.Find(blockname) == null)
        {
            print(blockname + "がない");
            GameObject blockprefab = (GameObject)Resources.Load(blockname);
            string name = blockprefab.name;
            blockprefab = Instantiate(blockprefab, new Vector3(0, 0, 0), Quaternion.identity);
            blockprefab.name = name;
            blockprefab.tag = "newprogramblock";
            blockprefab.transform.parent = newblocks.transform;
            blockprefab.transform.localPosition = new Vector3(pos + 0.5f, 0, 0.5f);
            if (blockname == "elseif")
            {
                blockprefab.transform.localPosition += new Vector3(0, 0, 1);
            }
        }
    }


}
