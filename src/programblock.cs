/*
 * Chains draggable program blocks through prev and next links and keeps each linked block next to
 * the one before it. Start chooses connectpos, the offset from this block at which its next block
 * sits, by block type, and then links by distance, unless the block lives under "newblocks". Each
 * frame, Update opens the connector animations of linked sides and glides an unheld linked block
 * toward its predecessor's snap point. Any pending move offset is also applied at a capped speed.
 * conection both forms and breaks links, setting both ends of the link each time.
 */
using UnityEngine;

public class programblock : MonoBehaviour
{

    public GameObject prev;
    public GameObject next;
    public Animator prevconnectpart;
    public Animator nextconnectpart;
    public string blocktype;
    /// <summary>
    /// Opening blocks (loop, while, if, case) place their successor one unit along x and z. "end"
    /// places it along x and back along -z, and other types along x only. For "swich" the value is
    /// left here and set each frame by the switch component.
    /// </summary>
    public Vector3 connectpos;
    public GameObject[] customobject;
    public bool grabing;

    /// <summary>
    /// Pending displacement, used up in steps of at most 0.5 per axis per frame. The switch
    /// component sets it when it adopts a case block.
    /// </summary>
    public Vector3 move;

    // Start is called before the first frame update
    void Start()
    {

        if (blocktype == "loop" || blocktype == "while" || blocktype == "if" || blocktype == "case")
        {
            connectpos = new Vector3(1, 0, 1);
        }
        else if (blocktype == "end")
        {
            connectpos = new Vector3(1, 0, -1);
        }
        else if (blocktype == "swich")
        {

        }
        else
        {
            connectpos = new Vector3(1, 0, 0);
        }

        if (prevconnectpart != null)
        {
            prevconnectpart.SetBool("aroow", true);
        }
        Transform parent = transform.parent;
        // Blocks under the palette object are not linked at start.
        if (parent == null || (parent != null && parent.name != "newblocks"))
        {
            conection();
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (nextconnectpart != null)
        {
            nextconnectpart.SetBool("open", next != null);
        }
        if (prevconnectpart != null)
        {
            prevconnectpart.SetBool("open", prev != null);
        }

        float speed = 0.5f;
        // A block stays where it is while its predecessor is held and the right mouse button is
        // down. Otherwise an unheld linked block follows its predecessor.
        if (prev != null && prev.GetComponent<programblock>().grabing && Input.GetMouseButton(1))
        {

        }
        else
        {
            if (!grabing && prev != null)
            {
                Vector3 toPosition = prev.transform.position + prev.GetComponent<programblock>().connectpos;
                // Each axis moves at most 0.5 per frame, so a gap of 1.3 closes as 0.5, 0.5 and
                // 0.3 over three frames.
                float realmoveX = Mathf.Clamp(toPosition.x - transform.position.x, -speed, speed);
                float realmoveY = Mathf.Clamp(toPosition.y - transform.position.y, -speed, speed);
                float realmoveZ = Mathf.Clamp(toPosition.z - transform.position.z, -speed, speed);
                transform.position += new Vector3(realmoveX, realmoveY, realmoveZ);
            }
        }
        if (move != new Vector3(0, 0, 0))
        {
            float realmoveX = Mathf.Clamp(move.x, -speed, speed);
            float realmoveY = Mathf.Clamp(move.y, -speed, speed);
            float realmoveZ = Mathf.Clamp(move.z, -speed, speed);
            transform.position += new Vector3(realmoveX, realmoveY, realmoveZ);
            move -= new Vector3(realmoveX, realmoveY, realmoveZ);
        }

    }

    /// <summary>
    /// Without a next block, it links the first programblock-tagged object within 0.5 of this
    /// block's snap point and sets that object's prev. With a next block that has drifted more than
    /// 0.5 from the snap point, it clears both sides of the link.
    /// </summary>
    public void conection()
    {

        if (next == null)
        {
            GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("programblock");
            foreach (GameObject gameObject in gameObjects)
            {
                if (0.5f > Vector3.Distance(transform.position + connectpos, gameObject.transform.position))
                {
                    next = gameObject;
                    next.GetComponent<programblock>().prev = this.gameObject;
                    return;
                }
            }
        }
        else
        {
            if (0.5f < Vector3.Distance(transform.position + connectpos, next.transform.position))
            {
                if (grabing)
                {
                    print("block分離" + blocktype);
                }
                next.GetComponent<programblock>().prev = null;
                next = null;
            }
        }

    }
}
