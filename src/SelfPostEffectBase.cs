/*
 * Base for camera effect components: the _Material getter builds a material from the assigned
 * shader on first use and caches it, but yields null when no shader is set or the shader is
 * unsupported, so callers must handle null.
 */
using UnityEngine;
 
[ExecuteInEditMode]
[RequireComponent (typeof (Camera))]  
public class SelfPostEffectBase : MonoBehaviour{
	public Shader shader;
	private Material _material;
 
    public Material _Material{
        get {
            if (_material == null) {
                _material = GenerateMaterial(shader);
            }
            return _material;
        }
    }

    protected Material GenerateMaterial(Shader shader) {
        if (shader == null) {
            return null;
        }
        if (shader.isSupported == false) {
            return null;
        }
        Material m = new Material(shader);
        m.hideFlags = HideFlags.HideAndDontSave;
        if (m) {
            return m;
        } else {
            return null;
        }
    }
}
