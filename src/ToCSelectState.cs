/*
 * Makes the object selected in the 3D view pulse through shades of grey, and restores it when the
 * selection moves or clears. While ShareMethods.is3D is set, FixedUpdate reads
 * DrawWallSizeInfo.current.currentObj on each physics step. On a new selection it first restores
 * the previously recorded object, then records the new one and advances the pulse. num and isAdd
 * are shared by the 3D and 2D colour routines, so the grey level is one running counter, not one
 * per object. Floors, walls and ceilings get their material colour set, while furniture and lights
 * are matched but left unchanged.
 */
using GaiaDrawingEnginee;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 选中状态展示
/// </summary>
public class ToCSelectState : MonoBehaviour
{
    
    /// <summary>
    /// Set in Awake to the latest instance. Awake runs before any Start, so other scripts can
    /// already read current in their own Start.
    /// </summary>
    public static ToCSelectState current;

    [HideInInspector]
    public GameObject Producte;

    private Color oldColor = Color.white;
    private Color white = new Color(1f, 1f, 1f);
    /// <summary>
    /// Grey level on a 0 to 255 scale, moved by fixNum on each pulse step, starting at the low end
    /// of the cycle.
    /// </summary>
    private int num = 150;
    private int fixNum = 10;
    /// <summary>
    /// Direction of the pulse: true while num climbs, false while it falls.
    /// </summary>
    private bool isAdd = true;

    /// <summary>
    /// The object whose colour was changed and must be restored. It is null once restored.
    /// </summary>
    private GameObject lastGObj;
    /// <summary>
    /// Set when a selection starts pulsing, so that losing the selection triggers a restore.
    /// </summary>
    private bool isBeginChangeColor;

    void Start()
    {
        
    }

    void Awake()
    {
        current = this;
    }

