using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using GaiaDrawingEnginee;
using Attachment = GaiaDrawingEnginee.Attachment;

public abstract class AIRoomBuilderBase
{
    /// <summary>
    /// Template house whose RoomProductDtoList, RoomList, PointList and ProviderVersion are
    /// searched for source products, textures and wall data. It starts null, and every template
    /// lookup dereferences it.
    /// </summary>
    protected HouseLayoutSolutionDto mAIHouseDto = null;
    /// <summary>
    /// Matched only by createFloorAndCeilTex against mAIHouseDto.RoomList. The other template
    /// lookups use mAIRoomDto instead, so both must name the same room.
    /// </summary>
    protected string mAIRoomGUID;
    /// <summary>
    /// Template room whose gUID, RoomProductDtoGUIDList and WallGUIDList restrict which template
    /// products, ceilings, lamps, curtains and walls are read.
    /// </summary>
    protected RoomDto mAIRoomDto;
    /// <summary>
    /// Target room that receives every clone. Its gUID is stamped into RoomDtoGuid, and its
    /// WallGUIDList is where curtains, trims and wall-hung accessories are placed.
    /// </summary>
    protected RoomDto mAddRoomDto;

    /// <summary>
    /// Product catalogue consulted for proSort and CategoryID. Every lookup in this class stops at
    /// the first matching entry.
    /// </summary>
    protected List<Products> mAllProducts;
    /// <summary>
    /// Distinct product IDs used in the new room, including texture and trim IDs, appended through
    /// addProductIDToCreatedProIDS without duplicates.
    /// </summary>
    protected List<string> mCreateProductIDs;
    /// <summary>
    /// GUIDs of template products that have been copied. getAllDefShiPinPro accepts an accessory
    /// with an UpProductGUID only when that parent GUID is in here.
    /// </summary>
    protected List<string> mCreateDefProductGUID;
    /// <summary>
    /// Outline of the new room. Candidate positions that isInPolygonOuterByVecs reports outside it
    /// are dropped or replaced.
    /// </summary>
    protected List<Vector2> curRoomPoints;
    protected bool isclockwise;

    /// <summary>
    /// Template GUIDs already copied as accessories, bedding, curtains or wall pieces. Every
    /// accessory helper skips these so one template item is not copied twice.
    /// CreateZaoXingQiangOrChuangLianDto also adds the GUID of the new copy.
    /// </summary>
    private List<string> createdShiPinGUID = new List<string>();

    /// <summary>
    /// Keys of the dictionaries returned by the GetDefWallType methods, each mapped to one wall
    /// GUID. MenQiang holds the first wall with a door, and ChuangQiang the first wall with a
    /// window, or the fallback wall. The LinMenQiang_ and LinChuangQiang_ entries hold the
    /// neighbours of those walls. The ...Yuan entry is the neighbour at the end farther from the
    /// opening, and the ...Jin entry the one nearer it. ZuiChangQiang is the longest wall left
    /// over.
    /// </summary>
    protected enum DefaultWallType
    {
        MenQiang,
        LinMenQiang_LiMenYuan,
        LinMenQiang_LiMenJin,
        ChuangQiang,
        LinChuangQiang_LiChuangYuan,
        LinChuangQiang_LiChuangJin,
        ZuiChangQiang
    }

    /// <summary>
    /// Picks which table sides receive chairs, using side codes 1 to 4. CreateUpDown uses sides 1
    /// and 2, CreateLeftRight uses 3 and 4, and CreateAllSide uses all four.
    /// </summary>
    protected enum TableAroundChairsType
    {
        CreateUpDown,
        CreateLeftRight,
        CreateAllSide
    }

    /// <summary>
    /// Sets up no state itself. Apart from createdShiPinGUID, every field must be filled by the
    /// derived class.
    /// </summary>
    protected AIRoomBuilderBase()
    {

    }

    /// <summary>
    /// Entry point each concrete room builder implements, using the protected helpers below.
    /// </summary>
    public abstract void Builder();

    #region 创建围绕主产品的产品
    /// <summary>
    /// Counts chairs for the long and short sides with the arc formula in getChairsNumBySpacing,
    /// then clones and places them side by side. The spacings are passed unscaled to the count and
    /// divided by 10 before placement. With integer division, a chairsSpacing of 45 becomes 4. A
    /// null table or chair template creates nothing.
    /// </summary>
    protected void createTableAroundChairs(RoomProductDto mainTableRoomDto, RoomProductDto defChairRoomDto, TableAroundChairsType createType, int chairsSpacing, int tableChairsSpacing)
    {
        if (mainTableRoomDto == null || defChairRoomDto == null)
            return;

        List<int> mCreateAroundLocation = new List<int>();
        //1:上 2:下 3:左 4:右
        if (createType == TableAroundChairsType.CreateUpDown)
        {
            mCreateAroundLocation.Add(1);
            mCreateAroundLocation.Add(2);
        }
        else if (createType == TableAroundChairsType.CreateLeftRight)
        {
            mCreateAroundLocation.Add(3);
            mCreateAroundLocation.Add(4);
        }
        else if (createType == TableAroundChairsType.CreateAllSide)
        {
            mCreateAroundLocation.Add(1);
            mCreateAroundLocation.Add(2);
            mCreateAroundLocation.Add(3);
            mCreateAroundLocation.Add(4);
        }
        //获取桌子的长宽
        int zhuoziLength = 0;
        int zhuoziWidth = 0;
        // Takes the table size from GetDeskLengthAndWidth, the same source
        // createTableAroundChairsData uses for placement, so the count and the layout agree.
        DrawRoomScript.drawRoomScript.GetDeskLengthAndWidth(mainTableRoomDto, out zhuoziLength, out zhuoziWidth);
        //椅子的长宽
        int yiziLength = 0;
        int yiziWidth = 0;
        // Chair realSize is read as length_width. A non-numeric part leaves 0, and a string
        // without '_' throws on index 1.
        int.TryParse(defChairRoomDto.realSize.Split('_')[0], out yiziLength);
        int.TryParse(defChairRoomDto.realSize.Split('_')[1], out yiziWidth);

        // One chair is added to each computed count. For a 100 by 100 table, a chair of 40 by 40,
        // a chair gap of 20 and a table gap of 10, the count is 2, so 3 chairs go on each side.
        int yiziNumByUpOrDown = getChairsNumBySpacing(chairsSpacing, tableChairsSpacing, zhuoziLength, zhuoziWidth, yiziLength, yiziWidth, 1) + 1;
        int yiziNumByLeftOrRigth = getChairsNumBySpacing(chairsSpacing, tableChairsSpacing, zhuoziLength, zhuoziWidth, yiziLength, yiziWidth, 3) + 1;

        // Sides 1 and 2 use the count along the table length, and sides 3 and 4 the count along
        // its width.
        foreach (int createLocation in mCreateAroundLocation)       //循环创建四个方位的椅子
        {
            int yiziNum = 0;
            if (createLocation == 1 || createLocation == 2)
                yiziNum = yiziNumByUpOrDown;
            else
                yiziNum = yiziNumByLeftOrRigth;
            // Both spacings are integer-divided by 10 here, so placement works in the coordinate
            // scale while counting used the raw values.
            createTableAroundChairsData(mainTableRoomDto, defChairRoomDto, createLocation, yiziNum, chairsSpacing / 10, tableChairsSpacing / 10);
        }
    }
    
    /// <summary>
    /// Estimates how many chairs fit on an arc around one side of the table, minus the one the
    /// caller adds back. type 1 measures along the length zl, type 3 along the width zw, and any
    /// other type leaves L at 0 and returns 1.
    /// </summary>
    private int getChairsNumBySpacing(int chairsSpacing, int tableChairsSpacing,
        float zl, float zw, float yl, float yw, int type)
    {
        int _number = 0;
        float SPACE1 = chairsSpacing;
        float SPACE_TABLE_CHAIR = tableChairsSpacing;
        float r, distance;
        float L = 0.0f;

        if (type == 1)
        {
            // r is the radius of the circle through two points zl apart whose arc bulges zw/2 from
            // their chord: ((zl/2)² + (zw/2)²) / (2·zw/2). For zl = zw = 100, r = 50. A zero zw
            // divides by zero.
            r = (zl * zl + zw * zw) / (zw * 4);
            distance = r + SPACE_TABLE_CHAIR - yw / 2;
            // The Asin argument zl/(2r) = 2·zl·zw/(zl²+zw²) never exceeds 1, because (zl−zw)² ≥ 0.
            // For a square table it is exactly 1, giving a half circle of angle π. L is that arc
            // measured at the chair-centre radius, minus one chair.
            L = 2 * Mathf.Asin(zl * 0.5f / r) * distance;
            L -= yl;
        }
        else if (type == 3)
        {
            // Same construction with the roles of length and width swapped for the left and right
            // sides.
            r = (zl * zl + zw * zw) / (zl * 4);
            distance = r + SPACE_TABLE_CHAIR - yl / 2;
            L = 2 * Mathf.Asin(zw * 0.5f / r) * distance;
            L -= yw;
        }
        // Each extra chair needs one chair length plus one gap. With r = 50, a table gap of 10 and
        // yw = 40, distance is 40 and L = π·40 − 40 ≈ 85.7. With a gap of 20, 85.7/60 + 1 floors
        // to 2. A negative L can give 0 or less.
        _number = Mathf.FloorToInt(L / (SPACE1 + yl) + 1);
        return _number;
    }

