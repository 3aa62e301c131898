/*
 * Shared types for an embedded browser: an input-source interface with an update call and mouse
 * and keyboard getters, and a factory that creates a browser from a parent. It also holds promise
 * and timer contracts, plus small enums and structs for keys, mouse buttons, promise states,
 * reject handlers and time data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZenFulcrum.EmbeddedBrowser
{
    public interface IBrowserUI
    {
        void InputUpdate();

        bool MouseHasFocus { get; }

        Vector2 MousePosition { get; }

        MouseButton MouseButtons { get; }

        Vector2 MouseScroll { get; }

        bool KeyboardHasFocus { get; }

        List<Event> KeyEvents { get; }

        BrowserCursor BrowserCursor { get; }

        BrowserInputSettings InputSettings { get; }
    }

    public interface INewWindowHandler
    {
        Browser CreateBrowser(Browser parent);
    }

    /// <summary>
    /// Both pending promise interfaces inherit Reject from IRejectable, so either one can be
    /// settled with a value or with an exception.
    /// </summary>
    public interface IPendingPromise : IRejectable
    {
        void Resolve();
    }

    public interface IPendingPromise<PromisedT> : IRejectable
    {
        void Resolve(PromisedT value);
    }

    public interface IPromiseInfo
    {
        int Id { get; }

        string Name { get; }
    }

    public interface IPromiseTimer
    {
        IPromise WaitFor(float seconds);

        /// <summary>
        /// WaitUntil and WaitWhile take a predicate over TimeData, which carries elapsed time and
        /// the per-frame delta.
        /// </summary>
        IPromise WaitUntil(Func<TimeData, bool> predicate);

        IPromise WaitWhile(Func<TimeData, bool> predicate);

        void Update(float deltaTime);
    }

    public interface IRejectable
    {
        void Reject(Exception ex);
    }

    public enum KeyAction
    {
        Press = 0,
        Release = 1,
        PressAndRelease = 2,
    }

    /// <summary>
    /// With Flags the buttons combine bitwise, so Left and Right held together is 5; test one
    /// button with a bitwise AND or HasFlag.
    /// </summary>
    [Flags]
    public enum MouseButton
    {
        Left = 1,
        Middle = 2,
        Right = 4,
    }

    /// <summary>
    /// Pending is 0, so a default PromiseState reads as not yet settled.
    /// </summary>
    public enum PromiseState
    {
        Pending = 0,
        Rejected = 1,
        Resolved = 2,
    }

    public struct RejectHandler
    {
        public Action<Exception> callback;
        public IRejectable rejectable;
    }

    public struct TimeData
    {
        public float elapsedTime;
        public float deltaTime;
    }
}
