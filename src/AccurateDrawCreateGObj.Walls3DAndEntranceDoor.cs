/*
 * Builds and updates the Unity objects of a floor-plan editor. It creates 2D door sprites under
 * accurateDraw2DParent, the entrance door, 3D wall quads, and per-room ceiling and floor meshes,
 * and it also provides helpers that reset selection references, recolor guide lines and delete
 * objects by name. Geometry comes from drawing-engine types: wall X/Z plan coordinates become x/y
 * in the 2D parent's local space, and are divided by ShareMethods.exceptNum for 3D positions.
 * Existing objects are found again by names built from GUIDs ("_3D", "_3DCeil", "_3DFloor",
 * "WallMesh_A") and through the CHouse3D parent lists, so repeated calls rebuild meshes in place
 * instead of duplicating them. changeDoubleFaceAttachmentSize works on curTapObj and
 * curDoubleFaceAttachment, so both must be set before it is called.
 */
using UnityEngine;
using System.Collections;
using GaiaDrawingEnginee;
using System.Collections.Generic;
using GaiaDrawingEnginee.Attachment;


/// <summary>
/// 精确绘制平面户型时创建游戏体的类。
/// 包括创建墙、创建门等一系列在户型中以物体形式存在的物件的创建方法都在此类中。
/// 该类中的各方法参数都是绘制引擎中的物件属性类，
/// 因此在创建游戏体之前，一般需要通过绘制引擎先创建对应的物件属性类。
/// </summary>
public partial class AccurateDrawCreateGObj : MonoBehaviour {

