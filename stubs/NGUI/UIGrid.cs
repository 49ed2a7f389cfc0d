// Replacement for NGUI: UIGrid places its (active) children in a column cellHeight apart.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Vertical }

    public Arrangement arrangement;        // set by the prefab; a column is the only arrangement used
    public float cellHeight = 200f;

    void Start() { Reposition(); }

    public void Reposition()
    {
        int row = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeSelf) continue;
            t.localPosition = new Vector3(0f, -cellHeight * row, t.localPosition.z);
            row++;
        }
    }
}
