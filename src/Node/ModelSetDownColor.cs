/*
 * Draws two flat guide strips through the selected model, one along the map's x axis and one along
 * its z axis. ReInitShowSelect sizes and orients the strips from the grid size, the map size and
 * the model's footprint. It also caches the map length and width, which UpdateShow needs to centre
 * the strips on the map. UpdateShow moves the strips to the model's node and shows one colour
 * object from each pair depending on m_CanSitDown. SetGLMesh must be called first, and
 * ReInitShowSelect must run before UpdateShow whenever the map or rotation changes.
 */
using UnityEngine;

namespace Node
{
    public class ModelSetDownColor : MonoBehaviour
    {
        [SerializeField]
        private Transform[] _ShowSelect;

        [SerializeField]
        private GameObject[] _ShowSelectColor;
        
        private GLMeshRender m_GL;

        private ModelInfo m_Model;

        /// <summary>
        /// Height of the strips above the floor: 0.02 for carpets and 0.04 for other floor models.
        /// It changes only when a floor model is selected, so a wall selection keeps the previous
        /// value.
        /// </summary>
        private float m_Offset = 0.02f;

        /// <summary>
        /// Map length and width plus one, cached by ReInitShowSelect for UpdateShow.
        /// </summary>
        private int length;
        private int width;

        public void OnRotate()
        {
            ReInitShowSelect();
            UpdateShow();
        }

        public void SelectMode(ModelInfo model)
        {
            if (model != null)
            {
                if (model.m_CurMapIndex == 0)
                {
                    if (model.CheckCarpet())
                    {
                        m_Offset = 0.02f;
                    }
                    else
                    {
                        m_Offset = 0.04f;
                    }
                }
            }

            m_Model = model;
            RefreshSelect();
        }

        public void SetGLMesh(GLMeshRender gl)
        {
            m_GL = gl;
        }

        public void RefreshSelect()
        {
            // A null model hides both strips and skips the rebuild, which would otherwise read
            // fields of the null model.
            bool b = (m_Model == null);
            
            _ShowSelect[0].gameObject.SetActive(!b);
            _ShowSelect[1].gameObject.SetActive(!b);
            if (!b)
            {
                ReInitShowSelect();
                UpdateShow();
            }
        }

        private void ReInitShowSelect()
        {
            Vector3 size = Vector3.zero;

            length = MapData.GetInstance().GetLength(m_Model.m_RoomIndex, m_Model.m_CurMapIndex) + 1;
            width = MapData.GetInstance().GetWidth(m_Model.m_RoomIndex, m_Model.m_CurMapIndex) + 1;

            // The 0.001 y scale makes each strip a thin slab. Strip 0 spans the whole map length
            // by the model's width, and strip 1 spans the model's length by the whole map width.
            // For example, grid size 0.5 and map length 9 give length 10, so strip 0 is 5 units
            // long.
            size.y = 0.001f;
            size.x = length * m_GL.m_GridSize;
            size.z = m_GL.m_GridSize * m_Model.m_Width;
            _ShowSelect[0].localScale = size;

            size.x = m_GL.m_GridSize * m_Model.m_Length;
            size.z = width * m_GL.m_GridSize;
            _ShowSelect[1].localScale = size;

            Vector3 angle = Vector3.zero;
            if (m_Model.m_CurMapIndex == 0)
            {
                // On the floor, rotations 1 and 3 turn the footprint, so the model's length and
                // width swap between the strips.
                if (m_Model.m_Rot == 1 || m_Model.m_Rot == 3)
                {
                    size.x = length * m_GL.m_GridSize;
                    size.z = m_GL.m_GridSize * m_Model.m_Length;
                    _ShowSelect[0].localScale = size;

                    size.x = m_GL.m_GridSize * m_Model.m_Width;
                    size.z = width * m_GL.m_GridSize;
                    _ShowSelect[1].localScale = size;
                }
            }
            else if (m_Model.m_CurMapIndex == 3 || m_Model.m_CurMapIndex == 1)
            {
                // On wall maps the strips are tipped upright by 90 degrees about x, and maps 2 and
                // 4 are also turned 90 degrees about y.
                angle.x = 90;
            }
            else if (m_Model.m_CurMapIndex == 4 || m_Model.m_CurMapIndex == 2)
            {
                angle.x = 90;
                angle.y = 90;
            }

            _ShowSelect[0].localEulerAngles = angle;
            _ShowSelect[1].localEulerAngles = angle;
        }

