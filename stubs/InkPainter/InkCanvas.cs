// Replacement for InkPainter: InkCanvas.Paint records each paint (colour and point); nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Es.InkPainter
{
    public class InkCanvas : MonoBehaviour
    {
        readonly List<KeyValuePair<Color, Vector3>> paints = new List<KeyValuePair<Color, Vector3>>();

        public IReadOnlyList<KeyValuePair<Color, Vector3>> Paints { get { return paints; } }

        public void Paint(Brush brush, Vector3 worldPos)
        {
            paints.Add(new KeyValuePair<Color, Vector3>(brush.Color, worldPos));
        }
    }
}
