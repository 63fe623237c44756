/*
 * One of seven puzzle pieces, driven by an IHandler set in Init that receives its clicks and drag
 * ends. While selected, the piece follows drags clamped to a 1280×720 area, and each click starts
 * a 45-degree rotation that Update animates. CopyAMapPiece makes a black copy with no collider to
 * act as the target on the map board. Reached snaps a piece onto that target and locks both.
 * Static tables give each piece's start layout and a slightly spread-out variant.
 */
using UnityEngine;

// Helper MonoBehaviour for the Seven Piece widget
public class UI_SevenPieceItem : UI_BaseWidget
{
    /// <summary>
    /// Identity of the piece; GetOriginPos and GetPos_LittleOffsetToOrigin key their tables on it.
    /// </summary>
    public enum Piece
    {
        Piece_1,
        Piece_2,
        Piece_3,
        Piece_4,
        Piece_5,
        Piece_6,
        Piece_7,
    }

    /// <summary>
    /// Reached is final within this class: the Selected setter ignores it, and only Init resets the
    /// stage.
    /// </summary>
    public enum Stage
    {
        Unselected,
        Selected,
        Reached,
    }

    public interface IHandler
    {
        void OnClick(UI_SevenPieceItem self);

        void OnDragEnd(UI_SevenPieceItem self);
    }

    /// <summary>
    /// Rotation step in degrees, used both for click rotations and for snapping any angle in
    /// formatRotateZ.
    /// </summary>
    public static int PerRotateAngle = 45;
    /// <summary>
    /// Divisor that turns elapsed time into the lerp progress in Update.
    /// </summary>
    public static float RotateTotalTime = 0.5f;
    /// <summary>
    /// Scale on drag deltas; with 0.8, a 10-unit drag moves the piece 8 units.
    /// </summary>
    public static float DragSpeedRate = 0.8f;

    [SerializeField] private Piece m_piece;
    [SerializeField] private Collider m_collider;
    [SerializeField] private UIWidget m_widgetRoot;
    [SerializeField] private UISprite m_sprite;

    private IHandler m_handler;
    private Stage m_stage = Stage.Unselected;
    /// <summary>
    /// Set while a click rotation is animating; OnClickSelf starts no new rotation until Update
    /// clears it.
    /// </summary>
    private Quaternion? m_targetRotate = null;
    private float m_timer = 0f;

    public Piece PieceType { get { return m_piece; } }

    public bool Selected {
        get {
            return m_stage == Stage.Selected;
        }

        // A Reached piece keeps its stage. Otherwise a selected piece gets NGUI depth 201 and an
        // unselected one depth 1, so the selected piece draws above the rest.
        set {
            if (m_stage != Stage.Reached) {
                m_stage = value ? Stage.Selected : Stage.Unselected;
                int depth = value ? 201 : 1;
                m_sprite.depth = depth;
                m_widgetRoot.depth = depth;
            }
        }
    }

    public float RotateZ {
        get {
            // Euler z snapped by formatRotateZ to a multiple of 45 between 0 and 360.
            float rotateZ = this.transform.localRotation.eulerAngles.z;
            return formatRotateZ(rotateZ);
        }
    }

    public Stage CurrentStage { get { return m_stage; } }

    public bool EnableCollider {
        set { m_collider.enabled = value; }
    }

    /// <summary>
    /// Fixed layout positions and rotations per piece; any other enum value throws.
    /// </summary>
    public static void GetOriginPos(Piece piece, out float posX, out float posY, out float rotateZ)
    {
        switch (piece) {
            case Piece.Piece_1:
                posX = -125.7f;
                posY = -125.8f;
                rotateZ = 0f;
                break;

            case Piece.Piece_2:
                posX = -0.9f;
                posY = -86.5f;
                rotateZ = 0f;
                break;

            case Piece.Piece_3:
                posX = 84.2f;
                posY = -129.3f;
                rotateZ = 0f;
                break;

            case Piece.Piece_4:
                posX = 86f;
                posY = -1.9f;
                rotateZ = 90f;
                break;

            case Piece.Piece_5:
                posX = -128.9f;
                posY = 41.1f;
                rotateZ = 0f;
                break;

            case Piece.Piece_6:
                posX = -43.4f;
                posY = -1.8f;
                rotateZ = 270f;
                break;

            case Piece.Piece_7:
                posX = -0.5f;
                posY = 84.2f;
                rotateZ = 180f;
                break;

            default:
                throw new System.InvalidOperationException("Unexpected piece: " + piece);
        }
    }

    /// <summary>
    /// Same rotations as GetOriginPos, with positions pushed further from the centre; for example,
    /// Piece_1 moves from (-125.7, -125.8) to (-145.3, -144.4).
    /// </summary>
    public static void GetPos_LittleOffsetToOrigin(Piece piece, out float posX, out float posY, out float rotateZ)
    {
        switch (piece) {
            case Piece.Piece_1:
                posX = -145.3f;
                posY = -144.4f;
                rotateZ = 0f;
                break;

            case Piece.Piece_2:
                posX = -0.9f;
                posY = -95.4f;
                rotateZ = 0f;
                break;

            case Piece.Piece_3:
                posX = 94.9f;
                posY = -146.7f;
                rotateZ = 0f;
                break;

            case Piece.Piece_4:
                posX = 102f;
                posY = -1.9f;
                rotateZ = 90f;
                break;

            case Piece.Piece_5:
                posX = -146.7f;
                posY = 47.3f;
                rotateZ = 0f;
                break;

            case Piece.Piece_6:
                posX = -51.3f;
                posY = -1.8f;
                rotateZ = 270f;
                break;

            case Piece.Piece_7:
                posX = 1.2f;
                posY = 101.35f;
                rotateZ = 180f;
                break;

            default:
                throw new System.InvalidOperationException("Unexpected piece: " + piece);
        }
    }