    /// <summary>
    /// Running on the physics step fixes the pulse speed. At 10 per step, one cycle from 140 up to
    /// 260 and back takes 24 steps.
    /// </summary>
    void FixedUpdate()
    {
        if (ShareMethods.is3D)
        {
            if (DrawWallSizeInfo.current.currentObj != null)
            {
                // Comparing with lastGObj restores the old object only when the selection changes.
                // Keeping the same selection just keeps it pulsing.
                if (DrawWallSizeInfo.current.currentObj != lastGObj)
                {
                    //如果当前选中的物体不是变色记录的物体，则恢复被记录的物体的颜色
                    recoveryChangeColorGObj();
                }
                isBeginChangeColor = true;
                recordChangeColorGObj();
                changeSpriteIs3D();
            }
            else
            {
                // recoveryChangeColorGObj sets lastGObj to null, so with nothing selected the
                // first step restores and later steps do nothing.
                if (isBeginChangeColor)
                {
                    recoveryChangeColorGObj();
                }
            }
        }
    }
    /// <summary>
    /// 记录要变色的物体
    /// </summary>
    private void recordChangeColorGObj()
    {
        lastGObj = DrawWallSizeInfo.current.currentObj;
        if (DrawWallSizeInfo.current.currentObj.CompareTag("Wall"))
        {
            oldColor = DrawWallSizeInfo.current.currentObj.gameObject.GetComponent<MeshRenderer>().material.color;
        }
        else if (DrawWallSizeInfo.current.currentObj.CompareTag("Celling"))
        {
            oldColor = DrawWallSizeInfo.current.currentObj.gameObject.GetComponent<MeshRenderer>().material.color;
        }
        else if (DrawWallSizeInfo.current.currentObj.CompareTag("Floor"))
        {
            oldColor = DrawWallSizeInfo.current.currentObj.gameObject.GetComponent<MeshRenderer>().material.color;
        }
        else
        {
            oldColor = Color.white;
        }
        oldColor = Color.white;
    }
    /// <summary>
    /// 恢复被记录的物体的颜色
    /// </summary>
    private void recoveryChangeColorGObj()
    {
        // Needs a MeshRenderer on the recorded object. Without one, lastGObj stays set and the
        // next call tries again.
        if (lastGObj != null && lastGObj.GetComponent<MeshRenderer>() != null)
        {
            // Objects tagged CeilingPartition or CeilingPartitionFloor keep their current colour
            // but are still dropped from the record below.
            if (!lastGObj.CompareTag("CeilingPartition") && !lastGObj.CompareTag("CeilingPartitionFloor"))
            {
                lastGObj.GetComponent<MeshRenderer>().material.color = oldColor;
            }
            lastGObj = null;
        }
    }
    /// <summary>
    /// 2D模式下变成黑白
    /// </summary>
    private void changeSpriteIs2D()
    {
        //变化量的计算
        if (isAdd)
        {
            // Same pulse step as the 3D routine, applied to the shared num and isAdd.
            num = num + fixNum;
        }
        else
        {
            num = num - fixNum;
        }
        //use fixed Num
        Color heibai = new Color((num / 255f), (num / 255f), (num / 255f));
        // Branches on the tag of the object selected in the 2D drawing. Each branch greys only the
        // sprites or textures it finds under that object by child name.
        if (DrawLineTo2D.current.currentDrawLine2DProductObj.tag == "Door")
        {
            GameObject tuilaMenGameObj = ShareMethods.GetSubGameObjectBySubName(DrawLineTo2D.current.currentDrawLine2DProductObj, "TuiLaMen");
            GameObject leftMenBanGameObj = ShareMethods.GetSubGameObjectBySubName(DrawLineTo2D.current.currentDrawLine2DProductObj, "LeftMenBan");
            GameObject rightMenBanGameObj = ShareMethods.GetSubGameObjectBySubName(DrawLineTo2D.current.currentDrawLine2DProductObj, "RightMenBan");
            GameObject menBanGameObj = ShareMethods.GetSubGameObjectBySubName(DrawLineTo2D.current.currentDrawLine2DProductObj, "MenBan");
            GameObject menKuangGameObj = ShareMethods.GetSubGameObjectBySubName(DrawLineTo2D.current.currentDrawLine2DProductObj, "MenKuang");
            GameObject menGameObj = ShareMethods.GetSubGameObjectBySubName(DrawLineTo2D.current.currentDrawLine2DProductObj, "Men");
            // A door may have a single MenBan or a LeftMenBan and RightMenBan pair. Each layout is
            // greyed only if all its parts are present, and TuiLaMen is greyed on its own.
            if (menGameObj != null && menKuangGameObj != null && menBanGameObj != null)
            {
                menGameObj.GetComponent<UISprite>().color = heibai;
                menKuangGameObj.GetComponent<UISprite>().color = heibai;
                menBanGameObj.GetComponent<UISprite>().color = heibai;
            }
            if (menGameObj != null && menKuangGameObj != null && leftMenBanGameObj != null && rightMenBanGameObj != null)
            {
                menGameObj.GetComponent<UISprite>().color = heibai;
                menKuangGameObj.GetComponent<UISprite>().color = heibai;
                leftMenBanGameObj.GetComponent<UISprite>().color = heibai;
                rightMenBanGameObj.GetComponent<UISprite>().color = heibai;
            }

            if (tuilaMenGameObj != null)
            {
                tuilaMenGameObj.GetComponent<UISprite>().color = heibai;
            }
        }
        else if (DrawLineTo2D.current.currentDrawLine2DProductObj.tag == "Floor")
        {
            RoomDto dto = ShareMethods.GetRoomDtoDataByGUID(DrawLineTo2D.current.currentDrawLine2DProductObj.name);
            if (dto != null)
            {
                // A floor whose texture ID is null or "0" is left untouched, and its walls are not
                // greyed either.
                if (dto.floorTextureID == null || dto.floorTextureID == "0")
                {
                    return;
                }
            }
            // The floor object's name is used as the room GUID. Every room whose GUID is contained
            // in that name has all its walls and wall end points greyed, and the last such room
            // becomes ShareMethods.currentClickRoomGUID.
            DrawLineTo2D.current.currentDrawLine2DProductObj.GetComponent<MeshRenderer>().material.color = heibai;
            //通过房间查询出墙面变黑白,由于墙是对象池生成的重用对象
            string guid = DrawLineTo2D.current.currentDrawLine2DProductObj.name;
            List<GaiaRoom> gaiaRooms = AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms;
            if (gaiaRooms != null && gaiaRooms.Count > 0)
            {
                //房间
                foreach (GaiaRoom room in gaiaRooms)
                {
                    if (guid.Contains(room.GUID))
                    {
                        //找到房间对应的墙
                        ShareMethods.currentClickRoomGUID = room.GUID;
                        List<GaiaWall> wallsOfRoom = room.GetWalls();
                        foreach (GaiaWall walls in wallsOfRoom)
                        {
                            //墙
                            GameObject wallGameObject = AccurateDrawShareMathods.current.get2DWallGObjByName(walls.GUID);
                            wallGameObject.transform.GetComponent<UITexture>().color = heibai;

                            #region 1。7设置起点与终点
                            GameObject star = AccurateDrawShareMathods.current.get2DWallPoint(walls.StartingPoint.GUID);
                            GameObject end = AccurateDrawShareMathods.current.get2DWallPoint(walls.EndingPoint.GUID);
                            star.GetComponent<UISprite>().color = heibai;
                            end.GetComponent<UISprite>().color = heibai;
                            #endregion
                        }
                    }
                }
            }
        }
        else if (DrawLineTo2D.current.currentDrawLine2DProductObj.tag == "Wall")
        {
            GameObject seleWallGO = null;
            GameObject seleStartGO = null;
            GameObject seleEndGO = null;

            seleWallGO = DrawLineTo2D.current.currentDrawLine2DProductObj;
            string wallGUID = DrawLineTo2D.current.currentDrawLine2DProductObj.name;

            GaiaWall gaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(wallGUID);
            if (gaiaWall != null)
            {
                seleStartGO = AccurateDrawShareMathods.current.get2DWallPoint(gaiaWall.StartingPoint.GUID);
                seleEndGO = AccurateDrawShareMathods.current.get2DWallPoint(gaiaWall.EndingPoint.GUID);
                // The wall and both end points are greyed together, and only when all three
                // objects are found.
                if (seleWallGO != null && seleStartGO != null && seleEndGO != null)
                {
                    seleWallGO.transform.GetComponent<UITexture>().color = heibai;
                    seleStartGO.GetComponent<UISprite>().color = heibai;
                    seleEndGO.GetComponent<UISprite>().color = heibai;
                }
            }
        }
        else if (DrawLineTo2D.current.currentDrawLine2DProductObj.tag == "Window")
        {
            GameObject luodiChuangGameObject = ShareMethods.GetSubGameObjectBySubName(DrawLineTo2D.current.currentDrawLine2DProductObj, "LuoDiChuang");
            GameObject chuangHuGameObject = ShareMethods.GetSubGameObjectBySubName(DrawLineTo2D.current.currentDrawLine2DProductObj, "ChuangHu");
            GameObject piaoChuangGameObject = ShareMethods.GetSubGameObjectBySubName(DrawLineTo2D.current.currentDrawLine2DProductObj, "PiaoChuang");
            // Only the first window part found is greyed, checked in the order LuoDiChuang,
            // ChuangHu, PiaoChuang.
            if (luodiChuangGameObject != null)
            {
                luodiChuangGameObject.GetComponent<UISprite>().color = heibai;
            }
            else if (chuangHuGameObject != null)
            {
                chuangHuGameObject.GetComponent<UISprite>().color = heibai;
            }
            else if (piaoChuangGameObject != null)
            {
                piaoChuangGameObject.GetComponent<UISprite>().color = heibai;
            }

        }
        else if (DrawLineTo2D.current.currentDrawLine2DProductObj.tag == "Hole")
        {
            GameObject tuilaMenGameObj = ShareMethods.GetSubGameObjectBySubName(DrawLineTo2D.current.currentDrawLine2DProductObj, "TuiLaMen");

            if (tuilaMenGameObj != null)
            {
                tuilaMenGameObj.GetComponent<UISprite>().color = heibai;
            }
        }
        else
        {
            // Any other tag greys DrawRoomScript.drawRoomScript.weldefenGObj and keeps a reference
            // to it in Producte.
            Producte = DrawRoomScript.drawRoomScript.weldefenGObj;
            Producte.GetComponent<UITexture>().color = heibai;
        }

        #region 2.6范围
        // Same bounds as in changeSpriteIs3D, also checked after the colour has been applied.
        if (num > 255)
        {
            isAdd = false;
        }
        if (num < 150)
        {
            isAdd = true;
        }
        #endregion
    }
    /// <summary>
    /// 3D模式变颜色
    /// </summary>
    private void changeSpriteIs3D()
    {

        if (isAdd)
        {
            num = num + fixNum;
        }
        else
        {
            num = num - fixNum;
        }
        //use fixed Num
        Color heibai = new Color((num / 255f), (num / 255f), (num / 255f));
        // All three channels take num/255, so the colour is a grey, and at num 260 the channels
        // exceed 1. Furniture and MyLightTag selections match a branch but get no colour, while
        // the counter still advances.
        if (DrawWallSizeInfo.current.currentObj.CompareTag("Furniture"))
        {
        }
        else if (DrawWallSizeInfo.current.currentObj.CompareTag("Floor"))
        {
            is3DFloorSetCloor(DrawWallSizeInfo.current.currentObj.gameObject, heibai);
        }
        else if (DrawWallSizeInfo.current.currentObj.CompareTag("Wall"))
        {
            is3DWallSetCloor(DrawWallSizeInfo.current.currentObj.gameObject, heibai);
        }
        else if (DrawWallSizeInfo.current.currentObj.CompareTag("Celling"))
        {
            is3DCellingSetCloor(DrawWallSizeInfo.current.currentObj.gameObject, heibai);
        }
        else if (DrawWallSizeInfo.current.currentObj.CompareTag("MyLightTag"))
        {
        }
        #region 2.6范围
        // Example from the start value 150: steps give 160 up to 260, which flips isAdd. Then 250
        // down to 140 flips it back, so num runs between 140 and 260.
        if (num > 255)
        {
            isAdd = false;
        }
        if (num < 150)
        {
            isAdd = true;
        }
        #endregion
    }

