// Stand-in for the progress-bar asset that the game uses as its health bar: its value, kept
// between 0 and 100, and the freeze flag that the drain honours. Nothing is drawn.
using System;
using UnityEngine;

namespace ProgressBar
{
    public class ProgressBarBehaviour : MonoBehaviour
    {
        private float m_Value;
        public bool freeze;

        public float TransitoryValue
        {
            get { return m_Value; }
            set { m_Value = Math.Min(100f, Math.Max(0f, value)); }
        }

        /// <summary>
        /// Fills the bar and lets it drain again.
        /// </summary>
        public void OnEnable()
        {
            TransitoryValue = 100;
            freeze = false;
        }
    }
}
