// Stand-in for UnityEngine.Keyframe: one key of an AnimationCurve (time, value, tangents, weights).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        internal const float DefaultWeight = 1f / 3f;

        private float m_Time;
        private float m_Value;
        private float m_InTangent;
        private float m_OutTangent;
        private int m_WeightedMode;
        private float m_InWeight;
        private float m_OutWeight;

        public Keyframe(float time, float value)
        {
            m_Time = time;
            m_Value = value;
            m_InTangent = 0f;
            m_OutTangent = 0f;
            m_WeightedMode = 0;
            m_InWeight = DefaultWeight;
            m_OutWeight = DefaultWeight;
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            m_Time = time;
            m_Value = value;
            m_InTangent = inTangent;
            m_OutTangent = outTangent;
            m_WeightedMode = 0;
            m_InWeight = DefaultWeight;
            m_OutWeight = DefaultWeight;
        }

        public Keyframe(float time, float value, float inTangent, float outTangent, float inWeight, float outWeight)
        {
            m_Time = time;
            m_Value = value;
            m_InTangent = inTangent;
            m_OutTangent = outTangent;
            m_WeightedMode = (int)WeightedMode.Both;
            m_InWeight = inWeight;
            m_OutWeight = outWeight;
        }

        public float time
        {
            get => m_Time;
            set => m_Time = value;
        }

        public float value
        {
            get => m_Value;
            set => m_Value = value;
        }

        public float inTangent
        {
            get => m_InTangent;
            set => m_InTangent = value;
        }

        public float outTangent
        {
            get => m_OutTangent;
            set => m_OutTangent = value;
        }

        // Weights are only used by AnimationCurve when weightedMode marks that side as weighted.
        public float inWeight
        {
            get => m_InWeight;
            set => m_InWeight = value;
        }

        public float outWeight
        {
            get => m_OutWeight;
            set => m_OutWeight = value;
        }

        public WeightedMode weightedMode
        {
            get => (WeightedMode)m_WeightedMode;
            set => m_WeightedMode = (int)value;
        }
    }
}
