/*
 * Passes animation event names to OnEventTigger when it is set; the two position arrays only hold
 * transforms.
 */
using ClientData;
using UnityEngine;
using Common;

public class MarryAnimEvent :MonoBehaviour
{
    public delegate void EventCallback(string eventName); 
    public EventCallback OnEventTigger;
    public Transform[] StepOnePos;
    public Transform[] StepTwoPos;

    void TiggerMarryAnimEvent(string eventName)
    {
        if (OnEventTigger != null)
            OnEventTigger(eventName);
            
    }

}
