/*
 * Drives an extending block whose head slides along its forward axis under PID control. Start
 * builds the rods by cloning the child named rod. Every physics step lays the rods out as a
 * scissor linkage matching the head's position and, in play mode (player.mode -1), pushes the head
 * toward the target length read from blockdata.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Security.Cryptography;

public class extend : MonoBehaviour
{
    public robotBlock robotBlock;
    public Transform head;
    public Transform[] rods;
    public int rodnum;
    private player player;
    public BoxCollider headcollider;
    float diff, beforediff, integral;
    // Start is called before the first frame update
    void Start()
    {
        Transform rodprefab = transform.Find("rod");
        // Four rods per rodnum; index 0 is the template itself, so rodnum * 4 - 1 clones are made.
        rods=new Transform[rodnum * 4];
        rods[0]= rodprefab;
        for (int i =1;i<rods.Length;i++)
        {
            rods[i] = Instantiate(rodprefab);
           
           rods[i].transform.parent=transform;
           rods[i].localScale = new Vector3(1.5f, 1, 1.5f);
        }
        player = GameObject.FindWithTag("Player")?.GetComponent<player>();
        rodposset();
        if (player==null) {
            Destroy(this);
            enabled = false;
        }
    }

    // Called once per physics step, so the forces follow the physics rate and not the frame rate
    void FixedUpdate()
    {
        rodposset();
        float currentpos = head.localPosition.z;
        float targetpos=float.Parse(robotBlock.blockdata["extend"]);
        Rigidbody rb=head.GetComponent<Rigidbody>();
        // Until the head has a Rigidbody, only the rods follow it.
        if (player.mode ==-1&&rb!=null)
        {
            float kp = float.Parse(robotBlock.blockdata["kp"]);
            float ki = float.Parse(robotBlock.blockdata["ki"]);
            float kd = float.Parse(robotBlock.blockdata["kd"]);

            beforediff = diff;
            diff = targetpos - currentpos;
            float p = (targetpos - currentpos);
            integral += (targetpos - currentpos) / 2 * Time.deltaTime;
            float i = integral;
            float dd = (diff - beforediff) / Time.deltaTime;
            Vector3 force = (p * kp + i * ki + dd * kd) * 0.5f* transform.forward;
            rb.AddForce(force);
            // An equal and opposite force on the parent part keeps the push internal to the robot.
            transform.parent.GetComponent<Rigidbody>().AddForce(-force);
        }
    }
    void rodposset() {
        float currentpos = head.localPosition.z;
        int i = 0;
        foreach (Transform rod in rods)
        {
            // Each rod's length along z is (head z + 1) * 4 / rod count. With 8 rods and the head
            // at 1 this is 1, and asin(1) gives 90, so the rods stand at ±180 and the two layers
            // sit at z 0 and 1.
            float roty = Mathf.Asin(Mathf.Clamp((currentpos+1) * 4 / rods.Length,0,1))*Mathf.Rad2Deg+90;
            if (i%2==0) {
                roty*=-1;
            }
            float rotb = 0;
            if (i%4 < 2) {
                rotb = 90;
            }
            rod.localEulerAngles=new Vector3(0,roty,0);
            rod.transform.RotateAround(rod.transform.position, transform.forward, rotb);
            rod.localPosition=new Vector3(0,0, ((currentpos+1) * 4 / rods.Length) * (Mathf.Floor(i/4)+0.5f)-0.5f);
            i++;
        }
    }
}
