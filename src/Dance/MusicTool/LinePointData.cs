/*
 * Stores a 2D polyline with a cached table of cumulative distances, and finds points by distance
 * along the line. GetLength and GetPoint read the table, ResetPoint resamples the line into evenly
 * spaced points, and SetPoints copies a window of points, shifted by an offset, into a caller's
 * list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dance.MusicTool
{
    public class LinePointData
    {
        public List<Vector2> PointList = new List<Vector2>();
        /// <summary>
        /// m_distances[i] is the path length from point 0 to point i, so its last entry is the
        /// total length.
        /// </summary>
        float[] m_distances;

        public int PointCount
        {
            get { return PointList.Count; }
        }

        /// <summary>
        /// Sample count is floor(length/splitDistance)+1: length 10 with split 4 gives points at 0,
        /// 4 and 8, so the stretch past the last whole step is dropped. Samples are taken from the
        /// old list before PointList is replaced, and then the table is rebuilt.
        /// </summary>
        public void ResetPoint(int splitDistance = 4)
        {
            Vector2[] Points = new Vector2[(int)(GetLength() / splitDistance + 1)];

            for (int i = 0; i < Points.Length; i++)
            {
                Points[i] = GetPoint(i * splitDistance);
            }
            this.PointList = new List<Vector2>(Points);
            SetDistances();
        }

        public void SetPoints(ref List<Vector2> list, int endIndex, Vector2 offsetPos)
        {
            int count = list.Count;

            if (count > PointCount)
            {
                Debug.LogError("LinePointData.GetPointValue Error: ref List.count > PointList.count");
                return;
            }


            // endIndex is inclusive; for 10 points, a list of 3 and endIndex 5, the window starts
            // at 6-3=3 and copies points 3, 4 and 5.
            endIndex = endIndex + 1;
            if (endIndex > PointCount)
            {
                endIndex = PointCount;
            }

            int startIndex = 0;
            if (endIndex > count)
            {
                startIndex = endIndex - count;
            }

            for (int i = 0; i < count; i++)
            {
                list[i] = PointList[startIndex + i] + offsetPos;
            }
        }

        public float GetLength()
        {
            // The table is rebuilt whenever the point count no longer matches it.
            if (m_distances == null || m_distances.Length != PointCount)
                SetDistances();

            return m_distances[m_distances.Length - 1];
        }

        /// <summary>
        /// Points (0,0),(3,4),(3,10) give 0, 5, 11; entry 0 stays 0, and the sums are built in
        /// double.
        /// </summary>
        private void SetDistances()
        {
            m_distances = new float[PointCount];
            double m_length = 0f;
            for (int i = 0, n = PointCount - 1; i < n; i++)
            {
                Vector2 v = PointList[i] - PointList[i + 1];
                m_length += Math.Sqrt(v.x * v.x + v.y * v.y);
                m_distances[i + 1] = (float)m_length;
            }
        }

        public Vector2 GetPoint01(float distance)
        {
            int index;
            // Mathf.Lerp clamps, so fractions outside 0..1 map to the start or end of the line.
            return GetPoint(Mathf.Lerp(0f, GetLength(), distance), out index);
        }

        public Vector2 GetPoint01(float distance, out int index)
        {
            return GetPoint(Mathf.Lerp(0f, GetLength(), distance), out index);
        }

        public Vector2 GetPoint(float distance)
        {
            int index;
            return GetPoint(distance, out index);
        }

        public Vector2 GetPoint(float distance, out int index)
        {
            SetDistanceIndex(out index, distance);

            // For table 0,5,11 and distance 8, i=2 and t=(8-5)/6=0.5, so the result lies halfway
            // between points 1 and 2 and index becomes 1, the segment's start point. InverseLerp
            // clamps, so distances past the end return the last point.
            var point = Vector2.Lerp(PointList[index - 1], PointList[index], Mathf.InverseLerp(m_distances[index - 1], m_distances[index], distance));
            index--;
            return point;
        }

        private void SetDistanceIndex(out int i, float distance)
        {
            if (m_distances == null)
                SetDistances();

            // Linear scan that stops at the first entry at or beyond distance, or at the last
            // point.
            i = 1;
            if (i >= m_distances.Length)
                i = m_distances.Length - 1;

            int min = PointCount - 1;
            while (distance > m_distances[i] && i < min)
                i++;
        }
    }
}
