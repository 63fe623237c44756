/*
 * Runs a seven-piece puzzle. Reset either lays the pieces out as a finished solution, or prepares
 * a round by placing the pieces at their origins and building a randomly chosen target map from
 * seven copies. BeginGame moves the pieces near their origins and enables their colliders. Each
 * click or drag end on a piece checks it against the map copies, marks it reached when type,
 * rotation and position match, and calls the handler's OnGameSucceed once all pieces are reached.
 * Init must supply the handler first.
 */
using System;
using System.Globalization;
using UnityEngine;

public class UI_SevenPieceGame : UI_BaseWidget, UI_SevenPieceItem.IHandler
{
    public interface IHandler
    {
        void OnGameSucceed();
    }



    [SerializeField]
    private Transform m_parentPieces;
    [SerializeField]
    private UI_SevenPieceItem[] m_pieces;
    [SerializeField]
    private GameObject m_objMap;
    [SerializeField]
    private BackAndForthWindow m_animBeginGame;
    [SerializeField]
    private GameObject m_objMask;
    private IHandler m_handler;
    private int m_gameID;
    /// <summary>
    /// Holds the seven map copies made from the first seven entries of m_pieces; old copies are
    /// destroyed before new ones are made.
    /// </summary>
    private UI_SevenPieceItem[] m_mapPieces = new UI_SevenPieceItem[7];

    public int GameID { get { return m_gameID; } }

    /// <summary>
    /// Picks the config position string for the piece's type and parses it as comma-separated x, y,
    /// z with invariant culture, dropping empty entries, e.g. "1.5,-2,0" gives (1.5, -2, 0).
    /// </summary>
    static void SetPieceLocaliztion(UI_SevenPieceItem piece, Item_t_baby_seven_piece_puzzle config)
    {
        string str;
        switch (piece.PieceType)
        {
            case UI_SevenPieceItem.Piece.Piece_1:
                str = config.f_Pos1;
                break;
            case UI_SevenPieceItem.Piece.Piece_2:
                str = config.f_Pos2;
                break;
            case UI_SevenPieceItem.Piece.Piece_3:
                str = config.f_Pos3;
                break;
            case UI_SevenPieceItem.Piece.Piece_4:
                str = config.f_Pos4;
                break;
            case UI_SevenPieceItem.Piece.Piece_5:
                str = config.f_Pos5;
                break;
            case UI_SevenPieceItem.Piece.Piece_6:
                str = config.f_Pos6;
                break;
            case UI_SevenPieceItem.Piece.Piece_7:
                str = config.f_Pos7;
                break;
            default:
                throw new InvalidOperationException("Unexpected piece type: " + piece.PieceType);
        }
        var parts = str.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        var x = float.Parse(parts[0], CultureInfo.InvariantCulture.NumberFormat);
        var y = float.Parse(parts[1], CultureInfo.InvariantCulture.NumberFormat);
        var z = float.Parse(parts[2], CultureInfo.InvariantCulture.NumberFormat);
        piece.SetLocalization(x, y, z);
    }

    public void Init(IHandler handler)
    {
        m_handler = handler;
    }

    public void Reset()
    {
        m_objMask.SetActive(false);
        // The finished flag on the client baby data decides which layout is shown.
        if (JallaRa.Network.Utility.CSingleton<ClientData.ClientBaby>.Singleton.GameFinished)
        {
            SetGameFinishedState();
        }
        else
        {
            PrepareGame();
        }
    }

    void SetGameFinishedState()
    {
        var array = Config_t_baby_seven_piece_puzzle.Singleton.Array;
        var lastGameIndex = JallaRa.Network.Utility.CSingleton<ClientData.ClientBaby>.Singleton.GameID;
        // A stored game ID past the end of the config array falls back to the first puzzle, e.g.
        // ID 9 with 5 puzzles uses index 0.
        var gameId = lastGameIndex < array.Length ? lastGameIndex : 0;
        var gameConfig = array[gameId];

        m_parentPieces.localPosition = Vector3.zero;
        for (var i = 0; i < m_pieces.Length; i++)
        {
            var piece = m_pieces[i];
            piece.Init(this);
            // Colliders stay off, so the finished layout can't be moved.
            piece.EnableCollider = false;
            SetPieceLocaliztion(piece, gameConfig);
        }
    }

    void PrepareGame()
    {
        m_parentPieces.localPosition = Vector3.zero;

        for (var i = 0; i < m_pieces.Length; i++)
        {
            var piece = m_pieces[i];
            float x, y, z;
            UI_SevenPieceItem.GetOriginPos(piece.PieceType, out x, out y, out z);
            piece.SetLocalization(x, y, z);
            piece.Init(this);
            piece.EnableCollider = false;
        }

        var array = Config_t_baby_seven_piece_puzzle.Singleton.Array;

        // Random.Range with int bounds excludes the upper bound, so every array index can be
        // picked.
        m_gameID = UnityEngine.Random.Range(0, array.Length);
        var gameConfig = array[m_gameID];
        m_objMap.transform.localPosition = Vector3.zero;
        // The loop runs exactly seven times, so m_pieces needs at least seven entries.
        for (var i = 0; i < 7; i++)
        {
            if (m_mapPieces[i] != null)
            {
                Destroy(m_mapPieces[i].gameObject);
            }
            var mapPiece = m_pieces[i].CopyAMapPiece(m_objMap.transform);
            m_mapPieces[i] = mapPiece;
            SetPieceLocaliztion(mapPiece, gameConfig);
        }
    }

