/*
 * Moves a first-person walker whose position is set directly and whose vertical motion comes from
 * its Rigidbody. Mouse X turns the body and mouse Y tilts the neck about z within ±80 degrees;
 * jumping needs grounded, which FixedUpdate clears and OnCollisionStay sets again for each step
 * with contact.
 */
using UnityEngine;

public class player_human : MonoBehaviour
{
    public GameObject playercamera;
    public Transform neck;
    public Rigidbody rb;
    // Set by each physics step while the body touches something; only then can it jump.
    bool grounded;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        // posture
        float mousex = Input.GetAxis("Mouse X");
        float mousey = Input.GetAxis("Mouse Y");
        print(mousex + "," + mousey);

        transform.Rotate(0, mousex, 0);
        neck.Rotate(0, 0, -mousey);

        print(neck.localEulerAngles.z);

        // 首の辺で首の連結が裏返ること防止。
        neck.localEulerAngles = new Vector3(0, 0, neck.localEulerAngles.z);

        int limit_z = 10;
        // localEulerAngles reads back in 0 to 360, so 80 to 180 means tilted past +80 and 180 to
        // 280 past -80; each is snapped to its limit.
        if (neck.localEulerAngles.z > 90 - limit_z && neck.localEulerAngles.z < 180f)
        {
            neck.localEulerAngles = new Vector3(0, 0, 90 - limit_z);
        }
        if (neck.localEulerAngles.z < 270 + limit_z && neck.localEulerAngles.z > 180f)
        {
            neck.localEulerAngles = new Vector3(0, 0, -90 + limit_z);
        }

        // move
        Vector3 playerMove = new Vector3(0, 0, 0);
        float playermove = Time.deltaTime * 3;

        playerMove += transform.right * Input.GetAxis("Horizontal") * playermove;
        playerMove += transform.forward * Input.GetAxis("Vertical") * playermove;

        transform.position += playerMove;

        Vector3 velocity = new Vector3(0, 0, 0);
        // Only vertical speed is kept; horizontal velocity is zeroed each frame, as walking moves
        // the position directly.
        velocity.y = rb.velocity.y;

        // Space key
        if (grounded && Input.GetKey(KeyCode.Space) && velocity.y <= 0.5)
        {
            velocity.y += 5;
        }
        if (grounded && Input.GetKey(KeyCode.Space) && velocity.y <= 2)
        {
            velocity.y += 0.5f;
        }


        rb.velocity = velocity;

    }

    void FixedUpdate()
    {
        grounded = false;
    }

    void OnCollisionStay()
    {
        grounded = true;
    }
}
