/*
 * Moves the material's _Phase back and forth between 0 and 1 at one unit per second. Each time the
 * direction flips, it writes _InvertPhase as +1 or −1.
 */
using UnityEngine;
public class Testtt : MonoBehaviour
{
    private Material mat;
    private float phaseVal;
    private int dir = 1;
    private void Start()
    {
        this.mat = base.gameObject.renderer.sharedMaterial;
        this.phaseVal = 0f;
        this.dir = 1;
    }
    private void Update()
    {
        this.phaseVal += Time.deltaTime * this.dir;
        if (this.phaseVal > 1f || this.phaseVal < 0f)
        {
            this.dir = -this.dir;
            this.mat.SetFloat("_InvertPhase", (float)this.dir);
        }
        this.mat.SetFloat("_Phase", this.phaseVal);
    }
}
