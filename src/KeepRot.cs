/*
 * Spins the object about world X at 100 degrees per second, starting from its initial rotation.
 */
using UnityEngine;

public class KeepRot : MonoBehaviour 
{
    Quaternion qua;
	void Start () 
    {
        qua = transform.rotation;
        
	}

    void LateUpdate()
    {
        qua = Quaternion.AngleAxis(100 * Time.deltaTime, Vector3.right) * qua;

        transform.rotation = qua;
    }
}