    /// <summary>
    /// 变更双面附属物的尺寸
    /// </summary>
    /// <param name="attachment"></param>
    public void changeDoubleFaceAttachmentSize(DoubleFaceAttachment attachment)
    {
        //此处只对门的参数发生变化，而窗户不变化
        GameObject _windowGObj = curTapObj;
        // These defaults stay in place only when neither wall GUID passes the length test below.
        GaiaWall _curWall = null;
        bool _isLeft = true;
        Vector3 _closingfalngPoint = Vector3.zero;

        // A GUID counts as present only when it is longer than five characters. The front-face
        // wall is tested first, so an attachment that has both GUIDs is placed from its front
        // face.
        if (attachment.AttachedWallFaceGUID != null && attachment.AttachedWallFaceGUID.Length > 5)
        {
            _isLeft = true;
            _curWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(attachment.AttachedWallFaceGUID);
            // MoveTowards walks from the wall start toward its end by the stored offset and clamps
            // at the end point. For example, a wall from (0,0,0) to (400,0,0) with offset 150
            // gives (150,0,0), and offset 500 gives (400,0,0).
            _closingfalngPoint = Vector3.MoveTowards(_curWall.StartingPoint.ToVector3(), _curWall.EndingPoint.ToVector3(), attachment.OffsetOfFaceWallLineStartingPoint);
        }
        else if (attachment.AttachedWallBackGUID != null && attachment.AttachedWallBackGUID.Length > 5)
        {
            _isLeft = false;
            _curWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(attachment.AttachedWallBackGUID);
            _closingfalngPoint = Vector3.MoveTowards(_curWall.StartingPoint.ToVector3(), _curWall.EndingPoint.ToVector3(), attachment.OffsetOfBackWallLineStartingPoint);
        }

        //改变门的位置
        _windowGObj.transform.localPosition = new Vector3(_closingfalngPoint.x, _closingfalngPoint.z);

        // Plan positions live in X and Z of the wall points. They are taken as x and y because the
        // 2D view lies in the x-y plane.
        Vector2 _wallOneV2 = new Vector2(_curWall.StartingPoint.ToVector3().x, _curWall.StartingPoint.ToVector3().z);
        Vector2 _wallTwoV2 = new Vector2(_curWall.EndingPoint.ToVector3().x, _curWall.EndingPoint.ToVector3().z);
        float _lineAngle = 0f;
        // For the back face the endpoints are passed in reverse order, so the angle is measured
        // along the opposite wall direction and the sprite faces the other side.
        if (_isLeft)
        {
            _lineAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(_wallOneV2, _wallTwoV2);
        }
        else
        {
            _lineAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(_wallTwoV2, _wallOneV2);
        }
        // Only the z rotation is set, since the 2D sprite turns within the x-y plane.
        _windowGObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, _lineAngle));

        // Window-type attachments keep the position computed above and skip the back-face
        // correction.
        if (attachment.Type == AttachmentType.Window || curDoubleFaceAttachment.Type == AttachmentType.ClosingWindow || curDoubleFaceAttachment.Type == AttachmentType.BayWindow)
        {
            //如果是窗户，暂不进行处理
        }
        else
        {
            // For a back-face door the anchor child is temporarily moved to (0, Width), and its
            // world position is converted into the parent's local space. The door is moved there,
            // and then the child is set to (0, -Width). The position must be read before the door
            // moves, or the correction would be measured from the wrong place.
            if (!_isLeft)
            {
                //门的起始拖动点也会随着长宽的改变发生改变，同时还会连带门本身的位置也发生改变，故需要进行坐标矫正。
                //首先找到门的起始点
                GameObject _closingfalngPointGobj = ShareMethods.GetSubGameObjectBySubName(_windowGObj, "closingfalngpoint");

                // Width is the attachment's Specification.Width in the same units as the wall
                // coordinates.
                _closingfalngPointGobj.transform.localPosition = new Vector3(0f, attachment.Specification.Width, 0f);

                //然后求得正确的本地坐标
                Vector3 _accluateDraw2DParentLocalPos = current.accurateDraw2DParent.transform.InverseTransformPoint(_closingfalngPointGobj.transform.position);

                //将门的本地坐标修正
                _windowGObj.transform.localPosition = _accluateDraw2DParentLocalPos;

                // After the door has been shifted, the child goes to the opposite side of the
                // door's origin, matching the (0, -width) placement used by
                // changeEntranceDoorSize.
                _closingfalngPointGobj.transform.localPosition = new Vector3(0f, -attachment.Specification.Width, 0f);
            }
        }

        //改变碰撞盒子的尺寸
        _windowGObj.GetComponent<BoxCollider>().size = new Vector3(attachment.Specification.Length, attachment.Specification.Width, 5f);

        // The 2D room is redrawn before the 3D counterpart is rebuilt.
        current.RenderCurrentRoom(null);

        //因为只有墙壁才能触发门的改变，故在墙壁发生改变时需要重新生成对应的3D窗户
        GameObject _fangenObj = GameObject.Find(curDoubleFaceAttachment.GUID + "_3D");

        // The 3D object is found by the name GUID + "_3D". Only an existing one is destroyed and
        // recreated, so attachments never shown in 3D are not created here.
        if (_fangenObj != null)
        {
            // Unity defers Destroy to the end of the frame, so the old object still exists while
            // its replacement is built in this frame.
            GameObject.Destroy(_fangenObj);
            create3DDoubleFaceAttachment(curDoubleFaceAttachment);
        }
    }





    /// <summary>
    /// 创建2D版的门，主要根据墙体生成，使用三角函数实现。
    /// </summary>
    /// <param name="mouseWorldPos">鼠标的当前世界坐标</param>
    /// <param name="wall">对应墙体</param>
    public void create2DDoor(Vector3 mouseWorldPos, GaiaWall wall)
    {
        // _closingPoint receives the point on the wall that the door snaps to.
        Vector2 _closingPoint = Vector2.zero;
        bool _isAbuertWall = false;
        // The snap distance of 20 is in the parent's local units and is passed to
        // GetPointIsAdsorbsSegment.
        int _doorJudgeRadarDisance = 20;

        // The mouse position is converted into the 2D parent's local space so it can be compared
        // with wall plan coordinates.
        Vector3 doorPos = accurateDraw2DParent.transform.InverseTransformPoint(mouseWorldPos);
        Vector2 doorPosTemp = new Vector2(doorPos.x, doorPos.y);

        Vector2 _wallPos1 = new Vector2(wall.StartingPoint.ToVector3().x, wall.StartingPoint.ToVector3().z);
        Vector2 _wallPos2 = new Vector2(wall.EndingPoint.ToVector3().x, wall.EndingPoint.ToVector3().z);

        // The output point _closingPoint becomes the door position.
        DrawRoomScript.drawRoomScript.shareMathD.GetPointIsAdsorbsSegment(_wallPos1, _wallPos2, doorPosTemp, _doorJudgeRadarDisance, out _closingPoint, out _isAbuertWall);

        // The wall GUID is registered through SetHasRender before the door is added.
        SetHasRender(wall.GUID);
        // NGUITools.AddChild instantiates the prefab as a child of the 2D parent.
        GameObject doorObj = NGUITools.AddChild(accurateDraw2DParent, AccurateDrawDoorPrefab.gameObject);
        // The name is derived from the wall GUID, so doors created on the same wall share one
        // name.
        doorObj.name = wall.GUID + "_2DDoor";
        Vector3 _centerPointV3 = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(wall.StartingPoint.ToVector3(), wall.EndingPoint.ToVector3());
        // Assigning a Vector2 to localPosition sets z to 0.
        doorObj.transform.localPosition = _closingPoint;

        Vector2 _wallPos3 = new Vector2(wall.StartingPoint.ToVector3().x, wall.StartingPoint.ToVector3().z);
        Vector2 _wallPos4 = new Vector2(wall.EndingPoint.ToVector3().x, wall.EndingPoint.ToVector3().z);
        float _angleDir2D = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(_wallPos3, _wallPos4);
        // The 180 degrees added here flip the door relative to the wall direction.
        // changeDoubleFaceAttachmentSize instead uses the raw angle for the front face.
        doorObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, _angleDir2D + 180));
    }

    /// <summary>
    /// 临时创建一个门的效果,如果悬浮坐标在门的上方就不显示门，如果悬浮坐标在非门的上方就显示门
    /// </summary>
    /// <param name="fromV3"></param>
    /// <param name="toV3"></param>
    /// <returns></returns>
    public GameObject createTempDoor(Vector3 fromV3, Vector3 toV3)
    {
        //得到两点所在直线的中心点
        Vector3 _centerPointV3 = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(fromV3, toV3);
        //得到从鼠标点击到该点的直线所形成的平行线与Y轴之间的夹角（单位为度）
        float _angleDir2D = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(fromV3, toV3);

        // fromV3 and toV3 are used with their x and y components, so callers pass points already
        // in the 2D parent's space, not X/Z plan points.
        GameObject doorObj = NGUITools.AddChild(accurateDraw2DParent, AccurateDrawDoorPrefab.gameObject);
        // z is forced to 0 so the preview stays in the sprite plane.
        doorObj.transform.localPosition = new Vector3(_centerPointV3.x, _centerPointV3.y, 0f);
        doorObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, _angleDir2D));

        // The preview is unnamed and not registered anywhere, so removing it is up to the caller
        // that keeps this reference.
        return doorObj;
    }
    /// <summary>
    /// 创建入户门
    /// </summary>
    /// <returns></returns>
    public GameObject createEntranceDoor()
    {
        //创建入户门
        isCreateEnterDoor = true;

        // isCreateEnterDoor is set before the object exists, marking that an entrance door is
        // being created.
        GameObject doorObj = NGUITools.AddChild(accurateDraw2DParent, AccurateDrawDoorPrefab.gameObject);  //门
        // The entrance door starts at a fixed point 300 units below the parent origin, with no
        // rotation.
        doorObj.transform.localPosition = new Vector3(0, -300, 0);
        doorObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
        // The fixed name "EntranceDoor" makes it reachable by name lookups.
        doorObj.name = "EntranceDoor";
        // Automatic collider resizing is turned off so the widget does not overwrite the collider
        // size set on the next lines.
        doorObj.GetComponent<UISprite>().GetComponent<UIWidget>().autoResizeBoxCollider = false;
        BoxCollider _entranceDoorBoxCollider = doorObj.GetComponent<BoxCollider>();
        // The collider becomes 85 by 101 with zero depth; 101 is the same height that
        // changeEntranceDoorSize keeps for door colliders.
        _entranceDoorBoxCollider.size = new Vector3(0.085f * 1000, 0.101f * 1000, 0);
        return doorObj;
    }
    /// <summary>
    /// 重置当前文字碰撞盒子
    /// </summary>
    /// <param name="curComment"></param>
    /// <returns></returns>
    public IEnumerator refreshCurTapCommentContent(Comment curComment)
    {
        // This is a coroutine, so it must be started with StartCoroutine; it edits the label on
        // weldefenGObj.
        GameObject commentInput = DrawRoomScript.drawRoomScript.weldefenGObj;
        commentInput.GetComponent<UILabel>().text = curComment.Content;
        // The collider is resized one frame step later so it uses the label height after the new
        // text has been applied.
        yield return new WaitForEndOfFrame();
        // The width stays fixed at 200, and the label height is truncated to an int for the
        // collider.
        commentInput.GetComponent<BoxCollider>().size = new Vector3(200, (int)commentInput.GetComponent<UILabel>().GetComponent<UIWidget>().height, 0);
    }
    /// <summary>
    /// 变更入户的尺寸
    /// </summary>
    /// <param name="entranceDoorGObj"></param>
    /// <param name="length"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    public void changeEntranceDoorSize(GameObject entranceDoorGObj, int length, int width, int height)
    {
        // A null object leaves everything unchanged.
        if (entranceDoorGObj == null)
        {
            return;
        }

        //设置门尺寸
        entranceDoorGObj.GetComponent<UISprite>().GetComponent<UIWidget>().width = length;

        //设置门墙面碰撞尺寸
        if (entranceDoorGObj.GetComponent<DoubleFaceAttachmentData>() != null && entranceDoorGObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment != null
            && entranceDoorGObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment.Type == AttachmentType.Door)
        {
            // Door attachments get a length by 101 by 5 collider, matching the entrance door's
            // height.
            entranceDoorGObj.GetComponent<BoxCollider>().size = new Vector3(length, 101, 5f);
        }
        else if (entranceDoorGObj.GetComponent<DoubleFaceAttachmentData>() != null && entranceDoorGObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment != null
            && entranceDoorGObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment.Type != AttachmentType.Door)
        {
            // For non-door attachments the sprite height follows width, and the collider is not
            // touched.
            entranceDoorGObj.GetComponent<UISprite>().GetComponent<UIWidget>().height = width;
        }
        else
        {
            // Objects without attachment data, such as the entrance door, are treated like doors.
            entranceDoorGObj.GetComponent<BoxCollider>().size = new Vector3(length, 101, 5f);
        }

        // Each marker child is optional and is moved only if found. leftpoint and rightpoint sit
        // at plus and minus length/2 with integer division, so length 91 gives 45 and -45.
        if (ShareMethods.GetSubGameObjectBySubName(entranceDoorGObj, "rightpoint") != null)
        {
            ShareMethods.GetSubGameObjectBySubName(entranceDoorGObj, "rightpoint").transform.localPosition = new Vector3(length / 2, 0, 0);
        }

        if (ShareMethods.GetSubGameObjectBySubName(entranceDoorGObj, "leftpoint") != null)
        {
            ShareMethods.GetSubGameObjectBySubName(entranceDoorGObj, "leftpoint").transform.localPosition = new Vector3(-length / 2, 0, 0);
        }
        if (ShareMethods.GetSubGameObjectBySubName(entranceDoorGObj, "closingfalngpoint") != null)
        {
            // The anchor child sits width units below the door origin.
            ShareMethods.GetSubGameObjectBySubName(entranceDoorGObj, "closingfalngpoint").transform.localPosition = new Vector3(0, -width, 0);
        }
    }
    /// <summary>
    /// 变更入户门的旋转角度
    /// </summary>
    /// <param name="entranceDoorGObj"></param>
    /// <param name="angle"></param>
    public void changeEntranceDoorAngle(GameObject entranceDoorGObj, int angle)
    {
        // The angle is in degrees about z and replaces any previous rotation.
        entranceDoorGObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, angle));
    }

    /// <summary>
    /// 创建3D墙
    /// </summary>
    /// <param name="wall"></param>
    public void Create3DWall(GaiaWall wall)
    {
        // A null wall or a degenerate one (endpoints under 0.001 apart) produces no 3D object.
        if (wall == null)
        {
            return;
        }

        if (Vector3.Distance(wall.StartingPoint.ToVector3(), wall.EndingPoint.ToVector3()) < 0.001f)
        {
            return;
        }

        ShareMethods.shareMethods.AddLogStrMessage("Create3DWall start");

        GameObject _3DWallGObj = null;
        RoomDto _myRoomDto = null;

        if (wall != null)
        {
            // An existing 3D parent is looked up by wall GUID, and the room data supplies the wall
            // height.
            _3DWallGObj = ShareMethods.GetWall3DGObjByWallGUID(wall.GUID);
            _myRoomDto = ShareMethods.GetRoomDtoDataByGUID(wall.Room.GUID);
        }

        bool _is3DWallGObjExit = false;
        GameObject _wallMeshObj = null;
        int _wallLayerValueTemp = 0;

        // On reuse, the child "WallMesh_A" is kept so its components survive. Children whose names
        // have fewer than 20 characters are destroyed, and longer-named children are kept. The
        // loop runs from the last child to the first.
        if (_3DWallGObj != null)
        {
            _is3DWallGObjExit = true;
            for (int i = _3DWallGObj.transform.childCount - 1; i >= 0; i--)
            {
                GameObject _childGObj = _3DWallGObj.transform.GetChild(i).gameObject;
                if (_childGObj.name == "WallMesh_A")
                {
                    _wallMeshObj = _childGObj;
                    _wallLayerValueTemp = _wallMeshObj.layer;
                }
                else if (_childGObj.name.Length < 20)
                {
                    Destroy(_childGObj);
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("Create3DWall 1111");

        if (_wallMeshObj != null)
        {//当前如果已经存在3D墙体mesh的话,则储存当前最高点
            float _wallMeshPoint;
            MeshFilter _wallmf = _wallMeshObj.GetComponent<MeshFilter>();
            _wallMeshPoint = _wallmf.mesh.bounds.max.y;
        }

        // Only a newly created parent is added to CHouse3D.all3DWallParent, so reuse does not
        // register it twice.
        if (!_is3DWallGObjExit)
        {//如果不存在,则新建墙体
            _3DWallGObj = new GameObject();
            CHouse3D.all3DWallParent.Add(_3DWallGObj);
        }

        _3DWallGObj.name = wall.GUID;
        _3DWallGObj.tag = "WallParent";
        // The parent is reset to the origin because the mesh vertices below are already in
        // world-scale plan positions.
        _3DWallGObj.transform.localPosition = new Vector3(0, 0, 0);

        // The quad corners are 0 = start top, 1 = end top, 2 = end bottom, 3 = start bottom. The
        // top is at room height and the bottom at 0, with plan X/Z divided by exceptNum.
        Vector3[] _wallMeshMarkers = new Vector3[4];
        _wallMeshMarkers[0] = new Vector3(wall.StartingPoint.X / ShareMethods.exceptNum, ShareMethods.returnRoomHeight(_myRoomDto), wall.StartingPoint.Z / ShareMethods.exceptNum);
        _wallMeshMarkers[1] = new Vector3(wall.EndingPoint.X / ShareMethods.exceptNum, ShareMethods.returnRoomHeight(_myRoomDto), wall.EndingPoint.Z / ShareMethods.exceptNum);
        _wallMeshMarkers[2] = new Vector3(wall.EndingPoint.X / ShareMethods.exceptNum, 0f, wall.EndingPoint.Z / ShareMethods.exceptNum);
        _wallMeshMarkers[3] = new Vector3(wall.StartingPoint.X / ShareMethods.exceptNum, 0f, wall.StartingPoint.Z / ShareMethods.exceptNum);

        ShareMethods.shareMethods.AddLogStrMessage("Create3DWall 2222");

        if (_wallMeshObj == null)
        {//如果不存在,则新建墙体
            _wallMeshObj = new GameObject();
        }
        _wallMeshObj.name = "WallMesh_A";
        _wallMeshObj.tag = "Wall";
        // The mesh object is always put on layer 12, whatever layer it had before.
        _wallMeshObj.layer = 12;
        // The mesh object is parented after naming, so a reused or new mesh ends up under this
        // wall's parent.
        _wallMeshObj.transform.parent = _3DWallGObj.transform;

        MeshFilter _meshFilter = null;

        if (_wallMeshObj.GetComponent<MeshFilter>() != null)
        {
            _meshFilter = _wallMeshObj.GetComponent<MeshFilter>();
        }
        else
        {
            _meshFilter = _wallMeshObj.AddComponent<MeshFilter>();
        }

        // A material is assigned only when the renderer is first added, so a rebuilt wall keeps
        // any material applied since.
        if (_wallMeshObj.GetComponent<MeshRenderer>() == null)
        {
            _wallMeshObj.AddComponent<MeshRenderer>();
            _wallMeshObj.GetComponent<Renderer>().material = GlobalObject.defWallColorMat;
        }

        ShareMethods.shareMethods.AddLogStrMessage("Create3DWall 3333");

        Vector3[] _verticesV3 = new Vector3[_wallMeshMarkers.Length];
        Vector2[] _vertices2D = new Vector2[_wallMeshMarkers.Length];
        Vector2[] _uvV2 = new Vector2[_wallMeshMarkers.Length];
        // Two triangles split the quad along the diagonal from corner 0 (start top) to corner 2
        // (end bottom). Their winding decides which side of the wall faces outward.
        int[] _triangles = new int[] { 0, 1, 2, 0, 2, 3 };

        for (int i = 0; i < _verticesV3.Length; i++)
        {
            _verticesV3[i].x = _wallMeshMarkers[i].x;
            _verticesV3[i].y = _wallMeshMarkers[i].y;
            _verticesV3[i].z = _wallMeshMarkers[i].z;

            _vertices2D[i] = new Vector2(_wallMeshMarkers[i].x, _wallMeshMarkers[i].z);
        }

        // The texture is stretched once over the whole wall, from (0,0) at start bottom to (1,1)
        // at end top, regardless of wall length.
        _uvV2[3] = new Vector2(0f, 0f);
        _uvV2[2] = new Vector2(1, 0f);
        _uvV2[1] = new Vector2(1, 1);
        _uvV2[0] = new Vector2(0, 1);

        _meshFilter.mesh = ShareMethods.DrawMesh(_verticesV3, _uvV2, _triangles);

        // All existing mesh colliders are removed so that the collider added below is built from
        // the new mesh.
        if (_wallMeshObj.GetComponent<MeshCollider>() != null)
        {
            MeshCollider[] mc = _wallMeshObj.GetComponents<MeshCollider>();
            foreach (MeshCollider i in mc)
            {
                Destroy(i);
            }
        }

        Vector2 wallpoint1 = new Vector2(wall.StartingPoint.X, wall.StartingPoint.Z);
        Vector2 wallpoint2 = new Vector2(wall.EndingPoint.X, wall.EndingPoint.Z);
        float wallLenght = Vector2.Distance(wallpoint1, wallpoint2);

        // The length here uses raw X/Z, and a collider is added only for a non-zero length.
        if (wallLenght > 0f)
        {
            _wallMeshObj.AddComponent<MeshCollider>();
        }

        ShareMethods.shareMethods.AddLogStrMessage("Create3DWall 444");

        // Arc walls get their curved mesh from Create3DArcWall plus the TiJiaoXian/DingXian lines.
        // Straight walls also rebuild the window and door wall mesh and call RefulshYaoXian.
        if (wall.isArcWall)
        {
            Create3DArcWall(wall, _3DWallGObj);
            RoomWallDto _myWallDto = ShareMethods.GetWallDataByGUID(wall.GUID);
            if (_myWallDto != null)
            {
                CHouse3D.cHouse3D.CreateTiJiaoXianAndDingXianByData(_myWallDto, _3DWallGObj);
            }
            
        }
        else
        {
            RoomWallDto _myWallDto = ShareMethods.GetWallDataByGUID(wall.GUID);
            if (_myWallDto != null)
            {
                CHouse3D.cHouse3D.CreateTiJiaoXianAndDingXianByData(_myWallDto, _3DWallGObj);
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_myWallDto);
                DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(_myWallDto, true);
            }
        }
       
        ShareMethods.shareMethods.AddLogStrMessage("Create3DWall end");
    }


    private void Create3DArcWall(GaiaWall _wall, GameObject _3DWallGObj)
    {
        // The wall's unityArcPoints and the existing parent are handed to DrawCastingMeshWithAB,
        // which draws the curved wall.
        _3DWallGObj = DrawCastingBase.drawCastingBase.DrawCastingMeshWithAB(_wall, _3DWallGObj, _wall.unityArcPoints);
    }

    /// <summary>
    /// 创建添加3D版户型天地板
    /// </summary>
    /// <param name="_gaiaRoom"></param>
    public void Create3DCeilAndFloor(GaiaRoom _gaiaRoom, bool isDiBan)
    {
        // The room outline is built in the order GetWalls returns the walls.
        List<Vector2> _instNodes = new List<Vector2>();
        RoomDto _roomDto = ShareMethods.GetRoomDtoDataByGUID(_gaiaRoom.GUID);

        //最终找到的墙点生成room的轮廓线
        foreach (GaiaWall _wall in _gaiaRoom.GetWalls())
        {
            // Each wall contributes its start point scaled by exceptNum, so a closed chain of
            // walls yields each corner once.
            _instNodes.Add(new Vector2(_wall.StartingPoint.X / ShareMethods.exceptNum, _wall.StartingPoint.Z / ShareMethods.exceptNum));

            // Arc walls also add their interior arc points, indices 1 to Count-2; for example, 5
            // arc points add 3 nodes. These points are read from x and y, not z.
            if (_wall.isArcWall && _wall.unityArcPoints != null && _wall.unityArcPoints.Count > 0)
            {
                for (int k = 1; k < _wall.unityArcPoints.Count - 1; k++)
                {
                    Vector3 _arcPoint = _wall.unityArcPoints[k];
                    _instNodes.Add(new Vector2(_arcPoint.x / ShareMethods.exceptNum, _arcPoint.y / ShareMethods.exceptNum));
                }
            }
        }

        bool _isCeilExit = false;
        GameObject _ceilObj = null;
        // The ceiling is found by name in all3DCeilingParent, and destroyed (null) entries are
        // skipped.
        foreach (GameObject _ceilGObj in CHouse3D.all3DCeilingParent)
        {
            if (_ceilGObj != null && _ceilGObj.name == _gaiaRoom.GUID + "_3DCeil")
            {
                _isCeilExit = true;
                _ceilObj = _ceilGObj;
                break;
            }
        }

        if (!_isCeilExit)
        {
            _ceilObj = new GameObject();
        }

        _ceilObj.name = _gaiaRoom.GUID + "_3DCeil";
        _ceilObj.tag = "Celling";

        // Components and the default material are added only to a new ceiling.
        if (!_isCeilExit)
        {
            _ceilObj.AddComponent<MeshFilter>();
            _ceilObj.AddComponent<MeshRenderer>();
            _ceilObj.GetComponent<Renderer>().material = GlobalObject.defFloorColorMat;
        }

        ShareMethods.shareMethods.AddLogStrMessage("Create3DCeilAndFloor RefreshFloor");

        // RefreshFloor builds the outline mesh on the object.
        ShareMethods.RefreshFloor(_ceilObj, _instNodes, true);

        // Old colliders are removed before a fresh one is added from the rebuilt mesh.
        if (_ceilObj.GetComponent<MeshCollider>() != null)
        {
            MeshCollider[] mc = _ceilObj.GetComponents<MeshCollider>();
            foreach (MeshCollider i in mc)
            {
                Destroy(i);
            }
        }

        MeshCollider _ceilMeshCollider = _ceilObj.AddComponent<MeshCollider>();

        // The ceiling uses the same upward mesh as the floor. It is lifted to room height and
        // mirrored with a -1 y scale so it is flipped upside down.
        _ceilObj.transform.localPosition = new Vector3(0, ShareMethods.returnRoomHeight(_roomDto), 0);
        _ceilObj.transform.localScale = new Vector3(1, -1, 1);

        if (!_isCeilExit)
        {
            // Only a new ceiling is registered, which keeps the name lookup above from finding
            // duplicates.
            CHouse3D.all3DCeilingParent.Add(_ceilObj);
        }

        ShareMethods.shareMethods.AddLogStrMessage("Create3DCeilAndFloor createfloor");

        bool _isFloorExit = false;
        GameObject _floorObj = null;
        foreach (GameObject _floorGObj in CHouse3D.all3DFloorParent)
        {
            if (_floorGObj != null && _floorGObj.name == _gaiaRoom.GUID + "_3DFloor")
            {
                _isFloorExit = true;
                _floorObj = _floorGObj;
                break;
            }
        }

        if (!_isFloorExit)
        {
            _floorObj = new GameObject();
        }

        _floorObj.name = _gaiaRoom.GUID + "_3DFloor";
        _floorObj.tag = "Floor";

        if (!_isFloorExit)
        {
            _floorObj.AddComponent<MeshFilter>();
            _floorObj.AddComponent<MeshRenderer>();
            // A new floor uses defFloorColorMat when the room is not set and ProviderType is 2,
            // and defWallMat otherwise.
            if (!_gaiaRoom.roomIsSetted() && ShareMethods.currentProgramData.ProviderType == 2)
            {
                _floorObj.GetComponent<Renderer>().material = GlobalObject.defFloorColorMat;
            }
            else
            {
                _floorObj.GetComponent<Renderer>().material = GlobalObject.defWallMat;
            }
        }

        ShareMethods.RefreshFloor(_floorObj, _instNodes, true);

        // Only an existing floor with a textured material, and not a carpet, has its tiling
        // recalculated.
        if (_isFloorExit && _floorObj.GetComponent<Renderer>().material.mainTexture != null && !isDiBan)
        {
            // floorTextureID must parse as an int; only IDs above newDizhuanID use the tile size.
            if (int.Parse(_roomDto.floorTextureID) > ShareMethods.newDizhuanID)
            {
                float texWidth = 600;
                float texHeight = 600;
                // TexSize has the form "width_height", for example "800_400" giving 800 by 400.
                // Any other form keeps the 600 by 600 default.
                if (_roomDto.FloorTex.TexSize != string.Empty && _roomDto.FloorTex.TexSize != null)
                {
                    if (_roomDto.FloorTex.TexSize.Split('_').Length == 2)
                    {
                        texWidth = float.Parse(_roomDto.FloorTex.TexSize.Split('_')[0]);
                        texHeight = float.Parse(_roomDto.FloorTex.TexSize.Split('_')[1]);
                    }
                }

                ShareMethods.Refresh3DFloorMesh(_floorObj, texWidth, texHeight, DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram);
            }
        }

        if (isDiBan)
        {//地毯的情况把尺寸设置大点，不然看不太清
            // Carpets use defFloorUVScale on both axes, passing true as the last argument.
            ShareMethods.Refresh3DFloorMesh(_floorObj, ShareMethods.defFloorUVScale, ShareMethods.defFloorUVScale, true);
        }

        // The ceiling received a MeshCollider above, so this test passes and the floor's old
        // colliders are removed before a new one is added.
        if (_ceilObj.GetComponent<MeshCollider>() != null)
        {
            MeshCollider[] mc = _floorObj.GetComponents<MeshCollider>();
            foreach (MeshCollider i in mc)
            {
                Destroy(i);
            }
        }

        MeshCollider _floorMeshCollider = _floorObj.AddComponent<MeshCollider>();

        // The floor stays at the origin with unit scale, unlike the raised and mirrored ceiling.
        _floorObj.transform.localPosition = new Vector3(0, 0, 0);
        _floorObj.transform.localScale = new Vector3(1, 1, 1);

        if (!_isFloorExit)
        {
            CHouse3D.all3DFloorParent.Add(_floorObj);
        }

        //创建天花板以及地板的碰撞数据
        WallMeshInfo _ceilMeshInfo = _ceilObj.GetComponent<WallMeshInfo>();
        // WallMeshInfo is added if missing, otherwise its points are cleared; no points are added
        // here.
        if (_ceilMeshInfo == null)
        {
            _ceilMeshInfo = _ceilObj.AddComponent<WallMeshInfo>();
        }
        else
        {
            _ceilMeshInfo.points.Clear();
        }

        //创建天花板以及地板的碰撞数据
        WallMeshInfo _floorMeshInfo = _floorObj.GetComponent<WallMeshInfo>();
        // The floor gets the same WallMeshInfo handling as the ceiling.
        if (_floorMeshInfo == null)
        {
            _floorMeshInfo = _floorObj.AddComponent<WallMeshInfo>();
        }
        else
        {
            _floorMeshInfo.points.Clear();
        }
    }


    /// <summary>
    /// 清除当前所有标识链接的物标数据
    /// </summary>
    public void clearCurMarkData()
    {
        // Only the references are cleared; the objects themselves are not destroyed.
        curTapObj = null;
        cur3DDragMarkObj = null;
        curfloorMark = null;
        curWallMark = null;
        curBeam = null;
    }


    /// <summary>
    /// 删除双面附属物起始拖动点
    /// </summary>
    public void deleteDoubleFaceAttachmentBeginPoint()
    {
        // Every room, wall and double-face attachment is visited, and each attachment object is
        // found by its GUID with GameObject.Find, which returns only active objects.
        foreach (GaiaRoom r in drawingEnginee.Result.DataContext.GetRooms())
        {
            if (r != null)
            {
                List<GaiaWall> walls = r.GetWalls();
                foreach (GaiaWall _wall in walls)
                {
                    List<DoubleFaceAttachment> fagens = _wall.GetDoubleFaceAttachments();
                    if (fagens != null && fagens.Count > 0)
                    {
                        foreach (DoubleFaceAttachment _windowTemp in fagens)
                        {
                            GameObject _windowGObj = GameObject.Find(_windowTemp.GUID);
                            GameObject _leftGObj = ShareMethods.GetSubGameObjectBySubName(_windowGObj, "leftpoint");
                            GameObject _beginObj = ShareMethods.GetSubGameObjectBySubName(_leftGObj, "BeginPoint");
                            if (_beginObj != null)
                            {
                                // The "BeginPoint" child under "leftpoint" is hidden, not
                                // destroyed.
                                _beginObj.SetActive(false);
                            }
                            // clearEntranceDoor runs once per attachment visited inside the loop.
                            AccurateDrawRoom.current.clearEntranceDoor();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 设置参照线为绿色
    /// </summary>
    public void LineGreen()
    {
        // All guide lines are reset to the default color first, so at most one line ends up green.
        Color _greenColor = new Color(0, 255, 0);
        Color _defaultColor = new Color(255, 255, 255);

        //全部恢复默认颜色
        MarkingLine1.GetComponent<UITexture>().color = _defaultColor;
        MarkingLine2.GetComponent<UITexture>().color = _defaultColor;
        MarkingLine3.GetComponent<UITexture>().color = _defaultColor;
        MarkingLine4.GetComponent<UITexture>().color = _defaultColor;
        DoorMarkingLine1.GetComponent<UISprite>().color = _defaultColor;
        DoorMarkingLine2.GetComponent<UISprite>().color = _defaultColor;

        //将其中一个设为指定颜色
        if (AccurateDrawShareMathods.current.LineGreen != null)
        {
            // The highlighted line may carry either a UITexture or a UISprite, and the UITexture
            // is checked first.
            if (AccurateDrawShareMathods.current.LineGreen.GetComponent<UITexture>() != null)
            {
                AccurateDrawShareMathods.current.LineGreen.GetComponent<UITexture>().color = _greenColor;
            }
            else
            {
                AccurateDrawShareMathods.current.LineGreen.GetComponent<UISprite>().color = _greenColor;
            }
        }

    }
    /// <summary>
    /// 设置3D参照线为绿色
    /// </summary>
    public void my3DlineGreen(GameObject line)
    {
        //全部变为白色
        Marking3DLineLeft.transform.Find("Marking3DLine").gameObject.GetComponent<Renderer>().material = my3DMarkLinebai;
        // Each marker is expected to have a child named "Marking3DLine". The reset runs before the
        // highlight, so the passed line ends green even when it is one of the four markers.
        Marking3DLineRight.transform.Find("Marking3DLine").gameObject.GetComponent<Renderer>().material = my3DMarkLinebai;
        Marking3DLineUp.transform.Find("Marking3DLine").gameObject.GetComponent<Renderer>().material = my3DMarkLinebai;
        Marking3DLineDown.transform.Find("Marking3DLine").gameObject.GetComponent<Renderer>().material = my3DMarkLinebai;
        //变为绿色
        line.transform.Find("Marking3DLine").gameObject.GetComponent<Renderer>().material = my3DMarkLineGreen;
    }
    /// <summary>
    /// 删除指定的物体
    /// </summary>
    /// <param name="name"></param>
    public void deleteGobj(string name)
    {
        // GameObject.Find searches by name and returns only active objects.
        GameObject nameGobj = GameObject.Find(name);

        if (nameGobj != null)
        {
            // When the object has a parent, that parent's name is used as a wall GUID to find the
            // wall's 3D object.
            if (nameGobj.transform.parent != null)
            {
                RoomWallDto _dto = ShareMethods.GetWallDataByGUID(nameGobj.transform.parent.name);
                GameObject _wall3dObj = ShareMethods.GetWall3DGObj(_dto);
                if (_wall3dObj != null)
                {
                    for (int i = 0; i < _wall3dObj.transform.childCount; i++)
                    {
                        GameObject _childObj = _wall3dObj.transform.GetChild(i).gameObject;
                        // The match uses Contains, so deleting "D1" also removes children named
                        // "D10" or "D1_3D".
                        if (_childObj != null && _childObj.name.Contains(name))
                        {
                            // Each removed name is unregistered through RemoveHasRender before its
                            // object is destroyed.
                            RemoveHasRender(_childObj.name);
                            Destroy(_childObj);
                        }
                    }
                }
            }

            RemoveHasRender(nameGobj.name);
            Destroy(nameGobj);

            // nameGobj.name can still be read because Destroy takes effect only at the end of the
            // frame. The "_3D" counterpart is then removed the same way.
            GameObject gameObject3D = GameObject.Find(nameGobj.name + "_3D");

            if (gameObject3D != null)
            {
                RemoveHasRender(gameObject3D.name);
                Destroy(gameObject3D);
            }
        }
    }
}
