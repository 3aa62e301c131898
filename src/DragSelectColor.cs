using UnityEngine;

/// <summary>
/// Colour picker of the light panels (ClickLightPanel, ClickMianGuangPanel, ClickMianGuangQiuPanel
/// dragColor): the panels hold it as a field that the scene sets and call none of its members.
/// </summary>
public class DragSelectColor : MonoBehaviour
{
}
