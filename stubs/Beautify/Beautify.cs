// Stands in for Beautify (BeautifyEffect): the camera post effect; it keeps its settings and draws nothing.
using UnityEngine;

namespace BeautifyEffect
{
    public enum BEAUTIFY_TMO { NONE, ACES }

    public class Beautify : MonoBehaviour
    {
        public BEAUTIFY_TMO tonemap;
        public float brightness = 1f;
        public float contrast = 1f;
        public float daltonize;
        public float saturate;
        public float hardLightIntensity;
        public float hardLightBlend;
        public bool bloom;
        public float bloomThreshold;
        public float bloomIntensity;
        public bool anamorphicFlares;
    }
}
