using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Rebuilds the variable list every frame as "name:value" lines.
/// </summary>
public class keyview : MonoBehaviour
{
    public Text text;
    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        text.text = "";
        
            foreach (string key in variables.variable.Keys)
            {
                text.text+= key+":"+variables.variable[key]+"\n";
            }
            

    }
}
