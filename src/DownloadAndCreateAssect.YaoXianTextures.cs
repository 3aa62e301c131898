#define RELASE
#if UNITY_EDITOR || UNITY_STANDALONE_WIN
#define APP_WINDOWS
#else
#define APP_LINUX_MAC
#endif



using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Xml.XPath;



using UnityEngine;
using Color = UnityEngine.Color;
using UnityEngine.UI;



using ZXing;
using ZXing.Common;
using ZXing.QrCode;



/// <summary>
/// 场景-下载家装模型
/// </summary>
public partial class DownloadAndCreateAssect : MonoBehaviour
{
    #region 下载图片设置遥线贴图(3D)

    /// <summary>
    /// 设置遥线
    /// </summary>
    /// <param name="texture">Texture.</param>
    /// <param name="fenquObj">Fenqu object.</param>
    /// <param name="proLocal">Pro local.</param>
    /// <param name="downloadURL">Download URL.</param>
    public void setYaoXianFenQuTexture(Texture2D texture, GameObject fenquObj, Products proLocal, string downloadURL)
    {
        ShareMethods.shareMethods.AddLogStrMessage("setYaoXianFenQuTexture  start");

        if (fenquObj == null || fenquObj.GetComponent<Renderer>() == null)
        {
            return;
        }
        if (fenquObj.GetComponent<FurnitureInfo3D>() == null
            || fenquObj.GetComponent<MeshFilter>() == null)
        {
            return;
        }
        RoomDto wallRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

        fenquObj.GetComponent<Renderer>().material = GlobalObject.defWallColorMat;

        MeshFilter mf = null;
        mf = fenquObj.GetComponent<MeshFilter>();

        fenquObj.GetComponent<Renderer>().material.color = Color.white;
        YaoXianDto yxDto = ShareMethods.shareMethods.getYaoXianDtoByGUID(fenquObj.GetComponent<FurnitureInfo3D>().yaoXianDto.GUID);
        if (yxDto == null)
        {
            return;
        }

        Vector3 _maxP = mf.mesh.bounds.max;
        Vector3 _minP = mf.mesh.bounds.min;

        _maxP = new Vector3(_maxP.x, 0, _maxP.z);
        _minP = new Vector3(_minP.x, 0, _minP.z);


        float d = Vector3.Distance(_maxP, _minP) * ShareMethods.exceptNum;


        float roomH = ShareMethods.returnRoomHeight(wallRoomDto) * ShareMethods.exceptNum;


        float height = (ShareMethods.returnRoomHeight(wallRoomDto) - (float)yxDto.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale) / ShareMethods.returnRoomHeight(wallRoomDto);


        ShareMethods.shareMethods.AddLogStrMessage("setYaoXianFenQuTexture  1111");
        if (texture != null)
        {
            if(!isNewAndProgram)
            {
                foreach (HouseUsedCustomImage hdto in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    if (hdto == null) continue;
                    if (hdto.State == 1) continue;
                    if (hdto.ShowType == CustomImageType.JuZhong) continue;		//非居中删除后贴图
                    if (hdto.WallGUID == yxDto.WallTex.GUID)
                    {
                        hdto.State = 1;
                    }
                }
            }

            int wid = 0;
            int height1 = 0;
            float realHeight = (float)(ShareMethods.returnRoomHeight(wallRoomDto) - yxDto.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale);
            //获取同一个墙面的遥线 贴图宽高最小值 设置为现在的宽高
            RoomWallDto currentWall = ShareMethods.GetWallDataByGUID(yxDto.WallGUID);
            if (currentWall != null)
            {
                foreach (YaoXianDto yaoXian in currentWall.YaoXianList)
                {
                    if (yaoXian.DeleteStatus == 1)
                    {
                        continue;
                    }
                    if (yxDto.WallMeshName.ToLower() == yaoXian.WallMeshName.ToLower())
                    {
                        if (yxDto.GUID != yaoXian.GUID && yaoXian.MarginFloor > yxDto.MarginFloor)
                        {
                            realHeight = Mathf.Min(realHeight, (float)(yaoXian.MarginFloor - yxDto.MarginFloor) / ShareMethods.exceptNum / ShareMethods.furnitureScale);
                        }                       
                    }
                }

                double width = 0, height2 = 0;
                //获取产品贴图 宽高
                CSencesController.Instance.fnGetTextureWidthHeight(proLocal.ID, out width, out height2);

                ShareMethods.shareMethods.getTextureWidthAndHeightToMillimeter(texture, (int)width, (int)height2,
                    (int)(realHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale), out wid, out height1);

                double proW = -10, proH = -10;
                CSencesController.Instance.fnGetTextureWidthHeight(proLocal.ID, out proW, out proH);
                if (proW != -10)
                {
                    wid = (int)proW;
                }
                if (proH != -10)
                {
                    height1 = (int)proH;
                }

                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setYaoXianFenQuTexture  1");
                fenquObj.GetComponent<Renderer>().material.mainTexture = texture;

                Dictionary<string, string> waitingCopy = new Dictionary<string, string>(waitingLoadDic);
                foreach (string loadURL in waitingCopy.Keys)
                {
                    if (waitingCopy[loadURL] == proLocal.ID)
                    {
                        DownloadBoxExtensions.Destroy(_3DLoadingBoxDic, loadURL);
                        DownloadBoxExtensions.Destroy(waitingLoadDic, loadURL);
                        DownloadBoxExtensions.Destroy(loadingBoxs, loadURL);
                    }
                }

                //得到同一面最高级别的遥线
                // The zone reaches up to the nearest higher line on the same face, the height found above.
                float maxB = realHeight;

                //设置9个Mesh大小
                if (fenquObj.GetComponent<Renderer>().material.mainTexture != null)
                {
                    ShareMethods.Refresh3DWallMesh(fenquObj, fenquObj.GetComponent<Renderer>().material.mainTexture, maxB, isNewAndProgram, proLocal);
                }
                float xs = 1f;            //多贴图时X方向缩放值
                float ys = 1f;            //多贴图时Y方向缩放值

                int texWidth = (int)(realHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale);
                ReturnCurrentWallScale(fenquObj.GetComponent<FurnitureInfo3D>().yaoXianDto.WallGUID, texWidth, texture, proLocal.ID, out xs, out ys);

                if (!string.IsNullOrEmpty(yxDto.WallTex.TexOffset))
                {
                    ShareMethods.SetYaoxianUVMeshChange(fenquObj, "0_" + yxDto.WallTex.TexOffset);
                }

                if (!string.IsNullOrEmpty(yxDto.WallTex.TexSize))
                {
                    ShareMethods.SetYaoxianUVMeshChange(fenquObj, "1_" + yxDto.WallTex.TexSize);
                }
                ShareMethods.SetYaoxianUVMeshChange(fenquObj, "2_" + yxDto.WallTex.TexAngle);

                if (ShareMethods.is3D && proLocal != null)
                {
                    CSencesController.Instance.fnSetModelLoadStatus(proLocal.ID, SourcesLoadStatus.DownloadComplete);
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("setYaoXianFenQuTexture  2222");
        //获取当前墙面大小
        RoomWallDto wallDTO = ShareMethods.GetWallDataByGUID(yxDto.WallGUID);

				if(wallDTO != null) {
					GameObject wallobj = ShareMethods.GetWall3DGObj(wallDTO);

					if(wallobj != null) {
						if(yxDto.WallMeshName.Contains("a")) {
							GameObject wallobjA = ShareMethods.GetSubGameObjectBySubName(wallobj, "WallMesh_A");
							fenquObj.GetComponent<Renderer>().material.mainTextureScale = wallobjA.GetComponent<Renderer>().material.mainTextureScale;
						} else if(yxDto.WallMeshName.Contains("b")) {
							GameObject wallobjA = ShareMethods.GetSubGameObjectBySubName(wallobj, "WallMesh_B");
							fenquObj.GetComponent<Renderer>().material.mainTextureScale = wallobjA.GetComponent<Renderer>().material.mainTextureScale;
						}
					}
				}

        //设置Custom Image
        for (int k = 0; k < ShareMethods.currentProgramData.HouseUsedCustomImage.Count; k++)
        {            
            HouseUsedCustomImage dto = ShareMethods.currentProgramData.HouseUsedCustomImage[k];
            if (dto.State == 1) continue;
          
            if (dto.WallGUID == fenquObj.name)
            {
                StartCoroutine(CHouse3D_DragObject.current.
                    CreateCustomImageTo3D(dto, true));

            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("setYaoXianFenQuTexture  end");
    }

    public void setYaoXianFenQuTextureOnZhuZi(Texture2D texture, GameObject fenquObj, Products proLocal, string downloadURL)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setYaoXianFenQuTextureOnZhuZi  start");

        if (fenquObj == null)
        {

            return;
        }

        fenquObj.GetComponent<Renderer>().material = GlobalObject.defWallColorMat;

        MeshFilter mf = null;
        mf = fenquObj.GetComponent<MeshFilter>();

        fenquObj.GetComponent<Renderer>().material.color = Color.white;
        YaoXianDto yxDto = fenquObj.GetComponent<FurnitureInfo3D>().yaoXianDto;
       
        if (texture != null)
        {
           
            int wid = 0;
            int height1 = 0;
            float realHeight = 100;

            double width = 0, height2 = 0;
            //获取产品贴图 宽高
            CSencesController.Instance.fnGetTextureWidthHeight(proLocal.ID, out width, out height2);

            ShareMethods.shareMethods.getTextureWidthAndHeightToMillimeter(texture, (int)width, (int)height2,
                (int)(realHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale), out wid, out height1);

            double proW = -10, proH = -10;
            CSencesController.Instance.fnGetTextureWidthHeight(proLocal.ID, out proW, out proH);
            if (proW != -10)
            {
                wid = (int)proW;
            }
            if (proH != -10)
            {
                height1 = (int)proH;
            }

            fenquObj.GetComponent<Renderer>().material.mainTexture = texture;

            Dictionary<string, string> waitingCopy = new Dictionary<string, string>(waitingLoadDic);
            foreach (string loadURL in waitingCopy.Keys)
            {
                if (waitingCopy[loadURL] == proLocal.ID)
                {
                    DownloadBoxExtensions.Destroy(_3DLoadingBoxDic, loadURL);
                    DownloadBoxExtensions.Destroy(waitingLoadDic, loadURL);
                    DownloadBoxExtensions.Destroy(loadingBoxs, loadURL);
                }
            }

            if (ShareMethods.is3D && proLocal != null)
            {
                CSencesController.Instance.fnSetModelLoadStatus(proLocal.ID, SourcesLoadStatus.DownloadComplete);
            }

        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setYaoXianFenQuTextureOnZhuZi  end");
    }

    #endregion



}
