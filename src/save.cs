/*
 * Saves and loads the scene as line-based text. allsave writes a ":robot" header with one JSON
 * line per robotblock-tagged object, then a ":program" header with one line per program block.
 * savetofile stores that text under persistentDataPath and copies it to the clipboard. allload
 * splits the text into lines, switches mode at each line starting with ":", and passes the other
 * lines to robotload or programloadstart, which skip blank lines.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System;


public class save : MonoBehaviour
{
    public string filename;
    [TextArea(20, 200)]
    public string allloadtext;

    void Start()
    {

    }


    /// <summary>
    /// Lines before any header, or under an unrecognised header, are ignored. Trimming the mode
    /// lets a header end with a carriage return.
    /// </summary>
    public void allload(string allloadtext)
    {
        string[] textlist = allloadtext.Split('\n');
        string mode = "";
        foreach (string item in textlist)
        {
            // Blank lines are tested before the first character is read.
            if (item != "" && item[0] == ':')
            {
                mode = item;
                continue;
            }
            if (mode.Trim() == ":robot")
            {
                robotload(item);
            }
            if (mode.Trim() == ":program")
            {
                programloadstart(item);
            }
        }


    }
    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Layout: ":robot", the robot lines, ":program", then the program lines, each record ending in
    /// a line break.
    /// </summary>
    public string allsave()
    {
        return ":robot\n"
        + savestart()
        + ":program\n"
        + programsavestart();
    }

    public void savetofile()
    {
        string os = allsave();
        // The same text goes both to the system clipboard and to "<filename>.rbo".
        GUIUtility.systemCopyBuffer = os;
        string path = Application.persistentDataPath + "/" + filename + ".rbo";
        File.WriteAllText(path, os);
        print(path + "に" + os + "を書き込み");
    }

    /// <summary>
    /// Asks each program block to link or unlink by its current position.
    /// </summary>
    void conections()
    {
        GameObject[] programblock = GameObject.FindGameObjectsWithTag("programblock");
        foreach (GameObject gameObject in programblock)
        {
            gameObject.GetComponent<programblock>().conection();
        }
    }
    /// <summary>
    /// Loads the prefab from the Resources root by the saved object name and restores that name and
    /// the world position. The count-th saved value goes to the count-th programUI-tagged child
    /// under "UI": an InputField gets the text and a Dropdown gets the parsed index. The saved
    /// order must therefore match the child order. A value that is not an integer makes the
    /// Dropdown parse throw.
    /// </summary>
    public void programloadstart(string block)
    {
        if (block == "")
        {
            return;
        }
        programblockproperty blockproperty = JsonUtility.FromJson<programblockproperty>(block);
        GameObject blockprefab = (GameObject)Resources.Load(blockproperty.name);
        string name = blockprefab.name;
        blockprefab = Instantiate(blockprefab, new Vector3(0, 0, 0), Quaternion.identity);
        blockprefab.name = name;

        blockprefab.transform.position = blockproperty.position;


        int count = 0;
        for (int i = 0; i < blockprefab.transform.childCount; i++)
        {
            if (blockprefab.transform.GetChild(i).name == "UI")
            {
                Transform internalUI = blockprefab.transform.GetChild(i);
                for (int j = 0; j < internalUI.childCount; j++)
                {

                    if (internalUI.GetChild(j).tag == "programUI")
                    {
                        string input = blockproperty.inputs[count];
                        InputField inputf = internalUI.GetChild(j).gameObject.GetComponent<InputField>();
                        if (inputf != null)
                        {
                            inputf.text = input;
                        }
                        Dropdown dropdown = internalUI.GetChild(j).gameObject.GetComponent<Dropdown>();
                        if (dropdown != null)
                        {
                            dropdown.value = int.Parse(input);
                        }
                        count++;
                    }

                }
            }
        }
    }


    /// <summary>
    /// One JSON line per program block. The object name is stored because loading looks up the
    /// prefab by it.
    /// </summary>
    public string programsavestart()
    {
        string returnjson = "";
        GameObject[] programblock = GameObject.FindGameObjectsWithTag("programblock");
        foreach (GameObject gameObject in programblock)
        {
            programblockproperty blockproperty = new programblockproperty();
            blockproperty.blocktype = gameObject.GetComponent<programblock>().blocktype;
            blockproperty.position = gameObject.transform.position;
            blockproperty.name = gameObject.name;

            // first puts a separator only between values. A block with no fields ends up with
            // inputs holding one empty string.
            string inputdata = "";
            bool first = true;
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                if (gameObject.transform.GetChild(i).name == "UI")
                {
                    Transform internalUI = gameObject.transform.GetChild(i);
                    for (int j = 0; j < internalUI.childCount; j++)
                    {
                        InputField inputf = internalUI.GetChild(j).gameObject.GetComponent<InputField>();
                        if (inputf != null)
                        {
                            string input = inputf.text;
                            if (first)
                            {
                                first = false;
                            }
                            else
                            {
                                inputdata += "\n";
                            }
                            inputdata += input;
                        }
                        Dropdown dropdown = internalUI.GetChild(j).gameObject.GetComponent<Dropdown>();
                        if (dropdown != null)
                        {
                            string input = dropdown.value.ToString();
                            if (first)
                            {
                                first = false;
                            }
                            else
                            {
                                inputdata += "\n";
                            }
                            inputdata += input;
                        }
                    }
                }
            }
            // Values are joined with line breaks, which no one-line field holds, and split again.
            blockproperty.inputs = inputdata.Split('\n');
            // JsonUtility writes the inputs array as a JSON list, so field text with commas
            // survives.
            string json = JsonUtility.ToJson(blockproperty);
            returnjson += json + "\n";
        }
        return returnjson;
    }
    public string savestart()
    {

        string returnjson = "";
        GameObject[] blocks = GameObject.FindGameObjectsWithTag("robotblock");
        foreach (GameObject block in blocks)
        {
            robotblockdata bs = new robotblockdata();
            bs.blocktype = block.name;
            // Local position and rotation are stored.
            bs.position = block.transform.localPosition;
            bs.angle = block.transform.localRotation;

            robotBlock rb = block.GetComponent<robotBlock>();
            if (rb == null)
            {
                bs.blockdata = "";
            }
            else
            {
                bs.blockdata = rb.dicTotext();
            }
            // Without pretty printing, each record stays on one line, which the line-based loaders
            // need.
            string json = JsonUtility.ToJson(bs, false);
            returnjson += json + "\n";
        }
        return returnjson;
    }

    /// <summary>
    /// Loads robot lines only, with no headers.
    /// </summary>
    public void loadstart(string loadtext)
    {
        string[] lines = loadtext.Split('\n');
        foreach (string block in lines)
        {
            robotload(block);
        }


    }
    /// <summary>
    /// Returns null for a blank line. The copy is named after its type so a later save writes the
    /// same type. blocktext is rebuilt because the component's Start reloads blockdata from it,
    /// which would otherwise restore the prefab's defaults.
    /// </summary>
    public GameObject robotload(string block)
    {
        if (block == "")
        {
            return null;
        }
        robotblockdata blockdata = JsonUtility.FromJson<robotblockdata>(block);
        GameObject blockprefab = (GameObject)Resources.Load("blocks/" + blockdata.blocktype);
        GameObject blockcopy = Instantiate(blockprefab, blockdata.position, blockdata.angle);
        blockcopy.name = blockdata.blocktype;
        robotBlock rb = blockcopy.GetComponent<robotBlock>();
        if (rb != null)
        {
            rb.textToDic(blockdata.blockdata);
            rb.blocktext = rb.dicTotext();
        }


        return blockcopy;
    }

}
