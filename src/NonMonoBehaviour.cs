/*
 * Finds ExternalGameObject's TestComponent by type name and passes it a greeting.
 */
using UnityEngine;
public class NonMonoBehaviour
{
    public void Test()
    {
        TestComponent resource = (TestComponent)GameObject.Find("ExternalGameObject").GetComponent("TestComponent");
        resource.Test("Hello World!"); 
    }
}