    //根据主产品左右上下创建产品数据
    private void createTableAroundChairsData(RoomProductDto mainTableRoomDto, RoomProductDto defChairRoomDto, int type, int chairsNum, int chairsSpacing, int tableChairsSpacing)
    {
        // Clones the template chair chairsNum times into the new room, then positions the clones
        // on side type of the table. Several chairs go through changeAroundyiziRotationwithnew
        // with value 1, and a single chair is centred on that side. Both spacings arrive already
        // divided by 10. A count of zero or less registers nothing and places nothing.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createTableAroundChairsData type =" + type + " chairsNum = " + chairsNum + " chairsSpacing =" + chairsSpacing + " tableChairsSpacing =" + tableChairsSpacing);
        List<RoomProductDto> addProsList = new List<RoomProductDto>();
        string guidStr = string.Empty;
        List<string> addGUIDStrs = new List<string>();
        for (int i = 0; i < chairsNum; i++)
        {
            // Each clone gets id "0" and a fresh GUID, is undeleted and unflipped, and is tied to
            // the new room before being added to both product lists.
            RoomProductDto addChairProDto = defChairRoomDto.Clone();
            addChairProDto.id = "0";
            addChairProDto.gUID = System.Guid.NewGuid().ToString();
            addChairProDto.DeleteStatus = 0;
            addChairProDto.FlipStatus = "00";
            addChairProDto.RoomDtoGuid = mAddRoomDto.gUID;

            if (i == 0)
                guidStr = addChairProDto.gUID;
            else
                guidStr = guidStr + "," + addChairProDto.gUID;
            addProsList.Add(addChairProDto);
            addGUIDStrs.Add(addChairProDto.gUID);

            // The template chair is recorded on each pass. Repeats are harmless because
            // addProductIDToCreatedProIDS ignores values it already holds.
            addProductIDToCreatedProIDS(defChairRoomDto, null);
            mAddRoomDto.RoomProductDtoGUIDList.Add(addChairProDto.gUID);
            ShareMethods.currentProgramData.RoomProductDtoList.Add(addChairProDto);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createTableAroundChairsData 1 ");

        string[] upzhuoRealSize = mainTableRoomDto.realSize.Split('_');
        string[] upzhuoCoord = mainTableRoomDto.coordinate.Split('_');
        double zhuozix = System.Convert.ToDouble(upzhuoCoord[0]);
        double zhuoziy = System.Convert.ToDouble(upzhuoCoord[1]);
        int zhuoziLength = (int)System.Convert.ToDouble(upzhuoRealSize[0]);
        int zhuoziWidth = (int)System.Convert.ToDouble(upzhuoRealSize[1]);
        // The final table size comes from GetDeskLengthAndWidth, matching the size used to count
        // the chairs.
        DrawRoomScript.drawRoomScript.GetDeskLengthAndWidth(mainTableRoomDto, out zhuoziLength, out zhuoziWidth);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createTableAroundChairsData 2 ");

        // Only the first clone's size is read for the layout. All clones share the template
        // chair's realSize, so that is enough.
        if (chairsNum > 1)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createTableAroundChairsData 3 ");
            //选中的椅子摆放
            changeAroundyiziRotationwithnew(zhuozix, zhuoziy, zhuoziLength, zhuoziWidth, 1, addProsList[0],
                chairsSpacing, tableChairsSpacing, type, addProsList);
        }
        else if (chairsNum == 1)
        {
            // A single chair sits on the table's centre line. Its offset is (chair width + table
            // width or length) / (2·furnitureScale) + tableChairsSpacing. Sides 3 and 4 also use
            // the chair width, against the table length.
            float firstYiziW = float.Parse(defChairRoomDto.realSize.Split('_')[1]);
            Vector2 aroundYiziPosition = new Vector2();
            if (type == 1)
            {
                aroundYiziPosition = new Vector2((float)zhuozix, (float)zhuoziy + firstYiziW / ShareMethods.furnitureScale / 2 + zhuoziWidth / ShareMethods.furnitureScale / 2 + tableChairsSpacing);
            }
            if (type == 2)
            {
                aroundYiziPosition = new Vector2((float)zhuozix, (float)zhuoziy - firstYiziW / ShareMethods.furnitureScale / 2 - zhuoziWidth / ShareMethods.furnitureScale / 2 - tableChairsSpacing);
            }
            if (type == 3)
            {
                aroundYiziPosition = new Vector2((float)zhuozix - firstYiziW / ShareMethods.furnitureScale / 2 - zhuoziLength / ShareMethods.furnitureScale / 2 - tableChairsSpacing, (float)zhuoziy);
            }
            if (type == 4)
            {
                aroundYiziPosition = new Vector2((float)zhuozix + firstYiziW / ShareMethods.furnitureScale / 2 + zhuoziLength / ShareMethods.furnitureScale / 2 + tableChairsSpacing, (float)zhuoziy);
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createTableAroundChairsData 4 ");
            addProsList[0].coordinate = aroundYiziPosition.x + "_" + aroundYiziPosition.y;
            // Side 1 keeps the template chair's angle, and sides 2, 3 and 4 get 180, 90 and 270.
            // These match the angles the arc layout gives its middle chair on each side: about
            // 360, 180, 90 and 270.
            if (type == 2)
            {
                addProsList[0].angle = 180;
            }
            if (type == 3)
            {
                addProsList[0].angle = 90;
            }
            if (type == 4)
            {
                addProsList[0].angle = 270;
            }
        }
    }
    //计算围绕物体的位置
    public void changeAroundyiziRotationwithnew(double zhuozix, double zhuoziy, int length, int width,
    int value, RoomProductDto aroundFurniture,
     float yispace, float zhuoyispace, int createAroundLocation, List<RoomProductDto> yiziMultipleAry)
    {
        // Lays out the given chairs along a circular arc facing one side of the table and writes
        // each chair's "x_y" coordinate and angle. The arc radius comes from the chair count and
        // spacing, and the spread from value. The table size is divided by furnitureScale, while
        // yispace and zhuoyispace are used as passed. Lists of one or zero chairs are left
        // untouched.
        double zhuoziLength = length / ShareMethods.furnitureScale;
        double zhuoziWidth = width / ShareMethods.furnitureScale;
        Vector2 zhuoziPosition = new Vector2((float)zhuozix, (float)zhuoziy);

        string[] sizeStr = aroundFurniture.realSize.Split('_');
        double firstYiziLength = System.Convert.ToDouble(sizeStr[0]) / ShareMethods.furnitureScale;
        double firstYiziWidth = System.Convert.ToDouble(sizeStr[1]) / ShareMethods.furnitureScale;
        // The layout divides by yiziTotalNum − 1, so it only runs for two or more chairs.
        int yiziTotalNum = yiziMultipleAry.Count;

        if (yiziTotalNum > 1)
        {
            float totalLength = (float)zhuoziLength;
            float totalWidth = (float)zhuoziWidth;
            float yiziLength = (float)firstYiziLength;
            float yiziWidth = (float)firstYiziWidth;

            float r = 0;
            float centerYOffset = 0;    //椅子中心到圆心的距离
            float L = 0;
            if (createAroundLocation == 1 || createAroundLocation == 2)
            {
                // r is the same bulging-arc radius as in getChairsNumBySpacing. The L computed in
                // these branches is replaced just below, so only r is carried forward.
                r = (totalLength * totalLength + totalWidth * totalWidth) / (totalWidth * 4);
                centerYOffset = r + zhuoyispace - yiziWidth / 2;
                L = 2 * Mathf.Asin(totalLength * 0.5f / r) * centerYOffset;
                L -= yiziLength;
            }
            else if (createAroundLocation == 3 || createAroundLocation == 4)
            {
                r = (totalLength * totalLength + totalWidth * totalWidth) / (totalLength * 4);
                centerYOffset = r + zhuoyispace - yiziWidth / 2;
                L = 2 * Mathf.Asin(totalWidth * 0.5f / r) * centerYOffset;
                L -= yiziLength;
            }

            // Rebuilds L as the exact span of the chairs made and their gaps. For example, 3
            // chairs of length 50 with gap 10 give 3·60−10 = 170.
            L = yiziTotalNum * (yispace + yiziLength) - yispace;
            //允许误差
            if (createAroundLocation == 1 || createAroundLocation == 2)
            {
                // Taking away one chair length makes the arc step between neighbours equal chair
                // length plus gap: (n(s+l) − s − l)/(n − 1) = s + l. For 3 chairs of length 50
                // with gap 10, L is 170 − 50 = 120, and each of the 2 steps is 60.
                L -= yiziLength;
            }
            else if (createAroundLocation == 3 || createAroundLocation == 4)
            {
                L -= yiziLength;
            }

            // bepsilon keeps the used angle just under the full table arc.
            float bepsilon = 0.001f;
            float totalAngzle = 0;

            if (createAroundLocation == 1 || createAroundLocation == 2)
            {
                // totalAngzle is the full arc angle over the table side. It is π for a square
                // table and smaller for a side longer than the other.
                totalAngzle = 2 * Mathf.Asin(totalLength * 0.5f / r);
            }
            else if (createAroundLocation == 3 || createAroundLocation == 4)
            {
                totalAngzle = 2 * Mathf.Asin(totalWidth * 0.5f / r);
            }


            float start_angle = 0;
            // value 1 uses a hundredth of the arc, and any other value uses value tenths. For a
            // square table, value 1 gives 0.01·(π − 0.001) ≈ 0.0314 rad, so the chairs sit on a
            // very flat arc, close to a straight row.
            if (value == 1)
            {
                start_angle = 0.1f * (totalAngzle - bepsilon) / 10;
            }
            else
            {
                start_angle = value * (totalAngzle - bepsilon) / 10;
            }

            // area_pre is the radius at which an arc of start_angle has length L. With L = 14 and
            // start_angle ≈ 0.0314 it is about 446. A larger start_angle gives a smaller radius
            // and a more curved row.
            float area_pre = L / start_angle;

            // Angular step between neighbours. The chairs run from +start_angle/2 down to
            // −start_angle/2, so the middle chair of an odd count sits at angle 0.
            float v_angle = start_angle / (yiziTotalNum - 1);

            float tempzhuoziX = zhuoziPosition.x;
            // Circle centre for sides 1 and 2, placed area_pre above the point where the arc's
            // lowest chair sits. That point is table.y − width/2 − chair width/2 − zhuoyispace,
            // just below the table.
            float tempyYValue = zhuoziPosition.y + area_pre - totalWidth / 2 - yiziWidth / 2 - zhuoyispace;

            for (int i = 0; i < yiziMultipleAry.Count; i++)
            {
                RoomProductDto yiziRoomDto = yiziMultipleAry[i];
                float ang_z = 0;
                float x_new = 0;
                float y_new = 0;
                switch (createAroundLocation)
                {
                    //1:上 2:下 3:左 4:右
                    case 1:
                        // At θ = 0 the chair lands directly below the table centre. Side 1 then
                        // mirrors y about the table centre, so the chairs end up above it. For 3
                        // chairs 7 apart on the arc, the x values are about cx − 7, cx and cx + 7.
                        x_new = (tempzhuoziX - area_pre * Mathf.Sin(start_angle / 2 - v_angle * i));
                        y_new = (tempyYValue - area_pre * Mathf.Cos(Mathf.Abs(start_angle / 2 - v_angle * i)));
                        y_new = zhuoziPosition.y * 2 - y_new;
                        ang_z = (-start_angle / 2 + v_angle * i) / Mathf.PI * 180;
                        ang_z = 360 - ang_z;
                        break;
                    case 2:
                        x_new = (tempzhuoziX - area_pre * Mathf.Sin(start_angle / 2 - v_angle * i));
                        y_new = (tempyYValue - area_pre * Mathf.Cos(Mathf.Abs(start_angle / 2 - v_angle * i)));
                        // Side 2 keeps the unmirrored position. Its angle 360 − (θ + π) in degrees
                        // gives about 180 for the middle chair.
                        ang_z = (start_angle / 2 - v_angle * i + Mathf.PI) / Mathf.PI * 180;
                        ang_z = 360 - ang_z;
                        break;
                    case 3:
                        // Sides 3 and 4 move the circle centre along x instead, so the arc's
                        // nearest chair lands left of the table. Side 4 mirrors x about the table
                        // centre to reach the right side.
                        tempzhuoziX = zhuoziPosition.x + area_pre - totalLength / 2 - yiziLength / 2 - zhuoyispace;
                        tempyYValue = zhuoziPosition.y;
                        x_new = (tempzhuoziX - area_pre * Mathf.Cos(Mathf.Abs(start_angle / 2 - v_angle * i)));
                        y_new = (tempyYValue - area_pre * Mathf.Sin(start_angle / 2 - v_angle * i));
                        // For side 3 the middle chair's angle comes out at 180 − 90 = 90. For side
                        // 4 it comes out at 180 − (−90) = 270.
                        ang_z = (-start_angle / 2 + v_angle * i + Mathf.PI / 2) / Mathf.PI * 180;
                        ang_z = 180 - ang_z;
                        break;
                    case 4:
                        tempzhuoziX = zhuoziPosition.x + area_pre - totalLength / 2 - yiziLength / 2 - zhuoyispace;
                        tempyYValue = zhuoziPosition.y;
                        x_new = (tempzhuoziX - area_pre * Mathf.Cos(Mathf.Abs(start_angle / 2 - v_angle * i)));
                        y_new = (tempyYValue - area_pre * Mathf.Sin(start_angle / 2 - v_angle * i));
                        x_new = zhuoziPosition.x * 2 - x_new;
                        ang_z = (start_angle / 2 - v_angle * i - Mathf.PI / 2) / Mathf.PI * 180;
                        ang_z = 180 - ang_z;
                        break;
                    // A location outside 1 to 4 leaves x, y and angle at zero, so the chair is
                    // written as "0_0" with angle 0.
                    default:
                        break;
                }

                yiziRoomDto.coordinate = x_new + "_" + y_new;
                yiziRoomDto.angle = ang_z;
            }
        }
    }

    #endregion

    #region 创建围绕主产品的饰品

    //创建主产品围绕的饰品（创建与创建主产品位置处于同一位置的饰品，以及能跟着主产品移动的饰品）
    protected void createProductsOnTheMainProduct(RoomProductDto defProDto, RoomProductDto mainProDto)
    {
        // Copies the template items listed in defProDto.OnProductsGUID onto the new main product
        // mainPro, skipping deleted items and those already copied. The list is searched with
        // string.Contains on that GUID text, so the test is a substring match.
        foreach (RoomProductDto pDto in mAIHouseDto.RoomProductDtoList)
        {
            if (pDto == null || pDto.DeleteStatus == 1)
                continue;
            //主产品摆放的六件套产品
            if (defProDto.OnProductsGUID != null && defProDto.OnProductsGUID.Contains(pDto.gUID))
            {
                // A template item already in createdShiPinGUID is skipped. Items dropped for lying
                // outside the room are not recorded, so a later call tries them again.
                if (!createdShiPinGUID.Contains(pDto.gUID))
                    createProductDtoOnTheMainProduct(defProDto, mainProDto, pDto);
            }
        }
    }

    /// <summary>
    /// Copies one template item defPro from the template main product defMainPro onto the new main
    /// product mainPro, keeping the template's position offset. The copy is linked to mainPro
    /// through UpProductGUID and OnProductsGUID. Nothing is created when the new position falls
    /// outside curRoomPoints.
    /// </summary>
    private void createProductDtoOnTheMainProduct(RoomProductDto defMainPro, RoomProductDto mainPro, RoomProductDto defPro)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductDtoOnTheMainProduct begin");
        //角度差距赋给新添加的产品
        double angleValue = defMainPro.angle - defPro.angle;
        Vector2 mainProPV2 = new Vector2(float.Parse(defMainPro.coordinate.Split('_')[0]), float.Parse(defMainPro.coordinate.Split('_')[1]));
        Vector2 defProPV2 = new Vector2(float.Parse(defPro.coordinate.Split('_')[0]), float.Parse(defPro.coordinate.Split('_')[1]));
        // The offset is taken without rotation. Template main at (100,100) with the item at
        // (90,100) gives an offset of (10,0), so a new main at (300,50) puts the item at (290,50)
        // whatever mainPro's angle is.
        Vector2 _offsetV2 = mainProPV2 - defProPV2;
        Vector2 addV2 = new Vector2(float.Parse(mainPro.coordinate.Split('_')[0]), float.Parse(mainPro.coordinate.Split('_')[1]));
        addV2 = addV2 - _offsetV2;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductDtoOnTheMainProduct addV2 = " + addV2);
        // Only positions not reported outside the new room's outline are copied.
        if (!ShareMethods.isInPolygonOuterByVecs(curRoomPoints, addV2))
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductDtoOnTheMainProduct Clone pro");
            RoomProductDto addProDto = new RoomProductDto();
            addProDto = defPro.Clone();
            addProDto.id = "0";
            addProDto.gUID = System.Guid.NewGuid().ToString();
            addProDto.wallGUID = string.Empty;
            addProDto.BeddingGUID = string.Empty;
            addProDto.OnProductsGUID = string.Empty;
            addProDto.UpProductGUID = mainPro.gUID;
            addProDto.GroupGUID = string.Empty;
            addProDto.RoomDtoGuid = mAddRoomDto.gUID;
            addProDto.FlipStatus = "00";
            // The new angle is mainPro.angle + (defMainPro.angle − defPro.angle). For example,
            // template main 90 and item 0 with a new main at 0 give 90.
            addProDto.angle = mainPro.angle + angleValue;
            addProDto.coordinate = addV2.x + "_" + addV2.y;
            // The new item's GUID is merged into mainPro's OnProductsGUID string, so the pair
            // stays linked the way the template pair was.
            mainPro.OnProductsGUID = CHouse2D.cHouse2D.getOnProductsGUIDStr(mainPro.OnProductsGUID, addProDto.gUID, true);

            addProductIDToCreatedProIDS(defPro, null);
            mAddRoomDto.RoomProductDtoGUIDList.Add(addProDto.gUID);
            ShareMethods.currentProgramData.RoomProductDtoList.Add(addProDto);

            if (!createdShiPinGUID.Contains(defPro.gUID))
                createdShiPinGUID.Add(defPro.gUID);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductDtoOnTheMainProduct end");
    }

