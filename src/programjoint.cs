using UnityEngine;

/// <summary>
/// Forwards the aroow and connection flags to this joint's Animator.
/// </summary>
public class programjoint : MonoBehaviour
{
    public bool aroow;
    public bool connection;
    public Transform connectend;

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Animator>().SetBool("aroow", aroow);

    }

    // Update is called once per frame
    void Update()
    {

        GetComponent<Animator>().SetBool("open", connection);



    }

}
