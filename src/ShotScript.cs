/*
 * Fires EventShotEnd when a collider tagged "GameController" enters this object's trigger; other
 * colliders are ignored.
 */
using UnityEngine;

public class ShotScript : MonoBehaviour
{
    EventShotEnd mEventShotEnd;

    void Start()
    {
        mEventShotEnd = new EventShotEnd();
    }

    void OnTriggerEnter(Collider collision)
    {
        if(collision.tag == "GameController")
        {
            EventManager.Instance.TriggerEvent(mEventShotEnd);
        }
    }
}
