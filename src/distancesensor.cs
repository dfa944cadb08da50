using UnityEngine;
using UnityEngine.SceneManagement;

public class distancesensor : MonoBehaviour
{
    public robotBlock robotBlock;
    // Start is called before the first frame update
    void Start()
    {
        robotBlock = GetComponent<robotBlock>();
    }

    // Update is called once per frame
    void Update()
    {
        Ray ray = new Ray(transform.position, transform.forward);
        RaycastHit hit;

        float range = 20;
        // With no hit within 20 units, the value stays 20, so 20 means nothing is in range.
        float distance = range;
        Debug.DrawRay(ray.origin, ray.direction * range, Color.blue, 0.1f, false);
        // trueで当たるよ
        if (Physics.Raycast(ray, out hit, range))
        {
            distance = hit.distance;
        }
        robotBlock.blockdata["distance"] = distance.ToString();
    }
}
