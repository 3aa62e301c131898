/*
 * Empty Unity component with no fields or methods of its own.
 */
using UnityEngine;

using Newtonsoft.Json;
public class C1F4Manager : MonoBehaviour
{
}
