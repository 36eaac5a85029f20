/*
 * Drives the player's rigidbody along one of four axis-aligned headings while the game is in the
 * PLAYING state. FixedUpdate sets velocity along the current heading: boost scales the speed cap,
 * turning caps it at 6, and a wall ahead zeroes it. It also eases the sideways position toward the
 * lane centre plus the drag offset. OnTurnDirection tweens the body onto a turn point and switches
 * heading when the tween completes. Update records the drag start and runs linecasts whose floor
 * and wall flags FixedUpdate reads. OnFailGame and OnFinishGame both return once gameFinish is
 * set, so this class reports the end of the game to GameManager at most once.
 */
using DG.Tweening;
using UnityEngine;
using AlneNo.Vibrations;
using SolrotixUtils;

public class PlayerCtrl : MonoBehaviour
{
    /// <summary>
    /// Heading as used by FixedUpdate: UP moves along +z, DOWN along -z, LEFT along -x and RIGHT
    /// along +x.
    /// </summary>
    private enum Direction
    {
        UP,
        LEFT,
        RIGHT,
        DOWN
    }

    public ParticleSystem trailParticle;
    public ParticleSystem speedParticle;
    public ParticleSystem explodeParticle;

    public BhvRotate autoRotate;
    public Camera myCamera;
    public ModelTextureChange modelTexture;

    public GameObject wheelObject;

    private Rigidbody body;
    public float moveAccel = 1f;
    public float moveSpeedMax = 12f;
    /// <summary>
    /// Lane centre, set to the turn point's position in OnTurnDirection; its x is the lane for UP
    /// and DOWN, its z for LEFT and RIGHT.
    /// </summary>
    public Vector3 baseMovePosition = new Vector3(0f, 0f, 0f);

    [SerializeField]
    private float turnPosition;

    /// <summary>
    /// Sideways offset from dragging, limited to ±8 (0.4 × 20). It is not cleared on release, so
    /// the last offset holds until the next drag or turn.
    /// </summary>
    public float dragOffset = 0.0f;

    /// <summary>
    /// Added to vertical velocity each physics step; it stays 0 until OnSetGravity runs in Start.
    /// </summary>
    private float forceGravity;
    private bool isTurning = false;
    private bool gameFinish = false;

    /// <summary>
    /// Multiplies the speed cap while speedTime remains, e.g. 12 × 3.5 = 42.
    /// </summary>
    private float speedUpPower = 3.5f;
    private float speedTime = 0.0f;

    /// <summary>
    /// Cooldown between block haptics; it counts down in FixedUpdate and is reset to 0.1 after each
    /// haptic.
    /// </summary>
    private float vibrationWaitTime = 0.1f;

    private Direction direction;
    private Vector3 dragStartPoint;
    private Vector3 _floorLastPosition = Vector3.zero;
    private Vector3 _lastCollidePosition = Vector3.zero;
    private bool isOnFloor = false;
    private bool isCloseWallFront = false;
    /// <summary>
    /// After a floor sample is accepted, the next two qualifying calls are skipped.
    /// </summary>
    private int frameSkip = 0;

    void Start()
    {
        body = GetComponent<Rigidbody>();
        UpdateSkin();
        OnSetGravity(1.0f);
        dragOffset = 0.0f;
    }

    public void UpdateSkin()
    {
        int selectSkin = GameData.Instance.selectSkin;
        wheelObject.GetComponent<ModelTextureChange>().index = selectSkin;
    }

