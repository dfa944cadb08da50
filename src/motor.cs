/*
 * Spins the hinge on child conectparts every frame at the robotBlock power setting, reversed when
 * reverse is "1".
 */
using UnityEngine;

public class motor : MonoBehaviour
{
    public robotBlock robotBlock;

    public HingeJoint hinge;

    void Start()
    {
        robotBlock = GetComponent<robotBlock>();

        hinge = transform.Find("conectparts").gameObject.GetComponent<HingeJoint>();
    }

    void Update()
    {

        // JointMotor is a struct, so the copy is edited and then written back to hinge.motor.
        JointMotor jmoter = hinge.motor;
        jmoter.force = 1000;

        float power = float.Parse(robotBlock.blockdata["power"]);

        jmoter.targetVelocity = power;
        if (robotBlock.blockdata["reverse"] == "1")
            jmoter.targetVelocity *= -1;

        jmoter.freeSpin = false;
        hinge.motor = jmoter;
        hinge.useMotor = true;
    }
}
