/*
 * Spins a ring of items with the mouse wheel and shows the name of the one in front. A scroll only
 * starts a step once the last one has finished. select then eases from start to target as time
 * rises by speed per second, and it wraps from the item count back to 0 or from -1 to the last
 * index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Security.Cryptography;

public class itemselect : MonoBehaviour
{
    public GameObject[] gameobjects;
    public float select;
    private float start;
    public float target;
    private float time;
    public float speed,size;
    public string itemname;
    public UnityEngine.UI.Text blocktext;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void Update()
    {
        if (Input.mouseScrollDelta.y!=0) {
            move((int)Input.mouseScrollDelta.y);
        }
        if (select==gameobjects.Length)
        {
            select = 0;
            target = 0;
        }
        if (select == -1)
        {
            target = gameobjects.Length-1;
            select = gameobjects.Length - 1;
        }
        select=Mathf.Lerp(start, target, time);
       time+=Time.deltaTime*speed;
       for (int i =0;i<gameobjects.Length;i++)
        {
            // Items are spaced evenly by angle around radius size: with 4 items and select 0, item
            // 1 sits at 90 degrees, at (size, 0, 0).
            float radian= 360f/gameobjects.Length*(i-select);
            gameobjects[i].transform.localPosition = new Vector3(Mathf.Sin(radian * Mathf.Deg2Rad) * size,0,Mathf.Cos(radian * Mathf.Deg2Rad) * size);
            transform.eulerAngles=new Vector3(0,0,0);
            gameobjects[i].transform.Rotate(0,50*Time.deltaTime,0);
            transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        // The label changes only once select has settled on a whole index.
        if (select % 1 == 0&&select>=0&&select<=gameobjects.Length-1)
        {
            itemname = gameobjects[(int)select].name;
            blocktext.text=itemNameExplanation(itemname);
        }
    }
    public void move(int move) 
    {
        if (target!=select) {
            return;
        }
         time = 0;
         start=select;
         target=select+move;
    }
    public string itemNameExplanation(string itemid)
    {
        return itemid;
    }
}
