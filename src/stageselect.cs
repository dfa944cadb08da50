/*
 * Shows each stage's saved best time from PlayerPrefs, keyed by the child's name, on the TextMesh
 * of its second child to one decimal. Children named free or not tagged stages are skipped, and
 * stages with no saved time keep their text.
 */
using UnityEngine;

public class stageselect : MonoBehaviour
{
    void Start()
    {
        MonoBehaviour.print(transform.childCount);//childの数を取得
        for(int i = 0; i < transform.childCount; i++)//childの要素の数だけループ(childの数)
        {
            GameObject child = transform.GetChild(i).gameObject;//childの0～nを取得
            string name = child.name;
            if(name=="free"||child.tag!="stages"){continue;}
            
            
            TextMesh tm = child.transform.GetChild(1).gameObject.GetComponent<TextMesh>();
            if(PlayerPrefs.HasKey(name)){
                tm.text = "Highscore:"+PlayerPrefs.GetFloat(name).ToString("f1")+"s";
            }
            
            
        }
    }

    void Update()
    {
        
    }
}
