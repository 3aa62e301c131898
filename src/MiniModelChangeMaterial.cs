/*
 * Lets the user restyle the materials of a selected mini model and keeps those edits in the
 * product's miniModelChangeMat list. openMiniModelChangeMat must run first: it sets curSelectGObj,
 * snapshots the saved entries and returns the distinct materials found under the model's first
 * child. changeMiniModelMaterial and SetMatSizeAndAngleByMatName update an entry and restyle every
 * material of that name, while selectMiniModelSubMaterial flashes the renderers that use it. A
 * diffuse texture arrives later: changeSelectMat files the materials in changeMainTexs under the
 * texture URL, and DownLoadTextureCallBacks fills them in and hides the loading indicator.
 * closeMiniModelChangeMat(false) restores the snapshot and reapplies it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MiniModelChangeMaterial
{
    /// <summary>
    /// Button whose child RawImage shows the downloaded texture as a preview; replaced on each
    /// changeMiniModelMaterial call.
    /// </summary>
    GameObject btnGObj = null;
    /// <summary>
    /// Model chosen by openMiniModelChangeMat; its name is the GUID used for every product data
    /// lookup, and its first child is the root of the renderers that are searched.
    /// </summary>
    GameObject curSelectGObj = null;
    /// <summary>
    /// Set true by changeMiniModelMaterial and reset only when a model is opened.
    /// </summary>
    private bool isModified = false;
    /// <summary>
    /// Texture URL to the materials waiting for that texture; filled by changeSelectMat, read by
    /// DownLoadTextureCallBacks, and cleared only at the start of changeMiniModelMaterial, so
    /// entries added by restore calls stay until then.
    /// </summary>
    Dictionary<string, List<Material>> changeMainTexs = new Dictionary<string, List<Material>>();
    /// <summary>
    /// Copies of the product's change entries taken on open; closeMiniModelChangeMat(false) puts
    /// them back.
    /// </summary>
    List<RoomProductMiniModelChangeMat> originalMatData = new List<RoomProductMiniModelChangeMat>();

    public bool getMiniModelIsModified()
    {
        return isModified;
    }

    //open设置材质球
    public List<MiniModelMaterialData> openMiniModelChangeMat(GameObject miniModel)
    {
        // Any previous selection and snapshot are dropped before the new model is taken.
        curSelectGObj = null;

        // 清空原始材质数据备份
        if (originalMatData.Count > 0)
        {
            originalMatData.Clear();
        }
        isModified = false;
        curSelectGObj = miniModel;
        //把数据源备份起来
        RoomProductDto products = ShareMethods.GetProductDataByGUID(miniModel.name);
        // Each entry is copied field by field into a new object, so later in-place edits to the
        // live entries do not alter the snapshot.
        RoomProductDto productCopy = products.Clone();
        // A product with no entries leaves the snapshot empty, so closing without saving then
        // removes every change.
        if (productCopy != null && productCopy.miniModelChangeMat.Count > 0)
        {
           for(int i=0;i< productCopy.miniModelChangeMat.Count;i++)
            {
                var currData = productCopy.miniModelChangeMat[i];
                RoomProductMiniModelChangeMat _data = new RoomProductMiniModelChangeMat();
                _data.DiffuseUrl = currData.DiffuseUrl;
                _data.matCategoryID = currData.matCategoryID;
                _data.matLibraryID = currData.matLibraryID;
                _data.RGBColor = currData.RGBColor;
                _data.sizeHeight = currData.sizeHeight;
                _data.sizeWidth = currData.sizeWidth;
                _data.deffaultSizeHeight = currData.deffaultSizeHeight;
                _data.deffaultSizeWidth = currData.deffaultSizeWidth;
                _data.subModelMatName = currData.subModelMatName;
                _data.texOffsetX = currData.texOffsetX;
                _data.texOffsetY = currData.texOffsetY;
                _data.TexAngle = currData.TexAngle;
                originalMatData.Add(_data);
            }
        }
        List<MiniModelMaterialData> returnData = new List<MiniModelMaterialData>();

        // Material names already returned; a material used by several renderers is listed once,
        // with the color and texture of its first occurrence.
        List<string> matTempIncludeNames = new List<string>();
        // Only renderers under the model's first child are scanned.
        if (curSelectGObj.transform.GetChild(0) != null && curSelectGObj.transform.GetChild(0))
        {
            GameObject resObj = miniModel.transform.GetChild(0).gameObject;
            Renderer[] rendList = resObj.GetComponentsInChildren<Renderer>();
            foreach (Renderer _rend in rendList)
            {
                // Renderers on an object named furniture_xnt, in any letter case, are left out of
                // the list; changeSelectMat does not skip them, so a material of the same name
                // there is still restyled.
                if (_rend.gameObject.name.ToLower() == "furniture_xnt") continue;
                foreach (Material _mat in _rend.materials)
                {
                    if (!matTempIncludeNames.Contains(_mat.name))
                    {
                        matTempIncludeNames.Add(_mat.name);
                        MiniModelMaterialData materialData = new MiniModelMaterialData();
                        materialData.materialName = _mat.name;
                        materialData.RGBColor = _mat.color;
                        materialData.DiffuseTexture = _mat.mainTexture;
                        returnData.Add(materialData);
                    }
                }
            }
        }
        return returnData;
    }
    //用于关闭数据编辑面板
    public void closeMiniModelChangeMat(bool isSave)
    {
        // With isSave true the edited data and the model are left as they are.
        if (!isSave)
        {
            RoomProductDto products = ShareMethods.GetProductDataByGUID(curSelectGObj.name);
            if (products != null)
            {
                products.miniModelChangeMat.Clear();
                // The live list now holds the snapshot objects themselves, so further edits before
                // the next open also change originalMatData.
                products.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>(originalMatData);
                // onlyChangeMat false first restores the product's default look, then applies each
                // restored entry on top.
                setMiniModelMatByData(curSelectGObj, products.miniModelChangeMat, products.productID,false);
            }
        }
    }
    //恢复到产品的材质
    public void restoreDefault()
    {
        // Clearing the entries and reapplying an empty list leaves only the product's default
        // texturing; isModified is not changed.
        RoomProductDto products = ShareMethods.GetProductDataByGUID(curSelectGObj.name);
        if (products != null)
        {
            products.miniModelChangeMat.Clear();
            setMiniModelMatByData(curSelectGObj, products.miniModelChangeMat, products.productID,false);
        }
    }
    //根据数据重置材质
    public void setMiniModelMatByData(GameObject miniModelGObj, List<RoomProductMiniModelChangeMat> matData, string productID,bool onlyChangeMat)
    {
        // The product record is only needed for the default restore below.
        Products productDto = CSencesController.Instance.fnGetProducts(productID);
        //先恢复产品默认样式
        if (!onlyChangeMat)
        {
            // Resetting first returns materials with no entry to the product look, so only the
            // listed entries differ from it.
            CHouse3D_DragObject.current.SetMiniVersion3DProTexture(miniModelGObj, productDto);
        }
        //再设置材质
        foreach (RoomProductMiniModelChangeMat data in matData)
        {
            // The stored default and current sizes are turned into vectors; their ratio becomes
            // the tiling scale in setMatSizeAndOffsetAndAngle.
            Vector2 defSize = new Vector2((float)data.deffaultSizeWidth, (float)data.deffaultSizeHeight);
            Vector2 size = new Vector2((float)data.sizeWidth, (float)data.sizeHeight);
            Vector2 offset = new Vector2((float)data.texOffsetX, (float)data.texOffsetY);
            changeSelectMat(miniModelGObj, data.subModelMatName, data.RGBColor, data.DiffuseUrl,
                defSize, size, offset, data.TexAngle);
        }
    }
    //选择材质球部件
    public void selectMiniModelSubMaterial(MiniModelMaterialData changeMat)
    {
        // All flashing stops first, so only renderers using the chosen material are lit
        // afterwards.
        ResetLightState();
        if (curSelectGObj != null && curSelectGObj.transform.GetChild(0) != null && changeMat != null)
        {
            GameObject resObj = curSelectGObj.transform.GetChild(0).gameObject;    
            Renderer[] rendList = resObj.GetComponentsInChildren<Renderer>();
            foreach (Renderer _rend in rendList)
            {
                // Every renderer under the model gets a LightController, whether or not it
                // matches, so ResetLightState can switch it off later.
                LightController lightcontroller = _rend.gameObject.GetComponent<LightController>();
                if (lightcontroller == null)
                {
                    lightcontroller = _rend.gameObject.AddComponent<LightController>();
                }
                foreach (Material _mat in _rend.sharedMaterials)
                {
                    // Materials are matched by name only; a renderer with two matching slots calls
                    // FlashOn twice.
                    if (_mat.name.Equals(changeMat.materialName))
                    {
                        lightcontroller.FlashOn();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Switches off flashing on every renderer under the model that has a LightController;
    /// renderers without one are skipped.
    /// </summary>
    public void ResetLightState()
    {
        if (curSelectGObj != null && curSelectGObj.transform.GetChild(0) != null)
        {
            GameObject resObj = curSelectGObj.transform.GetChild(0).gameObject;
            Renderer[] rendList = resObj.GetComponentsInChildren<Renderer>();
            foreach (Renderer _rend in rendList)
            {
                LightController lightcontroller = _rend.gameObject.GetComponent<LightController>();
                if (lightcontroller != null)
                {
                    lightcontroller.FlashOff();
                }
            }
        }
    }

    //改变小模型材质
    public void changeMiniModelMaterial(MaterialLibraryData matdata, MiniModelMaterialData changeMat, GameObject buttonGObj)
    {
        // Shows the loading indicator; changeSelectMat hides it on paths with no download,
        // otherwise DownLoadTextureCallBacks does.
        CUserInterface.fnSetLoading("1");
        // The model counts as modified as soon as a change is requested, before anything is
        // applied.
        isModified = true;
        // Clearing the pending map means a download from an earlier change that is still running
        // finds no entry and textures nothing.
        changeMainTexs.Clear();
        btnGObj = buttonGObj;
        if (matdata != null && changeMat != null)
        {
            RoomProductDto products = ShareMethods.GetProductDataByGUID(curSelectGObj.name);
            if (products != null)
            {
                if (products.miniModelChangeMat == null)
                {
                    products.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
                }
                RoomProductMiniModelChangeMat tempChangeMatData = null;
                //默认重置
                //查找 有没有重置过 没有的话new，
                foreach (RoomProductMiniModelChangeMat productChangeMat in products.miniModelChangeMat)
                {
                    // An existing entry for this material name is reused, so this method never
                    // creates a second entry for the same material; offset and angle go back to
                    // zero on every new library material.
                    if (productChangeMat.subModelMatName == changeMat.materialName)
                    {
                        productChangeMat.matLibraryID = matdata.ID;
                        productChangeMat.matCategoryID = matdata.CategoryID;
                        productChangeMat.DiffuseUrl = matdata.DiffuseUrl;
                        productChangeMat.RGBColor = matdata.RGBColor;
                        productChangeMat.texOffsetX = 0;
                        productChangeMat.texOffsetY = 0;
                        productChangeMat.TexAngle = 0;
                        tempChangeMatData = productChangeMat;
                        break;
                    }
                }
                // No entry for this material yet, so a new one is appended to the product's list.
                if (tempChangeMatData == null)
                {
                    RoomProductMiniModelChangeMat changeMatData = new RoomProductMiniModelChangeMat();
                    changeMatData.subModelMatName = changeMat.materialName;
                    changeMatData.matLibraryID = matdata.ID;
                    changeMatData.matCategoryID = matdata.CategoryID;
                    changeMatData.DiffuseUrl = matdata.DiffuseUrl;
                    changeMatData.RGBColor = matdata.RGBColor;
                    changeMatData.texOffsetX = 0;
                    changeMatData.texOffsetY = 0;
                    changeMatData.TexAngle = 0;
                    tempChangeMatData = changeMatData;
                    products.miniModelChangeMat.Add(changeMatData);
                    
                }
                int width = 0, height = 0;
                // Converts the library diffuse dimensions into the width and height stored as both
                // the current and default size.
                ShareMethods.shareMethods.getTextureWidthAndHeightToMillimeter(null, matdata.DiffuseWidth, matdata.DiffuseHeight, matdata.DiffuseHeight, out width, out height);
                // Current and default sizes are equal here, e.g. 600 and 600, so the tiling scale
                // works out to 1 by 1.
                tempChangeMatData.sizeWidth = width;
                tempChangeMatData.sizeHeight = height;
                tempChangeMatData.deffaultSizeWidth = width;
                tempChangeMatData.deffaultSizeHeight = height;

                // Applied with zero offset and angle, which were just written to the entry.
                changeSelectMat(curSelectGObj, changeMat.materialName, matdata.RGBColor, matdata.DiffuseUrl,
                    new Vector2(width, height), new Vector2(width, height),
                    new Vector2((float)tempChangeMatData.texOffsetX, (float)tempChangeMatData.texOffsetY), tempChangeMatData.TexAngle);
            }
        }
    }
    //设置材质球部件
    private void changeSelectMat(GameObject miniModelGObj, string matName, string rgbStr, string diffuseImage,
        Vector2 defSize, Vector2 size, Vector2 offset, double angle)
    {
        if (miniModelGObj != null && miniModelGObj.transform.GetChild(0)  != null)
        {
            List<Material> changeMatList = new List<Material>();
            GameObject resObj = null;
            // Defaults to white, so a textured material is not tinted.
            float colorR = 255f;
            float colorG = 255f;
            float colorB = 255f;
            // The color string is parsed only when no texture URL is given; "128,64,0" gives
            // roughly (0.50, 0.25, 0). Any other number of parts keeps white, and a part that
            // fails to parse becomes 0 because TryParse sets its output to 0.
            if (!string.IsNullOrEmpty(rgbStr) && string.IsNullOrEmpty(diffuseImage))
            {
                string[] array = rgbStr.Split(new char[1] { ',' });
                if (array.Length == 3)
                {
                    float.TryParse(array[0], out colorR);
                    float.TryParse(array[1], out colorG);
                    float.TryParse(array[2], out colorB);
                }
            }
            Color changeColor = new Color(colorR / 255f, colorG / 255f, colorB / 255f);

            // Every renderer under the first child is searched, and each material with the exact
            // name is changed.
            GameObject modelRoot = miniModelGObj.transform.GetChild(0).gameObject;
            Renderer[] rendList = modelRoot.GetComponentsInChildren<Renderer>();
            foreach (Renderer _rend in rendList)
            {
                foreach (Material _mat in _rend.materials)
                {
                    if (_mat.name == matName)
                    {
                        // resObj ends up as the last renderer with a match; it only marks that
                        // something matched and is passed to the download as context.
                        resObj = _rend.gameObject;
                        //有色值就改变色值
                        _mat.color = changeColor;
                        // The old texture is removed at once, so the material shows only its color
                        // until the download finishes.
                        _mat.mainTexture = null;
                        setMatSizeAndOffsetAndAngle(_mat, defSize, size, offset, angle);
                        changeMatList.Add(_mat);
                    }
                }
            }
            // Both branches file the materials under the URL and start the same download; offline,
            // the texture is first looked for as a local file.
            if (ZFTools.IsConnectInternet())
            {
                if (!string.IsNullOrEmpty(diffuseImage))
                {
                    // No matching material means nothing to texture, so loading ends here.
                    if (resObj != null)
                    {

                        // A repeat request for the same URL adds its materials to the waiting
                        // list, so every material waiting for that texture gets it.
                        if (changeMainTexs.ContainsKey(diffuseImage))
                        {
                            // A repeat request for the same URL adds its materials to the waiting
                            // list, so every material waiting for that texture gets it.
                            changeMainTexs[diffuseImage].AddRange(changeMatList);
                        }
                        else
                        {
                            changeMainTexs.Add(diffuseImage, changeMatList);
                        }
                        // DownLoadTextureCallBacks looks up the waiting materials by the URL it is
                        // handed back.
                        DownloadManage.downloadManage.downloadTestureAsset2(diffuseImage, 0, null, 0, null, 0, DownLoadTextureCallBacks, resObj, null);
                    }
                    else
                    {
                        CUserInterface.fnSetLoading("0");
                    }
                }
                else
                {
                    CUserInterface.fnSetLoading("0");
                }
            }
            else
            {
                //离线本地处理
                if (!string.IsNullOrEmpty(diffuseImage)) {
                    // Local path where the offline texture is expected.
                    string changeImagePath = ShareMethods.ReturnChoosePath(diffuseImage, string.Empty);
                    if (resObj != null && System.IO.File.Exists(changeImagePath))
                    {
                        if (changeMainTexs.ContainsKey(diffuseImage))
                        {
                            changeMainTexs[diffuseImage].AddRange(changeMatList);
                        }
                        else
                        {
                            changeMainTexs.Add(diffuseImage, changeMatList);
                        }
                        DownloadManage.downloadManage.downloadTestureAsset2(diffuseImage, 0, null, 0, null, 0, DownLoadTextureCallBacks, resObj, null);
                    }
                    else
                    {
                        // A toast asks the user to go online when the texture file is missing; the
                        // material keeps only its color.
                        CSencesController.Instance.fnNewAlertCommonToast3DToIOS("本地未找到材质图,请联网后尝试.", 0);
                        CUserInterface.fnSetLoading("0");
                    }
                }
                else
                {
                    CUserInterface.fnSetLoading("0");
                }
            }
        }
    }
    //判断材质球是否已改变
    public bool IsChanged(string matName)
    {
        // True when any entry has this material name; a missing list is replaced with an empty one
        // as a side effect.
        bool isChanged = false;
        if (curSelectGObj != null && curSelectGObj.transform.GetChild(0) != null)
        {
            RoomProductDto products = ShareMethods.GetProductDataByGUID(curSelectGObj.name);
            if (products != null)
            {
                if (products.miniModelChangeMat == null)
                {
                    products.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
                }
                List<RoomProductMiniModelChangeMat> changeMatList = products.miniModelChangeMat;
                foreach (RoomProductMiniModelChangeMat productChangeMat in changeMatList)
                {
                    if (productChangeMat.subModelMatName == matName)
                    {
                        isChanged = true;
                    }
                }
            }
        }
        return isChanged;
    }
    //返回材质的宽高
    public void RetrunMaterialWidthAndHeight(string matName,out int width,out int height,out double angle,out int defaultWidth,out int defaultHeight)
    {
        // All outputs stay zero when there is no model, no product or no entry for the name.
        width = 0;
        height = 0;
        angle = 0;
        defaultWidth = 0;
        defaultHeight = 0;
        if (curSelectGObj != null && curSelectGObj.transform.GetChild(0) != null)
        {
            RoomProductDto products = ShareMethods.GetProductDataByGUID(curSelectGObj.name);
            if (products != null)
            {
                if (products.miniModelChangeMat == null)
                {
                    products.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
                }
                List<RoomProductMiniModelChangeMat> changeMatList = products.miniModelChangeMat;
                foreach (RoomProductMiniModelChangeMat productChangeMat in changeMatList)
                {
                    // There is no break, so if two entries share the name the last one wins.
                    if (productChangeMat.subModelMatName == matName)
                    {
                        width = productChangeMat.sizeWidth;
                        height = productChangeMat.sizeHeight;
                        angle = productChangeMat.TexAngle;
                        defaultWidth = productChangeMat.deffaultSizeWidth;
                        defaultHeight = productChangeMat.deffaultSizeHeight;
                    }
                }
            }
        }
    }
    public void SetMatSizeAndAngleByMatName(string matName, string value, MaterialLibraryData matdata)
    {
        // Last material with the name; only its name is used below to find the entry.
        UnityEngine.Material mat = null;
        List<Material> changeMatList = new List<Material>();
        if (curSelectGObj != null && curSelectGObj.transform.GetChild(0) != null)
        {
            GameObject modelRoot = curSelectGObj.transform.GetChild(0).gameObject;
            Renderer[] rendList = modelRoot.GetComponentsInChildren<Renderer>();
            foreach (Renderer _rend in rendList)
            {
                foreach (Material _mat in _rend.materials)
                {
                    if (_mat.name == matName)
                    {
                        mat = _mat;
                        changeMatList.Add(_mat);
                    }
                }
            }
        }
        // Nothing is done when no material of that name exists under the model.
        if (changeMatList != null && changeMatList.Count > 0)
        {
            // value holds a mode and numbers separated by '_': "0_w_h" sets the size, "1_dx_dy"
            // adds to the offset, "2_deg" sets the angle; e.g. "1_0.1_0" moves the offset 0.1
            // along x.
            string[] array = value.Split(new char[1] { '_' });

            Vector2 size = Vector2.zero;
            Vector2 offset = Vector2.zero;
            double angle = 0;
            Vector2 defSize = Vector2.zero;
            RoomProductDto products = ShareMethods.GetProductDataByGUID(curSelectGObj.name);
            if (products != null)
            {
                if (products.miniModelChangeMat == null)
                {
                    products.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
                }
                List<RoomProductMiniModelChangeMat> productChangeMats = products.miniModelChangeMat;
                RoomProductMiniModelChangeMat tempChangeMatData = null;
                // Data built below from the entry has no diffuse size, so the entry keeps its
                // default size.
                bool keepDefaultSize = matdata == null;
                foreach (RoomProductMiniModelChangeMat productChangeMat in productChangeMats)
                {
                    if (productChangeMat.subModelMatName == mat.name)
                    {
                        // With no library data given, it is rebuilt from the entry, so the
                        // write-back below keeps the entry's ID, category, URL and color.
                        if (matdata == null)
                        {
                            matdata = new MaterialLibraryData();
                            matdata.CategoryID = productChangeMat.matCategoryID;
                            matdata.ID = productChangeMat.matLibraryID;
                            matdata.RGBColor = productChangeMat.RGBColor;
                            matdata.DiffuseUrl = productChangeMat.DiffuseUrl;
                            matdata.ID = productChangeMat.matLibraryID;
                        }
                        tempChangeMatData = productChangeMat;
                        break;
                    }
                }
                if (tempChangeMatData != null)
                {
                    int width = 0, height = 0;
                    ShareMethods.shareMethods.getTextureWidthAndHeightToMillimeter(null, matdata.DiffuseWidth, matdata.DiffuseHeight, matdata.DiffuseHeight, out width, out height);
                    // The old default size is read before it is overwritten, so this call scales
                    // with the previous default and later calls use the new one.
                    defSize = new Vector2(tempChangeMatData.deffaultSizeWidth, tempChangeMatData.deffaultSizeHeight);
                    if (!keepDefaultSize)
                    {
                        tempChangeMatData.deffaultSizeWidth = width;
                        tempChangeMatData.deffaultSizeHeight = height;
                    }
                }
                // Each mode changes one of size, offset or angle and takes the other two from the
                // stored entry; any other mode leaves all three at zero.
                switch (array[0])
                {
                    case "0":
                        size = new Vector2(float.Parse(array[1]), float.Parse(array[2]));
                        offset = new Vector2((float)tempChangeMatData.texOffsetX, (float)tempChangeMatData.texOffsetY);
                        angle = tempChangeMatData.TexAngle;
                        break;
                    case "1":
                        Vector2 offsetRatio = new Vector2(float.Parse(array[1]), float.Parse(array[2]));
                        // The offset adds up: two "1_0.1_0" calls from zero leave texOffsetX at
                        // 0.2.
                        offset = new Vector2((float)tempChangeMatData.texOffsetX + offsetRatio.x, (float)tempChangeMatData.texOffsetY + offsetRatio.y);
                        size = new Vector2(tempChangeMatData.sizeWidth, tempChangeMatData.sizeHeight);
                        angle = tempChangeMatData.TexAngle;
                        break;
                    case "2":
                        angle = float.Parse(array[1]);
                        size = new Vector2(tempChangeMatData.sizeWidth, tempChangeMatData.sizeHeight);
                        offset = new Vector2((float)tempChangeMatData.texOffsetX, (float)tempChangeMatData.texOffsetY);
                        break;
                }
                foreach (Material _mat in changeMatList)
                {
                    // The same tiling, offset and angle go to every material with the name.
                    setMatSizeAndOffsetAndAngle(_mat, defSize, size, offset, angle);
                }
                // Results are written back to the first entry with the name; the (int) cast cuts a
                // size of 599.7 to 599.
                foreach (RoomProductMiniModelChangeMat productChangeMat in productChangeMats)
                {
                    if (productChangeMat.subModelMatName == mat.name && matdata != null)
                    {
                        productChangeMat.matLibraryID = matdata.ID;
                        productChangeMat.matCategoryID = matdata.CategoryID;
                        productChangeMat.DiffuseUrl = matdata.DiffuseUrl;
                        productChangeMat.RGBColor = matdata.RGBColor;
                        productChangeMat.TexAngle = angle;
                        productChangeMat.texOffsetX = offset.x;
                        productChangeMat.texOffsetY = offset.y;
                        productChangeMat.sizeWidth = (int)size.x;
                        productChangeMat.sizeHeight = (int)size.y;
                        break;
                    }
                }
            }
        }
    }

    private void setMatSizeAndOffsetAndAngle(Material mat, Vector2 defSize, Vector2 size, Vector2 offset, double angle)
    {
        // Degrees become radians for the shader's _RotationSpeed value, e.g. 90 gives about
        // 1.5708.
        float angleval = (float)angle / 180f * 3.1415927f;
        mat.SetFloat("_RotationSpeed", angleval);
        Vector2 scale = new Vector2(1, 1);
        // Scale is default size over current size: default 600 and current 300 give 2, so the
        // texture repeats twice; a zero default or current size keeps the scale at 1.
        if (defSize != Vector2.zero && size != Vector2.zero)
        {
            scale = new Vector2(defSize.x / size.x, defSize.y / size.y);
        }
        mat.SetTextureScale("_MainTex", scale);
        // The offset is passed straight to the main texture in texture units.
        mat.SetTextureOffset("_MainTex", offset);
    }

    private void DownLoadTextureCallBacks(Texture2D texture, GameObject obj, Products proLocal, string downloadURL)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadMainTextureCallBacks start  ");
        // A null texture or a URL no longer in the map applies nothing, but loading is still
        // hidden below; the map entry is kept after use.
        if (texture != null && changeMainTexs.ContainsKey(downloadURL))
        {
            foreach (Material mat in changeMainTexs[downloadURL])
            {
                mat.mainTexture = texture;
                if (btnGObj != null)
                {
                    // The same texture is set as the button preview once for each material.
                    btnGObj.GetComponentInChildren<RawImage>().texture = texture;
                }
            }
        }
        CUserInterface.fnSetLoading("0");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadMainTextureCallBacks end");
    }

}
