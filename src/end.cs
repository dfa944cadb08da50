/*
 * Holds a public GameObject reference, head, and defines no behaviour.
 */
using UnityEngine;

public class end : MonoBehaviour
{
    public GameObject head;
}
