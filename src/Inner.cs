/*
 * Sets contacted while a Player-tagged collider is in physical, non-trigger contact with this
 * object and clears it when that contact ends.
 */
using UnityEngine;

public class Inner : MonoBehaviour
{
    [HideInInspector]
    public bool contacted;
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.CompareTag("Player"))
        {
            contacted = true;
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        if (collision.collider.CompareTag("Player"))
        {
            contacted = false;
        }
    }
}
