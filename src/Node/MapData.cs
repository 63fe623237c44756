/*
 * Keeps, for each room, a node-ID dictionary and, for each panel, a 2D array of node IDs indexed
 * by column and row. GLMeshRender drives setup in order: Init sizes the per-room arrays, InitNodes
 * allocates each panel's array, SetMapNode fills it. Lookups then map a world position and a
 * model's footprint to the nearest grid node. Reset clears both stores, so Init must run again
 * before any array lookup.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Node
{
    public class MapData
    {
        private static MapData _instance;

        /// <summary>
        /// Lazily creates the one shared instance on first call.
        /// </summary>
        public static MapData GetInstance()
        {
            if (_instance == null) { _instance = new MapData(); }
            return _instance;
        }

        /// <summary>
        /// Room ID to node ID to node; rooms are added by SetMapNode and kept until Reset.
        /// </summary>
        private Dictionary<byte,Dictionary<int, MapNode>> _MapNodeDic=new Dictionary<byte, Dictionary<int,MapNode>>();

        /// <summary>
        /// Room ID to an array with one slot per panel, each a column-by-row array of node IDs.
        /// </summary>
        private Dictionary<byte, int[][,]> _MapNodeCol;

        public void Init(Dictionary<byte, List<DrawPanel>> listDraw)
        {
            _MapNodeCol = new Dictionary<byte, int[][,]>();            
            foreach (KeyValuePair<byte, List<DrawPanel>> kv in listDraw)
            {
                _MapNodeCol.Add(kv.Key, new int[kv.Value.Count][,]);
            }
        }

        public void InitNodes(byte roomId, int index, int length, int width)
        {
            _MapNodeCol[roomId][index] = new int[length, width];            
        }

        /// <summary>
        /// Returns the highest column index, one less than the count: a panel with 8 columns gives
        /// 7.
        /// </summary>
        public int GetLength(byte roomId,int mapIndex)
        {
            return _MapNodeCol[roomId][mapIndex].GetUpperBound(0);
        }
        /// <summary>
        /// Returns the highest row index, one less than the row count.
        /// </summary>
        public int GetWidth(byte roomId, int mapIndex)
        {
            return _MapNodeCol[roomId][mapIndex].GetUpperBound(1);
        }

        /// <summary>
        /// Stores the grid coordinates on the node and its ID in the array; if the ID is already in
        /// the room's dictionary, the existing node stays there.
        /// </summary>
        public void SetMapNode(byte roomId,int index,int x,int z,MapNode node)
        {
            node.Init(x,z);
            int id = node.GetNodeId();
            _MapNodeCol[roomId][index][x, z] = id;
            if(!_MapNodeDic.ContainsKey(roomId))
            {
                _MapNodeDic.Add(roomId, new Dictionary<int, MapNode>());
            }
            if (!_MapNodeDic[roomId].ContainsKey(node.GetNodeId()))
            {
                _MapNodeDic[roomId].Add(node.GetNodeId(), node);
            }
        }

        /// <summary>
        /// The loop bound is inclusive because GetLength returns the highest index, not the count.
        /// </summary>
        public bool IsMapNodeYZero(byte roomId ,int index, int nodeId)
        {
            for(int i = 0, imax = GetLength(roomId, index); i <= imax; i++)
            {
                if (_MapNodeCol[roomId][index][i, 0] == nodeId) return true;
            }
            return false;
        }

        public Vector3 GetPosByMouseWorldPos(byte roomId, Vector3 pos, ModelInfo model)
        {
            MapNode node = GetMapNodeByMouseWorldPos(roomId, pos, model);
            if (node == null) return pos;
            return node._Pos;
        }


        public MapNode GetMapNodeByMouseWorldPos(byte roomId, Vector3 pos, ModelInfo model)
        {
            return SearchMapNode(roomId, pos, model);
        }

        /// <summary>
        /// Picks a column by scanning row 0 and a row by scanning column 0, each time stopping as
        /// soon as the distance to the target stops shrinking, then returns the node at that column
        /// and row.
        /// </summary>
        MapNode SearchMapNode(byte roomId, Vector3 target, ModelInfo model)
        {
            int xStart = 0;
            int zStart = 0;
            int xSize = GetLength(roomId, model.m_CurMapIndex);
            int zSize = GetWidth(roomId, model.m_CurMapIndex);
            int xEnd = 0;
            int zEnd = 0;
            // Narrows the scan so the model's footprint fits inside the panel: with 8 columns
            // (highest index 7), rotation 0 and m_Length 3, columns 0 to 5 are scanned. Rotations
            // 1 to 3 either lower the end or raise the start.
            switch (model.m_Rot)
            {
                case 0:
                    xSize -= model.m_Length - 1;
                    zSize -= model.m_Width - 1;
                    break;
                case 1:
                    xSize -= model.m_Width - 1;
                    zEnd = model.m_Length - 1;
                    break;
                case 2:
                    xEnd = model.m_Length - 1;
                    zEnd = model.m_Width - 1;
                    break;
                case 3:
                    xEnd = model.m_Width - 1;
                    zSize -= model.m_Length - 1;
                    break;
            }

            float minDis = 9999;
            // Against a wall, rotation 1 pins the column to 0 and rotation 3 to the last one,
            // skipping the scan.
            if (model.m_LandToWall && model.m_Rot == 1)
                xStart = 0;
            else if (model.m_LandToWall && model.m_Rot == 3)
            {
                xStart = GetLength(roomId, model.m_CurMapIndex);
            }
            else
            {
                // Only the first, decreasing run of distances is followed; if the range is empty
                // the column stays 0.
                for (; xEnd <= xSize; xEnd++)
                {
                    float dis = Vector3.Distance(target, _MapNodeDic[roomId][_MapNodeCol[roomId][model.m_CurMapIndex][xEnd, 0]]._Pos);
                    if (dis < minDis)
                    {
                        minDis = dis;
                        xStart = xEnd;
                    }
                    else
                    {
                        break;
                    }
                }
                
            }

            if (model.m_LandToWall && model.m_Rot == 0)
                zStart = 0;
            else if (model.m_LandToWall && model.m_Rot == 2)
            {
                zStart = GetWidth(roomId, model.m_CurMapIndex);
            }
            else
            {
                // Reset because the column scan left the smallest x distance here.
                minDis = 9999;
                for (; zEnd <= zSize; zEnd++)
                {
                    float dis = Vector3.Distance(target, _MapNodeDic[roomId][_MapNodeCol[roomId][model.m_CurMapIndex][0, zEnd]]._Pos);
                    if (dis < minDis)
                    {
                        minDis = dis;
                        zStart = zEnd;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // Reads the ID at the chosen column and row, then the node from the room's dictionary.
            return _MapNodeDic[roomId][_MapNodeCol[roomId][model.m_CurMapIndex][xStart, zStart]];
        }

        public MapNode GetMapNode(byte roomId ,int id)
        {
            if (_MapNodeDic.ContainsKey(roomId) && _MapNodeDic[roomId].ContainsKey(id))
                return _MapNodeDic[roomId][id];
            else
                return null;
        }

        /// <summary>
        /// Drops all nodes and the ID arrays; any array lookup before the next Init would fail.
        /// </summary>
        public void Reset()
        {
            _MapNodeDic.Clear();
            _MapNodeCol = null;
        }
    }
}
