/*
 * Declares an empty internal class with no members or behavior.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Script.PCScript.ZF
{
    class RenderButtonNode
    {
    }
}