    //创建床垫
    protected void createChuangPin(RoomProductDto mainPro, RoomProductDto defPro)
    {
        // Clones the bedding template defPro onto mainPro with the same coordinate, angle and
        // realSize. Each side stores the other's GUID in BeddingGUID.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createChuangPin begin");
        RoomProductDto addProDto = new RoomProductDto();
        addProDto = defPro.Clone();
        addProDto.id = "0";
        addProDto.gUID = System.Guid.NewGuid().ToString();
        addProDto.wallGUID = string.Empty;
        addProDto.BeddingGUID = mainPro.gUID;
        addProDto.OnProductsGUID = string.Empty;
        addProDto.UpProductGUID = string.Empty;
        addProDto.GroupGUID = string.Empty;
        addProDto.RoomDtoGuid = mAddRoomDto.gUID;
        addProDto.FlipStatus = "00";
        addProDto.angle = mainPro.angle;
        addProDto.coordinate = mainPro.coordinate;
        addProDto.realSize = mainPro.realSize;
        // mainPro's BeddingGUID now points at this clone. A second call for the same mainPro would
        // replace that link.
        mainPro.BeddingGUID = addProDto.gUID;

        addProductIDToCreatedProIDS(defPro, null);
        mAddRoomDto.RoomProductDtoGUIDList.Add(addProDto.gUID);
        ShareMethods.currentProgramData.RoomProductDtoList.Add(addProDto);

        if (!createdShiPinGUID.Contains(defPro.gUID))
            createdShiPinGUID.Add(defPro.gUID);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createChuangPin end");
    }

    #endregion

    #region 创建产品数据
    //创建主产品
    protected RoomProductDto createMainProDto(Vector2 addPoint, RoomProductDto defPro, float angel)
    {
        // Clones defPro as a free-standing main product at addPoint with angle angel, on the
        // floor, with every link field cleared. It returns the registered clone so callers can
        // hang chairs, bedding or accessories on it.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createMainProDto begin");
        RoomProductDto addProDto = new RoomProductDto();
        addProDto = defPro.Clone();
        // A zero length or width in realSize falls back to originalSize. For example, "0_450_800"
        // is replaced by whatever originalSize holds.
        if (addProDto.realSize.Split('_')[0] == "0" || addProDto.realSize.Split('_')[1] == "0")
        {
            addProDto.realSize = defPro.originalSize;
        }
        addProDto.id = "0";
        addProDto.gUID = System.Guid.NewGuid().ToString();
        addProDto.wallGUID = string.Empty;
        addProDto.BeddingGUID = string.Empty;
        addProDto.OnProductsGUID = string.Empty;
        addProDto.UpProductGUID = string.Empty;
        addProDto.GroupGUID = string.Empty;
        addProDto.RoomDtoGuid = mAddRoomDto.gUID;
        // Coordinates are stored as "x_y" strings, the format every parser in this class splits on
        // '_'.
        addProDto.coordinate = addPoint.x + "_" + addPoint.y;
        addProDto.marginFloor = 0;

        addProDto.FlipStatus = "00";
        addProDto.angle = angel;
        addProDto.DeleteStatus = 0;

        addProductIDToCreatedProIDS(defPro, null);
        mAddRoomDto.RoomProductDtoGUIDList.Add(addProDto.gUID);
        ShareMethods.currentProgramData.RoomProductDtoList.Add(addProDto);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createMainProDto end");
        return addProDto;
    }

    //创建造型墙或者窗帘
    protected void CreateZaoXingQiangOrChuangLianDto(Vector2 addPoint, RoomProductDto defPro, RoomWallDto addWall, float angel)
    {
        // Clones defPro onto the wall addWall at addPoint with angle angel. The length is trimmed
        // to the wall and the height to the room. Both the template GUID and the new GUID go into
        // createdShiPinGUID.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateZaoXingQiang begin");
        RoomProductDto addProDto = new RoomProductDto();
        addProDto = defPro.Clone();
        addProDto.id = "0";
        addProDto.gUID = System.Guid.NewGuid().ToString();
        addProDto.wallGUID = addWall.gUID;
        addProDto.BeddingGUID = string.Empty;
        addProDto.OnProductsGUID = string.Empty;
        addProDto.UpProductGUID = string.Empty;
        addProDto.GroupGUID = string.Empty;
        addProDto.RoomDtoGuid = mAddRoomDto.gUID;
        addProDto.coordinate = addPoint.x + "_" + addPoint.y;
        addProDto.FlipStatus = "00";
        addProDto.angle = angel;
        // Clamping only runs when realSize has exactly three integer parts. Any other shape keeps
        // the template size unchanged.
        if (!string.IsNullOrEmpty(addProDto.realSize) && addProDto.realSize.Split('_').Length == 3)
        {
            int realLength = 0;
            int realWidth = 0;
            int realHeight = 0;
            if (int.TryParse(addProDto.realSize.Split('_')[0], out realLength)
                && int.TryParse(addProDto.realSize.Split('_')[1], out realWidth)
                && int.TryParse(addProDto.realSize.Split('_')[2], out realHeight))
            {
                //判断长度是否比墙的长度长
                if (realLength / 10f > addWall.WallLength())
                {
                    realLength = addWall.WallLength() * 10;
                }
                //判断高度是否比房高更高
                float roomHeight = ShareMethods.returnRoomHeight(mAddRoomDto);
                // Height is compared after dividing by exceptNum and 10, and written back as
                // roomHeight · exceptNum · 10, truncated to int.
                if (realHeight / ShareMethods.exceptNum / 10f > roomHeight)
                {
                    realHeight = (int)(roomHeight * ShareMethods.exceptNum * 10);
                }

                addProDto.realSize = realLength + "_" + realWidth + "_" + realHeight;
            }
        }

        if (!createdShiPinGUID.Contains(defPro.gUID))
            createdShiPinGUID.Add(defPro.gUID);
        // The new copy's own GUID is recorded as well, so it is also treated as already copied by
        // the accessory helpers.
        createdShiPinGUID.Add(addProDto.gUID);
        addProductIDToCreatedProIDS(defPro, null);
        mAddRoomDto.RoomProductDtoGUIDList.Add(addProDto.gUID);
        ShareMethods.currentProgramData.RoomProductDtoList.Add(addProDto);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateZaoXingQiang end");
    }

