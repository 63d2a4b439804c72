/*
 * Declares concrete, non-generic UnityEvent classes for no argument and for bool, int, long,
 * string, GameObject and Vector3 payloads.
 */
using UnityEngine; 
using UnityEngine.Events; 

public class EventVoid : UnityEvent { } 

public class EventBool : UnityEvent<bool> { }       

public class EventInteger : UnityEvent<int> { }         

public class EventLongInteger : UnityEvent<long> { }    

public class EventString : UnityEvent<string> { }       

public class EventGameObject : UnityEvent<GameObject> { }   

public class EventVecter3 : UnityEvent<Vector3> { }
