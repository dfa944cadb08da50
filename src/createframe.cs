/*
 * Animates a frame's height and size each frame. uppos moves at most 50 units per second, toward
 * 100 when up is set and otherwise toward a hover of 2.5 ± 0.25 that follows a sine of time. Size
 * 0.5 gives a 10 by 10 face, and size 1 gives 60.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class createframe : MonoBehaviour
{
    public float size;
    public bool up;
    public float uppos;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        float speed = 50;
        if (up) {
            uppos += Mathf.Clamp(100 - uppos, -speed * Time.deltaTime, speed * Time.deltaTime);
        }
        else {

            uppos += Mathf.Clamp(2.5f + Mathf.Sin(Time.time) * 0.25f - uppos, -speed * Time.deltaTime, speed * Time.deltaTime);
            if (uppos>50) {
                uppos-=speed*Time.deltaTime*4;
            }
        }
        transform.localScale=new Vector3(100*(size-0.5f)+10 , 100 * (size - 0.5f) + 10, 50);
        transform.localPosition =new Vector3(0, uppos, 0);
        GetComponent<Renderer>().material.mainTextureScale = new Vector2(1, size*2);
    }
}
