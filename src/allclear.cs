/*
 * Each frame copies titlecamera's all-clear flag. When it is set, the crown spins, the right and
 * left transforms swing to -100 and 100 degrees, the total time is shown and the key is hidden.
 * Otherwise both transforms return to zero. The clear percentage is always shown.
 */
using UnityEngine;

public class allclear : MonoBehaviour
{
    public Transform right,left;
    public GameObject key;
    public bool isopen;
    public titlecamera titlecamera;
    public Transform crown;
    public TextMesh text;
    public TextMesh clearlatetext;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        isopen=titlecamera.isallclear;
        if(isopen){
            crown.Rotate(0,0,5f*Time.deltaTime);
            right.localEulerAngles = new Vector3(0,0,-100);
            left.localEulerAngles = new Vector3(0,0,100);
            // totaltime is formatted to two decimals, so 83.456 is shown as 83.46.
            text.text = "プレイありがとう!、クリアおめでとう!\nあなたのタイムの合計は"+titlecamera.totaltime.ToString("f2")+"sでした";
            }else{
            right.localEulerAngles = new Vector3(0,0,0);
            left.localEulerAngles = new Vector3(0,0,0);}
        key.SetActive(!isopen);
        clearlatetext.text = titlecamera.clearlate.ToString()+"%";
    }
}
