using System.Collections.Generic;
using UnityEngine;

public class variables : MonoBehaviour
{
    /// <summary>
    /// Static, so every calculation shares one variable table regardless of scene object.
    /// </summary>
    public static Dictionary<string, float> variable = new Dictionary<string, float> { };

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
