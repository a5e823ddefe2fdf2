using System;
using UnityEngine;

public class BehaviorHelper : MonoBehaviour
{

    public event EventHandler<EventArgs> OnDisableHandler;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Raises the event with the GameObject as sender.
    /// </summary>
    void OnDisable()
    {
        if (OnDisableHandler != null)
        {
            OnDisableHandler(gameObject, new EventArgs());
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
