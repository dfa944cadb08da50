using UnityEngine;
using UnityEngine.SceneManagement;
using System.Security.Cryptography;

/// <summary>
/// A component with no behaviour and no state of its own.
/// </summary>
public class clear : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
