/*
 * Base scene screen; UIManager sends the back key to the topmost open scene's hook.
 */
using UnityEngine; 

public class SceneBase : MonoBehaviour 
{ 
  public virtual void AndroidBackKey() { } 
} 
