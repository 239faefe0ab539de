/*
 * Moves a runner along a road of tiles, draws its path with a LineRenderer, and pans the parent so
 * the runner stays inside the canvas. play starts motion and music. FixedUpdate steps the runner
 * along one of four axis directions and extends the line; leaving the road fails the run and
 * reaching the last tile completes it. Update eases the parent toward the offset from
 * getTooLimited. turn adds a line corner and snaps the heading. saveStatus and resetPosition store
 * and restore the music time, transform and line points as a checkpoint.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RunnableObjectController : MonoBehaviour
{

    /// <summary>
    /// Holds a checkpoint snapshot. linePosition holds the line points in the line's local space,
    /// as setLastLinePosition stored them.
    /// </summary>
    public class Map2P2_GameStatus
    {
        public Vector3[] linePosition;
        public Quaternion runObjectRotation;
        public Vector3 runObjectPosition;
        public float musicTime;

        public Map2P2_GameStatus(float musicTime, Vector3 runObjectPosition, Quaternion runObjectRotation, Vector3[] linePosition)
        {
            this.musicTime = musicTime;
            this.runObjectPosition = runObjectPosition;
            this.runObjectRotation = runObjectRotation;
            this.linePosition = linePosition;
        }
    }

    public float speed = 50;
    public LineRenderer line;

    private RoadController road;
    /// <summary>
    /// Sets the margin, per axis, that the runner should keep from each canvas edge.
    /// </summary>
    public Vector2 clamp;
    /// <summary>
    /// Limits how far, per axis, the road's bounds may sit inside the canvas edges after panning.
    /// </summary>
    public Vector2 maxPadding;

    public UnityEvent onGameFailed = new UnityEvent();
    public UnityEvent onGameComplete = new UnityEvent();
    AudioSource audioSource;
    public AudioClip song;
    public AudioClip failAudio;
    RectTransform canvas;

    /// <summary>
    /// Set by play and cleared by gameOver. Movement, camera follow and turn do nothing while it is
    /// false.
    /// </summary>
    bool playing = false;

    /// <summary>
    /// Holds the latest checkpoint, replaced on each saveStatus; resetToLatest restores it.
    /// </summary>
    Map2P2_GameStatus lastStatus;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    // Use this for initialization
    void Start()
    {
        setAudio(song);
        // Registers with Map2P2Function so addStar can save checkpoints here.
        Map2P2Function.instance.runnableObject = this;
        RoadController road = FindObjectOfType<RoadController>();
        canvas = UniGOFunc.getParent(transform, typeof(Canvas)).GetComponent<RectTransform>();
        if (road != null)
        {
            setRoad(road);
        }

    }

    /// <summary>
    /// Sets the follow speed per axis. Its length also divides the follow multiplier in Update.
    /// </summary>
    public Vector2 cameraSpeed;

    /// <summary>
    /// Play followed by Pause loads the clip in a paused state, so play only needs UnPause.
    /// </summary>
    public void setAudio(AudioClip audio)
    {
        audioSource.clip = audio;
        audioSource.Play();
        audioSource.Pause();
    }

    /// <summary>
    /// Accepts only the first road. Places the runner at the centre of tile 0 and faces it toward
    /// the centre of tile 1. Adds two line points there, a fixed start and a moving end, then saves
    /// the first checkpoint.
    /// </summary>
    public void setRoad(RoadController road)
    {
        if (this.road != null)
        {
            return;
        }
        this.road = road;
        transform.position = road.childs[0].TransformPoint((road.childs[0].rect.min + road.childs[0].rect.max) / 2);
        transform.rotation = Quaternion.Euler(0, 0, UniversalFunc.vector2ToAngle(road.childs[1].TransformPoint(road.childs[1].rect.center) - road.childs[0].TransformPoint(road.childs[0].rect.center)));
        addLine(transform.position);
        addLine(transform.position);
        saveStatus();
    }

    /// <summary>
    /// Needs a saved status; setRoad always saves one.
    /// </summary>
    public void resetToLatest()
    {
        resetPosition(lastStatus);
    }

    public void play()
    {
        playing = true;
        audioSource.UnPause();
    }

    /// <summary>
    /// Stores the local position and rotation, so a restore puts the runner back relative to its
    /// parent even after the parent has panned.
    /// </summary>
    public void saveStatus()
    {
        lastStatus = new Map2P2_GameStatus(audioSource.time, transform.localPosition, transform.localRotation, getLinePosition());
    }

    /// <summary>
    /// Rewinds the music and leaves it paused, and does not touch playing, so play must be called
    /// again to resume.
    /// </summary>
    public void resetPosition(Map2P2_GameStatus lastStatus)
    {
        audioSource.time = lastStatus.musicTime;
        audioSource.Pause();
        transform.localPosition = lastStatus.runObjectPosition;
        transform.localRotation = lastStatus.runObjectRotation;
        line.numPositions = lastStatus.linePosition.Length;
        for (int i = 0; i < lastStatus.linePosition.Length; i++)
        {
            line.SetPosition(i, lastStatus.linePosition[i]);
        }
        Vector2 offset = getTooLimited(transform.position, road.rectTransform.TransformPoint(road.boundMin), road.rectTransform.TransformPoint(road.boundMax) , canvas.TransformPoint(canvas.rect.min), canvas.TransformPoint(canvas.rect.max) , clamp, maxPadding);
        foreach (var c in transform.parent.gameObject.GetComponents<iTween>())
        {
            Destroy(c);
        }
        // Removes any running tween on the parent first. Then a 2.5 s easeOutExpo tween pans the
        // parent by the getTooLimited offset to frame the restored runner.
        iTween.MoveTo(transform.parent.gameObject, iTween.Hash("x", transform.parent.position.x - offset.x, "y", transform.parent.position.y - offset.y, "z", transform.parent.position.z, "islocal", false, "easeType", "easeOutExpo", "time", 2.5f));
    }

    private Vector3[] getLinePosition()
    {
        Vector3[] result = new Vector3[line.numPositions];
        for (int i = 0; i < line.numPositions; i++)
        {
            result[i] = line.GetPosition(i);
        }
        return result;
    }

    /// <summary>
    /// Moves speed units per second along the heading and moves the line's last point to follow.
    /// Then it asks the road which tile holds the runner: no tile ends the game, and the last tile
    /// in road.childs completes it.
    /// </summary>
    void FixedUpdate()
    {
        if (!playing || road == null)
        {
            return;
        }
        moveToward(speed * Time.fixedDeltaTime);
        setLastLinePosition(transform.position);
        RectTransform rectTransform = road.getRectTransform(transform.position);
        if (rectTransform == null)
        {
            //Game Over
            gameOver();
            return;
        }

        if (rectTransform == road.childs[road.childs.Length - 1])
        {
            gameComplete();
        }
    }

    /// <summary>
    /// Touching any collider that has a Map2_BoomController fails the run.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        Map2_BoomController boomController = collision.GetComponent<Map2_BoomController>();
        if (boomController != null)
        {
            gameOver();
        }
    }


    // Update is called once per frame
    void Update()
    {
        if (!playing || road == null)
        {
            return;
        }
        Vector2 offset = getTooLimited(transform.position, road.rectTransform.TransformPoint(road.boundMin), road.rectTransform.TransformPoint(road.boundMax), canvas.TransformPoint(canvas.rect.min), canvas.TransformPoint(canvas.rect.max), clamp, maxPadding);
        // A zero offset means the runner is inside its margins.
        if (offset == Vector2.zero)
        {
            return;
        }
        // The multiplier is the offset length raised to 1.2, divided by cameraSpeed's length.
        // Example: offset (10, 0) with cameraSpeed (5, 5) gives 15.85 / 7.07 ≈ 2.24. Each axis
        // step is then clamped between 0 and that axis of the offset, so it never passes the
        // offset.
        float multipier = Mathf.Pow(offset.magnitude, 1.2f) / cameraSpeed.magnitude;
        Vector2 moveOffset = new Vector2(clampFloat(UniversalFunc.laydau(offset.x) * cameraSpeed.x * Time.deltaTime * multipier, 0, offset.x), clampFloat(UniversalFunc.laydau(offset.y) * cameraSpeed.y * Time.deltaTime * multipier, 0, offset.y));

        moveBy(moveOffset);
    }

    /// <summary>
    /// Clamps to the range between a and b in either order, so a negative offset can serve as a
    /// bound.
    /// </summary>
    private float clampFloat(float param, float a, float b)
    {
        float min = Mathf.Min(a, b), max = Mathf.Max(a, b);
        if (param < min)
        {
            return min;
        }
        else
        if (param > max)
        {
            return max;
        }
        return param;
    }

    /// <summary>
    /// Skipped while an iTween runs on the parent, so per-frame following does not fight the reset
    /// tween. Subtracting moves the parent opposite to the offset.
    /// </summary>
    private void moveBy(Vector2 distance)
    {
        if (transform.parent.gameObject.GetComponent<iTween>() != null)
        {
            return;
        }
        Vector3 moveVector = distance;
        transform.parent.position -= moveVector;
    }

    /// <summary>
    /// Appends a point by growing numPositions by one and writing the position into the new last
    /// slot.
    /// </summary>
    private void addLine(Vector2 position)
    {
        line.numPositions = line.numPositions + 1;
        setLastLinePosition(position);
    }

    /// <summary>
    /// Converts the world position into the line's local space and sets z to 0.
    /// </summary>
    private void setLastLinePosition(Vector2 position)
    {
        Vector2 a = line.transform.InverseTransformPoint(position);
        line.SetPosition(line.numPositions - 1, new Vector3(a.x, a.y, 0));
    }

    /// <summary>
    /// Invokes onGameComplete, then removes this component, so no further movement, turns or resets
    /// run through it.
    /// </summary>
    private void gameComplete()
    {
        onGameComplete.Invoke();
        Destroy(this);
    }

    /// <summary>
    /// Stops movement but keeps the component, so resetToLatest and play can resume from the
    /// checkpoint.
    /// </summary>
    private void gameOver()
    {
        playing = false;
        onGameFailed.Invoke();
    }

    /// <summary>
    /// Adds a fixed corner at the current point, then turns using the current tile's pivot offset
    /// from centre as the direction.
    /// </summary>
    public void turn()
    {
        if (!playing || road == null)
        {
            return;
        }
        addLine(transform.position);
        RectTransform currentTile = road.getRectTransform(transform.position);
        Vector2 direction = (currentTile.pivot - new Vector2(0.5f, 0.5f));
        rotateByAngle(UniversalFunc.vector2ToAngle(direction));
    }

    /// <summary>
    /// Snaps the angle to the nearest diagonal, then picks an axis heading next to it. If the
    /// diagonal lies within 50 degrees of the current heading, the turn goes to the side beyond it.
    /// Example: heading 0 and angle 30 give target 45, offset 45, and a new heading of 90.
    /// </summary>
    private void rotateByAngle(float angle)
    {
        float target = Mathf.Round((angle + 45) / 90f) * 90f - 45;
        if (target < 0)
        {
            target += 360;
        }

        float offsetTarget = offsetOfAngle(transform.localEulerAngles.z, target);
        float result;
        if (Mathf.Abs(offsetTarget) <= 50)
        {
            result = offsetTarget >= 0 ? target + 45 : target - 45;
        }
        else
        {
            result = target - UniversalFunc.laydau(offsetTarget) * 45;
        }
        transform.localRotation = Quaternion.Euler(transform.localEulerAngles.x, transform.localEulerAngles.y, result);
    }

    /// <summary>
    /// Returns origin minus param, wrapped into [-180, 180). Example: origin 10 and param 350 give
    /// -160, which wraps to 200, and 200 minus 180 gives 20.
    /// </summary>
    float offsetOfAngle(float param, float origin)
    {
        float result = origin - param + 180;

        if (result >= 360)
        {
            result %= 360;
        }

        if (result < 0)
        {
            result %= 360;
            result += 360;
        }

        result -= 180;
        return result;
    }

    /// <summary>
    /// Moves along the world axis nearest the z angle: 315–45 right, 45–135 up, 135–225 left,
    /// otherwise down. The boundary angles 45, 135 and 225 fall into the lower range.
    /// </summary>
    void moveToward(float distance)
    {
        Vector2 direction = new Vector2(1, 0);
        if (transform.eulerAngles.z >= 315 || transform.eulerAngles.z <= 45)
        {
            direction = new Vector2(1, 0);
        }
        else if (transform.eulerAngles.z > 45 && transform.eulerAngles.z <= 135)
        {
            direction = new Vector2(0, 1);
        }
        else if (transform.eulerAngles.z > 135 && transform.eulerAngles.z <= 225)
        {
            direction = new Vector2(-1, 0);
        }
        else
        {
            direction = new Vector2(0, -1);
        }

        Vector2 origin = transform.position;
        transform.position = origin + direction * distance;
    }

    /// <summary>
    /// First finds how far the point lies beyond the canvas edge minus clamp on each axis. Then it
    /// corrects so the shifted road bounds stay outside the canvas edges minus maxPadding. Example
    /// x: canvas 0–100, clamp 10 and point 95 give 5. The road 0–120 shifts to -5–115, and with
    /// maxPadding 0 neither test fires, so x stays 5.
    /// </summary>
    Vector2 getTooLimited(Vector2 point, Vector2 roadMin, Vector2 roadMax, Vector2 canvasMin, Vector2 canvasMax, Vector2 clamp, Vector2 maxPadding)
    {
        Vector2 direction = new Vector2(0, 0);
        if (point.x < canvasMin.x + clamp.x)
        {
            direction.x = point.x - (canvasMin.x + clamp.x);
        }
        else if (point.x > canvasMax.x - clamp.x)
        {
            direction.x = point.x - (canvasMax.x - clamp.x);
        }

        if (point.y < canvasMin.y + clamp.y)
        {
            direction.y = point.y - (canvasMin.y + clamp.y);
        }
        else if (point.y > canvasMax.y - clamp.y)
        {
            direction.y = point.y - (canvasMax.y - clamp.y);
        }

        Vector2 boundMin = roadMin - direction;
        Vector2 boundMax = roadMax - direction;

        // If the road's edge would sit more than maxPadding inside the canvas, the excess is added
        // back so the view does not pan past the road.
        if (boundMin.x > canvasMin.x + maxPadding.x)
        {
            direction.x += boundMin.x - (canvasMin.x + maxPadding.x);
        }
        else if (boundMax.x < canvasMax.x - maxPadding.x)
        {
            direction.x += -((canvasMax.x - maxPadding.x) - boundMax.x);
        }

        if (boundMin.y > canvasMin.y + maxPadding.y)
        {
            direction.y += boundMin.y - (canvasMin.y + maxPadding.y);
        }
        else if (boundMax.y < canvasMax.y - maxPadding.y)
        {
            direction.y += -((canvasMax.y - maxPadding.y) - boundMax.y);
        }

        return direction;
    }
}
