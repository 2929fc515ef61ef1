/*
 * A component whose Start and Update bodies are empty, so it adds no behavior.
 */
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;

public class PaidSetup : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
