/*
 * A component whose Start and Update hooks are empty, so attaching it changes nothing at runtime.
 */
using UnityEngine;

public class GameUI : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
