/*
 * Passes any collision with a ball to that ball's SendCushionEvent; other colliders are ignored.
 */
using UnityEngine;

public class CushionScript : MonoBehaviour
{
    void OnCollisionEnter(Collision collision)
    {
        BallScript ball = collision.gameObject.GetComponent<BallScript>();
        if(ball != null)
        {
            ball.SendCushionEvent();
        }
    }
}
