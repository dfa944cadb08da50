/*
 * Drives the hinge motor toward the angle stored in the block's data, negated when reverse is "1".
 * The speed is proportional to the error between that target and the hinge's accumulated angle.
 */
using UnityEngine;

public class servo : MonoBehaviour
{
    public robotBlock robotBlock;
    public HingeJoint hinge;

    

    public float inputangle;
    private float lastinputangle;
    public float target;
    void Start()
    {
        robotBlock = GetComponent<robotBlock>();
        hinge = this.transform.Find("conectparts").gameObject.GetComponent<HingeJoint>();
    }

    // Update is called once per frame
    void Update()
    {
        float targetangle = float.Parse(robotBlock.blockdata["angle"]);
        if(robotBlock.blockdata["reverse"]=="1"){targetangle*=-1;}
        // inputangle adds up each frame's change in the hinge angle, so it can go past 360. When
        // the angle goes from 350 to 10, it first adds -340 and then the wrap adds 360, a net +20.
        inputangle+=hinge.transform.localEulerAngles.z-lastinputangle;
        if(lastinputangle>270 && hinge.transform.localEulerAngles.z<90){inputangle+=360;}
        if(lastinputangle<90 && hinge.transform.localEulerAngles.z>270){inputangle-=360;}
        JointMotor motor = hinge.motor;
        motor.force = 3000;
        // The speed is 30 times the error: 10 degrees off gives 300, while 20 off is capped at
        // 500.
        motor.targetVelocity = Mathf.Clamp((targetangle-inputangle)*30,-500,500);
        lastinputangle = hinge.transform.localEulerAngles.z;
        motor.freeSpin = false;
        hinge.motor = motor;
        hinge.useMotor = true;

    }
}
