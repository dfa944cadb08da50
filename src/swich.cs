/*
 * Sizes a switch block to the case blocks under it. At start it adopts as children the case-type
 * program blocks that lie about 0.6 to its right, within 0.5 in x and y and more than 3 units
 * ahead on z. It slides them into line through their move offset. Each frame it treats the
 * children after its first five as cases. The furthest case along z sets the length of the
 * vertical connector, and the widest case end sets where the end part and the next block go.
 */
using UnityEngine;

public class swich : MonoBehaviour
{
    programblock programblock;
    public GameObject swichend;
    public Transform swichendconect;
    public Transform caseconect;
    public float length;
    public GameObject[] cases;
    void Start()
    {
        programblock = GetComponent<programblock>();
        caseconection();
    }

    // Update is called once per frame
    void Update()
    {
        setsize();
    }

    void setsize()
    {
        float maxlength = 0;

        float maxheight = 0;
        // The first five children are the switch's own parts, so cases must come after them. With
        // fewer than five children the array size is negative and this throws.
        cases = new GameObject[transform.childCount - 5];
        for (int i = 0; i < transform.childCount - 5; i++)
        {
            GameObject programc = transform.GetChild(i + 5).gameObject;
            cases[i] = programc;
            if (programc.transform.localPosition.z > maxheight)
            {
                maxheight = programc.transform.localPosition.z;
            }
            // Each case child needs a whileblock with its end assigned.
            float myLength = programc.GetComponent<whileblock>().end.transform.position.x - transform.position.x;
            if (myLength > maxlength)
            {
                maxlength = myLength;
            }
        }

        // Cases whose ends lie 2 and 3.5 to the right give length 4.5. The end part sits at 4.5,
        // and the next block snaps at x 5.5.
        length = maxlength + 1;
        caseconect.localPosition = new Vector3(0, 0, maxheight / 2);
        caseconect.localScale = new Vector3(0.2f, 0.2f, maxheight);
        swichend.transform.localPosition = new Vector3(length, 0, 0);
        swichendconect.localPosition = new Vector3(length / 2, 0, 0);
        swichendconect.localScale = new Vector3(length, 0.2f, 0.2f);
        programblock.connectpos.x = length + 1;
    }

    void caseconection()
    {
        GameObject[] blocks = GameObject.FindGameObjectsWithTag("programblock");
        foreach (GameObject block in blocks)
        {
            programblock pb = block.GetComponent<programblock>();
            if (pb.blocktype == "case"
                && Mathf.Abs(block.transform.position.x - 0.6f - transform.position.x) < 0.5f
                && Mathf.Abs(block.transform.position.y - transform.position.y) < 0.5f
                && block.transform.position.z > transform.position.z + 3)
            {
                print("くっつける");
                block.transform.parent = transform;
                // Only the x gap is set, so the case ends 0.6 right of the switch and keeps its y
                // and z.
                block.GetComponent<programblock>().move = new Vector3(transform.position.x - block.transform.position.x + 0.6f, 0, 0);
            }
        }
    }


}
