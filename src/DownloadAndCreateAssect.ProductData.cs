/*
 * Turns a catalogue product dropped onto a hit object into a RoomProductDto, files it under the
 * program data and a room, and then starts showing it. CreateProductData picks the GUID, wall
 * angle, height above the floor (marginFloor), plan coordinate and size strings from the hit
 * object's tag, its parent and the product's proSort. It then hands the record to
 * CreateProLoadingBox (a coroutine, 3D) or CreateProLoadingBoxIn2D, and records an AddFurniture
 * undo step. Both loaders build a placeholder box named by the product GUID and register it under
 * that GUID in loadingBoxs, _2DLoadingBoxDic and waitingLoadDic, then start a download whose
 * callback finishes the display. createGroupGobjIn2DCallBack puts a downloaded texture on an
 * object's UITexture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.Attachment;
public partial class DownloadAndCreateAssect : MonoBehaviour
{
  /// <summary>
  /// 创建ProDataDto数据操作
  /// </summary>
  private void CreateProductData(Products proDto,bool is3D, GameObject curHitObj,Vector3 curHitPoint)
  {
      ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProductData start");
      // A null hit rejects the drop through fnDragProDontAdd(true) and creates nothing. The
      // matching fnDragProDontAdd(false) further down runs only once every rejection check has
      // passed.
      if (curHitObj == null)
      {
          CSencesController.Instance.fnDragProDontAdd(true);
          return;
      }
      // Beams and columns get one more check. When ProviderVersion and basicsProviderType are both
      // 2, the target must carry the 3DFloorMarkTag tag or the drop is rejected. Every other
      // product sort skips this check.
      if (proDto.proSort == ProduceSortList.defaultLiang || proDto.proSort == ProduceSortList.defaultZhuZi)
      {
          if (ShareMethods.currentProgramData.ProviderVersion == 2&&ShareMethods.currentProgramData.basicsProviderType==2)
          {
              // 投影版本
              if (!curHitObj.CompareTag("3DFloorMarkTag"))
              {
                  // 不允许在除户型之外的位置创建
                  CSencesController.Instance.fnDragProDontAdd(true);
                  return;
              }
          }
      }
      // Reaching this line means the drop is accepted, so the controller is told with false before
      // the record is built.
      CSencesController.Instance.fnDragProDontAdd(false);
      
      // The room comes from the currently clicked room GUID, not from the drop position. It can be
      // null, and the 3D room registration near the end checks for that before using it.
      RoomDto curRoomDto_Ps = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
      
      
      ShareMethods.shareMethods.AddLogStrMessage("CreateProductData begin");
      RoomProductDto productDto = new RoomProductDto();
      productDto.isMiniVersion = proDto.isMiniVersion;
      if (proDto.proSort == ProduceSortList.defaultGuiZaoNiSuCai)
      {
          productDto.guiZaoNiSuCaiColor = "255_255_255"; // 默认为 白色
      }
      // A beam dropped onto a beam marker, or a column dropped onto a floor marker, takes the
      // marker's GUID instead of a new one. The GUID is the part of the parent's name before the
      // first underscore, so a parent named "abc_2" gives "abc". In 3D that marker object is
      // destroyed at the end, so the product replaces it under the same GUID.
      if (curHitObj.CompareTag("3DBeamTag") && proDto.proSort == ProduceSortList.defaultLiang)
      {
          productDto.gUID = curHitObj.transform.parent.name.Split('_')[0]; // 是梁 创建的时候gui 是梁的guid
      }
      else if (curHitObj.CompareTag("3DFloorMarkTag") && proDto.proSort == ProduceSortList.defaultZhuZi)
      {
          productDto.gUID = curHitObj.transform.parent.name.Split('_')[0]; // 柱子
      }
      else
      {
          // Every other combination of tag and sort gets a fresh GUID.
          productDto.gUID = Guid.NewGuid().ToString();
      }
      productDto.productID = proDto.ID;
      productDto.isUserCreate = proDto.CanUseIn3D;// 是否可以使用3d操作
      // Appending "" turns a null DefaultPriceID into an empty string, so productPriceID ends up
      // empty rather than null.
      productDto.productPriceID = string.IsNullOrEmpty(proDto.DefaultPriceID + "")?string.Empty:proDto.DefaultPriceID + "";
      productDto.categoryID = proDto.CategoryID;
      productDto.price = proDto.DefaultFinallyPrice;
      // Only products of the defaultShiPinID sort are added to the _2DModifyPro list, keyed by
      // their GUID.
      if (proDto.proSort == ProduceSortList.defaultShiPinID)
      {
          // 实拼
          ShareMethods.shareMethods._2DModifyPro.Add(productDto.gUID);
      }
      // 重新赋值
      if (curHitObj.transform.parent != null && curHitObj.transform.parent.CompareTag("WallParent"))
      {
          // For a wall hit, the parent object's name is the wall GUID. The product is also added
          // to checkPointWallProList, and the wall's two end points give its direction.
          checkPointWallProList.Add(productDto.gUID);
          ShareMethods.shareMethods.AddLogStrMessage("CreateProductData curHitObj.transform.parent tag WallParent");
          productDto.wallGUID = curHitObj.transform.parent.name;
          RoomWallDto currWall = ShareMethods.GetWallDataByGUID(productDto.wallGUID);
          RoomPointDto beginPoint = null;
          RoomPointDto endPoint = null;
          ShareMethods.GetWallBeginAndEndPoint(currWall, out beginPoint, out endPoint);
          // The angle is reset first so it stays 0 if either wall end point cannot be found.
          productDto.angle = 0;
          if (beginPoint != null && endPoint != null)
          {
              Vector2 wallBegin = new Vector2((float)beginPoint.x, (float)beginPoint.y);
              Vector2 wallEnd = new Vector2((float)endPoint.x, (float)endPoint.y);
              // The wall's plan direction from its begin point to its end point becomes the
              // product's rotation, so items on the wall line up with it.
              float angleForZ = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(wallBegin, wallEnd);
              productDto.angle = angleForZ; // 放墙上，记录方向
          }
          if (proDto.proSort == ProduceSortList.defaultZaoXinQiang)
          {
              // 造型墙
              productDto.marginFloor = 0; // 距墙面 为0
          }
          else if (proDto.proSort == ProduceSortList.defaultGuiZaoNiChanPin)
          {
              // 柜造腻产品
              productDto.marginFloor = 0; // 距墙面 为0
              // Wall-mounted products of the defaultGuiZaoNiChanPin sort are also collected in
              // allWallGuiZaoNiChanPin, with a marginFloor of 0.
              allWallGuiZaoNiChanPin.Add(productDto);
          }
          else
          {
              // Other wall items keep the hit height scaled by ShareMethods.exceptNum. For
              // example, a hit at y = 1.2 with an exceptNum of 10 gives a marginFloor of 12.
              productDto.marginFloor = curHitPoint.y * ShareMethods.exceptNum;
          }
      }
      else if (curHitObj.transform.parent != null && curHitObj.transform.parent.CompareTag("Furniture") && curHitObj.transform.parent.name== "zhuzi_M")
      {
          // A column surface is recognised by a Furniture-tagged parent named exactly "zhuzi_M".
          // The column GUID is the prefix of the grandparent's name. GetHitMeshAngel works out the
          // facing angle from the hit point and also receives the record.
          productDto.onZhuZiGUID = curHitObj.transform.parent.parent.name.Split('_')[0]; // 柱子的guid
          productDto.angle = 0;
          float returnRotionAngle=GetHitMeshAngel(curHitObj,curHitPoint,productDto);
          productDto.angle = returnRotionAngle;
          Vector3 lookPos = curHitPoint;
          if (proDto.proSort == ProduceSortList.defaultZaoXinQiang)
          {
              // 造型墙
              productDto.marginFloor = 0; // 距墙面 为0
          }
          else{
              productDto.marginFloor = curHitPoint.y * ShareMethods.exceptNum;
          }
      }
      else if (curHitObj.transform.CompareTag("Celling") || curHitObj.transform.CompareTag("CeilingPartitionFloor"))
      {
          ShareMethods.shareMethods.AddLogStrMessage("CreateProductData curHitObj.transform.parent tag Celling");
          // A hit on a ceiling or a ceiling partition places the product at the room height scaled
          // by exceptNum.
          productDto.marginFloor = ShareMethods.returnRoomHeight(curRoomDto_Ps) * ShareMethods.exceptNum;
      }
      else
      {
          // Any other hit, such as the floor, leaves the product at floor level with no rotation.
          productDto.marginFloor = 0;
          productDto.angle = 0;
      }
      Vector3 coordinate = Vector3.zero;
      // In 3D the plan coordinate is world x and z scaled by exceptNum. Beam and column
      // replacements instead use the marker parent's local position, so they sit exactly where the
      // marker was rather than at the click point. The Vector2 is widened to a Vector3 whose z is
      // 0.
      if (is3D)
      {
          if (curHitObj.CompareTag("3DBeamTag") && proDto.proSort == ProduceSortList.defaultLiang)
          {
              coordinate = new Vector2(curHitObj.transform.parent.localPosition.x * ShareMethods.exceptNum, curHitObj.transform.parent.localPosition.z * ShareMethods.exceptNum);
              BeamData bd = curHitObj.GetComponent<BeamData>();
              if (bd != null && bd.myBeam != null)
              {
                  // A replaced beam takes its height from the BeamData position, overriding the
                  // marginFloor chosen above.
                  productDto.marginFloor = bd.myBeam.Position.y;
              }
          }
          else if (curHitObj.CompareTag("3DFloorMarkTag") && proDto.proSort == ProduceSortList.defaultZhuZi)
          {
              coordinate = new Vector2(curHitObj.transform.parent.localPosition.x * ShareMethods.exceptNum, curHitObj.transform.parent.localPosition.z * ShareMethods.exceptNum);
          }
          else
          {
              coordinate = new Vector2(curHitPoint.x * ShareMethods.exceptNum, curHitPoint.z * ShareMethods.exceptNum);
          }
      }
      else
      {
          // In 2D, the helper is put under houseParent with unit scale and moved to the world hit
          // point. Its local x and y are then the point in houseParent's space and are stored
          // unscaled.
          _localPointHelper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
          _localPointHelper.transform.localScale = new Vector3(1, 1, 1);
          _localPointHelper.transform.position = curHitPoint;
          coordinate = new Vector2(_localPointHelper.transform.localPosition.x, _localPointHelper.transform.localPosition.y);
      }
      // The coordinate is kept as an "x_y" string, for example "120.5_-40". Both loaders split it
      // on '_' and parse it back.
      productDto.coordinate = coordinate.x + "_" + coordinate.y;
      productDto.DeleteStatus = 0;
      productDto.FlipStatus = "00";  // 摄像机朝向
      if (proDto.proSort == ProduceSortList.defaultPinHua)
      {
          ShareMethods.shareMethods.AddLogStrMessage("CreateProductData proDto.proSort == ProduceSortList.defaultPinHua");
          double pinHuaWidth = 0;
          double pinHuaHeight = 0;
          string imgU3DUrl = string.Empty;
          // Sizes for the defaultPinHua sort: when the product has models, the first model is used
          // and the price option path is skipped. Without models, the size comes from the
          // product's default price option.
          if (proDto.ModelList.Count > 0)
          {
              // 来自与3d模型  不走价格选项
              ProductModels proModels_One = proDto.ModelList[0];
              // A model whose Length, Weight and Height are all 0 or less takes its size from its
              // first makeup texture instead. Width and Height are divided by 365.714291942363 and
              // then multiplied by exceptNum and furnitureScale. realSize and originalSize get the
              // same "w_h_0" value.
              if (proModels_One.Length <= 0 && proModels_One.Weight <= 0 && proModels_One.Height <= 0)
              {
                  if (proModels_One.ModelMakeUPList[0].ID != null)
                  {
                      ProductModelTextures proModelTextures_Ps = proModels_One.ModelMakeUPList[0];   
                      pinHuaWidth = proModelTextures_Ps.Width / 365.714291942363;
                      pinHuaHeight = proModelTextures_Ps.Height / 365.714291942363;
                      imgU3DUrl = proModelTextures_Ps.ImageU3DUrl;
                      productDto.realSize = pinHuaWidth * ShareMethods.exceptNum * ShareMethods.furnitureScale + "_" + pinHuaHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale + "_0";
                      productDto.originalSize = pinHuaWidth * ShareMethods.exceptNum * ShareMethods.furnitureScale + "_" + pinHuaHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale + "_0";
                      productDto.ProductDtoTextureURL = imgU3DUrl;
                      if (proModels_One.ID != null)
                      {
                          productDto.ModelID = proModels_One.ID.ToString();
                      }
                      if (proModelTextures_Ps.ID != null)
                      {
                          productDto.MakeupID = proModelTextures_Ps.ID.ToString();
                      }
                      // PriceOptionDetailID copies the MakeupID, so it stays null when the texture
                      // has no ID.
                      productDto.PriceOptionDetailID = productDto.MakeupID;
                      
                      
                      
                  }
              }
              else
              {
                  // A model with real dimensions fills realSize from the Product* fields and
                  // originalSize from the model's own Length, Weight and Height.
                  productDto.realSize = proDto.ModelList[0].ProductLength + "_" + proDto.ModelList[0].ProductWeight + "_" + proDto.ModelList[0].ProductHeight;
                  productDto.originalSize = proDto.ModelList[0].Length + "_" + proDto.ModelList[0].Weight + "_" + proDto.ModelList[0].Height;
                  if (proDto.ModelList[0].ID != null)
                  {
                      productDto.ModelID = proDto.ModelList[0].ID.ToString();
                  }
                  if (proDto.ModelList[0].ModelMakeUPList[0].ID != null)
                  {
                      productDto.MakeupID = proDto.ModelList[0].ModelMakeUPList[0].ID.ToString();
                  }
                  
                  
              }
          }
          else
          {
              // 来自于价格选项 实拼
              List<ProductPriceOptionDetails> priceOptionListPs = CSencesController.Instance.fnGetPinHuaPriceOptions(proDto.ID);
              // fnGetPinHuaDefaultPriceOption picks one option from the product's price option
              // list. If it returns null, realSize, originalSize and the texture URL all stay
              // unset.
              ProductPriceOptionDetails proDefaultPOD = CSencesController.Instance.fnGetPinHuaDefaultPriceOption(priceOptionListPs);
              if (proDefaultPOD != null)
              {
                  pinHuaWidth = proDefaultPOD.Width / 365.714291942363;
                  pinHuaHeight = proDefaultPOD.Height / 365.714291942363;
                  imgU3DUrl = proDefaultPOD.ImageU3DUrl;
                  productDto.realSize = pinHuaWidth * ShareMethods.exceptNum * ShareMethods.furnitureScale + "_" + pinHuaHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale + "_0";
                  productDto.originalSize = pinHuaWidth * ShareMethods.exceptNum * ShareMethods.furnitureScale + "_" + pinHuaHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale + "_0";
                  productDto.ProductDtoTextureURL = imgU3DUrl;
                  productDto.PriceOptionalDetailGUID = proDefaultPOD.GUID;
                  productDto.PriceOptionDetailID=proDefaultPOD.ID.ToString();
              }
          }
          // Every product of this sort ends with a marginFloor of 1, whatever the hit branch set
          // earlier.
          productDto.marginFloor = 1;
      }
      else
      {
          ShareMethods.shareMethods.AddLogStrMessage("CreateProductData proDto.proSort != ProduceSortList.defaultPinHua");
          // For every other sort, sizes are filled only when the product has at least one model.
          // Otherwise realSize, originalSize, ModelID and MakeupID stay unset.
          if (proDto.ModelList != null && proDto.ModelList.Count > 0)
          {
              if (curHitObj.CompareTag("3DBeamTag") && proDto.proSort == ProduceSortList.defaultLiang)
              {
                  BeamData bd = curHitObj.GetComponent<BeamData>();
                  if (bd != null && bd.myBeam != null)
                  {
                      // Beam size comes from the beam's specification, with each dimension
                      // multiplied by 10. A specification of 30 × 20 × 40 gives "300_200_400".
                      productDto.realSize = bd.myBeam.Specification.Length * 10 + "_" + bd.myBeam.Specification.Width * 10 + "_" + bd.myBeam.Specification.Height * 10;
                  }
              }
              else if (curHitObj.CompareTag("3DFloorMarkTag") && proDto.proSort == ProduceSortList.defaultZhuZi)
              {
                  // A replaced column takes its size the same way, from the FloorMarkData on the
                  // hit marker.
                  RoomFloorMark rfm = curHitObj.transform.GetComponent<FloorMarkData>().myRoomFloorMark;
                  if (rfm != null)
                  {
                      productDto.realSize = rfm.Specification.Length * 10 + "_" + rfm.Specification.Width * 10 + "_" + rfm.Specification.Height * 10;
                  }
              }
              else
              {
              productDto.realSize = proDto.ModelList[0].ProductLength + "_" + proDto.ModelList[0].ProductWeight + "_" + proDto.ModelList[0].ProductHeight;
              }
              // A shaped wall (defaultZaoXinQiang) placed in 3D is stretched to the whole wall and
              // centred on it. It uses the wallGUID set in the wall-hit branch above. Length is
              // the wall length times furnitureScale and height is the room height times exceptNum
              // and furnitureScale, both cut to int. The depth comes from the catalogue.
              if (is3D && proDto.proSort == ProduceSortList.defaultZaoXinQiang)
              {
                  RoomWallDto cWall = ShareMethods.GetWallDataByGUID(productDto.wallGUID);
                  if (cWall != null)
                  {
                      RoomPointDto beginPoint = null;
                      RoomPointDto endPoint = null;
                      ShareMethods.GetWallBeginAndEndPoint(cWall, out beginPoint, out endPoint);
                      if (beginPoint != null && endPoint!= null)
                      {
                          Vector2 _beginPoint = new Vector2((float)beginPoint.x, (float)beginPoint.y);
                          Vector2 _endPoint = new Vector2((float)endPoint.x, (float)endPoint.y);
                          float len = Vector2.Distance(_beginPoint,_endPoint);
                          int reallength = (int)(len*ShareMethods.furnitureScale); // 真实尺寸
                          int realheight = (int)(ShareMethods.returnRoomHeight(curRoomDto_Ps) *ShareMethods.exceptNum* ShareMethods.furnitureScale);
                          productDto.realSize = reallength + "_" + proDto.ModelList[0].ProductWeight + "_" + realheight;
                          // 造型墙

                          Vector2 lastPosion = Vector2.MoveTowards(_beginPoint,_endPoint,len/2);

                          productDto.coordinate = lastPosion.x + "_" + lastPosion.y;
                      }
                  }
              }
              // originalSize always comes from the first catalogue model, even when realSize came
              // from a beam, a column or a wall.
              productDto.originalSize = proDto.ModelList[0].Length + "_" + proDto.ModelList[0].Weight + "_" + proDto.ModelList[0].Height;
              if (proDto.ModelList[0].ID != null)
              {
                  productDto.ModelID = proDto.ModelList[0].ID.ToString();
              }
              // MakeupID is set only when the model list, its makeup list and first entry all
              // exist and that entry's ID is not empty. Otherwise it stays unset.
              if (proDto.ModelList != null && proDto.ModelList.Count > 0 && proDto.ModelList[0].ModelMakeUPList !=null && proDto.ModelList[0].ModelMakeUPList.Count>0 && proDto.ModelList[0].ModelMakeUPList[0]!= null 
                  && string.IsNullOrEmpty(proDto.ModelList[0].ModelMakeUPList[0].ID)==false)
              {
                  productDto.MakeupID = proDto.ModelList[0].ModelMakeUPList[0].ID;
              }
          }
          
      }
      // A 3D drop onto a ceiling partition resizes the product to that partition and links the
      // two. When the program holds exactly one room, that room is used whatever GUID was clicked.
      // The partition is the one whose GUID equals the hit object's name.
      if (is3D && curHitObj.CompareTag("CeilingPartitionFloor"))
      {
          //产品记录 所在的 CPD
          ShareMethods.shareMethods.AddLogStrMessage("CreateProductData curHitObj tag CeilingPartitionFloor");
          RoomDto currentRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
          if (ShareMethods.currentProgramData.RoomList.Count == 1)
          {
              currentRoomDto = ShareMethods.currentProgramData.RoomList[0];
          }
          // 根据地板名称 找到 吊顶分割面数据
          // 保存吊顶类型数据
          CeilingPartitionDto curCPD = null;
          foreach (CeilingPartitionDto objCPD in currentRoomDto.CeilingPartitionList)
          {
              if (objCPD.GUID == curHitObj.name)
              {
                  curCPD = objCPD;
                  break;
              }
          }
          if (curCPD != null)
          {
              // The partition's width is the x distance from point 0 to point 1, and its length is
              // the y distance from point 1 to point 2. Both are scaled by exceptNum and
              // furnitureScale. Points (0,0), (300,0), (300,200) give 300 and 200 before scaling.
              // The third size part is the first model's height, or "0" without models.
              float cpdw = Mathf.Abs((float)(curCPD.CeilingPartitionPointList[0].x - curCPD.CeilingPartitionPointList[1].x)) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
              float cpdl = Mathf.Abs((float)(curCPD.CeilingPartitionPointList[2].y - curCPD.CeilingPartitionPointList[1].y)) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
              productDto.realSize = cpdw + "_" + cpdl + "_" + ((proDto.ModelList != null && proDto.ModelList.Count > 0) ? proDto.ModelList[0].Height.ToString() : "0");
              curCPD.productGUID = productDto.gUID;
          }
      }
      // The product goes into the program's list before it is assigned to a room, so it stays in
      // that list even when no room matches.
      ShareMethods.currentProgramData.RoomProductDtoList.Add(productDto);
      // In 3D the clicked room owns the product. In 2D it is the first non-deleted room for which
      // TriangleInPolygonOuter, given the room's wall list and the stored coordinate, returns
      // false. If no room matches, RoomDtoGuid stays unset. The Contains checks keep a room's GUID
      // list free of repeats.
      if (is3D&&curRoomDto_Ps!=null)
      {
          //3d情况，找到当前操作的那个房间产品，添加进去
          productDto.RoomDtoGuid = curRoomDto_Ps.gUID;
          if (!curRoomDto_Ps.RoomProductDtoGUIDList.Contains(productDto.gUID))
              curRoomDto_Ps.RoomProductDtoGUIDList.Add(productDto.gUID);
      }
      else
      {
          // 2d情况，找出当前产品在那个房间内
          foreach (RoomDto roomDto_Ps in ShareMethods.currentProgramData.RoomList)
          {
              if (roomDto_Ps == null || roomDto_Ps.DeleteStatus == 1)
              {
                  continue;
              }
              Vector2 coordinate2D = new Vector2(coordinate.x, coordinate.y);                 
              if(!ShareMethods.TriangleInPolygonOuter(roomDto_Ps.WallGUIDList,coordinate2D))
              {
                  productDto.RoomDtoGuid = roomDto_Ps.gUID;
                  if (!roomDto_Ps.RoomProductDtoGUIDList.Contains(productDto.gUID))
                      roomDto_Ps.RoomProductDtoGUIDList.Add(productDto.gUID);
                  break;
              }
          }
      }
      ShareMethods.shareMethods.AddLogStrMessage("CreateProductData end");
      // In 3D, the beam or column marker whose GUID the product took is destroyed before the
      // loading coroutine starts. In 2D only the flat placeholder is built, and synchronously.
      if (is3D)
      {
          if (curHitObj.CompareTag("3DBeamTag") && proDto.proSort == ProduceSortList.defaultLiang)
          {
              Destroy(curHitObj.transform.parent.gameObject); // 是梁 那么 隐藏
          }
          else if (curHitObj.CompareTag("3DFloorMarkTag") && proDto.proSort == ProduceSortList.defaultZhuZi)
          {
              Destroy(curHitObj.transform.parent.gameObject); // 柱子
          }
          StartCoroutine(CreateProLoadingBox(productDto, proDto));
      }
      else
      {
          CreateProLoadingBoxIn2D(productDto, proDto,false);
      }
      // The undo step is recorded after the placeholder work, with productDto as the added
      // furniture, in the 3D or 2D undo stack to match the view.
      if (is3D)
      {
          CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.AddFurniture, null, null, productDto, null, null, null, null, null);
      }
      else
      {
          CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.AddFurniture, null, null, null, productDto, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
      }
      ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProductData end ");
  }
    /// <summary>
    /// Coroutine behind 3D creation. It builds a 2D placeholder box and, through
    /// fnStartLoadBoxIn3D, a 3D one, both registered under the product GUID. It sets marginFloor
    /// from the 3D box, waits one frame and then starts the asset download with downloadAssetEnd as
    /// the callback. A null proDto is looked up again by productID.
    /// </summary>
    public IEnumerator CreateProLoadingBox(RoomProductDto _proData,Products proDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProLoadingBox start");
        if (proDto == null)
        {
            proDto = CSencesController.Instance.fnGetProducts(_proData.productID); // 在家具界面 不会出现
        }
        // Work is done only when the product ID is not null, not empty and not "0", and the record
        // is a PinHua product or the catalogue entry has a model. Otherwise the method only logs.
        if (proDto.ID != "0" && proDto.ID != null && proDto.ID.Length > 0
            && (ShareMethods.shareMethods.CheckRoomProductIsPinHua(_proData) || (proDto.ModelList != null && proDto.ModelList.Count > 0)))
        {
            float posx = float.Parse((_proData.coordinate.Split('_'))[0]);
            float posy = float.Parse((_proData.coordinate.Split('_'))[1]);

            GameObject gaBox2D = null;
            GameObject gaBox3D = null;
            Vector3 vcScreen = Vector3.zero;
                // The 2D box is a child of houseParent built from the ga2DBox template, and its
                // first child is put on layer 20.
                gaBox2D = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
                gaBox2D.transform.GetChild(0).gameObject.layer = 20;
                if (proDto.proSort == ProduceSortList.defaultShiPinID)
                    gaBox2D.transform.localPosition = new Vector3(posx, posy, -7);
                else
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProLoadingBox 1");
                    gaBox2D.transform.localPosition = new Vector3(posx, posy, -6); // 因为自己的家具和实拼会在同一个平面上，显示会发生遮挡，所以为了方便处理，让实拼家具显示放高了
                }
                // The same fixed rotation is used in both loaders for the 2D box.
                gaBox2D.transform.eulerAngles = new Vector3(-90, -90, -90);
                float widthNew = 0;
                float heightNew = 0;
                // PinHua boxes are sized from the first two realSize parts divided by
                // furnitureScale. Others use the catalogue Length and Weight divided by
                // furnitureScale and cut to int, so a Length of 1805 with a furnitureScale of 10
                // gives 180. The y scale is always 5.
                if (ShareMethods.shareMethods.CheckRoomProductIsPinHua(_proData))                
                {
                    widthNew =  float.Parse(_proData.realSize.Split('_')[0])/ShareMethods.furnitureScale;
                    heightNew = float.Parse(_proData.realSize.Split('_')[1]) / ShareMethods.furnitureScale;
                }
                else
                {
                    widthNew = (int)(proDto.ModelList[0].Length / ShareMethods.furnitureScale);
                    heightNew = (int)(proDto.ModelList[0].Weight / ShareMethods.furnitureScale);
                }
                gaBox2D.transform.localScale = new Vector3( widthNew, 5, heightNew);
                gaBox2D.name = _proData.gUID;
                // The collider has unit size because the box's transform scale already stretches
                // it to the product's footprint.
                BoxCollider gaBox2DBox = gaBox2D.AddComponent<BoxCollider>();
                gaBox2DBox.size = new Vector3(1, 1, 1);
                // Each of these ContainsKey checks keeps a repeated GUID from making
                // Dictionary.Add throw. An existing entry is kept rather than replaced.
                if (!loadingBoxs.ContainsKey(_proData.gUID))
                {
                    loadingBoxs.Add(_proData.gUID, "product");
                }
                     
                Vector2 boxPosition=new Vector2(gaBox2D.transform.localPosition.x, gaBox2D.transform.localPosition.y); 
                // fnStartLoadBoxIn3D creates the 3D placeholder at the same plan position and
                // height and returns it through gaBox3D. It is given the GUID as its name.
                CHouse2D.cHouse2D.fnStartLoadBoxIn3D(proDto, boxPosition, null, out gaBox3D, gaBox2D.name, (float)_proData.marginFloor);
                BoxCollider gaBox3DBox = gaBox3D.AddComponent<BoxCollider>();
                gaBox3DBox.size = new Vector3(1, 1, 1);
                if (!_2DLoadingBoxDic.ContainsKey(_proData.gUID))
                {
                    _2DLoadingBoxDic.Add(_proData.gUID, gaBox2D);
                }
                if (!_3DLoadingBoxDic.ContainsKey(_proData.gUID))
                {
                    _3DLoadingBoxDic.Add(_proData.gUID, gaBox3D);
                }
                if (!waitingLoadDic.ContainsKey(_proData.gUID))
                {
                    waitingLoadDic.Add(_proData.gUID, _proData.productID);
                }

                // 自动放到底板上
                HouseGroupProduct cHouseGroup = null;
                HouseGroupProduct cHouseGroupLeve1 = null;
                // A product that belongs to a group keeps its marginFloor. Otherwise marginFloor
                // is read back from the 3D box's local height times exceptNum, overriding the
                // value set in CreateProductData.
                ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(_proData.gUID, out cHouseGroup, out cHouseGroupLeve1);
                if (cHouseGroup != null)
                {
                    
                }
                else
                    _proData.marginFloor = gaBox3D.transform.localPosition.y * ShareMethods.exceptNum;
                
                // Yielding here lets one frame pass between creating the boxes and starting the
                // download.
                yield return 0;
                
                // 下载的时候根据 2d gui 得到 信息，主线程显示
                if (_proData != null && ShareMethods.shareMethods.CheckRoomProductIsPinHua(_proData))
                {
                    DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0,downloadAssetEnd, _proData,_proData.gUID); // 3dgame
                }
                else
                {
                    DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, downloadAssetEnd, null, _proData.gUID); // 3dgame
                }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProLoadingBox end");
    }
    /// <summary>
    /// Creates only the 2D placeholder and starts a texture download whose callback is
    /// createProductGobjIn2D, given the box and proDto. PinHua records use their stored realSize
    /// and ProductDtoTextureURL. Other products need at least one model and use its dimensions and
    /// PlanformUrl, and with no model nothing is created. Both values of isCreateGroup lead to the
    /// same download call.
    /// </summary>
    public void CreateProLoadingBoxIn2D(RoomProductDto _proData, Products proDto,bool isCreateGroup)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProLoadingBoxIn2D start");
        if (proDto == null)
        {
            proDto = CSencesController.Instance.fnGetProducts(_proData.productID); // 在家具界面 不会出现
        }
        // The coordinate is parsed before either branch, so it must already be in "x_y" form.
        float posx = float.Parse((_proData.coordinate.Split('_'))[0]);
        float posy = float.Parse((_proData.coordinate.Split('_'))[1]);

        GameObject gaBox2D = null;
        GameObject gaBox3D = null;
        Vector3 vcScreen = Vector3.zero;
        if (ShareMethods.shareMethods.CheckRoomProductIsPinHua(_proData))
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProLoadingBoxIn2D 1");
            gaBox2D = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
            gaBox2D.transform.GetChild(0).gameObject.layer = 20;
            if (proDto.proSort == ProduceSortList.defaultShiPinID)
                gaBox2D.transform.localPosition = new Vector3(posx, posy, -7);
            else
                gaBox2D.transform.localPosition = new Vector3(posx, posy, -6); // 因为自己的家具和实拼会在同一个平面上，显示会发生遮挡，所以为了方便处理，让实拼家具显示放高了
            gaBox2D.transform.eulerAngles = new Vector3(-90, -90, -90);
            float widthNew = 0;
            float heightNew = 0;
            widthNew = float.Parse(_proData.realSize.Split('_')[0])/ShareMethods.furnitureScale;
            heightNew = float.Parse(_proData.realSize.Split('_')[1]) / ShareMethods.furnitureScale;
            gaBox2D.transform.localScale = new Vector3(widthNew, 5, heightNew);
            gaBox2D.name = _proData.gUID;
            BoxCollider gaBox2DBox = gaBox2D.AddComponent<BoxCollider>();
            gaBox2DBox.size = new Vector3(1, 1, 1);
            if (!loadingBoxs.ContainsKey(_proData.gUID))
            {
                loadingBoxs.Add(_proData.gUID, "product");
            }

            Vector2 boxPosition = new Vector2(gaBox2D.transform.localPosition.x, gaBox2D.transform.localPosition.y);
            // Here waitingLoadDic gets an entry only when the box is newly added to
            // _2DLoadingBoxDic. The 3D loader checks the two dictionaries separately.
            if (!_2DLoadingBoxDic.ContainsKey(_proData.gUID))
            {
                _2DLoadingBoxDic.Add(_proData.gUID, gaBox2D);
                // 下载的时候根据 2d gui 得到 信息，主线程显示
                if (!waitingLoadDic.ContainsKey(_proData.gUID))
                {
                    waitingLoadDic.Add(_proData.gUID, _proData.productID);
                }
            }
            if (isCreateGroup)
            {
                DownloadManage.downloadManage.downloadTestureAsset2(_proData.ProductDtoTextureURL, 0, null, 0, null, 0, new DownloadManage.DownLoadTextureCallBack(createProductGobjIn2D), gaBox2D,proDto);
            }
            else
            {
                DownloadManage.downloadManage.downloadTestureAsset2(_proData.ProductDtoTextureURL, 0, null, 0, null, 0, new DownloadManage.DownLoadTextureCallBack(createProductGobjIn2D), gaBox2D,proDto);
            }
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProLoadingBoxIn2D 2");
            if (proDto.ModelList != null && proDto.ModelList.Count > 0)
            {
                gaBox2D = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
                gaBox2D.transform.GetChild(0).gameObject.layer = 20;
                if (proDto.proSort == ProduceSortList.defaultShiPinID)
                    gaBox2D.transform.localPosition = new Vector3(posx, posy, -7);
                else
                    gaBox2D.transform.localPosition = new Vector3(posx, posy, -6); // 因为自己的家具和实拼会在同一个平面上，显示会发生遮挡，所以为了方便处理，让实拼家具显示放高了
                gaBox2D.transform.eulerAngles = new Vector3(-90, -90, -90);
                // Integer fields cut the scaled size, so a Length of 95 with a furnitureScale of
                // 10 gives a width of 9.
                int widthNew = 0;
                int heightNew = 0;
                widthNew = (int)(proDto.ModelList[0].Length / ShareMethods.furnitureScale);
                heightNew = (int)(proDto.ModelList[0].Weight / ShareMethods.furnitureScale);
                gaBox2D.transform.localScale = new Vector3(widthNew,5, heightNew);
                gaBox2D.name = _proData.gUID;
                BoxCollider gaBox2DBox = gaBox2D.AddComponent<BoxCollider>();
                gaBox2DBox.size = new Vector3(1, 1, 1);
                if (!loadingBoxs.ContainsKey(_proData.gUID))
                {
                    loadingBoxs.Add(_proData.gUID, "product");
                }

                Vector2 boxPosition = new Vector2(gaBox2D.transform.localPosition.x, gaBox2D.transform.localPosition.y);
                if (!_2DLoadingBoxDic.ContainsKey(_proData.gUID))
                {
                    _2DLoadingBoxDic.Add(_proData.gUID, gaBox2D);
                    // 下载的时候根据 2d gui 得到 信息，主线程显示
                    if (!waitingLoadDic.ContainsKey(_proData.gUID))
                    {
                        waitingLoadDic.Add(_proData.gUID, _proData.productID);
                    }
                }
                if (isCreateGroup)
                {
                    DownloadManage.downloadManage.downloadTestureAsset2(proDto.ModelList[0].PlanformUrl, 0, null, 0, null, 0, new DownloadManage.DownLoadTextureCallBack(createProductGobjIn2D), gaBox2D, proDto);
                }
                else
                {
                    DownloadManage.downloadManage.downloadTestureAsset2(proDto.ModelList[0].PlanformUrl, 0, null, 0, null, 0, new DownloadManage.DownLoadTextureCallBack(createProductGobjIn2D), gaBox2D, proDto);
                }
            }
            
        }
        
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProLoadingBoxIn2D end");

    }
    /// <summary>
    /// Texture callback. It puts the downloaded texture on the object's UITexture and ignores the
    /// call when the object or its UITexture is missing.
    /// </summary>
    public void createGroupGobjIn2DCallBack(Texture2D tex, GameObject obj,Products proDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createGroupGobjIn2DCallBack");
        if (obj != null && obj.GetComponent<UITexture>() != null)
        {
            obj.GetComponent<UITexture>().mainTexture = tex;
        }
    }
}
