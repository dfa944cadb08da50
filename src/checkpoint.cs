/*
 * Tracks checkpoint markers that sink once a tagged part passes over them. ischeck holds each
 * marker's target height, either its starting height from initialy or -5 once reached, and each
 * frame the marker glides toward that target. allchecked reports whether every marker has been
 * reached; any mode other than play (-1) restores all targets, so the markers rise back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Input = UnityEngine.Input;

public class checkpoint : MonoBehaviour
{
    public Transform[] checkpoints;
    public float[] ischeck;
    public float[] initialy;
    public player player;
    public bool allchecked;
    public int checkcount;
    // Start is called before the first frame update
    void Start()
    {
        int i = 0;
        initialy=new float[checkpoints.Length];
        foreach (Transform checkobject in checkpoints) {
            initialy[i] = checkobject.position.y;
            i++;
        }
        // reset copies from initialy, so the heights must be recorded first.
        reset();
        player = GameObject.FindWithTag("Player").GetComponent<player>();
    }
    // Update is called once per frame
    void Update()
    {
        if (player.mode != -1)
        {
            reset();
        }
        checkcount = 0;
        int i = 0;
        foreach(Transform checkobject in checkpoints)
        {
            // A marker reached in this frame is counted from the next frame on.
            if (ischeck[i] == -5)
            {
                checkcount++;
            }
           
            else
            {
                foreach (GameObject blobject in GameObject.FindGameObjectsWithTag("part"))
                {
                    if (checkobject.transform.position.y <= blobject.transform.position.y && 2.5f > Vector3.Distance(checkobject.transform.position, blobject.transform.position))
                    {

                        ischeck[i] = -5;
                    }
                }
            }
            Vector3 a = checkobject.position;
            // Moves at most 3 units per second: at y = 1 with target -5 and deltaTime 0.02, the
            // step is clamped from 6 to 0.06, giving 0.94.
            a.y -= Mathf.Clamp(a.y - ischeck[i],-Time.deltaTime*3,Time.deltaTime*3);
            checkobject.position = a;
            i++;
        }
        if (checkpoints.Length == checkcount)
        {
            allchecked = true;
        }
        else
        {
            allchecked = false;
        }
    }
    public void reset() {
        ischeck = new float[checkpoints.Length];
        int i = 0;
        foreach (Transform checkobject in checkpoints)
        {
            ischeck[i] = initialy[i];
            i++;
        }
    }
}
