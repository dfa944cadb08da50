/*
 * Moves the mountain toward y 0 once checkpoint.allchecked holds and toward -50 otherwise, at most
 * 30 units per second. It shakes randomly while more than 1 unit from that target.
 */
using UnityEngine;

public class radiocontroller : MonoBehaviour
{

    public checkpoint checkpoint;
    public Transform mountain;
    public Vector3 mountainpos;
    // Use this for initialization
    void Start()
    {
        mountainpos = mountain.position;

    }

    // Update is called once per frame
    void Update()
    {
        float mountaintargetpos_y = checkpoint.allchecked ? 0 : -50;
        mountainpos.y -= Mathf.Clamp(mountainpos.y - mountaintargetpos_y, -Time.deltaTime * 30, Time.deltaTime * 30);

        mountain.transform.position = mountainpos;

        if (Mathf.Abs(mountainpos.y - mountaintargetpos_y) > 1)
        {
            mountain.transform.position += new Vector3((Random.value - 0.5f) * 2, (Random.value - 0.5f) * 2, (Random.value - 0.5f) * 2);
        }
    }
}
