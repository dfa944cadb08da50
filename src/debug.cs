/*
 * Holds Z-key shortcuts for testing: Z+X loads the saved state through save.allload, Z+C clears
 * the mission at the origin, and Z+V erases all stored player prefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class debug : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // The component is queued for removal as soon as it starts.
        Destroy(this);
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.Z)&&Input.GetKeyDown(KeyCode.X))
        {
            save saveload= GameObject.Find("EventSystem").GetComponent<save>();
            saveload.allload(saveload.allloadtext);
            print("デバッグロード");
        }
        if (Input.GetKey(KeyCode.Z) && Input.GetKeyDown(KeyCode.C))
        {
            GameObject.Find("misson").GetComponent<misson>().clear(new Vector3(0,0,0));
        }
        if (Input.GetKey(KeyCode.Z) && Input.GetKeyDown(KeyCode.V))
        {
            PlayerPrefs.DeleteAll();
        }
    }
}
