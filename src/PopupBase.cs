/*
 * Base popup with overridable back-key and button-wiring hooks that do nothing by default.
 */
using UnityEngine; 

public class PopupBase : MonoBehaviour 
{ 
  public virtual void AndroidBackKey() { } 

    protected virtual void AddButtonEvent() { }

    protected virtual void RemoveButtonEvent() { }

} 
