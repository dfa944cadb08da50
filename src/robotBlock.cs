/*
 * Holds a robot part's settings as a string dictionary, filled at start from blocktext written as
 * "key:value,key:value". dicTotext writes the dictionary back in that form. Each frame, the U key
 * rebuilds the text, and parts named motor or servo with two children mirror the second child on x
 * when "reverse" is not "0". The plain record classes below are the JSON shapes the save component
 * reads and writes.
 */
using System.Collections.Generic;
using UnityEngine;

public class robotBlock : MonoBehaviour
{

    public Dictionary<string, string> blockdata = new Dictionary<string, string>();
    [TextArea(1, 20)]
    public string blocktext;
    void Start()
    {
        textToDic(blocktext);

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.U))
        {
            dicTotext();
            print("dictotext");
        }
        if (name == "motor" || name == "servo")
        {
            if (transform.childCount == 2)
            {
                if (blockdata["reverse"] == "0")
                {
                    transform.GetChild(1).localScale = new Vector3(1, 1, 1);
                }
                else
                {
                    transform.GetChild(1).localScale = new Vector3(-1, 1, 1);
                }
            }
        }


    }

    /// <summary>
    /// "name:arm,reverse:0" gives name = arm and reverse = 0. Empty items are skipped, and text
    /// after a second ":" is dropped. A repeated key or an item without ":" throws.
    /// </summary>
    public void textToDic(string loadtext)
    {
        string[] texts = loadtext.Split(',');
        blockdata.Clear();
        foreach (string text in texts)
        {
            print("item:" + text);
            if (text == "")
            {
                continue;
            }
            blockdata.Add(text.Split(':')[0], text.Split(':')[1]);
        }
    }

    public string dicTotext()
    {

        string[] returnstring = new string[blockdata.Count];
        int count = 0;
        foreach (string key in blockdata.Keys)
        {
            returnstring[count] = key + ":" + blockdata[key];
            count++;
        }

        // Pairs follow the dictionary's enumeration order.
        return string.Join(",", returnstring);
    }

}

public class programblockproperty
{
    public string blocktype;
    public Vector3 position;
    public string name;
    public string[] inputs;
}

public class robotblockdata
{
    public string blocktype;
    public Vector3 position;
    public Quaternion angle;
    public string blockdata;
}
