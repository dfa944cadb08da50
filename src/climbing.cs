/*
 * Runs a tree-climbing mission: eight fruits are jointed high on a tree, and the mission clears
 * once any fruit drops below height 2. The fruits are re-attached shortly after start and whenever
 * play mode (player.mode -1) ends, so each attempt begins with all of them in place.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Security.Cryptography;

public class climbing : MonoBehaviour
{
    public player player;
    misson misson;
    public GameObject[] fruits;
    public Rigidbody treerigidbody;
    // Start is called before the first frame update
    void Start()
    {
        transform.position = new Vector3(-12, 0, 0);
        misson = GameObject.Find("misson").GetComponent<misson>();
        player = GameObject.FindWithTag("Player").GetComponent<player>();
        lastmodeisplay = false;
        // Delayed by 0.1 seconds and called by name, so the method name must stay fruitset.
        Invoke("fruitset",0.1f);
    }
    bool lastmodeisplay;
    // Update is called once per frame
    void Update()
    { 
        if (lastmodeisplay != (player.mode == -1))
        {
            if (player.mode == -1)
            {
                print("ゲーム開始");
            }
            else
            {
                print("位置セット");
                fruitset();
            }
            
        }
        lastmodeisplay=(player.mode == -1);
        foreach (GameObject fruit in fruits) {
            // Checked every frame, so clear is called again each frame the fruit stays low.
            if (fruit.transform.position.y < 2)
            {
                misson.clear(fruit.transform.position);
            }
        }
    }

    /// <summary>
    /// Needs at least eight fruits: four at height 27 on the corners at ±1.5 and four at 28 on the
    /// axes at ±2.6, all local to their parent.
    /// </summary>
    private void fruitset() {
        fruits[0].transform.localPosition=new Vector3(1.5f,27,1.5f);
        fruits[1].transform.localPosition=new Vector3(-1.5f,27,1.5f);
        fruits[2].transform.localPosition=new Vector3(-1.5f,27,-1.5f);
        fruits[3].transform.localPosition=new Vector3(1.5f,27,-1.5f);
        fruits[4].transform.localPosition = new Vector3(2.6f, 28, 0);
        fruits[5].transform.localPosition = new Vector3(-2.6f, 28,0);
        fruits[6].transform.localPosition = new Vector3(0, 28, -2.6f);
        fruits[7].transform.localPosition = new Vector3(0, 28, 2.6f);
        foreach (GameObject fruit in fruits)
        {
            fruit.GetComponent<Rigidbody>().velocity = Vector3.zero;
            fruit.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            // The old joint is replaced so that a fruit that broke loose is held again; a pull
            // above force or torque 10 breaks the new one and lets the fruit fall.
            Destroy(fruit.GetComponent<FixedJoint>());
            FixedJoint fj = fruit.AddComponent<FixedJoint>();
            fj.connectedBody = treerigidbody;
            fj.breakForce = 10;
            fj.breakTorque = 10;
            fj.enableCollision = false;
        }
    }
}
