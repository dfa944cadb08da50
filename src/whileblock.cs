/*
 * Each frame, walks the next chain from this block to find its matching end and an elseif at its
 * own level. Nested loop, while and if openers are counted so their inner ends are skipped. It
 * records itself in the end's customobject[0] and the end in the elseif's customobject[0]. It then
 * eases a connector bar toward the end's x distance.
 */
using UnityEngine;

public class whileblock : MonoBehaviour
{
    public Transform connectend;
    public GameObject end;
    public GameObject elseif;
    public float height;
    public float target;

    public int looptimes;
    public int looptimescount;

    void Start()
    {
    }

    void Update()
    {
        target = 0;
        // Found anew each frame, so an elseif taken out of the chain is dropped.
        elseif = null;

        // Caps the walk at about 100 blocks, so a chain that links back on itself still stops.
        int searchmax = 100;
        int loops = 0;
        GameObject s = this.gameObject;
        while (s != null)
        {
            s = s.GetComponent<programblock>().next;
            if (s == null)
            {
                // Without an end in the chain, it clears the old end's head, and the bar shrinks
                // toward zero.
                if (end != null)
                {
                    end.GetComponent<end>().head = null;
                }
                end = null;
                target = 0;
                break;
            }
            else
            {
                if (s.GetComponent<programblock>().blocktype == "elseif" && loops == 0)
                {
                    elseif = s;
                }
                // Only an end at depth zero matches. For while, if, end, end: the if raises the
                // depth to 1, the first end lowers it to 0, and the second end is matched.
                if (s.GetComponent<programblock>().blocktype == "end" && loops == 0)
                {
                    end = s;
                    end.GetComponent<programblock>().customobject[0] = this.gameObject;
                    target = end.transform.position.x - transform.position.x;
                    break;
                }
                string ns = s.GetComponent<programblock>().blocktype;
                if (ns == "loop" || ns == "while" || ns == "if")
                {
                    loops++;
                }
                if (s.GetComponent<programblock>().blocktype == "end")
                {
                    loops--;
                }
                searchmax--;
                if (searchmax < 0)
                {
                    print("whileのsearchmaxが限界を超えたエラー");
                    break;
                }
            }
        }
        if (elseif != null)
        {
            elseif.GetComponent<programblock>().customobject[0] = end;
        }

        // Moves 0.1 per frame toward the target and settles within 0.1 of it.
        if (height < target)
        {
            height += 0.1f;
        }
        if (height > target)
        {
            height -= 0.1f;
        }
        // The bar is centred at half its length and scaled to that length along x.
        connectend.localPosition = new Vector3(height / 2, 0, 0);
        connectend.localScale = new Vector3(height, 0.2f, 0.2f);
    }

}