        public void UpdateShow()
        {
            _ShowSelect[0].position = m_Model._nodePos;
            _ShowSelect[1].position = m_Model._nodePos;

            Vector3 center = m_Model.NodeOffset;
            float gridcenter = m_GL.m_GridSize * 0.5f;

            // Distance from the model's map node to the map centre in world units. For example,
            // grid size 1, length 10 and GetX 2 give 1 × (5 − 2 − 1) = 2.
            float centerx = m_GL.m_GridSize * (length * 0.5f - m_Model._CurMapNode.GetX - 1);
            float centerz = m_GL.m_GridSize * (width * 0.5f - m_Model._CurMapNode.GetZ - 1);

            // An odd extent shifts the strip by half a cell; for example, a length of 3 gives half
            // the grid size.
            float offsetlength = m_Model.m_Length % 2 == 1 ? gridcenter : 0.0f;
            float offsetwidth = m_Model.m_Width % 2 == 1 ? gridcenter : 0.0f;
            float offsetl2 = m_Model.m_Width % 2 == 1 ? m_GL.m_GridSize : 0.0f;
            switch (m_Model.m_CurMapIndex)
            {
                case 0:
                    // Negating the node height and adding m_Offset places the strips at exactly
                    // m_Offset above world y = 0, whatever height the node sits at.
                    float y = m_Model._nodePos.y * -1.0f + m_Offset;
                    switch (m_Model.m_Rot)
                    {
                        case 0:
                        case 2:
                            _ShowSelect[0].position += new Vector3(centerx - center.x - offsetlength, y, 0);
                            _ShowSelect[1].position += new Vector3(0, y, centerz - center.z - offsetwidth);
                            break;
                        case 1:
                        case 3:
                            _ShowSelect[0].position += new Vector3(centerx - center.x - offsetwidth, y, 0);
                            _ShowSelect[1].position += new Vector3(0, y, centerz - center.z - offsetlength);
                            break;
                    }
                    break;
                case 1:
                    _ShowSelect[0].position += new Vector3(centerx - center.x - offsetlength, 0, 0);
                    // On walls, strip 1 moves vertically, and one extra cell is added when the
                    // model's width is odd.
                    _ShowSelect[1].position += new Vector3(0, centerz - center.y - offsetwidth + offsetl2, 0);
                    break;
                case 2:
                    _ShowSelect[0].position += new Vector3(0, 0, centerx - center.z - offsetlength);
                    _ShowSelect[1].position += new Vector3(0, -centerz - center.y - offsetwidth + offsetl2, 0);
                    break;
                case 3:
                    _ShowSelect[0].position += new Vector3(-centerx - center.x - offsetlength, 0, 0);
                    _ShowSelect[1].position += new Vector3(0, centerz - center.y - offsetwidth + offsetl2, 0);
                    break;
                case 4:
                    _ShowSelect[0].position += new Vector3(0, 0, -centerx - center.z - offsetlength);
                    _ShowSelect[1].position += new Vector3(0, -centerz - center.y - offsetwidth + offsetl2, 0);
                    break;
            }

            // Exactly one object of each pair is active: objects 0 and 2 when the model can sit
            // down, objects 1 and 3 otherwise.
            _ShowSelectColor[0].SetActive(m_Model.m_CanSitDown);
            _ShowSelectColor[1].SetActive(!m_Model.m_CanSitDown);

            _ShowSelectColor[2].SetActive(m_Model.m_CanSitDown);
            _ShowSelectColor[3].SetActive(!m_Model.m_CanSitDown);
        }
    }
}
