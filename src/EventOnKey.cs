/*
 * Fires the OnKeyPress event on the frame any key or mouse button is first pressed.
 */
using UnityEngine;
using UnityEngine.Events;

public class EventOnKey : MonoBehaviour
{
    public UnityEvent OnKeyPress;
    // Update is called once per frame
    void Update()
    {
        if (Input.anyKeyDown)
        {
            if (OnKeyPress != null)
            {
                OnKeyPress.Invoke();
            }
        }
    }
}