    private void is3DFurnitureSetCloor(GameObject furniture, Color heibai)
    {
        // Greys the mesh children of the first child of furniture, walking them in reverse and
        // skipping any named Furniture_XNT.
        GameObject luodiChuangGameObject = furniture.transform.GetChild(0).transform.gameObject;
        for (int i = luodiChuangGameObject.transform.childCount - 1; i >= 0; i--)
        {
            if (luodiChuangGameObject.transform.GetChild(i).gameObject.name != "Furniture_XNT")
                if (luodiChuangGameObject.transform.GetChild(i).gameObject.GetComponent<MeshRenderer>() != null)
                {
                    luodiChuangGameObject.transform.GetChild(i).gameObject.GetComponent<MeshRenderer>().material.color = heibai;
                }
                else
                {
                    luodiChuangGameObject.transform.GetChild(i).gameObject.GetComponent<MeshRenderer>().material.color = white;
                }
        }
    }

    private void is3DFloorSetCloor(GameObject floor, Color heibai)
    {
        // Each of these setters changes only an object that has a MeshRenderer and ignores any
        // other.
        if (floor.transform.gameObject.GetComponent<MeshRenderer>() != null)
        {
            floor.GetComponent<MeshRenderer>().material.color = heibai;
        }
    }

    private void is3DWallSetCloor(GameObject wall, Color heibai)
    {
        if (wall.transform.gameObject.GetComponent<MeshRenderer>() != null)
        {
            wall.GetComponent<MeshRenderer>().material.color = heibai;
        }
    }

    private void is3DCellingSetCloor(GameObject ceiling, Color heibai)
    {
        if (ceiling.transform.gameObject.GetComponent<MeshRenderer>() != null)
        {
            ceiling.GetComponent<MeshRenderer>().material.color = heibai;
        }
    }
}
