/*
 * Turns the placed robot blocks into physics bodies when convart is called. around gathers blocks
 * that touch face to face into one part object with a single Rigidbody, and the moving sides of
 * motors, servos and extend blocks are left out so they form separate parts. A second pass then
 * joins those parts: tires hinge on their motor's part, extend heads slide on theirs, the part in
 * front of each is fixed to the moving piece, and behaviour components are added by block name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class conversionRobot : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void convart()
    {
        bool physics = true;
        foreach (GameObject blockobject in GameObject.FindGameObjectsWithTag("blockmark"))
        {
            Destroy(blockobject);
        }

        foreach (GameObject blockobject in GameObject.FindGameObjectsWithTag("robotblock"))
        {
            // Blocks already pulled into a part by around are parented by now and skipped, so each
            // connected group yields exactly one part.
            if (blockobject.transform.parent == null)
            {
                GameObject newpart = new GameObject();
                newpart.transform.position = blockobject.transform.position;
                // Parenting the seed before around keeps the search from finding it again and
                // looping back.
                blockobject.transform.parent = newpart.transform;
                newpart.name = "part";
                newpart.tag = "part";
                Rigidbody rigidbody = newpart.AddComponent<Rigidbody>();
                rigidbody.useGravity = physics;
                around(newpart, blockobject);
                // Each direct child adds half a unit of mass, so a part of four blocks weighs 2;
                // tires and heads below a block are not counted.
                rigidbody.mass = newpart.transform.childCount * 0.5f;
            }
        }
        foreach (GameObject blockobject in GameObject.FindGameObjectsWithTag("robotblock"))
        {
            if (blockobject.name == "motor" || blockobject.name == "servo")
            {
                // Child 0 of a motor or servo is its tire, which gets its own body hinged to the
                // motor's part, the motor's parent.
                GameObject tire = blockobject.transform.GetChild(0).gameObject;
                Rigidbody rigidbody = tire.AddComponent<Rigidbody>();
                rigidbody.useGravity = physics;
                Rigidbody motorrigidbody = tire.transform.parent.transform.parent.GetComponent<Rigidbody>();
                
                HingeJoint hj = tire.AddComponent<HingeJoint>();
                hj.anchor = new Vector3(0, 0, 0);
                hj.axis = new Vector3(0, 0, 90);
                hj.connectedBody = motorrigidbody;
                foreach (GameObject blocktarget in GameObject.FindGameObjectsWithTag("robotblock"))
                {
                    // A block centred one unit in front of the motor, within 0.2, was kept out of
                    // the motor's part by around and is now fixed to the tire, so it turns with
                    // it.
                    if (0.2 > Vector3.Distance(blockobject.transform.position + blockobject.transform.forward, blocktarget.transform.position))
                    {
                        FixedJoint fj = tire.AddComponent<FixedJoint>();
                        fj.connectedBody = blocktarget.transform.parent.GetComponent<Rigidbody>();
                    }
                }
            }
            if (blockobject.name == "motor")
            {
                blockobject.AddComponent<motor>();
            }
            if (blockobject.name == "servo")
            {
                blockobject.AddComponent<servo>();
            }
            if (blockobject.name == "colorsensor") {
                blockobject.AddComponent<colorsensor>();
                print("color追加");
            }
            if (blockobject.name == "extend")
            {
                GameObject head = blockobject.transform.GetChild(0).gameObject;
                Rigidbody rigidbody = head.AddComponent<Rigidbody>();
                head.GetComponent<BoxCollider>().enabled = true;
                rigidbody.useGravity = physics;
                Rigidbody motorrigidbody = head.transform.parent.transform.parent.GetComponent<Rigidbody>();

                // Only linear motion on the joint's z axis stays free, so the head slides but
                // cannot turn.
                ConfigurableJoint cj = head.AddComponent<ConfigurableJoint>();

                cj.anchor = new Vector3(0, 0, 0);
                cj.xMotion = ConfigurableJointMotion.Locked;
                cj.yMotion = ConfigurableJointMotion.Locked;
                cj.zMotion = ConfigurableJointMotion.Free;
                cj.angularXMotion = ConfigurableJointMotion.Locked;
                cj.angularYMotion = ConfigurableJointMotion.Locked;
                cj.angularZMotion = ConfigurableJointMotion.Locked;
                cj.connectedBody = motorrigidbody;
                cj.enableCollision = false;
                motorrigidbody.useGravity = physics;
                // As with tires, a block one unit in front is fixed to the head so it moves with
                // it.
                foreach (GameObject blocktarget in GameObject.FindGameObjectsWithTag("robotblock"))
                {
                    if (0.2 > Vector3.Distance(blockobject.transform.position + blockobject.transform.forward, blocktarget.transform.position))
                    {
                        FixedJoint fj = head.AddComponent<FixedJoint>();
                        fj.connectedBody = blocktarget.transform.parent.GetComponent<Rigidbody>();
                        fj.connectedBody.useGravity = physics;
                    }
                }
            }
        }

    }
    /// <summary>
    /// Depth-first flood fill: every unparented block one unit from blockobject along any of its
    /// six local axes joins part and is searched in turn. Distances under 0.2 count as touching, so
    /// a neighbour at (0, 0, 1.05) of a block at the origin facing +z joins.
    /// </summary>
    private void around(GameObject part, GameObject blockobject)
    {
        foreach (GameObject blocktarget in GameObject.FindGameObjectsWithTag("robotblock"))
        {
            if (blocktarget.transform.parent == null)
            {
                // A part holding any fixedcube becomes kinematic and stays in place.
                if (blockobject.name == "fixedcube")
                {
                    part.GetComponent<Rigidbody>().isKinematic = true;

                }

                // A motor, servo or extend whose front faces blockobject is skipped, since that
                // face belongs to its moving piece.
                if (
                    !(blocktarget.name == "motor" || blocktarget.name == "servo" || blocktarget.name == "extend") ||
                    !(0.2 > Vector3.Distance(blocktarget.transform.position + blocktarget.transform.forward, blockobject.transform.position)))
                {

                    // Likewise, nothing in front of a motor, servo or extend joins its part.
                    if (0.2 > Vector3.Distance(blockobject.transform.position + blockobject.transform.forward, blocktarget.transform.position) &&
                        blockobject.name != "motor" && blockobject.name != "servo" && blockobject.name != "extend")
                    {
                        // Parenting before recursing means the target is no longer unparented, so
                        // each block is visited once.
                        blocktarget.transform.parent = part.transform;

                        around(part, blocktarget);
                    }
                    if (0.2 > Vector3.Distance(blockobject.transform.position + blockobject.transform.right, blocktarget.transform.position))
                    {
                        blocktarget.transform.parent = part.transform;
                        around(part, blocktarget);
                    }
                    if (0.2 > Vector3.Distance(blockobject.transform.position + blockobject.transform.up, blocktarget.transform.position))
                    {
                        blocktarget.transform.parent = part.transform;
                        around(part, blocktarget);
                    }
                    if (0.2 > Vector3.Distance(blockobject.transform.position - blockobject.transform.forward, blocktarget.transform.position))
                    {
                        blocktarget.transform.parent = part.transform;
                        around(part, blocktarget);
                    }
                    if (0.2 > Vector3.Distance(blockobject.transform.position - blockobject.transform.right, blocktarget.transform.position))
                    {
                        blocktarget.transform.parent = part.transform;
                        around(part, blocktarget);
                    }
                    if (0.2 > Vector3.Distance(blockobject.transform.position - blockobject.transform.up, blocktarget.transform.position))
                    {
                        blocktarget.transform.parent = part.transform;
                        around(part, blocktarget);
                    }
                }
            }
        }
    }
}
