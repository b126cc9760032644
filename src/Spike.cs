using UnityEngine;
/// <summary>
/// Spike has no behaviour of its own; GameController toggles its GameObject.
/// </summary>
public class Spike : MonoBehaviour
{
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