    void FixedUpdate()
    {
        if (gameFinish) return;
        if (GameManager.instance.state != GameManager.GAME_STATE.PLAYING)
        {
            return;
        }

        float dt = Time.fixedDeltaTime;

        if (vibrationWaitTime >= 0.0f)
        {
            vibrationWaitTime -= dt;
        }

        // Order matters: boost multiplies first, turning then overrides it with 6, and a wall
        // ahead overrides both with 0.
        var _moveSpeedMax = moveSpeedMax;

        var wheelRotationValue = 90.0f;
        if (speedTime > 0.0f)
        {
            speedTime -= dt;
            _moveSpeedMax *= speedUpPower;
        }

        if (isTurning)
        {
            _moveSpeedMax = 6f;
        }

        if (isCloseWallFront)
        {
            _moveSpeedMax = 0f;
        }

        bool moveLeft = false;
        bool moveRight = false;

        if (Input.GetMouseButton(0))
        {
            if (dragStartPoint.x == 0.0f)
            {
                dragStartPoint.x = Input.mousePosition.x;
            }

            // Moves under 1 pixel are ignored, and drag steering is off while turning.
            if (Mathf.Abs(dragStartPoint.x - Input.mousePosition.x) >= 1.0f && !isTurning)
            {
                // Normalised by 60% of the screen width. On a 1000 px screen, a 150 px drag right
                // gives 150/600 = 0.25, which passes the 0.05 threshold as moveRight; 0.25 × 1.5 =
                // 0.375 stays inside the clamp, so dragOffset becomes 7.5.
                var dragDirection = (Input.mousePosition.x - dragStartPoint.x) / (Screen.width * 0.6f);
                var dragLength = Mathf.Clamp(Mathf.Abs(dragDirection), 0, 0.4f);
                if (dragLength >= 0.05f)
                {
                    if (dragDirection < 0)
                    {
                        moveLeft = true;
                        moveRight = false;
                    }
                    else
                    {
                        moveLeft = false;
                        moveRight = true;
                    }

                    dragDirection = Mathf.Clamp(dragDirection * 1.5f, -0.4f, 0.4f);

                    dragOffset = dragDirection * 20.0f;
                }
            }
        }
        else
        {
            // Arrow keys only set the wheel tilt flags; they do not change dragOffset.
            moveLeft = false;
            moveRight = false;
            moveLeft = Input.GetKey(KeyCode.LeftArrow);
            moveRight = Input.GetKey(KeyCode.RightArrow);
        }

        var xPower = 0.0f;
        var zPower = 0f;

        // The wheel's z angle targets 120 when steering left, 60 when steering right and 90
        // otherwise, eased by Lerp at a rate of 2 × dt.
        wheelRotationValue = moveLeft ? 120.0f : moveRight ? 60.0f : 90.0f;

        var wheelTransform = transform.Find("wheel");
        wheelTransform.eulerAngles = Vector3.Lerp(wheelTransform.eulerAngles,
            new Vector3(wheelTransform.eulerAngles.x, wheelTransform.eulerAngles.y, wheelRotationValue), dt * 2.0f);
        var lerpTime = 3.5f;
        // UP and DOWN ease x, LEFT and RIGHT ease z. The sign of dragOffset flips for RIGHT and
        // DOWN, so a rightward drag shifts toward the player's right in every heading. With a 0.02
        // s step each call closes 7% of the remaining gap.
        switch (direction)
        {
            case Direction.UP:
                if (!isTurning)
                {
                    turnPosition = Mathf.Lerp(turnPosition, baseMovePosition.x + dragOffset, dt * lerpTime);
                    body.MovePosition(new Vector3(turnPosition, body.position.y, body.position.z));
                }

                xPower = 0;
                zPower = _moveSpeedMax;
                break;
            case Direction.LEFT:
                if (!isTurning)
                {
                    turnPosition = Mathf.Lerp(turnPosition, baseMovePosition.z + dragOffset, dt * lerpTime);
                    body.MovePosition(new Vector3(body.position.x, body.position.y, turnPosition));
                }

                xPower = -_moveSpeedMax;
                zPower = 0;
                break;
            case Direction.RIGHT:
                if (!isTurning)
                {
                    turnPosition = Mathf.Lerp(turnPosition, baseMovePosition.z - dragOffset, Time.deltaTime * lerpTime);
                    body.MovePosition(new Vector3(body.position.x, body.position.y, turnPosition));
                }

                xPower = _moveSpeedMax;
                zPower = 0;
                break;
            case Direction.DOWN:
                if (!isTurning)
                {
                    turnPosition = Mathf.Lerp(turnPosition, baseMovePosition.x - dragOffset, Time.deltaTime * lerpTime);
                    body.MovePosition(new Vector3(turnPosition, body.position.y, body.position.z));
                }

                xPower = 0;
                zPower = -_moveSpeedMax;
                break;
        }

        // Horizontal velocity is replaced each step, while vertical velocity accumulates
        // forceGravity × dt, e.g. -100 × 0.02 = -2 per step.
        body.velocity = new Vector3(xPower, body.velocity.y + forceGravity * dt, zPower);

        if (transform.position.y <= -20f)
        {
            OnFailGame(GameManager.FAIL_REASON.FALL_DOWN);
        }
    }

    public void OnSpeedUp(float time)
    {
        if (gameFinish) return;
        // Overwrites rather than adds to any boost time already left.
        speedTime = time;
        speedParticle.Play();
        AudioManager.Instance.Play("speed_up", 1.0f);
    }

