/*
 * Builds a display table for each saved robot. It scans the persistent data folder for .rbo files,
 * newest first, instantiates a table prefab per file and rebuilds the robot's parts under a child
 * holder, using the save component on this same object. Each table is named after its file and
 * keeps the raw text in robottable. Tables are parented under robots, 5 units further along x each
 * time. Parts are recentred and scaled to fit, and every object tagged blockmark is destroyed
 * afterwards.
 */
using UnityEngine;
using System.IO;
using System.Text;

public class robotselect : MonoBehaviour
{
    public GameObject tablepre;
    public GameObject robots;
    void Start()
    {
        MonoBehaviour.print(Application.persistentDataPath);//応答用
        string[] files = Directory.GetFiles(Application.persistentDataPath);
        // The sort is ascending by last write time, then reversed, so the newest file takes the
        // first slot at x 10, since robotpos is raised before it is used.
        System.Array.Sort(files, CompareLastWriteTime);
        System.Array.Reverse(files);

        Vector3 robotpos = new Vector3(5,0,0);

        foreach(string file in files){
            // A file whose name is only the extension, such as ".rbo", is skipped.
            if(Path.GetExtension(file)==".rbo"&&Path.GetFileNameWithoutExtension(file)!=""){
                string data = File.ReadAllText(file, Encoding.UTF8);
                GameObject table = Instantiate(tablepre);

                
                // Parts go under this empty holder, so the scaling in robotload shrinks the robot
                // without resizing the table.
                GameObject tableset = new GameObject();
                tableset.transform.position = table.transform.position;
                tableset.transform.parent = table.transform;

                table.GetComponent<robottable>().robottext = data;


                table.name = Path.GetFileNameWithoutExtension(file);//呼ぶファイル名をつける

                robotload(data,tableset);
                robotpos.x+=5;
                table.transform.parent = robots.transform;
                table.transform.localPosition = robotpos;
            }
        }

        
        foreach(GameObject gm in GameObject.FindGameObjectsWithTag("blockmark")){
            Destroy(gm);
        }
        
    }
    void robotload(string allloadtext,GameObject table){
        //オブジェクトをシーンに生成
        string[] text = allloadtext.Split('\n');
        string phase="";
        
        // Bounds start inverted, so the first part within ±100 sets both corners.
        Vector3 miniedge = new Vector3(100,100,100);
        Vector3 maxedge = new Vector3(-100,-100,-100);

        for(int i=0;i<text.Length;i++){
            string line = text[i];
            // A line starting with ':' switches the current section, and only lines inside the
            // :robot section become parts.
            if(line.Length!=0&&line[0]==':'){phase=line;}else 
            if(phase.Trim()==":robot"){
                Transform partObj = GetComponent<save>().robotload(line).transform;

                partObj.parent = table.transform;
                Vector3 partpos = partObj.transform.position;
                //大きさの判定をしていく
                if(maxedge.x<partpos.x){maxedge.x=partpos.x;}
                if(maxedge.y<partpos.y){maxedge.y=partpos.y;}
                if(maxedge.z<partpos.z){maxedge.z=partpos.z;}
                if(miniedge.x>partpos.x){miniedge.x=partpos.x;}
                if(miniedge.y>partpos.y){miniedge.y=partpos.y;}
                if(miniedge.z>partpos.z){miniedge.z=partpos.z;}
            }
        }
        // The shift moves the bounding-box centre onto the holder and then forces y to 1. For
        // example, a centre of (2,0,4) with the holder at the origin gives (-2,1,-4), which is
        // added to every part.
        Vector3 movepos = table.transform.position-(maxedge+miniedge)/2;
        movepos.y=1;
        foreach(Transform t in table.transform){
            t.position+=movepos;
        }
        Vector3 sizeup = maxedge-miniedge;
        // The wider horizontal extent is fitted into 0.25 units, capped at 0.1: an 8-unit-wide
        // robot gets 0.03125. A single part has zero extent, so the division gives infinity, which
        // the clamp turns into 0.1.
        float s = 0.25f/Mathf.Max(Mathf.Abs(sizeup.x),Mathf.Abs(sizeup.z));
        s = Mathf.Clamp(s,0,0.1f);
        table.transform.localScale = new Vector3(s,s,s);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Comparison for Array.Sort that orders paths by last write time, oldest first.
    /// </summary>
    private static int CompareLastWriteTime(string fileX, string fileY)
    {
        return System.DateTime.Compare(
            File.GetLastWriteTime(fileX),
            File.GetLastWriteTime(fileY));
    }
}