    void UI_SevenPieceItem.IHandler.OnClick(UI_SevenPieceItem self)
    {
        for (var i = 0; i < m_pieces.Length; ++i)
        {
            var piece = m_pieces[i];
            // Clicking a piece makes it the only selected one, shows the mask and tests it for a
            // match right away.
            var selected = piece == self;
            piece.Selected = selected;
        }
        m_objMask.SetActive(true);
        IsReached(self);
    }

    //判断是否接近（相同的之间的属性）
    bool CloseToTarget(UI_SevenPieceItem self, UI_SevenPieceItem mapP)
    {
        if (self.CurrentStage == UI_SevenPieceItem.Stage.Reached)
        {
            return false;
        }

        if (mapP.CurrentStage == UI_SevenPieceItem.Stage.Reached)
        {
            return false;
        }

        //图片类型不同不接近
        if (self.PieceType != mapP.PieceType)
        {
            // Different types can still match for the pairs 4 and 7 or 3 and 6, in either order;
            // every other type mismatch fails.
            if (self.PieceType != UI_SevenPieceItem.Piece.Piece_4 || mapP.PieceType !=
                UI_SevenPieceItem.Piece.Piece_7)
            {
                if (self.PieceType != UI_SevenPieceItem.Piece.Piece_7 || mapP.PieceType !=
                    UI_SevenPieceItem.Piece.Piece_4)
                {
                    if (self.PieceType != UI_SevenPieceItem.Piece.Piece_3 || mapP.PieceType !=
                        UI_SevenPieceItem.Piece.Piece_6)
                    {
                        if (self.PieceType != UI_SevenPieceItem.Piece.Piece_6 || mapP.PieceType !=
                            UI_SevenPieceItem.Piece.Piece_3)
                        {
                            return false;
                        }
                    }
                }
            }
        }

        //不同角度不接近
        var selfRotateZ = self.RotateZ;
        var mapRotateZ = mapP.RotateZ;
        var isSame = selfRotateZ == mapRotateZ;
        if (!isSame)
        {
            // Piece 5 is compared modulo 180 degrees and piece 2 modulo 90, e.g. for piece 2,
            // rotations 270 and 90 both reduce to 0 and match. Other types need exactly equal
            // rotations.
            if (self.PieceType == UI_SevenPieceItem.Piece.Piece_5)
            {
                for (; selfRotateZ >= 180; selfRotateZ -= 180) ;
                for (; mapRotateZ >= 180; mapRotateZ -= 180) ;
                isSame = selfRotateZ == mapRotateZ;
            }
            else if (self.PieceType == UI_SevenPieceItem.Piece.Piece_2)
            {
                for (; selfRotateZ >= 90; selfRotateZ -= 90) ;
                for (; mapRotateZ >= 90; mapRotateZ -= 90) ;
                isSame = selfRotateZ == mapRotateZ;
            }
        }
        if (isSame)
        {
            var diff = mapP.transform.position - self.transform.position;
            //临界值设置的相同
            var M = 0.1f;
            // A match also needs the world positions to be closer than 0.1 units.
            if (diff.magnitude < M)
            {
                return true;
            }
        }
        return false;
    }

    void IsReached(UI_SevenPieceItem self)
    {
        // The first map copy that passes CloseToTarget is handed to Reached and the search stops.
        // The success check below runs even when nothing matched.
        for (int i = 0; i < m_mapPieces.Length; i++)
        {
            var mapP = m_mapPieces[i];
            if (CloseToTarget(self, mapP))
            {
                self.Reached(mapP);
                break;
            }
        }

        var isSucceed = true;
        // Success needs every piece in m_pieces to be reached.
        for (var i = 0; i < m_pieces.Length; ++i)
        {
            if (m_pieces[i].CurrentStage != UI_SevenPieceItem.Stage.Reached)
            {
                isSucceed = false;
                break;
            }
        }
        if (isSucceed)
        {
            m_handler.OnGameSucceed();
        }
    }

    void UI_SevenPieceItem.IHandler.OnDragEnd(UI_SevenPieceItem self)
    {
        //没有选中的不处理
        if (!self.Selected)
        {
            return;
        }
        IsReached(self);
    }

    public void BeginGame()
    {
        // BeginGame throws instead of starting when the game is already finished.
        if (JallaRa.Network.Utility.CSingleton<ClientData.ClientBaby>.Singleton.GameFinished)
        {
            throw new InvalidOperationException("Game is finished.");
        }

        m_objMap.SetActive(true);
        m_animBeginGame.Show();
        for (int i = 0; i < m_pieces.Length; i++)
        {
            var piece = m_pieces[i];
            float x, y, z;
            // Pieces start slightly offset from their origins and get colliders so they can be
            // moved.
            UI_SevenPieceItem.GetPos_LittleOffsetToOrigin(piece.PieceType, out x, out y, out z);
            piece.SetLocalization(x, y, z);
            piece.EnableCollider = true;
        }
    }
}