    public void OnTurnDirection(Transform trans)
    {
        // Snaps the turn point's yaw to a multiple of 90 in [0, 360). For example, 265 / 90 rounds
        // to 3, giving 270 (LEFT); 350 rounds to 4, and 360 % 360 gives 0 (UP).
        float rotation = Mathf.Round(trans.rotation.eulerAngles.y / 90.0f) * 90.0f % 360.0f;
        baseMovePosition = trans.position;
        var wheelTransform = transform.Find("wheel");

        // While isTurning is set, drag and sideways easing are off and speed is capped at 6.
        isTurning = true;
        AudioManager.Instance.PlayAtPoint(transform.position, "drift_finish");

        myCamera.GetComponent<BhvCameraFollow>().SetRotateSpeedUp(1.0f);
        dragOffset = 0;

        // Position and rotation tween over 1 s. Only when the rotation completes do the heading
        // and turnPosition change, so easing restarts from the turn point's lane.
        body.DOMoveX(baseMovePosition.x, 1.0f);
        body.DOMoveZ(baseMovePosition.z, 1.0f);
        body.DORotate(new Vector3(0, rotation, 0), 1.0f)
            .SetEase(Ease.OutBack)
            .onComplete += () =>
        {
            // Clears the drag start so a still-held pointer starts a new drag from its current
            // position.
            dragStartPoint.x = 0;
            dragStartPoint.y = 0;
            dragStartPoint.z = 0;
            isTurning = false;

            if (rotation >= 270.0f)
            {
                direction = Direction.LEFT;
            }
            else if (rotation >= 180.0f)
            {
                direction = Direction.DOWN;
            }
            else if (rotation >= 90.0f)
            {
                direction = Direction.RIGHT;
            }
            else
            {
                direction = Direction.UP;
            }

            switch (direction)
            {
                case Direction.UP:
                case Direction.DOWN:
                    turnPosition = baseMovePosition.x;
                    break;
                case Direction.LEFT:
                case Direction.RIGHT:
                    turnPosition = baseMovePosition.z;
                    break;
            }
        };
    }

    public void OnFailGame(GameManager.FAIL_REASON reason = GameManager.FAIL_REASON.NONE)
    {
        if (gameFinish) return;
        gameFinish = true;
        GameManager.instance.CheckFinishGame(false, reason);
    }

    public void OnFinishGame(Vector3 finishPosition)
    {
        if (gameFinish) return;
        gameFinish = true;
        GameManager.instance.CheckFinishGame(true);
        AudioManager.Instance.PlayAtPoint(transform.position, "drift_over");
        // Slides to the finish x and z over 2 s, keeping the current height.
        body.DOMove(new Vector3(finishPosition.x, transform.position.y, finishPosition.z), 2.0f).SetEase(Ease.OutSine);
    }

    void OnCollisionEnter(Collision other)
    {
        if (gameFinish) return;
        if (GameManager.instance.state != GameManager.GAME_STATE.PLAYING)
        {
            return;
        }

        if (other.gameObject.CompareTag("Block"))
        {
            if (vibrationWaitTime <= 0.0f)
            {
                // The product of the lossy scale sets haptic strength: 1 or more gives medium, so
                // 2 × 1 × 0.4 = 0.8 gives light.
                if ((other.transform.lossyScale.x * other.transform.lossyScale.y * other.transform.lossyScale.z) >=
                    1.0f)
                {
                    VibrationController.Instance.Haptic(HapticTypes.MediumImpact);
                }
                else
                {
                    VibrationController.Instance.Haptic(HapticTypes.LightImpact);
                }

                vibrationWaitTime = 0.1f;
            }
        }
        else if (other.gameObject.CompareTag("Floor"))
        {
        }
        else if (other.gameObject.CompareTag("Danger"))
        {
            VibrationController.Instance.Haptic(HapticTypes.Failure);
            AudioManager.Instance.PlayAtPoint(other.transform.position, "wheel_break");
            AudioManager.Instance.PlayAtPoint(other.transform.position, "hit_down");
            explodeParticle.Play();
            // Pausing the state stops FixedUpdate and further collision handling. The player is
            // lifted to y 5, and DelayToFail runs 1.5 s later.
            GameManager.instance.state = GameManager.GAME_STATE.PAUSE;
            wheelObject.transform.DORotate(GetAngleFromDirection(direction), 0.3f);
            transform.DOMoveY(5.0f, 0.5f);
            Invoke(nameof(DelayToFail), 1.5f);
        }
    }

    void DelayToFail()
    {
        // Auto rotation is zeroed only if the player is still at or above height 0. The camera
        // then shakes and the game is failed, unless it has already ended.
        if (transform.position.y >= 0.0f)
        {
            autoRotate.angle = new Vector3(0.0f, 0.0f, 0.0f);
        }

        myCamera.GetComponent<BhvShake>().Shake(1.0f, 2.0f);
        OnFailGame(GameManager.FAIL_REASON.HIT_BLACK_BLOCK);
    }

