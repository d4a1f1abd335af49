/*
 * Drives one ball on the table. Each frame it pins the ball to a fixed height and keeps a separate
 * shadow object under it. It turns the ball's physics state into events for the game: moving,
 * stopped, first hit, pocketed and cushion. The `no` field is the ball's index in GameData's
 * per-ball arrays and the id in its events, and only ball 0 reports which ball it touches first.
 * IsActive pauses and resumes motion by stashing the rigidbody velocities, FixedUpdate applies
 * Torque as a force that decays each physics step, and pocketing appends a zero-position marker to
 * the replay queues that PreviewProcess reads.
 */
using UnityEngine;

public class BallScript : MonoBehaviour
{
    public float speedLoseRate = 0.01f;
    /// <summary>
    /// Height that Start and every Update force onto the ball, discarding any vertical motion from
    /// the physics engine.
    /// </summary>
    public float fixedY = 23.00968f;
    public Transform shadow;
    public float previewStartSec = 1f;
    /// <summary>
    /// Index into GameData's per-ball tables; ball 0 gets the hit check and the break sound choice,
    /// and a negative value never queues a stop event.
    /// </summary>
    public int no;
    public float torqueLoseRate = 0.7f;
    /// <summary>
    /// Offset added to the ball's Y to place the shadow.
    /// </summary>
    public float ballY = -0.9f;
    /// <summary>
    /// Compared against squared lengths, so 5 means a speed or torque of about 2.24.
    /// </summary>
    public float stopSpeed = 5f;

    EventMoveBall mEventMoveBall;
    EventHitBall mEventHitBall;
    EventPocketBall mEventPocketBall;
    EventStopBall mEventStopBall;
    EventCushionBall mEventCushionBall;
    EventPlaySe mEventPlaySe;

    Transform mShadow;
    bool mIsActive;
    Vector3 mVelocity;
    Vector3 mAngularVelocity;
    Vector3 mTorque;
    bool mSelfDestroy;

    /// <summary>
    /// Armed by StartPreparePreview and cleared after the first reported contact, so only one hit
    /// event is queued per shot.
    /// </summary>
    bool mDoingHitCheck;
    /// <summary>
    /// Keeps the move event to one per shot; only StartPreparePreview clears it.
    /// </summary>
    bool mIsMoving;
    bool mCanPlaySe;
    bool mCanPocket;

    /// <summary>
    /// Write-only. False saves the current velocities and zeroes them, and true writes the saved
    /// values back, so a later true restores whatever was saved at the last false.
    /// </summary>
    public bool IsActive
    {
        set
        {
            mIsActive = value;
            if(value)
            {
                rigidbody.velocity = mVelocity;
                rigidbody.angularVelocity = mAngularVelocity;
            }
            else
            {
                mVelocity = rigidbody.velocity;
                mAngularVelocity = rigidbody.angularVelocity;
                rigidbody.velocity = Vector3.zero;
                rigidbody.angularVelocity = Vector3.zero;
            }
        }
    }

    public bool CanPlaySe
    {
        set { mCanPlaySe = value; }
    }

    public bool CanPocket
    {
        set { mCanPocket = value; }
    }

    public bool SelfDestroy
    {
        set { mSelfDestroy = value; }
    }

    public Vector3 Torque
    {
        get{ return mTorque; }
        set { mTorque = value; }
    }

	void Start ()
    {
        mEventMoveBall = new EventMoveBall();
        mEventHitBall = new EventHitBall();
        mEventPocketBall = new EventPocketBall();
        mEventStopBall = new EventStopBall();
        mEventCushionBall = new EventCushionBall();
        mEventPlaySe = new EventPlaySe();

        mEventMoveBall.BallId = no;
        mEventPocketBall.BallId = no;
        mEventStopBall.BallId = no;
        mEventCushionBall.BallId = no;

        // Registers this transform under `no` so PreviewProcess can find the ball by index;
        // OnDestroy and SendPocketEvent clear the slot again.
        GameData.SetBallTransform(no, gameObject.transform);

        mTorque = Vector3.zero;

        mIsActive = true;
        mSelfDestroy = false;
        mIsMoving = false;
        mCanPlaySe = true;
        mCanPocket = true;

        transform.position = new Vector3(transform.position.x, fixedY, transform.position.z);
        // The shadow is a separate scene object, not a child, so Update has to move it every
        // frame.
        mShadow = (Transform)Instantiate(shadow, transform.position, Quaternion.identity);
        mShadow.position = new Vector3(transform.position.x, transform.position.y + ballY, transform.position.z);
	}
	
