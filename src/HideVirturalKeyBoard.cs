/*
 * Input field that sets keyboardType to the cast value -1 before the base Start runs and discards
 * any exception thrown by the base LateUpdate.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

/// <summary>
/// 隐藏虚拟按键
/// </summary>
public class HideVirturalKeyBoard : InputField
{
    protected override void Start()
    {
        keyboardType = (TouchScreenKeyboardType)(-1);
        base.Start();
    }

    protected override void LateUpdate()
    {
        try
        {
            base.LateUpdate();
        }
        catch (Exception)
        {
        }
    }
}
