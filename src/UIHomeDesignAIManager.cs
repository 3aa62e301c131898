using UnityEngine;

/// <summary>
/// Component of the AI home-design UI (CustomerCANUnityLauncherManager.uIHomeDesignAIManager): the program refers to it only as a field that the scene sets, and
/// calls none of its members.
/// </summary>
public class UIHomeDesignAIManager : MonoBehaviour
{
}
