using System;
using UnityEngine;

namespace Assets.Script.PCScript.Ace
{


    /// <summary>
    /// UnityObject 的扩展方法
    /// </summary>
    public static class UnityObjectExtenstions
    {

        /// <summary>
        /// 弹出确认对话框
        /// </summary>
        /// <param name="msg">对话框显示消息</param>
        /// <param name="title">对话框标题</param>
        public static bool Confirm(this UnityEngine.Object caller, string msg, string title)
        {
            return true;
        }

        /// <summary>
        /// 弹出提示对话框
        /// </summary>
        /// <param name="msg">对话框显示消息</param>
        /// <param name="title">对话框标题</param>
        public static void Alert(this UnityEngine.Object caller, string msg, string title)
        {
         
        }

        /// <summary>
        /// 弹出吐司 附带超时时间
        /// </summary>
        /// <param name="msg">显示消息</param>
        public static void Toast(this UnityEngine.Object caller, string msg, TimeSpan timeSpan)
        {
          
        }

        /// <summary>
        /// 弹出吐司 短时间5s显示消息
        /// </summary>
        /// <param name="msg">显示消息</param>
        public static void ShortToast(this UnityEngine.Object caller, string msg)
        {
            // Always passes a fixed 5-second span to Toast with the same message.
            TimeSpan timeSpan = TimeSpan.FromSeconds(5);
            caller.Toast(msg, timeSpan);
        }
    }
}
