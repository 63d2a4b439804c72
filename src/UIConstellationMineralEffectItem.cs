/*
 * Empty component that declares no fields or methods of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIConstellationMineralEffectItem : MonoBehaviour
{
}
