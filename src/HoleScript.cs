/*
 * When a ball hits this pocket, pockets the ball and records the pocket's preview camera index,
 * which PreviewProcess later uses to choose its camera.
 */
using UnityEngine;

public class HoleScript : MonoBehaviour
{
    public int previewCameraIdx;

    void OnCollisionEnter(Collision collision)
    {
        BallScript ball = collision.gameObject.GetComponent<BallScript>();
        if(ball != null)
        {
            ball.SendPocketEvent();
            // Written even when SendPocketEvent returned early because pocketing was disabled.
            GameData.Instance.previewCameraIdx = previewCameraIdx;
        }
    }
}
