// Stands in for Vectrosity (Vectrosity): VectorLine keeps its points, colours and draw range on a RectTransform under its canvas; it renders nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public enum LineType { Continuous, Discrete, Points }
    public enum Joins { Fill, Weld, None }

    public class VectorLine
    {
        public string name;
        public List<Vector2> points2;
        public Texture texture;
        public float lineWidth;
        public LineType lineType;
        public Joins joins;
        public int drawStart;
        public int drawEnd;
        public int drawDepth;
        public float maxWeldDistance;
        public bool continuousTexture;
        public float textureScale;
        public RectTransform rectTransform { get; private set; }
        private readonly List<Color32> colors = new List<Color32>();
        private bool isActive = true;

        public VectorLine(string name, List<Vector2> points, Texture texture, float width, LineType lineType, Joins joins)
        {
            this.name = name;
            points2 = points;
            this.texture = texture;
            lineWidth = width;
            this.lineType = lineType;
            this.joins = joins;
            drawEnd = points.Count > 0 ? points.Count - 1 : 0;
            var go = new GameObject(name);
            rectTransform = go.AddComponent<RectTransform>();
        }

        public bool active
        {
            get { return isActive; }
            set { isActive = value; if (rectTransform) rectTransform.gameObject.SetActive(value); }
        }

        public void SetCanvas(Canvas canvas)
        {
            if (canvas && rectTransform) rectTransform.SetParent(canvas.transform, false);
        }

        /// <summary>Colours every segment.</summary>
        public void SetColor(Color32 color)
        {
            for (int i = 0; i < colors.Count; i++) colors[i] = color;
            for (int i = colors.Count; i < points2.Count; i++) colors.Add(color);
        }

        /// <summary>Colours one segment.</summary>
        public void SetColor(Color32 color, int index)
        {
            while (colors.Count <= index) colors.Add(new Color32(255, 255, 255, 255));
            colors[index] = color;
        }

        /// <summary>
        /// Empty in this stub, unlike Vectrosity, where Draw builds the line's mesh from its
        /// points; nothing is shown.
        /// </summary>
        public void Draw() { }

        public static void Destroy(ref VectorLine line)
        {
            if (line == null) return;
            if (line.rectTransform) Object.Destroy(line.rectTransform.gameObject);
            line = null;
        }
    }
}
