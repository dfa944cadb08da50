using UnityEngine;
using UnityEngine.SceneManagement;

public class keyinput : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Each key reads 1 while held and 0 otherwise. The values are rewritten every frame, so
        // readers see the current state.
        variables.variable["up"] = Input.GetKey(KeyCode.UpArrow) ? 1 : 0;
        variables.variable["down"] = Input.GetKey(KeyCode.DownArrow) ? 1 : 0;
        variables.variable["right"] = Input.GetKey(KeyCode.RightArrow) ? 1 : 0;
        variables.variable["left"] = Input.GetKey(KeyCode.LeftArrow) ? 1 : 0;
        variables.variable["enter"] = Input.GetKey(KeyCode.Return) ? 1 : 0;
    }
}
