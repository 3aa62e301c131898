using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using GaiaDrawingEnginee.ActionResults;
using GaiaDrawingEnginee.House;
using GaiaDrawingEnginee.Serialization;

namespace GaiaDrawingEnginee
{
    /// <summary>
    /// The drawing engine of the measured plan: rooms drawn corner by corner from a door, their walls,
    /// the doors and windows in them and the marks placed on walls and floors. Every step that
    /// changes the plan either succeeds and can be undone, or fails with a message and leaves the
    /// plan as it was. ToString writes the plan as XML, which Wakeup reads back.
    /// </summary>
    public partial class DrawingEnginee
    {
        readonly Action<string> writeLog;
        readonly Action<string> printLog;
        readonly Action<IReDoUndoStatus> redoUndoChanged;
        readonly Stack<DrawingResult> undoStack = new Stack<DrawingResult>();
        readonly Stack<DrawingResult> redoStack = new Stack<DrawingResult>();

        DrawingEnginee(DrawingResult result, Action<string> writeLog, Action<string> printLog, Action<IReDoUndoStatus> redoUndoChanged)
        {
            result.DataContext.Link();
            Result = result;
            this.writeLog = writeLog;
            this.printLog = printLog;
            this.redoUndoChanged = redoUndoChanged;
        }

        /// <summary>The current plan and the room being worked on.</summary>
        public DrawingResult Result { get; private set; }

        GaiaHouse House
        {
            get { return Result.DataContext; }
        }

        /// <summary>An engine with an empty plan. The callbacks take the step log, messages, and the undo state after each change.</summary>
        public static DrawingEnginee CreateInstance(Action<string> writeLog, Action<string> printLog, Action<IReDoUndoStatus> redoUndoChanged)
        {
            return new DrawingEnginee(new DrawingResult(), writeLog, printLog, redoUndoChanged);
        }

        /// <summary>An engine with the plan that ToString wrote.</summary>
        public static DrawingEnginee Wakeup(string xml, Action<string> writeLog, Action<string> printLog, Action<IReDoUndoStatus> redoUndoChanged)
        {
            var result = string.IsNullOrEmpty(xml) ? new DrawingResult() : PlanXml.Read<DrawingResult>(xml);
            return new DrawingEnginee(result, writeLog, printLog, redoUndoChanged);
        }

        /// <summary>The plan as XML.</summary>
        public override string ToString()
        {
            return PlanXml.Write(Result);
        }

        /// <summary>Gives an element of a saved plan a new GUID, wherever the plan names it.</summary>
        public static ReplaceGUIDResult ReplaceGUID(string xml, string guid, string newGUID)
        {
            var result = new ReplaceGUIDResult { NewDataContextXmlString = xml };
            if (string.IsNullOrEmpty(xml) || string.IsNullOrEmpty(guid) || string.IsNullOrEmpty(newGUID))
            {
                result.ErrorMessage = "没有可替换的数据";
                return result;
            }
            var root = XElement.Parse(xml);
            var named = root.DescendantsAndSelf().SelectMany(e => e.Attributes()).Where(a => a.Value == guid).ToList();
            named.ForEach(a => a.Value = newGUID);
            result.IsSuccess = named.Count > 0;
            result.ErrorMessage = result.IsSuccess ? null : "方案中没有这个GUID";
            result.NewDataContextXmlString = root.ToString(SaveOptions.DisableFormatting);
            return result;
        }

        public void Undo()
        {
            if (undoStack.Count > 0)
            {
                redoStack.Push(Result);
                Result = undoStack.Pop();
                Notify();
            }
        }

        public void Redo()
        {
            if (redoStack.Count > 0)
            {
                undoStack.Push(Result);
                Result = redoStack.Pop();
                Notify();
            }
        }

        public void ClearRedoUndoStacks()
        {
            undoStack.Clear();
            redoStack.Clear();
            Notify();
        }

        /// <summary>Drops the whole plan and its undo history.</summary>
        public CommonActionResult ClearRecourses()
        {
            Result = new DrawingResult();
            undoStack.Clear();
            redoStack.Clear();
            return Done(new CommonActionResult());
        }

        void Notify()
        {
            if (redoUndoChanged != null)
            {
                redoUndoChanged(new ReDoUndoStatus { CanUnDo = undoStack.Count > 0, CanReDo = redoStack.Count > 0 });
            }
        }

        /// <summary>Keeps the plan as it is before a step changes it, for Undo.</summary>
        void Record()
        {
            undoStack.Push(Result.Clone());
            redoStack.Clear();
        }

        T Done<T>(T result, [CallerMemberName] string step = null) where T : CommonActionResult
        {
            result.IsSuccess = true;
            House.Link();
            if (writeLog != null)
            {
                writeLog(step);
            }
            Notify();
            return result;
        }

        T Fail<T>(T result, string message, [CallerMemberName] string step = null) where T : CommonActionResult
        {
            result.IsSuccess = false;
            result.ErrorMessage = message;
            if (printLog != null)
            {
                printLog(step + ": " + message);
            }
            return result;
        }

        static T Answer<T>(T result) where T : CommonActionResult
        {
            result.IsSuccess = true;
            return result;
        }
    }
}