    private void Start()
    {
        // Routes the NGUI UIEventListener callbacks on this GameObject to the handlers below.
        UIEventListener.Get(this.gameObject).onClick = OnClickSelf;
        UIEventListener.Get(this.gameObject).onDrag = OnDragSelf;
        UIEventListener.Get(this.gameObject).onDragStart = OnDragSelfStart;
        UIEventListener.Get(this.gameObject).onDragEnd = OnDragSelfEnd;
    }

    private void OnDragSelfEnd(GameObject go)
    {
        m_handler.OnDragEnd(this);
    }

    private void OnDragSelfStart(GameObject go)
    {
        // A drag start is reported to the handler as a click.
        m_handler.OnClick(this);
    }

    private void OnDragSelf(GameObject go, Vector2 delta)
    {
        if (Selected) {
            // The x bounds are shifted by the parent's offset so the piece stays within ±640
            // around the parent's origin; with the parent at x=100, the local x is clamped to
            // [-740, 540]. The y bounds are not shifted.
            float gX = -640f - this.transform.parent.localPosition.x;
            float lX = 640f - this.transform.parent.localPosition.x;
            float gY = -360;
            float lY = 360;

            float posX = this.transform.localPosition.x + delta.x * DragSpeedRate;
            float posY = this.transform.localPosition.y + delta.y * DragSpeedRate;

            posX = Mathf.Clamp(posX, gX, lX);
            posY = Mathf.Clamp(posY, gY, lY);
            this.transform.localPosition = new Vector3(posX, posY);
        }
    }

    private int formatRotateZ(float r)
    {
        // The angle is normalised into [0, 360] and rounded to the nearest 45. For example, -30
        // becomes 330, and 330/45 = 7.33 rounds to 7, giving 315; 350 gives 360 rather than 0.
        for (; r > 360f; r -= 360f)
            ;
        for (; r < 0f; r += 360f)
            ;
        //整数
        return Mathf.RoundToInt(r / PerRotateAngle) * PerRotateAngle;
    }

    private void OnClickSelf(GameObject go)
    {
        if (Selected && !m_targetRotate.HasValue) {
            // Each click targets the current angle minus 45, snapped: 0 gives 315 and 45 gives 0.
            // The handler is notified on every click, whether or not a rotation starts.
            float r = formatRotateZ(RotateZ - PerRotateAngle);
            if (r != RotateZ) {
                m_targetRotate = Quaternion.Euler(0, 0, r);
                m_timer = 0f;
            }
        }

        m_handler.OnClick(this);
    }

    public void Init(IHandler handler)
    {
        // Each new round starts with the piece not selected, even if it reached a target before.
        m_handler = handler;
        // Each new round starts with the piece unplaced, even if it reached a target before.
        m_stage = Stage.Unselected;
    }

    // relative to parent mapboard
    public void SetLocalization(float posX, float posY, float rotateZ)
    {
        this.transform.localPosition = new Vector3(posX, posY);
        // The rotation is snapped to the 45-degree grid before it is applied.
        rotateZ = formatRotateZ(rotateZ);
        this.transform.localRotation = Quaternion.Euler(0, 0, rotateZ);
    }

    private void Update()
    {
        // The animation only advances while the piece is selected; if it is deselected mid-turn,
        // m_targetRotate stays set and blocks click rotations until the piece is selected again.
        if (!Selected) {
            return;
        }

        if (m_targetRotate.HasValue) {
            m_timer += Time.deltaTime;
            // Progress r is elapsed time over RotateTotalTime. Each frame lerps from the current
            // rotation, and once r reaches RotateTotalTime (with 0.5, after 0.25 s) the rotation
            // snaps exactly to the target.
            float r = m_timer / RotateTotalTime;
            this.transform.localRotation = Quaternion.Lerp(this.transform.localRotation, m_targetRotate.Value, r);
            if (r >= RotateTotalTime) {
                this.transform.localRotation = m_targetRotate.Value;
                m_targetRotate = null;
            }
        }
    }

    // parent is map board
    public UI_SevenPieceItem CopyAMapPiece(Transform parent)
    {
        // The copy is drawn black, and its collider is off so it takes no input.
        UI_SevenPieceItem newPiece = this.Instantiate<UI_SevenPieceItem>(parent);
        newPiece.m_sprite.color = Color.black;
        newPiece.m_collider.enabled = false; // 禁用新的拼图碰撞检测
        return newPiece;
    }

    /// <summary>
    /// Does nothing if the target is already taken. Otherwise both pieces become Reached, and this
    /// piece jumps to the target's world position and snapped rotation, loses its collider, and the
    /// target is hidden.
    /// </summary>
    public void Reached(UI_SevenPieceItem targetMapPiece)
    {
        if (targetMapPiece.CurrentStage == Stage.Reached) {
            return;
        }
        m_stage = Stage.Reached;
        targetMapPiece.m_stage = Stage.Reached;
        this.transform.position = targetMapPiece.transform.position;
        int rZ = formatRotateZ(targetMapPiece.RotateZ);
        this.transform.localRotation = Quaternion.Euler(0, 0, rZ);
        EnableCollider = false;
        targetMapPiece.gameObject.SetActive(false);
    }
}
