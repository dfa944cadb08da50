/*
 * Counts current contacts with objects tagged part. The box is red while it is touched and moving,
 * and white otherwise. reset clears the count for a fresh start.
 */
using UnityEngine;

public class stackbox : MonoBehaviour
{
    public int touchcount;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // A box that comes to rest while still touching turns white again.
        colorset();
    }
    void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.tag=="part"){
             
             touchcount++;
             colorset();
        }
        
            
    }
    void OnCollisionExit(Collision collision)
    {
        if(collision.gameObject.tag=="part"){
             
             touchcount--;
             colorset();
        }
        
            
    }
    public void reset(){
        touchcount=0;
        colorset();
    }
    void colorset(){
        // Velocity is compared exactly to zero, so any leftover motion keeps a touched box red.
        if(touchcount==0||this.GetComponent<Rigidbody>().velocity==new Vector3(0,0,0)){this.GetComponent<Renderer>().material.color=Color.white;return;}
        this.GetComponent<Renderer>().material.color=Color.red;


    }
}
