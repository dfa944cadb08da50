using UnityEngine;

public class startblock : MonoBehaviour
{
    public GameObject execution;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Each start replaces the running execution object, so at most one run per start block is
    /// alive.
    /// </summary>
    public void start()
    {
        if (execution != null)
        {
            Destroy(execution);
        }
        execution = (GameObject)Instantiate(Resources.Load("execuiton"), Vector3.zero, Quaternion.identity);
        execution.GetComponent<execution>().executioning = this.gameObject;


    }


}
