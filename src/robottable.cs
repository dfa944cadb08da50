/*
 * Each frame the spotlight is lit only while the main camera is within 4 units on both x and y.
 * While lit, the table turns 15 degrees per second if rotation is set.
 */
using UnityEngine;

public class robottable : MonoBehaviour
{
    public GameObject spotlight;
    [TextArea(20,200)]
    public string robottext;
    public bool rotation=true;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        bool near = Mathf.Abs(Camera.main.transform.position.y-transform.position.y)<4&&Mathf.Abs(Camera.main.transform.position.x-transform.position.x)<4;
        spotlight.SetActive(near);
        if(near&&rotation){transform.Rotate(0,0,15*Time.deltaTime);}
    }
}
