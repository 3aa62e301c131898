/*
 * Declares fields whose generic types make an ahead-of-time compiler emit code for those
 * instantiations, which the class comment ties to iOS. The class has no methods, and its private
 * fields are never read.
 */
using GaiaDrawingEnginee.Attachment;
using GaiaDrawingEnginee.House;
using LitJson;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Security.Cryptography;

namespace GaiaDrawingEnginee
{
    /// <summary>
    /// Each field names one closed generic type, such as List, IEnumerable, Stack, Dictionary or
    /// Nullable over the model types. Only the declared types matter, not the stored values.
    /// </summary>
    public class DeclareAot
    {
        /*生成大量AOT代码帮助IOS生成JIT代码*/
        IReDoUndoStatus _;

        List<GaiaRoom> rooms = new List<GaiaRoom>();
        List<GaiaWall> walls = new List<GaiaWall>();
        List<GaiaPoint> points = new List<GaiaPoint>();
        List<Comment> comments = new List<Comment>();
        List<DoubleFaceAttachment> doubleFaceAttachments = new List<DoubleFaceAttachment>();
        List<RoomFloorMark> roomFoorMarks = new List<RoomFloorMark>();
        List<WallMark> wallMarks = new List<WallMark>();
        List<GaiaHouse> house = new List<GaiaHouse>();

        Stack<DrawingResult> stackDrawingReulst = new Stack<DrawingResult>();

        List<PropertyInfo> propertyInfos = new List<PropertyInfo>();
        Dictionary<Type, List<PropertyInfo>> mObjectPropertyInfos = new Dictionary<Type, List<PropertyInfo>>();
        Nullable<int> abcd = 0;






        IEnumerable<GaiaRoom> rooms2 = new List<GaiaRoom>();
        IEnumerable<GaiaWall> walls2 = new List<GaiaWall>();
        IEnumerable<GaiaPoint> points2 = new List<GaiaPoint>();
        IEnumerable<Comment> comments2 = new List<Comment>();
        IEnumerable<GaiaHouse> house2 = new List<GaiaHouse>();
        IEnumerable<DoubleFaceAttachment> doubleFaceAttachments2 = new List<DoubleFaceAttachment>();
        IEnumerable<RoomFloorMark> roomFoorMarks2 = new List<RoomFloorMark>();
        IEnumerable<WallMark> wallMarks2 = new List<WallMark>();

        

    }



}