    //创建墙面纹理
    protected void createFloorAndCeilTex()
    {
        // Copies the floor and ceiling texture settings from the template room whose gUID equals
        // mAIRoomGUID into mAddRoomDto. Only the first match is used. With no match, the new
        // room's textures stay as they were.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createFloorAndCeilTex begin");
        //创建地面和天花贴图
        foreach (RoomDto rDto in mAIHouseDto.RoomList)
        {
            if (rDto != null && rDto.gUID == mAIRoomGUID)
            {
                //地面贴图
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createFloorAndCeilTex floor");
                mAddRoomDto.floorTextureID = rDto.floorTextureID;
                mAddRoomDto.floorCategoryID = rDto.floorCategoryID;
                mAddRoomDto.floorTextureColor = rDto.floorTextureColor;
                mAddRoomDto.floorMaterialArea = rDto.floorMaterialArea;
                mAddRoomDto.floorTextureDownloadURL = rDto.floorTextureDownloadURL;
                // The texture objects are cloned, given new GUIDs and parented to the new room, so
                // the two rooms do not share texture records.
                mAddRoomDto.FloorTex = rDto.FloorTex.Clone();
                mAddRoomDto.FloorTex.GUID = System.Guid.NewGuid().ToString();
                mAddRoomDto.FloorTex.ParentGUID = mAddRoomDto.gUID;
                addProductIDToCreatedProIDS(null, mAddRoomDto.floorTextureID);

                //天花板贴图
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createFloorAndCeilTex ceil");
                mAddRoomDto.ceilingTextureID = rDto.ceilingTextureID;
                mAddRoomDto.ceilingTextureColor = rDto.ceilingTextureColor;
                mAddRoomDto.ceilingMaterialArea = rDto.ceilingMaterialArea;
                mAddRoomDto.ceilingTextureDownloadURL = rDto.ceilingTextureDownloadURL;
                mAddRoomDto.CeilingTex = rDto.CeilingTex.Clone();
                mAddRoomDto.CeilingTex.GUID = System.Guid.NewGuid().ToString();
                mAddRoomDto.CeilingTex.ParentGUID = mAddRoomDto.gUID;
                addProductIDToCreatedProIDS(null, mAddRoomDto.ceilingTextureID);
                break;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createFloorAndCeilTex end");
    }

    //创建屋顶平顶灯和吊灯
    protected void createDiaoDingAndDiaoDeng()
    {
        // Adds one ceiling and one lamp, both centred on the room. Each is the first matching
        // template product in the template room. When no ceiling template exists, the lamp hangs
        // at the full floor height.
        float length = 0;
        Vector2 centerPV2 = ShareMethods.GetRoomCenter(mAddRoomDto, out length);
        float roomMaxLength = 0;
        float roomMaxWidth = 0;
        ShareMethods.GetRoomMaxLengthAndWidth(mAddRoomDto, out roomMaxLength, out roomMaxWidth);

        //创建吊顶
        List<RoomProductDto> defDDList = getDefDiaoDingPros();
        int diaodingHeight = 0;
        float floorHeight = 0f;
        // Provider version 2 derives the height from the room's RoomHeight. Other versions use the
        // house height scaled by exceptNum.
        if (ShareMethods.currentProgramData.ProviderVersion == 2)
        {
            floorHeight = mAddRoomDto.RoomHeight / 10;
        }
        else
        {
            floorHeight = (float)ShareMethods.currentProgramData.houseHeight * ShareMethods.exceptNum;
        }
        if (defDDList.Count > 0)
        {
            RoomProductDto defDD = defDDList[0];
            // The ceiling's own height is the third realSize part. It is later subtracted, divided
            // by 10, from the lamp's marginFloor.
            diaodingHeight = int.Parse(defDD.realSize.Split('_')[2]);
            // The ceiling is stretched to the room's maximum length and width, multiplied by 10 to
            // match realSize units.
            createDingProDto(centerPV2, defDD, true, (int)(roomMaxLength * 10), (int)(roomMaxWidth * 10), floorHeight);
        }

        //创建吊灯、吸顶灯
        List<RoomProductDto> defDDDList = getDefDiaoDengXiDingDengPros();
        if (defDDDList.Count > 0)
        {
            RoomProductDto defDDD = defDDDList[0];
            // The lamp hangs below the ceiling. For example, a floor height of 280 and a ceiling
            // height of 150 give 280 − 15 = 265.
            createDingProDto(centerPV2, defDDD, false, 0, 0, floorHeight - diaodingHeight / 10);
        }
    }

    //添加背景墙屋顶产品数据
    private void createDingProDto(Vector2 addPoint, RoomProductDto defPro, bool isDiaoDing, int realLength, int realWidth, float marginFloor)
    {
        // Clones a ceiling or lamp template at addPoint with angle 0 and the given marginFloor.
        // For a ceiling (isDiaoDing), realSize becomes realLength_realWidth with the template's
        // own height kept as the third part.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createDingProDto begin");
        RoomProductDto addProDto = new RoomProductDto();
        addProDto = defPro.Clone();
        addProDto.id = "0";
        addProDto.gUID = System.Guid.NewGuid().ToString();
        addProDto.wallGUID = string.Empty;
        addProDto.BeddingGUID = string.Empty;
        addProDto.OnProductsGUID = string.Empty;
        addProDto.UpProductGUID = string.Empty;
        addProDto.GroupGUID = string.Empty;
        addProDto.RoomDtoGuid = mAddRoomDto.gUID;
        addProDto.coordinate = addPoint.x + "_" + addPoint.y;
        addProDto.marginFloor = marginFloor;

        addProDto.FlipStatus = "00";
        addProDto.angle = 0;
        if (isDiaoDing)
        {
            int diaodingHeight = int.Parse(addProDto.realSize.Split('_')[2]);
            addProDto.realSize = realLength + "_" + realWidth + "_" + diaodingHeight;
        }

        addProductIDToCreatedProIDS(defPro, null);
        mAddRoomDto.RoomProductDtoGUIDList.Add(addProDto.gUID);
        ShareMethods.currentProgramData.RoomProductDtoList.Add(addProDto);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createDingProDto end");
    }

    //获取所有的吊顶吊灯原型
    private List<RoomProductDto> getDefDiaoDingPros()
    {
        // Collects the live template products of the template room with category 7333. The caller
        // uses the first.
        List<RoomProductDto> addProsList = new List<RoomProductDto>();
        foreach (RoomProductDto pDto in mAIHouseDto.RoomProductDtoList)
        {
            if (pDto == null || pDto.DeleteStatus == 1)
                continue;

            if (mAIRoomDto.RoomProductDtoGUIDList != null && mAIRoomDto.RoomProductDtoGUIDList.Contains(pDto.gUID))
            {
                if (pDto.categoryID == 7333)//吊顶
                {
                    addProsList.Add(pDto);
                }
            }
        }
        return addProsList;
    }
    /// <summary>
    /// Collects the live template products of the template room with category 3305 or 10110. The
    /// caller uses the first.
    /// </summary>
    private List<RoomProductDto> getDefDiaoDengXiDingDengPros()
    {
        List<RoomProductDto> addProsList = new List<RoomProductDto>();
        foreach (RoomProductDto pDto in mAIHouseDto.RoomProductDtoList)
        {
            if (pDto == null || pDto.DeleteStatus == 1)
                continue;

            if (mAIRoomDto.RoomProductDtoGUIDList != null && mAIRoomDto.RoomProductDtoGUIDList.Contains(pDto.gUID))
            {
                if (pDto.categoryID == 3305 || pDto.categoryID == 10110)//吸顶灯 或者吊灯
                {
                    addProsList.Add(pDto);
                }
            }
        }
        return addProsList;
    }
    //创建主产品周围的饰品（其中无关饰品已经在之前添加过）
    protected void createMainProAroundShiPin(RoomProductDto defMainPro, RoomProductDto mainPro, int marginMainPro)
    {
        // Copies every template accessory from getAllDefShiPinPro that is not yet in
        // createdShiPinGUID and lies closer than marginMainPro to the template main product. The
        // distance is measured in template coordinates.
        Vector2 mainProPV2 = new Vector2(float.Parse(defMainPro.coordinate.Split('_')[0]), float.Parse(defMainPro.coordinate.Split('_')[1]));
        List<RoomProductDto> allShiPinPs = getAllDefShiPinPro();
        foreach (RoomProductDto defPro in allShiPinPs)
        {
            if (!createdShiPinGUID.Contains(defPro.gUID))
            {
                Vector2 defProPV2 = new Vector2(float.Parse(defPro.coordinate.Split('_')[0]), float.Parse(defPro.coordinate.Split('_')[1]));
                if (Vector2.Distance(defProPV2, mainProPV2) < marginMainPro)
                {
                    createMainProAroundShiPinData(defMainPro, mainPro, defPro);
                }
            }
        }
    }

    //添加产品数据
    private void createMainProAroundShiPinData(RoomProductDto defMainPro, RoomProductDto mainPro, RoomProductDto defPro)
    {
        // Copies one template accessory next to mainPro. Wall-hung kinds snap to the nearest wall
        // of the new room. Others keep their offset from the main product rotated into mainPro's
        // frame and are dropped when outside the room.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createMainProAroundShiPinData begin");
        //角度差距赋给新添加的产品
        double angleValue = defMainPro.angle - defPro.angle;

        Vector2 mainProPV2 = new Vector2(float.Parse(defMainPro.coordinate.Split('_')[0]), float.Parse(defMainPro.coordinate.Split('_')[1]));
        Vector2 defProPV2 = new Vector2(float.Parse(defPro.coordinate.Split('_')[0]), float.Parse(defPro.coordinate.Split('_')[1]));
        Vector2 _offsetV2 = mainProPV2 - defProPV2;
        Vector2 mainAddPV2 = new Vector2(float.Parse(mainPro.coordinate.Split('_')[0]), float.Parse(mainPro.coordinate.Split('_')[1]));
        // This unrotated offset position is only the starting point for the wall search. The floor
        // case recomputes addV2 with rotation below.
        Vector2 addV2 = mainAddPV2 - _offsetV2;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createMainProAroundShiPinData addV2 = " + addV2);

        //判断饰品是逢场在墙面上
        bool isOnTheWall = false;
        // The kind comes from the first catalogue entry with this productID. Three proSort values
        // mark items that hang on a wall.
        foreach (Products pro in mAllProducts)
        {
            if (defPro.productID == pro.ID)
            {
                if (pro.proSort == ProduceSortList.default3DWallParentID || pro.proSort == ProduceSortList.defaultZaoXinQiang || pro.proSort == ProduceSortList.defaultGuaHuaID)
                {
                    isOnTheWall = true;
                }
                break;
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createMainProAroundShiPinData Clone pro");
        RoomProductDto addProDto = new RoomProductDto();
        addProDto = defPro.Clone();
        addProDto.id = "0";
        addProDto.gUID = System.Guid.NewGuid().ToString();
        addProDto.BeddingGUID = string.Empty;
        addProDto.OnProductsGUID = string.Empty;
        addProDto.UpProductGUID = string.Empty;
        addProDto.GroupGUID = string.Empty;
        addProDto.RoomDtoGuid = mAddRoomDto.gUID;
        addProDto.FlipStatus = "00";
        if (isOnTheWall)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createMainProAroundShiPinData on the wall");
            // Only walls whose perpendicular foot from addV2 lies on the wall take part. The
            // closest of these wins, with 100000 as the starting bound. If none qualifies, no copy
            // is made.
            float mindisWall = 100000;
            RoomWallDto addWall = null;
            Vector2 pointInWall = Vector2.zero;
            foreach (string wGUID in mAddRoomDto.WallGUIDList)
            {
                RoomWallDto wd = ShareMethods.GetWallDataByGUID(wGUID);
                if (wd == null || wd.DeleteStatus == 1)
                    continue;
                RoomPointDto bPD = ShareMethods.GetPointDataByGUID(wd.BeginPointGUID);
                RoomPointDto ePD = ShareMethods.GetPointDataByGUID(wd.EndPointGUID);
                if (bPD == null || ePD == null)
                    continue;
                Vector2 bV2 = new Vector2((float)bPD.x, (float)bPD.y);
                Vector2 eV2 = new Vector2((float)ePD.x, (float)ePD.y);
                bool isIntersected = false;
                Vector2 pintersectionWithWall = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(bV2, eV2, addV2, out isIntersected);
                if (isIntersected)
                {
                    float _length = Vector2.Distance(addV2, pintersectionWithWall);
                    if (_length < mindisWall)
                    {
                        mindisWall = _length;
                        addWall = wd;
                        pointInWall = pintersectionWithWall;
                    }
                }
            }

            if (addWall != null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createMainProAroundShiPinData min dis wall =" + addWall.gUID);
                // The accessory faces into the room, at the wall angle plus 180.
                float wallAngle = ShareMethods.GetWallAngle(addWall, null);
                addProDto.wallGUID = addWall.gUID;
                addProDto.angle = wallAngle + 180;

                int defWidth = 0;
                int.TryParse(defPro.realSize.Split('_')[1], out defWidth);
                // The foot point is pushed off the wall by half the template width, using integer
                // division. A width of 250 gives 250/10/2 = 12.
                pointInWall = GetStartPointExtendPointInRoom(pointInWall, addWall.MyBPV2(), defWidth / 10 / 2);
                addProDto.coordinate = pointInWall.x + "_" + pointInWall.y;
                addProductIDToCreatedProIDS(defPro, null);
                mAddRoomDto.RoomProductDtoGUIDList.Add(addProDto.gUID);
                if (!createdShiPinGUID.Contains(defPro.gUID))
                    createdShiPinGUID.Add(defPro.gUID);

                ShareMethods.currentProgramData.RoomProductDtoList.Add(addProDto);
            }
        }
        else
        {
            // The template item is first rotated by −defMainPro.angle about the template main,
            // giving its offset in the main product's own frame. The result is then rotated about
            // mainPro by its angle mod 360. This way the item keeps its place relative to a turned
            // main product.
            Vector2 _vX = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(mainProPV2, defProPV2, (float)(-defMainPro.angle));
            _offsetV2 = mainProPV2 - _vX;
            addV2 = mainAddPV2 - _offsetV2;
            float mainAng = (float)mainPro.angle % 360;
            addV2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(mainAddPV2, addV2, mainAng);

            if (!ShareMethods.isInPolygonOuterByVecs(curRoomPoints, addV2))
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createMainProAroundShiPinData on the floor");
                addProDto.wallGUID = string.Empty;
                // The angle uses the same difference rule as createProductDtoOnTheMainProduct:
                // mainPro.angle + defMainPro.angle − defPro.angle.
                addProDto.angle = mainPro.angle + angleValue;
                addProDto.coordinate = addV2.x + "_" + addV2.y;

                addProductIDToCreatedProIDS(defPro, null);
                mAddRoomDto.RoomProductDtoGUIDList.Add(addProDto.gUID);
                if (!createdShiPinGUID.Contains(defPro.gUID))
                    createdShiPinGUID.Add(defPro.gUID);
                ShareMethods.currentProgramData.RoomProductDtoList.Add(addProDto);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createMainProAroundShiPinData end");
    }

    /// <summary>
    /// Returns the template room's live accessories whose catalogue proSort is one of the
    /// accessory, wall-piece or lamp sorts. Curtains are excluded.
    /// </summary>
    private List<RoomProductDto> getAllDefShiPinPro()
    {
        List<string> defShiPinProIDL = new List<string>();
        foreach (Products pro in mAllProducts)
        {
            // The curtain sort is skipped before the sort test, so curtains are never returned
            // even if the sort values overlap.
            if (pro.proSort == ProduceSortList.defaultChuangLianID)
                continue;

            if (pro.proSort == ProduceSortList.defaultZaoXinQiang ||
                pro.proSort == ProduceSortList.defaultShiPinID ||
                pro.proSort == ProduceSortList.default3DWallParentID ||
                pro.proSort == ProduceSortList.defaultDiTanID ||
                pro.proSort == ProduceSortList.defaultTaiDengID ||
                pro.proSort == ProduceSortList.defaultLuoDiDengID ||
                pro.proSort == ProduceSortList.defaultDiDengID ||
                pro.proSort == ProduceSortList.defaultWallDengID ||
                pro.proSort == ProduceSortList.defaultShiPinID ||
                pro.proSort == ProduceSortList.defaultGuaHuaID)
            {
                defShiPinProIDL.Add(pro.ID);
            }
        }

        List<RoomProductDto> defShiPinList = new List<RoomProductDto>();
        foreach (RoomProductDto prodDto in mAIHouseDto.RoomProductDtoList)
        {
            if (prodDto == null || prodDto.DeleteStatus == 1)
                continue;

            if (prodDto.RoomDtoGuid != mAIRoomDto.gUID)
                continue;

            // An item resting on another product is kept only when that parent template has
            // already been copied. Main products therefore have to be created before their
            // accessories.
            if (!string.IsNullOrEmpty(prodDto.UpProductGUID) && !mCreateDefProductGUID.Contains(prodDto.UpProductGUID))
                continue;

            if (defShiPinProIDL.Contains(prodDto.productID))
                defShiPinList.Add(prodDto);
        }
        return defShiPinList;
    }
    #endregion

    #region 创建窗帘
    //创建整个墙的窗帘
    protected void createChuangLianPro()
    {
        //查找出该模板中窗帘的尺寸
        RoomProductDto defChuangLianPro = getDefChuangLianPro();
        // Without a curtain template in the template room there is nothing to copy.
        if (defChuangLianPro == null)
            return;
        //一面墙创建一个窗帘
        foreach (string wGUID in mAddRoomDto.WallGUIDList)
        {
            RoomWallDto addWall = ShareMethods.GetWallDataByGUID(wGUID);
            if (addWall == null || addWall.DeleteStatus == 1)
                continue;
            // A curtain is made for each live window of each live wall of the new room, so a wall
            // with two windows gets two curtains.
            if (addWall.WallWindowList != null && addWall.WallWindowList.Count > 0)
            {
                string meshType = "a";
                RoomPointDto bp = ShareMethods.GetPointDataByGUID(addWall.BeginPointGUID);
                RoomPointDto ep = ShareMethods.GetPointDataByGUID(addWall.EndPointGUID);
                if (bp == null || ep == null)
                    continue;
                meshType = ShareMethods.GetWallMeshInRoomByRoomDtoAndWallDto(mAddRoomDto, addWall, bp, ep);

                Vector2 bPV2 = new Vector2((float)bp.x, (float)bp.y);
                Vector2 ePV2 = new Vector2((float)ep.x, (float)ep.y);
                //获取该面窗户的数据
                foreach (RoomWallWindowDto wwDto in addWall.WallWindowList)
                {
                    if (wwDto == null || wwDto.DeleteStatus == 1)
                        continue;

                    // The curtain starts at the window's distanceFromStart along the wall from its
                    // begin point. MoveTowards stops at the end point if that distance is longer
                    // than the wall.
                    Vector2 addPoint = Vector2.MoveTowards(bPV2, ePV2, (float)wwDto.distanceFromStart);

                    int realWidth = 0;
                    int.TryParse(defChuangLianPro.realSize.Split('_')[1], out realWidth);

                    // The point is pushed 5 units into the room, or 10 in provider version 1,
                    // before being attached to the wall at the wall's angle.
                    addPoint = GetStartPointExtendPointInRoom(addPoint, bPV2, 5f);
                    float angel = ShareMethods.GetWallAngle(addWall, null);

                    CreateZaoXingQiangOrChuangLianDto(addPoint, defChuangLianPro, addWall, angel);
                }
            }
        }

    }

    //查找出mAIHouseDto中是否有窗帘规格并返回
    private RoomProductDto getDefChuangLianPro()
    {
        // Returns the first live template product in the template room with category 7050, or
        // null.
        RoomProductDto defChuangLianPro = null;
        foreach (RoomProductDto pDto in mAIHouseDto.RoomProductDtoList)
        {
            if (pDto == null || pDto.DeleteStatus == 1)
                continue;

            if (pDto.RoomDtoGuid == mAIRoomDto.gUID && pDto.categoryID == 7050)
            {
                defChuangLianPro = pDto;
                break;
            }
        }
        return defChuangLianPro;
    }
    #endregion

    #region 创建墙面造型和墙纸

    /// <summary>
    /// Applies the template's wall paper, baseboard and top trim products, and its waist-line
    /// trims, to every live wall of the new room. Wall paper and trims are written to face A or
    /// face B depending on meshType. The paper texture and trim list come from
    /// getWallTextureYaoXianbyVersion, and the trims from the first catalogue products of
    /// categories 7339 and 7344.
    /// </summary>
    protected void createWallPro()
    {
        Products jiaoXian = getProductsFromAllProsByCategoryID(7339);
        Products dingXian = getProductsFromAllProsByCategoryID(7344);
        //创建腰线
        float floorHeight = 0;
        // floorHeight bounds the waist lines copied below: a line whose MarginFloor/10 is above it
        // is skipped.
        if (ShareMethods.currentProgramData.ProviderVersion == 2)
        {
            floorHeight = mAddRoomDto.RoomHeight / 10;
        }
        else
        {
            floorHeight = (float)ShareMethods.currentProgramData.houseHeight * ShareMethods.exceptNum;
        }
        List<YaoXianDto> yaoXianListOriginal = null;
        MyTextureDto qiangZhiTexDto = null;
        getWallTextureYaoXianbyVersion(out qiangZhiTexDto, out yaoXianListOriginal);
        foreach (string wGUID in mAddRoomDto.WallGUIDList)
        {
            RoomWallDto addWall = ShareMethods.GetWallDataByGUID(wGUID);
            
            if (addWall == null || addWall.DeleteStatus == 1)
                continue;

            string meshType = "a";
            // Outside provider version 1, meshType stays lowercase "a". That fails the
            // case-sensitive "A" test below, so those walls take the face-B branch.
            if (ShareMethods.currentProgramData.ProviderVersion == 1)
            {
                RoomPointDto bp = ShareMethods.GetPointDataByGUID(addWall.BeginPointGUID);
                RoomPointDto ep = ShareMethods.GetPointDataByGUID(addWall.EndPointGUID);
                meshType = ShareMethods.GetWallMeshInRoomByRoomDtoAndWallDto(mAddRoomDto, addWall, bp, ep);
            }

            if (meshType == "A")
            {
                if (qiangZhiTexDto != null)
                {
                    // The texture is cloned per wall with a new GUID and parent, so walls do not
                    // share one texture record.
                    addWall.WallMeshATex = qiangZhiTexDto.Clone();
                    addWall.WallMeshATex.GUID = System.Guid.NewGuid().ToString();
                    addWall.WallMeshATex.ParentGUID = addWall.gUID;
                    addWall.WallmeshATextureID = qiangZhiTexDto.ProductID;
                    addProductIDToCreatedProIDS(null, addWall.WallmeshATextureID);
                }

                if (jiaoXian != null)
                {
                    addWall.WallMeshATiJiaoXianID = jiaoXian.ID;
                    addWall.WallMeshATiJiaoXianArea = 0;
                    // Baseboard and top trim are set with area 0 and height 10 on whichever face
                    // was chosen.
                    addWall.WallMeshATiJiaoXianHeight = 10;
                    addProductIDToCreatedProIDS(null, addWall.WallMeshATiJiaoXianID);
                }

                if (dingXian != null)
                {
                    addWall.WallMeshADingXianID = dingXian.ID;
                    addWall.WallMeshADingXianArea = 0;
                    addWall.WallMeshADingXianHeight = 10;
                    addProductIDToCreatedProIDS(null, addWall.WallMeshADingXianID);
                }
            }
            else
            {
                if (qiangZhiTexDto != null)
                {
                    addWall.WallMeshBTex = qiangZhiTexDto.Clone();
                    addWall.WallMeshBTex.GUID = System.Guid.NewGuid().ToString();
                    addWall.WallMeshBTex.ParentGUID = addWall.gUID;
                    addWall.WallmeshBTextureID = qiangZhiTexDto.ProductID;
                    addProductIDToCreatedProIDS(null, addWall.WallmeshBTextureID);
                }

                if (jiaoXian != null)
                {
                    addWall.WallMeshBTiJiaoXianID = jiaoXian.ID;
                    addWall.WallMeshBTiJiaoXianArea = 0;
                    addWall.WallMeshBTiJiaoXianHeight = 10;
                    addProductIDToCreatedProIDS(null, addWall.WallMeshBTiJiaoXianID);
                }

                if (dingXian != null)
                {
                    addWall.WallMeshBDingXianID = dingXian.ID;
                    addWall.WallMeshBDingXianArea = 0;
                    addWall.WallMeshBDingXianHeight = 10;
                    addProductIDToCreatedProIDS(null, addWall.WallMeshBDingXianID);
                }
            }

            //创建模板中存在的腰线
            if (yaoXianListOriginal != null && yaoXianListOriginal.Count > 0)
            {
                // A non-empty template list replaces the wall's whole YaoXianList. When every
                // entry is filtered out, the wall is left with an empty list.
                addWall.YaoXianList = new List<YaoXianDto>();
                foreach (YaoXianDto orignalYaoXianDto in yaoXianListOriginal)
                {
                    // For example, with floorHeight 280, a line at MarginFloor 3000 gives 300 >
                    // 280 and is skipped.
                    if(orignalYaoXianDto.MarginFloor/10 > floorHeight)
                    {
                        continue;
                    }

                    YaoXianDto yaoXianDto = orignalYaoXianDto.Clone();
                    yaoXianDto.GUID = System.Guid.NewGuid().ToString();
                    yaoXianDto.RoomGUID = mAddRoomDto.gUID;
                    yaoXianDto.WallGUID = addWall.gUID;
                    // Each copy gets new GUIDs for itself and both of its textures, points at this
                    // room and wall, and takes the lowercase face name.
                    yaoXianDto.WallMeshName = meshType.ToLower();

                    yaoXianDto.YaoXianTex.GUID = System.Guid.NewGuid().ToString();
                    yaoXianDto.YaoXianTex.ParentGUID = yaoXianDto.GUID;
                    yaoXianDto.WallTex.GUID = System.Guid.NewGuid().ToString();
                    yaoXianDto.WallTex.ParentGUID = yaoXianDto.GUID;

                    addWall.YaoXianList.Add(yaoXianDto);
                }
            }
        }
    }

    //获取墙面纹理以腰线按AI案例2.1中窗户和大门的面数优先级排列、
    private void getWallTextureYaoXianbyVersion(out MyTextureDto qiangZhiTexDto, out List<YaoXianDto> yaoXianList)
    {
        // Scans the template room's walls for the wall paper texture and the waist-line trims to
        // reuse. Trims are kept when they sit on the wall's own face and their texture product has
        // not been seen, so one entry is kept per texture product across all walls. qiangZhiTexDto
        // stays null when no wall's texture matches the catalogue.
        qiangZhiTexDto = null;
        yaoXianList = new List<YaoXianDto>();
        //记录腰线的产品
        List<string> proIds = new List<string>();
        foreach (string wGUID in mAIRoomDto.WallGUIDList)
        {
            RoomWallDto aw = ShareMethods.GetWallDataByHouseDataAndWallGUID(mAIHouseDto, wGUID);
            if (aw == null || aw.DeleteStatus == 1)
                continue;

            string meshType = "a";
            // Only provider version 1 resolves the face from the template's point list. Otherwise
            // face "a" is assumed.
            if (mAIHouseDto.ProviderVersion == 1)
            {
                RoomPointDto bp = ShareMethods.GetPointDataByGUIDAndPointList(mAIHouseDto.PointList, aw.BeginPointGUID);
                RoomPointDto ep = ShareMethods.GetPointDataByGUIDAndPointList(mAIHouseDto.PointList, aw.EndPointGUID);
                meshType = ShareMethods.GetWallMeshInRoomByRoomDtoAndWallDto(mAIRoomDto, aw, bp, ep);
            }

            if (aw.YaoXianList != null)
            {
                foreach (YaoXianDto yDto in aw.YaoXianList)
                {
                    if (yDto == null || yDto.DeleteStatus == 1)
                        continue;
                    if (yDto.WallMeshName.ToLower() == meshType.ToLower() && !proIds.Contains(yDto.YaoXianTex.ProductID))
                    {
                        yaoXianList.Add(yDto);
                        proIds.Add(yDto.YaoXianTex.ProductID);
                    }
                }
            }

            // For each catalogue product, the existing face texture is tried before the bare
            // texture ID, and the first product matching either wins. A later wall's match here
            // overwrites an earlier wall's result.
            if (meshType.ToLower() == "a")
            {
                foreach (Products pro in mAllProducts)
                {
                    if (aw.WallMeshATex != null && pro.ID == aw.WallMeshATex.ProductID)
                    {
                        qiangZhiTexDto = aw.WallMeshATex;
                        break;
                    }
                    else if (aw.WallmeshATextureID != null && pro.ID == aw.WallmeshATextureID)
                    {
                        // A wall with only a texture ID gets a new texture record with fixed
                        // default colour, size, offset and angle values.
                        qiangZhiTexDto = new MyTextureDto();
                        qiangZhiTexDto.GUID = System.Guid.NewGuid().ToString();
                        qiangZhiTexDto.TexColor = "1_1_1";
                        qiangZhiTexDto.ParentGUID = wGUID;
                        qiangZhiTexDto.ProductID = aw.WallmeshATextureID;
                        qiangZhiTexDto.ProductTexURL = string.Empty;
                        qiangZhiTexDto.TexSize = "699_699";
                        qiangZhiTexDto.TexOffset = "0_0";
                        qiangZhiTexDto.TexAngle = 0.0;
                        break;
                    }
                }
            }
            else
            {
                foreach (Products pro in mAllProducts)
                {
                    if (aw.WallMeshBTex != null && pro.ID == aw.WallMeshBTex.ProductID)
                    {
                        qiangZhiTexDto = aw.WallMeshBTex;
                        break;
                    }
                    else if (aw.WallmeshBTextureID != null && pro.ID == aw.WallmeshBTextureID)
                    {
                        qiangZhiTexDto = new MyTextureDto();
                        qiangZhiTexDto.GUID = System.Guid.NewGuid().ToString();
                        qiangZhiTexDto.TexColor = "1_1_1";
                        qiangZhiTexDto.ParentGUID = wGUID;
                        qiangZhiTexDto.ProductID = aw.WallmeshBTextureID;
                        qiangZhiTexDto.ProductTexURL = string.Empty;
                        qiangZhiTexDto.TexSize = "699_699";
                        qiangZhiTexDto.TexOffset = "0_0";
                        qiangZhiTexDto.TexAngle = 0.0;
                        break;
                    }
                }

            }
            // The other face is searched only while nothing has been found yet, so a match on any
            // wall's own face takes precedence over this fallback.
            if(qiangZhiTexDto==null)
            {
                if (meshType.ToLower() == "a")
                {
                    foreach (Products pro in mAllProducts)
                    {
                        if (aw.WallMeshBTex != null && pro.ID == aw.WallMeshBTex.ProductID)
                        {
                            qiangZhiTexDto = aw.WallMeshBTex;
                            break;
                        }
                        else if (aw.WallmeshBTextureID != null && pro.ID == aw.WallmeshBTextureID)
                        {
                            qiangZhiTexDto = new MyTextureDto();
                            qiangZhiTexDto.GUID = System.Guid.NewGuid().ToString();
                            qiangZhiTexDto.TexColor = "1_1_1";
                            qiangZhiTexDto.ParentGUID = wGUID;
                            qiangZhiTexDto.ProductID = aw.WallmeshBTextureID;
                            qiangZhiTexDto.ProductTexURL = string.Empty;
                            qiangZhiTexDto.TexSize = "699_699";
                            qiangZhiTexDto.TexOffset = "0_0";
                            qiangZhiTexDto.TexAngle = 0.0;
                            break;
                        }
                    }
                }
                else
                {
                    foreach (Products pro in mAllProducts)
                    {
                        if (aw.WallMeshATex != null && pro.ID == aw.WallMeshATex.ProductID)
                        {
                            qiangZhiTexDto = aw.WallMeshATex;
                            break;
                        }
                        else if (aw.WallmeshATextureID != null && pro.ID == aw.WallmeshATextureID)
                        {
                            qiangZhiTexDto = new MyTextureDto();
                            qiangZhiTexDto.GUID = System.Guid.NewGuid().ToString();
                            qiangZhiTexDto.TexColor = "1_1_1";
                            qiangZhiTexDto.ParentGUID = wGUID;
                            qiangZhiTexDto.ProductID = aw.WallmeshATextureID;
                            qiangZhiTexDto.ProductTexURL = string.Empty;
                            qiangZhiTexDto.TexSize = "699_699";
                            qiangZhiTexDto.TexOffset = "0_0";
                            qiangZhiTexDto.TexAngle = 0.0;
                            break;
                        }
                    }
                }
            }
        }
    }

    //根据categoryID从allProducts获取Products数据
    private Products getProductsFromAllProsByCategoryID(int categoryID)
    {
        // Returns the first catalogue product with this CategoryID, or null.
        Products pd = null;
        foreach (Products pro in mAllProducts)
        {
            if (pro.CategoryID == categoryID)
            {
                pd = pro;
                break;
            }
        }
        return pd;
    }
    #endregion

    #region 查询是否有重复建议不建议的产品（1.三款产品不能放到一起，2.与主产品位置重合的装饰产品只能有一件）
    /// <summary>
    /// Records a used product. With a template, its productID and GUID are recorded. With only
    /// proID, it is a texture or trim ID. Each value is added once.
    /// </summary>
    private void addProductIDToCreatedProIDS(RoomProductDto defPro, string proID)
    {
        if (defPro != null)
        {
            if (!mCreateProductIDs.Contains(defPro.productID))
            {
                mCreateProductIDs.Add(defPro.productID);
            }
            if (!mCreateDefProductGUID.Contains(defPro.gUID))
            {
                mCreateDefProductGUID.Add(defPro.gUID);
            }
        }
        else
        {
            // IDs that are null or at most two characters long are not recorded.
            if (proID != null && proID.Length > 2 && !mCreateProductIDs.Contains(proID))
                mCreateProductIDs.Add(proID);
        }
    }
    #endregion

    #region 查询房间内的门窗情况
    #region 旧版本3D引擎
    /// <summary>
    /// Classifies the walls of a provider-version-1 room from its wall list. It finds the first
    /// door wall and its two neighbours, then the window wall and its neighbours through
    /// SetWinWallByProviderVersion1, then the longest wall among the rest. Neighbours are the first
    /// walls of this room sharing the begin or end point.
    /// </summary>
    protected Dictionary<DefaultWallType, string> GetDefWallTypeByHouseProviderVersion1(RoomDto roomDto)
    {
        Dictionary<DefaultWallType, string> typeDic = new Dictionary<DefaultWallType, string>();
        RoomWallDto menQiang = null;
        RoomWallDto chuangQiang = null;
        RoomWallDto linMenQiang_LiMenJin = null;
        int wallNum = 0;
        foreach (string wGUID in roomDto.WallGUIDList)
        {
            RoomWallDto _w = ShareMethods.GetWallDataByGUID(wGUID);
            if (_w == null || _w.DeleteStatus == 1)
                continue;
            RoomPointDto _bp = null;
            RoomPointDto _ep = null;
            ShareMethods.GetWallBeginAndEndPoint(_w, out _bp, out _ep);
            if (_bp == null || _ep == null)
                continue;

            // Walls are counted here, but only after the deleted and pointless ones are filtered
            // out.
            wallNum++;
            Vector2 _bpV2 = new Vector2((float)_bp.x, (float)_bp.y);
            Vector2 _epV2 = new Vector2((float)_ep.x, (float)_ep.y);
            float wallDis = Vector2.Distance(_bpV2, _epV2);

            // Walls meeting at the begin and end points may include walls of other rooms. The
            // loops below keep only walls in this room's list, and not the wall itself.
            List<RoomWallDto> _bpRelationWalls = ShareMethods.GetPointAllRelationWalls(_bp);
            List<RoomWallDto> _epRelationWalls = ShareMethods.GetPointAllRelationWalls(_ep);

            // Only the first live door on the first door wall is used. The breaks after it keep
            // MenQiang and its neighbour keys from being added twice, which Dictionary.Add would
            // reject.
            if (!typeDic.ContainsKey(DefaultWallType.MenQiang))
            {
                if (_w.WallDoorList != null && _w.WallDoorList.Count > 0)
                {
                    foreach (RoomWallDoorDto _d in _w.WallDoorList)
                    {
                        if (_d == null || _d.DeleteStatus == 1)
                            continue;
                        typeDic.Add(DefaultWallType.MenQiang, _w.gUID);
                        menQiang = _w;
                        foreach (RoomWallDto _bpRelationWall in _bpRelationWalls)
                        {
                            if (roomDto.WallGUIDList.Contains(_bpRelationWall.gUID) && _bpRelationWall.gUID != _w.gUID)
                            {
                                // A door past the middle sits near the end point, so the
                                // begin-side neighbour is the far one. For example, on a wall of
                                // 400 a door at 300 gives 300 > 200, making the begin neighbour
                                // LiMenYuan and the end neighbour LiMenJin.
                                if (_d.distanceFromStart > wallDis / 2f)
                                {
                                    typeDic.Add(DefaultWallType.LinMenQiang_LiMenYuan, _bpRelationWall.gUID);
                                }
                                else
                                {
                                    typeDic.Add(DefaultWallType.LinMenQiang_LiMenJin, _bpRelationWall.gUID);
                                    linMenQiang_LiMenJin = _bpRelationWall;
                                }

                                break;
                            }
                        }

                        foreach (RoomWallDto _epRelationWall in _epRelationWalls)
                        {
                            if (roomDto.WallGUIDList.Contains(_epRelationWall.gUID) && _epRelationWall.gUID != _w.gUID)
                            {
                                if (_d.distanceFromStart > wallDis / 2f)
                                {
                                    typeDic.Add(DefaultWallType.LinMenQiang_LiMenJin, _epRelationWall.gUID);
                                    linMenQiang_LiMenJin = _epRelationWall;
                                }
                                else
                                {
                                    typeDic.Add(DefaultWallType.LinMenQiang_LiMenYuan, _epRelationWall.gUID);
                                }

                                break;
                            }
                        }
                        break;
                    }
                }
            }

            // The window search runs on each wall until some wall has been classified as
            // ChuangQiang.
            if (!typeDic.ContainsKey(DefaultWallType.ChuangQiang))
            {
                SetWinWallByProviderVersion1(typeDic, _w, roomDto, _bpRelationWalls, _epRelationWalls, wallDis, out chuangQiang);
            }

        }

        Dictionary<string, float> zuichangDic = new Dictionary<string, float>();
        // The longest-wall candidates exclude the door wall, the window wall and the near door
        // neighbour. Every other live wall of the room can be chosen.
        foreach (string wGUID in roomDto.WallGUIDList)
        {
            if (menQiang != null && wGUID == menQiang.gUID)
                continue;
            if (chuangQiang != null && wGUID == chuangQiang.gUID)
                continue;
            if (linMenQiang_LiMenJin != null && wGUID == linMenQiang_LiMenJin.gUID)
                continue;
            RoomWallDto _w = ShareMethods.GetWallDataByGUID(wGUID);
            if (_w == null || _w.DeleteStatus == 1)
                continue;
            RoomPointDto _bp = null;
            RoomPointDto _ep = null;
            ShareMethods.GetWallBeginAndEndPoint(_w, out _bp, out _ep);
            if (_bp != null && _ep != null)
            {
                Vector2 _bpV2 = new Vector2((float)_bp.x, (float)_bp.y);
                Vector2 _epV2 = new Vector2((float)_ep.x, (float)_ep.y);
                float wallDis = Vector2.Distance(_bpV2, _epV2);
                zuichangDic.Add(wGUID, wallDis);
            }
        }

        if (zuichangDic.Keys.Count > 0)
        {
            // Walls are sorted by length, longest first, and the first is taken.
            Dictionary<string, float> maxDic = zuichangDic.OrderByDescending(p => p.Value).ToDictionary(p => p.Key, o => o.Value);

            string zuiChangWallGUID = maxDic.FirstOrDefault().Key;
            typeDic.Add(DefaultWallType.ZuiChangQiang, zuiChangWallGUID);
        }
        return typeDic;
    }

    /// <summary>
    /// Tries to mark _w as the ChuangQiang wall. The first live window wins, then the first live
    /// hole, then a door whose product has category 10000. The neighbours are classified with the
    /// same half-wall rule as doors. _chuangQiang is null when nothing matched.
    /// </summary>
    private void SetWinWallByProviderVersion1(Dictionary<DefaultWallType, string> typeDic, RoomWallDto _w, RoomDto roomDto, List<RoomWallDto> _bpRelationWalls, List<RoomWallDto> _epRelationWalls, float wallDis, out RoomWallDto _chuangQiang)
    {
        bool findWinOrDoor = false;
        _chuangQiang = null;
        if (_w.WallWindowList != null && _w.WallWindowList.Count > 0)
        {
            foreach (RoomWallWindowDto _d in _w.WallWindowList)
            {
                if (_d == null || _d.DeleteStatus == 1)
                    continue;
                typeDic.Add(DefaultWallType.ChuangQiang, _w.gUID);
                _chuangQiang = _w;
                findWinOrDoor = true;
                foreach (RoomWallDto _bpRelationWall in _bpRelationWalls)
                {
                    if (roomDto.WallGUIDList.Contains(_bpRelationWall.gUID) && _bpRelationWall.gUID != _w.gUID)
                    {
                        if (_d.distanceFromStart > wallDis / 2f)
                        {
                            typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangYuan, _bpRelationWall.gUID);
                        }
                        else
                        {
                            typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangJin, _bpRelationWall.gUID);
                        }

                        break;
                    }
                }

                foreach (RoomWallDto _epRelationWall in _epRelationWalls)
                {
                    if (roomDto.WallGUIDList.Contains(_epRelationWall.gUID) && _epRelationWall.gUID != _w.gUID)
                    {
                        if (_d.distanceFromStart > wallDis / 2f)
                        {
                            typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangJin, _epRelationWall.gUID);
                        }
                        else
                        {
                            typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangYuan, _epRelationWall.gUID);
                        }

                        break;
                    }
                }
                break;
            }
        }

        // Holes are considered only when the wall has no live window.
        if (!findWinOrDoor)
        {
            if (_w.WallHoleList != null && _w.WallHoleList.Count > 0)
            {
                foreach (RoomWallHoleDto _d in _w.WallHoleList)
                {
                    if (_d == null || _d.DeleteStatus == 1)
                        continue;
                    typeDic.Add(DefaultWallType.ChuangQiang, _w.gUID);
                    _chuangQiang = _w;
                    findWinOrDoor = true;
                    foreach (RoomWallDto _bpRelationWall in _bpRelationWalls)
                    {
                        if (roomDto.WallGUIDList.Contains(_bpRelationWall.gUID) && _bpRelationWall.gUID != _w.gUID)
                        {
                            if (_d.distanceFromStart > wallDis / 2f)
                            {
                                typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangYuan, _bpRelationWall.gUID);
                            }
                            else
                            {
                                typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangJin, _bpRelationWall.gUID);
                            }

                            break;
                        }
                    }

                    foreach (RoomWallDto _epRelationWall in _epRelationWalls)
                    {
                        if (roomDto.WallGUIDList.Contains(_epRelationWall.gUID) && _epRelationWall.gUID != _w.gUID)
                        {
                            if (_d.distanceFromStart > wallDis / 2f)
                            {
                                typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangJin, _epRelationWall.gUID);
                            }
                            else
                            {
                                typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangYuan, _epRelationWall.gUID);
                            }

                            break;
                        }
                    }
                    break;
                }
            }

            if (!findWinOrDoor)
            {
                // Doors are the last resort. Their products are fetched only for doors not flagged
                // isGaiaDefault. A wall whose doors are all default gets no classification here.
                if (_w.WallDoorList != null && _w.WallDoorList.Count > 0)
                {
                    List<string> pidList = new List<string>();
                    foreach (RoomWallDoorDto _d in _w.WallDoorList)
                    {
                        if (_d == null || _d.DeleteStatus == 1)
                            continue;
                        if (_d.isGaiaDefault == false)
                        {
                            pidList.Add(_d.doorProductID);
                        }
                    }

                    if (pidList.Count > 0)
                    {
                        List<Products> pdDataList = CSencesController.Instance.fnGetProductsByProductIDs(pidList);
                        foreach (RoomWallDoorDto _d in _w.WallDoorList)
                        {
                            if (_d == null || _d.DeleteStatus == 1)
                                continue;

                            bool isMenQiang = false;
                            foreach (Products pdd in pdDataList)
                            {
                                if (pdd == null)
                                    continue;
                                // Only a door whose fetched product has category 10000 turns this
                                // wall into the ChuangQiang wall.
                                if (pdd.ID == _d.doorProductID && pdd.CategoryID == 10000)
                                {
                                    isMenQiang = true;
                                    break;
                                }
                            }

                            if (isMenQiang)
                            {
                                typeDic.Add(DefaultWallType.ChuangQiang, _w.gUID);
                                _chuangQiang = _w;
                                findWinOrDoor = true;
                                foreach (RoomWallDto _bpRelationWall in _bpRelationWalls)
                                {
                                    if (roomDto.WallGUIDList.Contains(_bpRelationWall.gUID) && _bpRelationWall.gUID != _w.gUID)
                                    {
                                        if (_d.distanceFromStart > wallDis / 2f)
                                        {
                                            typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangYuan, _bpRelationWall.gUID);
                                        }
                                        else
                                        {
                                            typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangJin, _bpRelationWall.gUID);
                                        }

                                        break;
                                    }
                                }

                                foreach (RoomWallDto _epRelationWall in _epRelationWalls)
                                {
                                    if (roomDto.WallGUIDList.Contains(_epRelationWall.gUID) && _epRelationWall.gUID != _w.gUID)
                                    {
                                        if (_d.distanceFromStart > wallDis / 2f)
                                        {
                                            typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangJin, _epRelationWall.gUID);
                                        }
                                        else
                                        {
                                            typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangYuan, _epRelationWall.gUID);
                                        }

                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
    }

    #endregion
    #region 新版本3D引擎
    /// <summary>
    /// Whether the middle of the door, window or opening d lies past the middle of wall w, measured
    /// from w's start on the side of d that lies on w, so w's next wall is the near neighbour.
    /// </summary>
    static bool PastMiddleOf(Attachment.DoubleFaceAttachment d, GaiaWall w)
    {
        return (d.AttachedWallFaceGUID == w.GUID ? d.OffsetOfFaceWallLineStartingPoint : d.OffsetOfBackWallLineStartingPoint) > w.GetWallRealDistance() / 2f;
    }

    /// <summary>
    /// Classifies the walls of a provider-version-2 room using its wall graph. Neighbours that
    /// continue in line with the door or window wall are stepped over, so the "adjacent" wall is
    /// the one after the straight run. When both sides run in line, the longer run is treated as
    /// far; when neither does, as in version 1, the neighbour at the end farther from the door or
    /// window is.
    /// </summary>
    protected Dictionary<DefaultWallType, string> GetDefWallTypeByHouseProviderVersion2(RoomDto roomDto)
    {
        // Besides the dictionary, the local walls below track every wall already used as a door,
        // window or neighbour wall. This includes the in-line walls stepped over, which are
        // excluded from the longest-wall pick.
        Dictionary<DefaultWallType, string> typeDic = new Dictionary<DefaultWallType, string>();
        GaiaWall menQiang = null;
        GaiaWall chuangQiang = null;
        GaiaWall linChuangQiang_LiChuangYuan = null;
        GaiaWall linChuangQiang_LiChuangJin = null;
        GaiaWall linMenQiang_LiMenJin = null;
        GaiaWall linMenQiang_LiMenYuan = null;
        GaiaWall menQiangNextInLine = null;
        // The room graph is looked up by the room GUID. The wall loop needs it to be found.
        GaiaRoom gaiaRoom = AccurateDrawShareMathods.current.GetGaiaRoomByRoomGUID(roomDto.gUID);//iPhone为了精确摆放添加的数据
        List<GaiaWall> ws = gaiaRoom.GetWalls();
        bool findWinOrDoor = false;
        foreach (GaiaWall w in ws)
        {
            if (!typeDic.ContainsKey(DefaultWallType.MenQiang))
            {
                List<Attachment.DoubleFaceAttachment> df = w.GetDoubleFaceAttachments();
                foreach (Attachment.DoubleFaceAttachment d in df)
                {
                    // As in version 1, only the first door on the first door wall counts.
                    if (d.Type == Attachment.AttachmentType.Door)
                    {
                        typeDic.Add(DefaultWallType.MenQiang, w.GUID);
                        menQiang = w;
                        // last and next are the walls before and after w in the room's wall order.
                        GaiaWall last = w.GetLastWall();
                        GaiaWall next = w.GetNextWall();
                        // When both neighbours are in line, the longer in-line run counts as far.
                        // For example, last 200 and next 150 make last's previous wall LiMenYuan
                        // and next's next wall LiMenJin.
                        if (w.lastWallIsInLine() && w.nextWallIsInLine())
                        {
                            linMenQiang_LiMenYuan = last;
                            menQiangNextInLine = next;
                            if (last.GetWallRealDistance() > next.GetWallRealDistance())
                            {
                                typeDic.Add(DefaultWallType.LinMenQiang_LiMenYuan, last.GetLastWall().GUID);
                                typeDic.Add(DefaultWallType.LinMenQiang_LiMenJin, next.GetNextWall().GUID);
                                linMenQiang_LiMenJin = next.GetNextWall();
                            }
                            else
                            {
                                typeDic.Add(DefaultWallType.LinMenQiang_LiMenYuan, next.GetNextWall().GUID);
                                typeDic.Add(DefaultWallType.LinMenQiang_LiMenJin, last.GetLastWall().GUID);
                                linMenQiang_LiMenJin = last.GetLastWall();
                            }
                        }
                        else if (w.lastWallIsInLine())
                        {
                            linMenQiang_LiMenYuan = last;
                            typeDic.Add(DefaultWallType.LinMenQiang_LiMenYuan, last.GetLastWall().GUID);
                            typeDic.Add(DefaultWallType.LinMenQiang_LiMenJin, next.GUID);
                            linMenQiang_LiMenJin = next;
                        }
                        else if (w.nextWallIsInLine())
                        {
                            linMenQiang_LiMenYuan = next;
                            typeDic.Add(DefaultWallType.LinMenQiang_LiMenYuan, next.GetNextWall().GUID);
                            typeDic.Add(DefaultWallType.LinMenQiang_LiMenJin, last.GUID);
                            linMenQiang_LiMenJin = last;
                        }
                        else
                        {
                            // Only in this branch does the door's position decide. Here
                            // linMenQiang_LiMenYuan stays null, so the far neighbour can still
                            // become ZuiChangQiang.
                            bool nearEnd = PastMiddleOf(d, w);
                            linMenQiang_LiMenJin = nearEnd ? next : last;
                            typeDic.Add(DefaultWallType.LinMenQiang_LiMenYuan, (nearEnd ? last : next).GUID);
                            typeDic.Add(DefaultWallType.LinMenQiang_LiMenJin, linMenQiang_LiMenJin.GUID);
                        }
                        break;
                    }
                }
            }

            // Window walls are searched independently of the door, so one wall can be both
            // MenQiang and ChuangQiang.
            if (!typeDic.ContainsKey(DefaultWallType.ChuangQiang))
            {
                List<Attachment.DoubleFaceAttachment> df = w.GetDoubleFaceAttachments();
                foreach (Attachment.DoubleFaceAttachment d in df)
                {
                    if (d.Type == Attachment.AttachmentType.Window || d.Type == Attachment.AttachmentType.BayWindow || d.Type == Attachment.AttachmentType.FloorWindow || d.Type == Attachment.AttachmentType.CircleWindow)
                    {
                        findWinOrDoor = true;
                        typeDic.Add(DefaultWallType.ChuangQiang, w.GUID);
                        chuangQiang = w;
                        GaiaWall last = w.GetLastWall();
                        GaiaWall next = w.GetNextWall();
                        if (w.lastWallIsInLine() && w.nextWallIsInLine())
                        {
                            linChuangQiang_LiChuangYuan = last;
                            linChuangQiang_LiChuangJin = next;
                            if (last.GetWallRealDistance() > next.GetWallRealDistance())
                            {
                                typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangYuan, last.GetLastWall().GUID);
                                typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangJin, next.GetNextWall().GUID);
                            }
                            else
                            {
                                typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangYuan, next.GetNextWall().GUID);
                                typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangJin, last.GetLastWall().GUID);
                            }
                        }
                        else if (w.lastWallIsInLine())
                        {
                            linChuangQiang_LiChuangYuan = last;
                            typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangYuan, last.GetLastWall().GUID);
                            typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangJin, next.GUID);
                        }
                        else if (w.nextWallIsInLine())
                        {
                            linChuangQiang_LiChuangYuan = next;
                            typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangYuan, next.GetNextWall().GUID);
                            typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangJin, last.GUID);
                        }
                        else
                        {
                            // With no in-line neighbour, neither local variable is set, so both
                            // window neighbours stay eligible as the longest wall.
                            bool nearEnd = PastMiddleOf(d, w);
                            typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangYuan, (nearEnd ? last : next).GUID);
                            typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangJin, (nearEnd ? next : last).GUID);
                        }
                        break;
                    }
                }
            }
        }

        // Holes are searched only when no wall had a window, and the first wall with a hole
        // becomes ChuangQiang.
        if (!findWinOrDoor)
        {
            foreach (GaiaWall w in ws)
            {
                if (!typeDic.ContainsKey(DefaultWallType.ChuangQiang))
                {
                    findWinOrDoor = true;
                    List<Attachment.DoubleFaceAttachment> df = w.GetDoubleFaceAttachments();
                    foreach (Attachment.DoubleFaceAttachment d in df)
                    {
                        if (d.Type == Attachment.AttachmentType.Hole)
                        {
                            typeDic.Add(DefaultWallType.ChuangQiang, w.GUID);
                            chuangQiang = w;
                            GaiaWall last = w.GetLastWall();
                            GaiaWall next = w.GetNextWall();
                            if (w.lastWallIsInLine() && w.nextWallIsInLine())
                            {
                                linChuangQiang_LiChuangYuan = last;
                                linChuangQiang_LiChuangJin = next;
                                if (last.GetWallRealDistance() > next.GetWallRealDistance())
                                {
                                    typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangYuan, last.GetLastWall().GUID);
                                    typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangJin, next.GetNextWall().GUID);
                                }
                                else
                                {
                                    typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangYuan, next.GetNextWall().GUID);
                                    typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangJin, last.GetLastWall().GUID);
                                }
                            }
                            else if (w.lastWallIsInLine())
                            {
                                linChuangQiang_LiChuangYuan = last;
                                typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangYuan, last.GetLastWall().GUID);
                                typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangJin, next.GUID);
                            }
                            else if (w.nextWallIsInLine())
                            {
                                linChuangQiang_LiChuangYuan = next;
                                typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangYuan, next.GetNextWall().GUID);
                                typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangJin, last.GUID);
                            }
                            else
                            {
                                bool nearEnd = PastMiddleOf(d, w);
                                typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangYuan, (nearEnd ? last : next).GUID);
                                typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangJin, (nearEnd ? next : last).GUID);
                            }
                            break;
                        }
                    }
                }
            }
        }

        // Every wall not recorded above competes for ZuiChangQiang by GetWallRealDistance.
        Dictionary<string, float> zuichangDic = new Dictionary<string, float>();
        foreach (GaiaWall w in ws)
        {
            if (menQiang != null && w.GUID == menQiang.GUID)
                continue;
            if (chuangQiang != null && w.GUID == chuangQiang.GUID)
                continue;
            if (linMenQiang_LiMenJin != null && w.GUID == linMenQiang_LiMenJin.GUID)
                continue;
            if (linMenQiang_LiMenYuan != null && w.GUID == linMenQiang_LiMenYuan.GUID)
                continue;
            if (linChuangQiang_LiChuangYuan != null && w.GUID == linChuangQiang_LiChuangYuan.GUID)
                continue;
            if (linChuangQiang_LiChuangJin != null && w.GUID == linChuangQiang_LiChuangJin.GUID)
                continue;
            if (menQiangNextInLine != null && w.GUID == menQiangNextInLine.GUID)
                continue;
            zuichangDic.Add(w.GUID, w.GetWallRealDistance());
        }
        if (zuichangDic.Keys.Count > 0)
        {
            Dictionary<string, float> maxDic = zuichangDic.OrderByDescending(p => p.Value).ToDictionary(p => p.Key, o => o.Value);

            string zuiChangWallGUID = maxDic.FirstOrDefault().Key;
            typeDic.Add(DefaultWallType.ZuiChangQiang, zuiChangWallGUID);
        }
        return typeDic;
    }
    #endregion
    #endregion

    #region 获取点的延申点
    /// <summary>
    /// Moves a point on a wall into the room. It asks GetLineExtendPoint for two candidates from
    /// the segment startPoint–endPoint and extendNum, and returns the first not reported outside
    /// curRoomPoints. If both are outside, Vector2.zero is returned, and callers store it as the
    /// coordinate.
    /// </summary>
    protected Vector2 GetStartPointExtendPointInRoom(Vector2 startPoint, Vector2 endPoint, float extendNum)
    {
        if (ShareMethods.currentProgramData.ProviderVersion == 1)
        {
            // Provider version 1 pushes 5 units further. A curtain's 5 thus becomes 10.
            extendNum += 5;
        }
        Vector2 _returnV2 = Vector2.zero;
        Vector2[] lineExtendPoint = DrawRoomScript.drawRoomScript.shareMathD.GetLineExtendPoint(startPoint, endPoint, extendNum);
        Vector2 p1 = lineExtendPoint[0];
        Vector2 p2 = lineExtendPoint[1];
        if (!ShareMethods.isInPolygonOuterByVecs(curRoomPoints, p1))
        {
            _returnV2 = p1;
        }
        else if (!ShareMethods.isInPolygonOuterByVecs(curRoomPoints, p2))
        {
            _returnV2 = p2;
        }
        return _returnV2;
    }
    #endregion

    #region 判断产品是否重叠
    //判断该坐标是否重叠
    protected bool CheckNewProductIsOverlap(Vector2 addPoint, float angel, float length, float width)
    {
        // Tests whether a rectangle of length by width at addPoint, turned by angel degrees,
        // overlaps any live product of the new room. Accessory and 3D-wall products are ignored,
        // judged by the first catalogue entry of the same category. It returns true at the first
        // overlap found.
        bool isOverlap = false;

        //生成新产品的四个坐标点
        List<Vector2> newPointsList = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(length / 10, width / 10, addPoint, Mathf.Deg2Rad * angel);

        // Products created earlier in this build are included, because they were added to
        // RoomProductDtoGUIDList when created.
        foreach (string pguid in mAddRoomDto.RoomProductDtoGUIDList)
        {
            RoomProductDto proDto = ShareMethods.GetProductDataByGUID(pguid);
            if (proDto == null || proDto.DeleteStatus == 1)
                continue;
            Products relPro = getProductsFromAllProsByCategoryID(proDto.categoryID);
            if(relPro != null && (relPro.proSort == ProduceSortList.defaultShiPinID || relPro.proSort == ProduceSortList.default3DWallParentID))
                continue;
            int proLength = 0;
            int proWidth = 0;
            // Existing sizes are ints, so proLength / 10 truncates, for example 455 to 45. The new
            // rectangle's float sizes are divided without truncation.
            int.TryParse(proDto.realSize.Split('_')[0], out proLength);
            int.TryParse(proDto.realSize.Split('_')[1], out proWidth);

            Vector2 proPV2 = new Vector2(float.Parse(proDto.coordinate.Split('_')[0]), float.Parse(proDto.coordinate.Split('_')[1]));
            List<Vector2> oldPointsList = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(proLength / 10, proWidth / 10, proPV2, Mathf.Deg2Rad * (float)proDto.angle);

            // Overlap is judged by corners. Either rectangle having a corner inside the other
            // counts. Two rectangles crossing like a plus sign, with no corner inside the other,
            // are not counted.
            foreach (Vector2 newPoint in newPointsList)
            {
                if (!ShareMethods.isInPolygonOuterByVecs(oldPointsList, newPoint))
                {
                    isOverlap = true;
                    break;
                }
            }

            foreach (Vector2 oldPoint in oldPointsList)
            {
                if (!ShareMethods.isInPolygonOuterByVecs(newPointsList, oldPoint))
                {
                    isOverlap = true;
                    break;
                }
            }
            //如果产品出现重叠情况，则返回true退出循环
            if (isOverlap)
                break;
        }

        ShareMethods.shareMethods.AddLogStrMessage("CheckNewProductIsOverlap isOverlap = " + isOverlap);
        return isOverlap;
    }
    #endregion

    #region 根据距离主产品的距离放置
    //收索主产品附近的饰品类
    public void lookupNearbyMoldingWallWide(RoomProductDto defMainPro, RoomProductDto mainPro, out int Wide)
    {
        // Wide is always 0. The method copies each uncopied template accessory within 500 of the
        // template main product, the same as createMainProAroundShiPin with a fixed margin of 500.
        Wide = 0;
        Vector2 mainProPV2 = new Vector2(float.Parse(defMainPro.coordinate.Split('_')[0]), float.Parse(defMainPro.coordinate.Split('_')[1]));
        List<RoomProductDto> allShiPinPs = getAllDefShiPinPro();
        foreach (RoomProductDto defPro in allShiPinPs)
        {
            if (!createdShiPinGUID.Contains(defPro.gUID))
            {
                Vector2 defProPV2 = new Vector2(float.Parse(defPro.coordinate.Split('_')[0]), float.Parse(defPro.coordinate.Split('_')[1]));
                //收索主产品附近的墙面
                if (Vector2.Distance(defProPV2, mainProPV2) < 500)
                {
                    // Each copy is recorded in createdShiPinGUID when it is created, so later
                    // calls skip it. An accessory dropped for lying outside the room is not
                    // recorded and can be tried again.
                    createMainProAroundShiPinData(defMainPro, mainPro, defPro);//范围之内添加
                }
            }
        }
    }
    #endregion
}
