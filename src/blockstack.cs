/*
 * Checks for a three-level cube tower. While player.mode is -1 the cubes fall freely; in other
 * modes they are frozen in a row for a fresh try. Each resting cube with no recorded touches marks
 * the level at its height, and the mission clears once all three levels are marked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Security.Cryptography;

public class blockstack : MonoBehaviour
{
    public player player;
    public GameObject[] cubes;
    public bool[] isstacks;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindWithTag("Player").GetComponent<player>();
    }

    // Update is called once per frame
    void Update()
    {
        int i = 0;
        // Rebuilt every frame, so a level only counts while a cube is resting there right now.
        isstacks = new bool[3];
        foreach (GameObject G in cubes)
        {
            i++;
            if (player.mode ==-1)
            {
                G.GetComponent<Rigidbody>().isKinematic = false;
                if (G.GetComponent<stackbox>().touchcount==0&&G.GetComponent<Rigidbody>().velocity==new Vector3(0,0,0)) {
                    for (int i2 = 0;i2<isstacks.Length; i2++)
                    {
                        // Level i2 sits at height i2 + 1, within 0.1: a cube at y = 2.05 marks
                        // index 1.
                        if (Mathf.Abs(G.transform.position.y-(i2+0.5f+0.5f))<0.1f) {
                            isstacks[i2] = true;
                        }
                    }
                }
            }
            else
            {
                G.GetComponent<Rigidbody>().isKinematic = true;
                G.transform.position = new Vector3(-10-i*5, 2, 5);
                G.transform.eulerAngles = new Vector3(0,0,0);
                G.GetComponent<stackbox>().reset();
            }
        }
        bool clear = true;
        foreach (bool b in isstacks) {
            if (b==false) {
                clear = false;
                break;
            }
        }
        if (clear) {
            GameObject.Find("misson").GetComponent<misson>().clear(new Vector3(-30,0,5));
        }
    }
}
