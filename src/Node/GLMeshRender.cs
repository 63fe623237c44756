/*
 * Draws each room's panels as line grids with GL after the camera renders, and turns the same
 * panels into a grid of MapNode objects held by the MapData singleton. SetDrawInfos must supply
 * the room-to-panel dictionary before InitInfo or any render, since both read it. A
 * "str_OnChangeMeshVertical" message picks the room, wall or floor mode and a hidden panel index,
 * and OnPostRender draws only the matching panels. InitInfo resets MapData, then InitPoints sizes
 * each panel's ID array and fills it with nodes. OnDestroy unloads assets and resets MapData
 * again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Node
{
    [RequireComponent (typeof(Camera))]
    public class GLMeshRender : MonoBehaviour
    {
        /// <summary>
        /// Cell edge length; it is both the step between drawn grid lines and the spacing between
        /// generated nodes.
        /// </summary>
        [Range(0.01f, 1f)]
        public float m_GridSize = 0.25f;  //xz格子长度
        /// <summary>
        /// Row stride in node IDs: a node's ID is the panel index times 10000, plus its column,
        /// plus its row times this value.
        /// </summary>
        public const int MaxGrid = 200;  //每个xz轴最多划分格子数量

        /// <summary>
        /// Index of the panel in the current room that OnPostRender skips; with the default 255,
        /// only a panel at index 255 is skipped.
        /// </summary>
        public byte m_HideMapIndex = 255;
        public byte m_RoomId = 0; 

        private bool m_ShowWall = true;

        /// <summary>
        /// Room ID to that room's panels; the list index of a panel is the map index used by
        /// MapData.
        /// </summary>
        Dictionary<byte,List<DrawPanel>> m_ListDraws;

        GameObject m_MapNodeParent;

        Material m_Mat;

        bool m_ShowMesh;

        /// <summary>
        /// Scratch value reused by Draw as the moving coordinate on each axis.
        /// </summary>
        float m_TmpDrawVal;

        /// <summary>
        /// Height offset set by SetHigh; Draw adds it to both ends only in wall mode.
        /// </summary>
        private float y = 0f;

        private void Awake()
        {
            if (m_Mat == null)
            {
                m_Mat = Resources.Load("Materials/GLMesh") as Material;
            }
            // Registered here and removed in OnDestroy, so the handler is not kept after this
            // component is gone.
            Common.Messenger.Messenger<bool, byte,byte>.AddListener(
                "str_OnChangeMeshVertical",
                ChangeWall);
        }

        private void OnEnable()
        {
            EnterEditorMode(true);
        }

        private void OnDisable()
        {
            EnterEditorMode(false);
        }

        /// <summary>
        /// Unloads scene-package and unused assets, destroys the node parent and clears MapData so
        /// a later InitInfo starts from an empty grid.
        /// </summary>
        void OnDestroy()
        {
            m_Mat = null;
            UYooAsset.YooAssetLoadAot.Single.UnloadAllAssets(UYooAsset.PackageType.Scene);
            Resources.UnloadUnusedAssets();

            UnityEngine.Object.DestroyObject(m_MapNodeParent);
            MapData.GetInstance().Reset();
            Common.Messenger.Messenger<bool, byte,byte>.RemoveListener("str_OnChangeMeshVertical", ChangeWall);
        }

        private void EnterEditorMode(bool show)
        {
            m_ShowMesh = show;
        }

        /// <summary>
        /// Message handler: picks wall or floor panels, the room to draw and the panel index to
        /// hide.
        /// </summary>
        public void ChangeWall(bool isWall,byte roomId,byte hideMapIndex)
        { 
            m_ShowWall = isWall;
            m_RoomId = roomId;
            m_HideMapIndex = hideMapIndex;
        }

        /// <summary>
        /// 设置所有格子渲染数组信息
        /// </summary>
        /// <param name="draws"></param>
        public void SetDrawInfos(Dictionary<byte, List<DrawPanel>> draws)
        {
            m_ListDraws = draws;
        }

        /// <summary>
        /// Called by Unity after this camera renders; it draws nothing until OnEnable has turned
        /// drawing on, and nothing for a room absent from the dictionary.
        /// </summary>
        void OnPostRender()
        {
            if (!m_ShowMesh) return;

            if (m_ListDraws.ContainsKey(m_RoomId))
            {
                for (int i = 0, imax = m_ListDraws[m_RoomId].Count; i < imax;i++ )
                {
                    DrawPanel info = m_ListDraws[m_RoomId][i];

                    // A panel is drawn only when its index is not the hidden one and its wall flag
                    // equals the current mode.
                    if (i != m_HideMapIndex && info.isWall == m_ShowWall)
                    {
                        Draw(info);
                    }
                }
            }                
        }

        public void SetHigh(float y)
        {
            this.y = y;
        }

        /// <summary>
        /// Draws, for each axis, lines at every cell step from a toward b along that axis; each
        /// line runs from a's other two coordinates to b's. An axis whose difference is at most one
        /// cell, including zero, adds no lines, so a flat floor panel gives a grid from its two
        /// spanning axes.
        /// </summary>
        void Draw(DrawPanel info)
        {
            Vector3 a = info._Point.position;
            Vector3 b = info._End.position;
            if(m_ShowWall)
            {
                a.y += y;
                b.y += y;
            }

            m_Mat.SetPass(0);
            GL.Color(Color.white);
            GL.Begin(GL.LINES);

            // With a.x = 0, b.x = 1 and a cell of 0.25, this emits lines at x = 0, 0.25, 0.5, 0.75
            // and 1: the loop runs while at least one cell remains.
            m_TmpDrawVal = a.x;
            if(m_TmpDrawVal - b.x > m_GridSize)
            {
                GL.Vertex3(m_TmpDrawVal, a.y, a.z);
                GL.Vertex3(m_TmpDrawVal, b.y, b.z);
                while (m_TmpDrawVal - b.x >= m_GridSize)
                {                    
                    m_TmpDrawVal -= m_GridSize;
                    GL.Vertex3(m_TmpDrawVal, a.y, a.z);
                    GL.Vertex3(m_TmpDrawVal, b.y, b.z);
                }
            }
            else if (m_TmpDrawVal - b.x < -m_GridSize)
            {
                GL.Vertex3(m_TmpDrawVal, a.y, a.z);
                GL.Vertex3(m_TmpDrawVal, b.y, b.z);
                while (m_TmpDrawVal - b.x <= -m_GridSize)                
                {
                    m_TmpDrawVal += m_GridSize;
                    GL.Vertex3(m_TmpDrawVal, a.y, a.z);
                    GL.Vertex3(m_TmpDrawVal, b.y, b.z);
                }
            }



            // Same stepping along y, drawing lines that run across x and z.
            m_TmpDrawVal = a.y;
            if(m_TmpDrawVal - b.y > m_GridSize)
            {
                GL.Vertex3(a.x, m_TmpDrawVal, a.z);
                GL.Vertex3(b.x, m_TmpDrawVal, b.z);
                while (m_TmpDrawVal - b.y >= m_GridSize)
                {
                    m_TmpDrawVal -= m_GridSize;
                    GL.Vertex3(a.x, m_TmpDrawVal, a.z);
                    GL.Vertex3(b.x, m_TmpDrawVal, b.z);
                }
            }
            else if (m_TmpDrawVal - b.y < -m_GridSize)
            {
                GL.Vertex3(a.x, m_TmpDrawVal, a.z);
                GL.Vertex3(b.x, m_TmpDrawVal, b.z);
                while (m_TmpDrawVal - b.y <= -m_GridSize)
                {
                    m_TmpDrawVal += m_GridSize;
                    GL.Vertex3(a.x, m_TmpDrawVal, a.z);
                    GL.Vertex3(b.x, m_TmpDrawVal, b.z);
                }
            }


            // Same stepping along z, drawing lines that run across x and y.
            m_TmpDrawVal = a.z;
            if(m_TmpDrawVal - b.z > m_GridSize)
            {
                GL.Vertex3(a.x, a.y, m_TmpDrawVal);
                GL.Vertex3(b.x, b.y, m_TmpDrawVal);
                while (m_TmpDrawVal - b.z >= m_GridSize)
                {
                    m_TmpDrawVal -= m_GridSize;
                    GL.Vertex3(a.x, a.y, m_TmpDrawVal);
                    GL.Vertex3(b.x, b.y, m_TmpDrawVal);
                }
            }
            else if (m_TmpDrawVal - b.z < -m_GridSize)
            {
                GL.Vertex3(a.x, a.y, m_TmpDrawVal);
                GL.Vertex3(b.x, b.y, m_TmpDrawVal);
                while (m_TmpDrawVal - b.z <= -m_GridSize)
                {
                    m_TmpDrawVal += m_GridSize;
                    GL.Vertex3(a.x, a.y, m_TmpDrawVal);
                    GL.Vertex3(b.x, b.y, m_TmpDrawVal);
                }
            }

            GL.End();
        }

        /// <summary>
        /// 初始化格子
        /// </summary>
        public void InitPoints()
        {
            // Allocates the per-room arrays sized by panel count before InitPoint fills each
            // panel's slot.
            MapData.GetInstance().Init(m_ListDraws);

            foreach (KeyValuePair<byte, List<DrawPanel>> kv in m_ListDraws)            
            {
                for(int j = 0, jmax = kv.Value.Count; j < jmax; j++)
                {
                    InitPoint(kv.Key,j,kv.Value[j]);
                }
            }
        }

        /// <summary>
        /// Builds one panel's nodes: length counts cells along x, or z when x is flat; width counts
        /// cells along y, or z when y is flat. Each node sits one cell past its row and column from
        /// the start point, moving toward the end point.
        /// </summary>
        void InitPoint(byte roomId, int index, DrawPanel info)
        {
            float tx = info._End.position.x - info._Point.position.x;
            float ty = info._End.position.y - info._Point.position.y;
            float tz = info._End.position.z - info._Point.position.z;
            bool hasLengthX = tx != 0f;
            bool hasLengthY = ty != 0f;
            bool hasLengthZ = tz != 0f;
            // With a cell of 0.25, tx = 2, ty = 0 and tz = -1.5: length = 2 / 0.25 = 8 and width =
            // -1.5 / 0.25 = -6, made 6 below; the casts truncate, so a part cell is dropped.
            int length =(int)((tx == 0 ? tz : tx) / m_GridSize);
            int width = (int)((ty == 0? tz:ty) / m_GridSize);

            length= length<0?-length:length;
            width= width<0?-width:width;

            MapData.GetInstance().InitNodes(roomId,index, length, width);

            Vector3 startPos = info._Point.position;
            float x = 0f, z = 0f;
            // For panel 1, column 3 and row 2, the ID is 10000 + 3 + 2 * 200 = 10403.
            int spaceId = index * 10000;
            Vector3 curPos = Vector3.zero;
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < length; j++)
                {
                    // Offsets start at one cell, so the first node lies one cell in from the start
                    // corner on both axes.
                    z = m_GridSize * i + m_GridSize;
                    x = m_GridSize * j + m_GridSize;
                    MapNode node = new MapNode();
                    // The two axes with a non-zero difference carry the column and row offsets,
                    // each signed toward the end point; x and z are checked first.
                    if(hasLengthX&&hasLengthZ)
                    {
                        curPos = new Vector3(startPos.x + (tx > 0 ? x : -x),
                                                startPos.y, startPos.z + (tz > 0 ? z : -z));
                    }
                    else if(hasLengthX && hasLengthY)
                    {
                        curPos = new Vector3(startPos.x + (tx > 0 ? x : -x),
                                                startPos.y + (ty > 0 ? z : -z), startPos.z);
                    }
                    else if(hasLengthY&&hasLengthZ)
                    {
                        curPos = new Vector3(startPos.x ,
                                                startPos.y + (ty > 0 ? z : -z), startPos.z + (tz > 0 ? x : -x));
                    }

                    node.SetPos(curPos);
                    node.SetNodeId(spaceId + j + i * MaxGrid);
                    MapData.GetInstance().SetMapNode(roomId,index, j, i, node);
                }                
            }
        }

        /// <summary>
        /// Midpoint of the room's first panel; the room must be a key in the dictionary.
        /// </summary>
        public Vector3 GetGroundCenterPos(byte roomId)
        {
            return (m_ListDraws[roomId][0]._End.position + m_ListDraws[roomId][0]._Point.position) / 2;
        }

        /// <summary>
        /// Packs the first panel's start x, start z, end x and end z into x, y, z and w.
        /// </summary>
        public Vector4 GetGroundRange(byte roomId)
        {
            return new Vector4(m_ListDraws[roomId][0]._Point.position.x, m_ListDraws[roomId][0]._Point.position.z, m_ListDraws[roomId][0]._End.position.x, m_ListDraws[roomId][0]._End.position.z);
        }

        /// <summary>
        /// Reset has to come first so nodes from an earlier build do not remain beside the new
        /// ones.
        /// </summary>
        public void InitInfo()
        {
            MapData.GetInstance().Reset();

            if (m_MapNodeParent == null)
            {
                m_MapNodeParent = new GameObject("MapNodeParent");
            }
            InitPoints();
        }
    }    
}