    /// <summary>
    /// Yaw for each heading: UP 0, LEFT -90, RIGHT 90, DOWN 180.
    /// </summary>
    private Vector3 GetAngleFromDirection(Direction dir)
    {
        var rotationDegree = 0;
        switch (dir)
        {
            case Direction.UP:
                rotationDegree = 0;
                break;
            case Direction.LEFT:
                rotationDegree = -90;
                break;
            case Direction.RIGHT:
                rotationDegree = 90;
                break;
            case Direction.DOWN:
                rotationDegree = 180;
                break;
        }

        return new Vector3(0.0f, rotationDegree, 0.0f);
    }

    private Vector3 RotatePosition(Vector3 pos, Direction dir)
    {
        // Turns a local offset to face the heading, e.g. (0, 0, 2) under RIGHT becomes (2, 0, 0).
        return Quaternion.AngleAxis(GetAngleFromDirection(dir).y, Vector3.up) * pos;
    }

    void OnCollisionStay(Collision other)
    {
        if (other.gameObject.CompareTag("Floor"))
        {
            // Keeps the first contact point of the current floor contact for the sampling in
            // CheckLinecastState.
            _lastCollidePosition = other.contacts[0].point;
        }
    }

    public void OnSetGravity(float ratio)
    {
        // A ratio of 1 gives -100; a ratio of 0 removes the added gravity.
        forceGravity = ratio * -0.5f * 200.0f;
    }

    void Update()
    {
        // Press stores the drag start and release zeroes it. While held, x == 0 counts as "no
        // start" and is refilled from the pointer. Read every frame, as a press or release lasts one
        // frame and FixedUpdate does not run on every frame.
        if (Input.GetMouseButtonDown(0))
        {
            dragStartPoint = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            dragStartPoint.x = 0.0f;
            dragStartPoint.y = 0.0f;
            dragStartPoint.z = 0.0f;
        }

        CheckLinecastState();
    }

    private void CheckLinecastState()
    {
        if (gameFinish) return;
        if (GameManager.instance == null)
        {
            return;
        }

        if (GameManager.instance.state != GameManager.GAME_STATE.PLAYING)
        {
            return;
        }

        // Casts 1.2 units straight down against the "ground" layer; rotating about y leaves this
        // vertical vector unchanged.
        Vector3 groundCheckEnd = transform.position + RotatePosition(new Vector3(0, -1.2f, 0), direction);
        isOnFloor = Physics.Linecast(transform.position, groundCheckEnd, (1 << LayerMask.NameToLayer("ground")));
        if (!isOnFloor)
        {
            // Airborne, the wall probe runs 2 units ahead at body height. On the floor its end is
            // raised by 1, e.g. heading UP from the origin it ends at (0, 1, 2).
            Vector3 wallCheckEnd = transform.position + RotatePosition(new Vector3(0, 0, 2), direction);
            Debug.DrawLine(transform.position, wallCheckEnd, Color.red, 2f);
            isCloseWallFront = Physics.Linecast(transform.position, wallCheckEnd, (1 << LayerMask.NameToLayer("ground")));
        }
        else
        {
            Vector3 wallCheckEnd = transform.position + RotatePosition(new Vector3(0, 1, 2), direction);
            Debug.DrawLine(transform.position, wallCheckEnd, Color.red, 2f);
            isCloseWallFront = Physics.Linecast(transform.position, wallCheckEnd, (1 << LayerMask.NameToLayer("ground")));
        }

        if (isOnFloor)
        {
            // Contacts above the body and moves under 0.1 are ignored, and accepted samples are
            // throttled to one in three. The first sample, or a jump over 2 units, only resets the
            // stored position.
            Vector3 lcPos = _lastCollidePosition;
            if (lcPos.y > transform.position.y)
            {
                return;
            }

            var magnitude = (lcPos - _floorLastPosition).magnitude;
            if (magnitude < 0.1f)
            {
                return;
            }

            if (frameSkip > 0)
            {
                frameSkip--;
                return;
            }

            frameSkip = 2;

            lcPos.y += 0.05f;

            if (_floorLastPosition.magnitude == 0f || magnitude > 2f)
            {
                _floorLastPosition = lcPos;
                return;
            }

            _floorLastPosition = lcPos;
        }


        // The trail particle plays only while a floor is below.
        if (isOnFloor)
        {
            if (!trailParticle.isPlaying)
            {
                trailParticle.Play(true);
            }
        }
        else
        {
            if (trailParticle.isPlaying)
            {
                trailParticle.Stop();
            }
        }
    }

    void OnCollisionExit(Collision other)
    {
        if (other.gameObject.CompareTag("Floor"))
        {
        }
    }
}
