// Replacement for InkPainter: InkCanvas.Paint records each paint (colour and point); nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Es.InkPainter
{
    public class InkCanvas : MonoBehaviour
    {
        public struct PaintRecord
        {
            public Color color;
            public Vector3 point;
        }

        readonly List<PaintRecord> paints = new List<PaintRecord>();

        public IList<PaintRecord> Paints { get { return paints; } }

        public bool Paint(Brush brush, Vector3 worldPos)
        {
            if (brush == null) return false;
            paints.Add(new PaintRecord { color = brush.Color, point = worldPos });
            return true;
        }
    }
}
