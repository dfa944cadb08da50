/*
 * At start, builds a JSON record of the type and position of each programblock-tagged object and
 * prints it; nothing is stored.
 */
using UnityEngine;

public class programblocksave : MonoBehaviour
{
    /// <summary>
    /// Nested type with the same name as the top-level record; JsonUtility writes its two public
    /// fields.
    /// </summary>
    public class programblockproperty
    {
        public string blocktype;
        public Vector3 position;
    }
    // Start is called before the first frame update
    void Start()
    {
        GameObject[] programblock = GameObject.FindGameObjectsWithTag("programblock");
        foreach (GameObject gameObject in programblock)
        {
            programblockproperty property = new programblockproperty();
            property.blocktype = gameObject.GetComponent<programblock>().blocktype;
            property.position = gameObject.transform.position;
            string json = JsonUtility.ToJson(property);
            print(json);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
