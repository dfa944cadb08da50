using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Security.Cryptography;

public class config : MonoBehaviour
{
    public player player;
    public InputField mouseSensitivity;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindWithTag("Player").GetComponent<player>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void setfield()
    {
        // GetFloat returns 0 when the key has never been saved.
        mouseSensitivity.text=PlayerPrefs.GetFloat("mouseSensitivity").ToString();
    }

    public void back()
    {
        // This only hides the panel; the field keeps its text.
        gameObject.SetActive(false);
    }
    public void mouseSensitivityUpdate()
    {
        // Text that is no number leaves the setting as it was.
        float value;
        if (!float.TryParse(mouseSensitivity.text, out value)) return;
        PlayerPrefs.SetFloat("mouseSensitivity",value);
        // The value is read back from storage, so the player and the saved setting always agree.
        player.mouseSensitivity=PlayerPrefs.GetFloat("mouseSensitivity");
    }
}
