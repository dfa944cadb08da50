/*
 * Clears the mission once this item has been carried to the target and held there. Outside play
 * mode (player.mode not -1) it is frozen at a fixed start pose; in play it is physical, and a
 * timer grows while it stays near the target.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Security.Cryptography;

public class bringitem : MonoBehaviour
{
    public GameObject target;

    public player player;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindWithTag("Player").GetComponent<player>();
    }
    public float staycount;
    // Update is called once per frame
    void Update()
    {
        if (player.mode == -1)
        {
            GetComponent<Rigidbody>().isKinematic = false;
        }
        else
        {
            GetComponent<Rigidbody>().isKinematic = true;
            transform.position = new Vector3(-5, 2, 0);
            transform.eulerAngles = new Vector3(-90, 0, 90);
        }
        Vector3 a = transform.position;
        Vector3 b = target.transform.position;
        float height = a.y - b.y;
        a.y = 0;
        b.y = 0;
        // Near means within 2.5 on the ground plane and less than 1 above the target; leaving that
        // area resets the timer.
        if (2.5f > Vector3.Distance(a, b)&&height<1)
        {
            staycount+=Time.deltaTime;
        }
        else {
            staycount = 0;
        }
        if (staycount>1) {
            print("クリア");
            staycount = 0;
            GameObject.Find("misson").GetComponent<misson>().clear(target.transform.position);
        }
    }
}
