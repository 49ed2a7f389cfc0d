/*
 * Extension methods that read and write a GameNode's Rigidbody velocity, angular velocity, forces,
 * gravity and kinematic state. The velocity getters return zero and the setters do nothing when
 * there is no Rigidbody, and the per-axis setters read the other two axes and write the whole
 * vector back. The kinematic pair has inverted meaning, where true means the body is simulated,
 * and GameNode_Pause uses that pair to save and restore it.
 */
using UnityEngine;

public static class GameNode_Physics
{
  public static Vector3 GetVelocity(this GameNode node)
  {
    if(node.gameObject.rigidbody) { return node.gameObject.rigidbody.velocity; }
    return new Vector3(0, 0, 0);
  }

  public static float GetVelocityX(this GameNode node) {return node.GetVelocity().x;}
  public static float GetVelocityY(this GameNode node) {return node.GetVelocity().y;}
  public static float GetVelocityZ(this GameNode node) {return node.GetVelocity().z;}

  public static void SetVelocity(this GameNode node, Vector3 velocity)
  {
    if(node.gameObject.rigidbody) { node.gameObject.rigidbody.velocity = velocity; }
  }

  public static void SetVelocity(this GameNode node, float x, float y, float z)  {node.SetVelocity(new Vector3(x, y, z));}
  public static void SetVelocity(this GameNode node, float x, float y)           {node.SetVelocity(new Vector3(x, y, 0));}

  /// <summary>
  /// Example: with velocity (1, 2, 3), SetVelocityX(5) writes (5, 2, 3); with no Rigidbody both
  /// reads give zero and the write is skipped.
  /// </summary>
  public static void SetVelocityX(this GameNode node, float x)                   {node.SetVelocity(new Vector3(x, node.GetVelocity().y, node.GetVelocity().z));}
  public static void SetVelocityY(this GameNode node, float y)                   {node.SetVelocity(new Vector3(node.GetVelocity().x, y, node.GetVelocity().z));}
  public static void SetVelocityZ(this GameNode node, float z)                   {node.SetVelocity(new Vector3(node.GetVelocity().x, node.GetVelocity().y, z));}

  public static Vector3 GetAngularVelocity(this GameNode node)
  {
    if(node.gameObject.rigidbody) { return node.gameObject.rigidbody.angularVelocity; }
    return new Vector3(0, 0, 0);
  }

  public static float GetAngularVelocityX(this GameNode node) {return node.GetAngularVelocity().x;}
  public static float GetAngularVelocityY(this GameNode node) {return node.GetAngularVelocity().y;}
  public static float GetAngularVelocityZ(this GameNode node) {return node.GetAngularVelocity().z;}

  public static void SetAngularVelocity(this GameNode node, Vector3 velocity)
  {
    if(node.gameObject.rigidbody) { node.gameObject.rigidbody.angularVelocity = velocity; }
  }

  /// <summary>
  /// The double arguments are cast to float, so any precision beyond float is lost.
  /// </summary>
  public static void SetAngularVelocity(this GameNode node, double x, double y, double z) {node.SetAngularVelocity(new Vector3((float)x, (float)y, (float)z));}
  public static void SetAngularVelocity(this GameNode node, double x, double y)          {node.SetAngularVelocity(new Vector3((float)x, (float)y, 0));}

  public static void SetAngularVelocityX(this GameNode node, double x)                   {node.SetAngularVelocity(new Vector3((float)x, node.GetAngularVelocityY(), node.GetAngularVelocityZ()));}
  public static void SetAngularVelocityY(this GameNode node, double y)                   {node.SetAngularVelocity(new Vector3(node.GetAngularVelocityX(), (float)y, node.GetAngularVelocityZ()));}
  public static void SetAngularVelocityZ(this GameNode node, double z)                   {node.SetAngularVelocity(new Vector3(node.GetAngularVelocityX(), node.GetAngularVelocityY(), (float)z));}

  /// <summary>
  /// These forward to AddForce, AddExplosionForce and AddTorque with the default force mode;
  /// AddExplosionForce takes power first, then position and radius, so the arguments are reordered
  /// here.
  /// </summary>
  public static void SetForce(this GameNode node, double x, double y, double z)                        {node.gameObject.rigidbody.AddForce(new Vector3((float)x, (float)y, (float)z));}
  public static void SetExplosionForce(this GameNode node, Vector3 position, double radius, double power) {node.gameObject.rigidbody.AddExplosionForce((float)power, position, (float)radius);}
  public static void SetTorque(this GameNode node, double x, double y, double z)                       {node.gameObject.rigidbody.AddTorque(new Vector3((float)x, (float)y, (float)z));}

  public static bool GetGravity(this GameNode node)     {return node.gameObject.rigidbody.useGravity;}
  public static void SetGravity(this GameNode node, bool state)  {if(node.gameObject.rigidbody != null) {node.gameObject.rigidbody.useGravity = state;}}

  /// <summary>
  /// Example: a simulated body gives true, while a kinematic body or no Rigidbody gives false.
  /// </summary>
  public static bool GetKinematic(this GameNode node) { return node.gameObject.rigidbody && !node.gameObject.rigidbody.isKinematic; }
  /// <summary>
  /// Writes the inverse of state: true makes the body simulated (isKinematic false) and false
  /// freezes it.
  /// </summary>
  public static void SetKinematic(this GameNode node, bool state) { if(node.gameObject.rigidbody) { node.gameObject.rigidbody.isKinematic = !state; } }
  /// <summary>
  /// So DisableKinematic sets isKinematic to true and EnableKinematic sets it to false.
  /// </summary>
  public static void DisableKinematic(this GameNode node) { node.SetKinematic(false); }
  public static void EnableKinematic(this GameNode node) { node.SetKinematic(true); }

  public static void ResetVelocity(this GameNode node)
  {
    // Only a simulated body is zeroed; Create calls this before OnCreate so the node starts at
    // rest each time it is created.
    if(node.gameObject.rigidbody && !node.gameObject.rigidbody.isKinematic)
    {
      node.SetVelocity(0.0f, 0.0f, 0.0f);
      node.SetAngularVelocity(0, 0, 0);
    }
  }
}