	void Update ()
    {
        transform.position = new Vector3(transform.position.x, fixedY, transform.position.z);
        mShadow.position = new Vector3(transform.position.x, transform.position.y + ballY, transform.position.z);

        if (!mIsActive)
        {
            // While paused, any speed picked up from outside (squared speed above 1) is cleared, and
            // the motion stored by the setter is kept for the resume.
            if(rigidbody.velocity.sqrMagnitude > 1f)
            {
                Debug.Log("sqrMagnitude = " + rigidbody.velocity.sqrMagnitude);
                rigidbody.velocity = Vector3.zero;
                rigidbody.angularVelocity = Vector3.zero;
            }
            return;
        }

        //ある程度遅くなったら、動いていない判定にして、止まった事を送る
        if(rigidbody.velocity.sqrMagnitude <= stopSpeed && mTorque.sqrMagnitude <= stopSpeed)
        {
            // This branch runs every frame the ball stays slow, so the stop event is queued again
            // each frame, not once.
            mTorque = Vector3.zero;
            rigidbody.velocity = Vector3.zero;
            rigidbody.angularVelocity = Vector3.zero;

            if(no >= 0)
            {
                EventManager.Instance.QueueEvent(mEventStopBall);
            }
        }
        else if (!mIsMoving)
        {
            EventManager.Instance.QueueEvent(mEventMoveBall);
            mIsMoving = true;
            Debug.Log("move ball");
        }
	}

    void FixedUpdate()
    {
        if(!mIsActive)
        {
            return;
        }

        // The force is shrunk by torqueLoseRate each step: with 0.7 a torque of 10 becomes 7, then
        // 4.9, then 3.43, until Update zeroes it below stopSpeed.
        rigidbody.AddForce(mTorque);
        mTorque *= torqueLoseRate;
    }
    
    void OnCollisionEnter(Collision collision)
    {
        // Returning here also skips the hit check below, so with sound disabled no hit event is
        // queued.
        if(!mCanPlaySe)
        {
            return;
        }

        if(collision.gameObject.layer == LayerMask.NameToLayer("TargetBall"))
        {
            if (no == 0)
            {
                // Ball 0's first contact while sBreakShotSE is 0 plays sound 10 and sets the flag
                // to 1; later contacts by ball 0 play 11, and other balls play 12.
                if (GameData.sBreakShotSE == 0)
                {
                    mEventPlaySe.seNo = 10;
                    GameData.sBreakShotSE = 1;
                }
                else
                {
                    mEventPlaySe.seNo = 11;
                }
            }
            else
            {
                mEventPlaySe.seNo = 12;
            }

            EventManager.Instance.TriggerEvent(mEventPlaySe);
        }

        if(no == 0 && mDoingHitCheck && collision.gameObject.layer == LayerMask.NameToLayer("TargetBall"))
        {
            BallScript ball = collision.gameObject.GetComponent<BallScript>();
            if(ball != null)
            {
                mEventHitBall.BallId = ball.no;
                EventManager.Instance.QueueEvent(mEventHitBall);
                mDoingHitCheck = false;
            }
        }
    }

    /// <summary>
    /// The shadow is destroyed only when mSelfDestroy was set; otherwise it stays in the scene.
    /// </summary>
    void OnDestroy()
    {
        Debug.Log("ball[" + no + "] destroyed!");

        GameData.SetBallTransform(no, null);

        if(mSelfDestroy)
        {
            Destroy(mShadow.gameObject);
        }
    }

    /// <summary>
    /// Re-arms the per-shot flags and marks this ball alive so the next replay includes it.
    /// </summary>
    public void StartPreparePreview()
    {
        mDoingHitCheck = true;
        mIsMoving = false;
        GameData.mBallIsAlive[no] = true;
        mCanPocket = true;
    }

    /// <summary>
    /// Returns at once when pocketing is disabled. Otherwise it makes sure ball 0 has reported
    /// moving, plays the sound, appends the pocket marker, unregisters the ball, queues the pocket
    /// event and destroys the ball.
    /// </summary>
    public void SendPocketEvent()
    {
        if(!mCanPocket)
        {
            return;
        }

        Debug.Log("send pocket event");

		if(no == 0 && !mIsMoving)
        {
			EventManager.Instance.QueueEvent(mEventMoveBall);
			mIsMoving = true;
		}

        if (mCanPlaySe)
        {
            mEventPlaySe.seNo = 8;
            EventManager.Instance.TriggerEvent(mEventPlaySe);
        }

        // A zero position with identity rotation is the pocket marker; PreviewProcess destroys a
        // ball when it reaches this entry.
        GameData.mBallPositionQueue[no].Enqueue(Vector3.zero);
        GameData.mBallRotationQueue[no].Enqueue(Quaternion.identity);

        // Clearing the slot now lets lookups later in this frame see the ball as gone, before
        // Destroy takes effect.
        GameData.SetBallTransform(no, null);
        
        EventManager.Instance.QueueEvent(mEventPocketBall);

        // Ensures OnDestroy removes the shadow too.
        mSelfDestroy = true;

        Destroy(this.gameObject);
    }

    public void SendCushionEvent()
    {
        if (mCanPlaySe)
        {
            mEventPlaySe.seNo = 13;
            EventManager.Instance.TriggerEvent(mEventPlaySe);
        }

        EventManager.Instance.QueueEvent(mEventCushionBall);
    }
}
