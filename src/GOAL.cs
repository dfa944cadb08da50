/*
 * Fires the mission clear when objects tagged part keep touching this goal: contact raises
 * staycount faster than Update drains it, and passing 2 resets it and calls clear.
 */
using UnityEngine;

public class GOAL : MonoBehaviour
{
    public float staycount;

    // Use this for initialization
    void Start()
    {

    }
    void Update()
    {
        if (staycount > 0)
        {
            staycount -= Time.deltaTime;
        }
        if (staycount > 2)
        {
            staycount = 0;
            GameObject.Find("misson").GetComponent<misson>().clear(transform.position);
        }

    }
    void OnCollisionStay(Collision block)
    {
        if (block.gameObject.tag == "part")
        {
            staycount += Time.deltaTime * 2;
        }

    }

}
