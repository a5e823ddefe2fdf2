using UnityEngine;
using TMPro;

/// <summary>
/// Class name differs from the file name; Unity needs them to match to attach it as a component.
/// </summary>
public class ContinuesPopManager : MonoBehaviour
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
