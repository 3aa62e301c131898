/*
 * Records operation and diagnosis logs, saves the current house layout to a temporary file, and
 * keeps per-product usage counts that decide when cached assets are released. Plain log lines go
 * into the logStrList buffer, which is capped at 21 entries by AddLogStrMessage. Structured
 * LogInfoObject entries go into logInfoList only while diagnosis mode is on, which SetDiagnosis
 * switches. Log text is written to a GUID-named file that rolls over past 10,000,000 bytes. Usage
 * counts live in _3DUsedPro, keyed by product ID: createOrRemoveProductNumByRoom raises or lowers
 * them, checkProFileURLInUsedPro attaches cached URLs to existing entries, and the clear methods
 * drop cached textures and loader objects for products whose count is 0.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using System.IO;
using LitJson;
using System.Diagnostics;
using UnityEngine;

public partial class ShareMethods : MonoBehaviour
{
    /// <summary>
    /// 异步保存户型布局方案
    /// </summary>
    /// <returns></returns>
    public IEnumerator writeCurHouseLayoutDataJsonStr()
    {
        // The diagnosis entry is stored only while diagnosis mode is on. Most methods here open
        // with this same one-line call, which does nothing when the mode is off.
        shareMethods.AddDiagnosisLogStrMessage("writeCurHouseLayoutDataJsonStr");
        // The drawing engine's text form is stored on the program data first, so the JSON
        // serialized next includes the current layout drawing.
        currentProgramData.GaiaHouseSolutionDataString = AccurateDrawCreateGObj.current.drawingEnginee.ToString();
        var jsonvalue = JsonMapper.ToJson(currentProgramData);
        // Yielding a plain value makes Unity's coroutine runner resume on the next frame, so the
        // file write happens one frame after serialization.
        yield return jsonvalue;

        // This default applies to device types other than Android and Windows. The two checks
        // below replace it, and at most one of them matches.
        var path = Application.persistentDataPath + "/APP/temporary.txt";

        //如果是android
        if (curDeviceType == MyDeviceType.Android)
        {
            // The file name is appended directly to CSencesController.strAndroidPath, so that path
            // must already end with a separator.
            path = CSencesController.strAndroidPath + "temporary.txt";
        }

        //如果是Windows
        if (curDeviceType == MyDeviceType.Windows)
        {
            path = Application.persistentDataPath + "/APP/Person/temporary.txt";
        }

        // writeLogStrToTxt builds this path by the same rules, so both methods save the layout to
        // the same temporary file for a given device type.
        CreateU3dLogFile(path, jsonvalue, 0);
    }

    /// <summary>
    /// 清空本地保存的高频操作日志
    /// </summary>
    public void DeleteLogFile()
    {
        shareMethods.AddDiagnosisLogStrMessage("DeleteLogFile");
        // Only this fixed file under APP is removed. The diagnosis files built by
        // getWriteLogFilePath sit in their own folder and are not touched.
        var fileName = Application.persistentDataPath + "/APP/U3DOperationLog.txt";
        var file = new FileInfo(fileName);
        // A missing file is not an error; the method then does nothing.
        if (file.Exists)
        {
            file.Delete();
        }
    }

    /// <summary>
    /// 调用原生端是否开启诊断模式
    /// </summary>
    /// <param name="isOpen"></param>
    /// <param name="folderName"></param>
    public void SetDiagnosis(bool isOpen, string folderName)
    {
        // This call checks the flag value from before the assignment below. So turning diagnosis
        // on does not record this call, while turning it off does.
        shareMethods.AddDiagnosisLogStrMessage("SetDiagnosis");
        this.isOpenDiagnosisLog = isOpen;
        // A null or empty folder name is accepted here, and getWriteLogFilePath replaces it with
        // the default folder on its next call. The current diagnosis file name is kept, so a new
        // folder reuses the same GUID file name.
        this.diagnosisFolderName = folderName;
    }

    /// <summary>
    /// 记录普通操作日志
    /// </summary>
    /// <param name="messageStr"></param>
    public void AddLogStrMessage(string messageStr)
    {
        // Nothing is stored while isSaveLog is off, even in diagnosis mode.
        if (isSaveLog)
        {
            // In diagnosis mode the message becomes a structured entry in logInfoList instead of a
            // line in the plain buffer.
            if (this.isOpenDiagnosisLog)
            {
                this.AddDiagnosisLogStrMessage(messageStr);
            }
            else
            {
                var newMessageStr = messageStr + " \r\n";

                // The plain buffer is trimmed from the front. With 21 entries the oldest is
                // dropped and the new one added, so the count stays at 21. Example: entries 0 to
                // 20 are present, and adding one more removes entry 0.
                if (this.logStrList.Count > 20 && !this.isOpenDiagnosisLog)
                {
                    this.logStrList.RemoveAt(0);
                }

                this.logStrList.Add(newMessageStr);
            }
        }
    }

    /// <summary>
    /// 记录诊断日志Begin字段
    /// </summary>
    /// <param name="CallingJson"></param>
    /// <param name="CallingParams"></param>
    /// <param name="TargetFunName"></param>
    /// <param name="TargetOS"></param>
    public void AddDiagnosisBeginLog(string CallingJson, string CallingParams, string TargetFunName, string TargetOS)
    {
        // A begin entry carries the call time and DateTime.MinValue as its completion time;
        // AddDiagnosisEndLog does the reverse. One traced call therefore yields two separate
        // entries that are matched only by their fields.
        bool isOpenLog = this.isOpenDiagnosisLog;
        if (isOpenLog)
        {
            string CallingFileName = string.Empty;
            string CallingFuncName = string.Empty;
            // Skipping one frame drops this method, so frame 0 is the method that called
            // AddDiagnosisBeginLog. The file name is read only when debug symbols exist; otherwise
            // it stays empty.
            System.Diagnostics.StackTrace ss = new System.Diagnostics.StackTrace(1, true);
            if (ss != null)
            {
                System.Diagnostics.StackFrame sf = ss.GetFrame(0);
                if (sf != null)
                {
                    if (sf.GetFileName() != null)
                    {
                        CallingFileName = sf.GetFileName().ToString();
                    }

                    if (sf.GetMethod() != null)
                    {
                        CallingFuncName = sf.GetMethod().ToString();
                    }
                }
            }

            // IsSuccess is fixed to true and the output and error fields are empty, because a
            // begin entry is written before the traced call's result is known.
            this.AddDiagnosisLogStrMessage(
                CallingFileName,
                CallingFuncName,
                GetCurOSName(),
                DateTime.Now,
                CallingJson,
                CallingParams,
                TargetFunName,
                TargetOS,
                string.Empty,
                string.Empty,
                true,
                string.Empty,
                string.Empty,
                DateTime.MinValue);
        }
    }

    /// <summary>
    /// 记录诊断日志End字段
    /// </summary>
    /// <param name="CallingJson"></param>
    /// <param name="CallingParams"></param>
    /// <param name="TargetFunName"></param>
    /// <param name="TargetOS"></param>
    /// <param name="OutputJson"></param>
    /// <param name="OutputParams"></param>
    /// <param name="IsSuccess"></param>
    /// <param name="ErrorMessage"></param>
    /// <param name="ErrorType"></param>
    public void AddDiagnosisEndLog(string CallingJson, string CallingParams, string TargetFunName, string TargetOS,
        string OutputJson, string OutputParams, bool IsSuccess, string ErrorMessage, string ErrorType)
    {
        // An end entry mirrors the begin entry: CallingTime is DateTime.MinValue, CompletedTime is
        // now, and the output, success and error values come from the caller.
        bool isOpenLog = this.isOpenDiagnosisLog;
        if (isOpenLog)
        {
            string CallingFileName = string.Empty;
            string CallingFuncName = string.Empty;
            // As in the begin method, frame 0 after skipping one frame is the caller of
            // AddDiagnosisEndLog, not this method.
            System.Diagnostics.StackTrace ss = new System.Diagnostics.StackTrace(1, true);
            if (ss != null)
            {
                System.Diagnostics.StackFrame sf = ss.GetFrame(0);
                if (sf != null)
                {
                    if (sf.GetFileName() != null)
                    {
                        CallingFileName = sf.GetFileName().ToString();
                    }

                    if (sf.GetMethod() != null)
                    {
                        CallingFuncName = sf.GetMethod().ToString();
                    }
                }
            }

            this.AddDiagnosisLogStrMessage(
                CallingFileName,
                CallingFuncName,
                GetCurOSName(),
                DateTime.MinValue,
                CallingJson,
                CallingParams,
                TargetFunName,
                TargetOS,
                OutputJson,
                OutputParams,
                IsSuccess,
                ErrorMessage,
                ErrorType,
                DateTime.Now);
        }
    }

    /// <summary>
    /// 添加高频操作诊断日志，用于记录msg字符串
    /// </summary>
    /// <param name="messageStr"></param>
    public void AddDiagnosisLogStrMessage(string messageStr)
    {
        // Unlike the fourteen-argument overload, this one builds the entry itself. The message
        // goes into CallingJson and both times are set to now, so the entry reads as an instant.
        bool isOpenLog = this.isOpenDiagnosisLog;
        if (isOpenLog)
        {
            string CallingFileName = string.Empty;
            string CallingFuncName = string.Empty;
            // Frame 0 is whatever method called this overload, which is how the one-line calls at
            // the top of other methods record their own name and file. Calls that arrive through
            // AddLogStrMessage or AddCurMemoryLogStrMessage record that method instead.
            System.Diagnostics.StackTrace ss = new System.Diagnostics.StackTrace(1, true);
            if (ss != null)
            {
                System.Diagnostics.StackFrame sf = ss.GetFrame(0);
                if (sf != null)
                {
                    if (sf.GetFileName() != null)
                    {
                        CallingFileName = sf.GetFileName().ToString();
                    }

                    if (sf.GetMethod() != null)
                    {
                        CallingFuncName = sf.GetMethod().ToString();
                    }
                }
            }

            LogInfoObject info = new LogInfoObject();
            info.CallingFileName = CallingFileName;
            info.CallingFuncName = CallingFuncName;
            info.CallingOS = GetCurOSName();
            // CallingTime and CompletedTime come from two separate DateTime.Now reads, so they can
            // differ slightly.
            info.CallingTime = DateTime.Now;

            info.CallingJson = messageStr;
            info.CallingParams = string.Empty;
            info.TargetFunName = string.Empty;
            info.TargetOS = string.Empty;
            info.OutputJson = string.Empty;
            info.OutputParams = string.Empty;
            info.IsSuccess = true;
            info.ErrorMessage = string.Empty;
            info.ErrorType = string.Empty;
            info.CompletedTime = DateTime.Now;
            // No trimming is applied to logInfoList here, unlike the 21-entry limit on logStrList.
            logInfoList.Add(info);
        }
    }

    /// <summary>
    /// 添加高频操作诊断日志，用于记录高频操作
    /// </summary>
    /// <param name="CallingFileName"></param>
    /// <param name="CallingFuncName"></param>
    /// <param name="CallingOS"></param>
    /// <param name="CallingTime"></param>
    /// <param name="CallingJson"></param>
    /// <param name="CallingParams"></param>
    /// <param name="TargetFunName"></param>
    /// <param name="TargetOS"></param>
    /// <param name="OutputJson"></param>
    /// <param name="OutputParams"></param>
    /// <param name="IsSuccess"></param>
    /// <param name="ErrorMessage"></param>
    /// <param name="ErrorType"></param>
    /// <param name="CompletedTime"></param>
    public void AddDiagnosisLogStrMessage(string CallingFileName, string CallingFuncName, string CallingOS, DateTime CallingTime, string CallingJson, string CallingParams, string TargetFunName, string TargetOS, string OutputJson, string OutputParams, bool IsSuccess, string ErrorMessage, string ErrorType, DateTime CompletedTime)
    {
        // Every field is stored exactly as given. The begin and end wrappers rely on this to keep
        // their DateTime.MinValue placeholders unchanged.
        bool isOpenLog = this.isOpenDiagnosisLog;
        if (isOpenLog)
        {
            LogInfoObject info = new LogInfoObject();
            info.CallingFileName = CallingFileName;
            info.CallingFuncName = CallingFuncName;
            info.CallingOS = CallingOS;
            info.CallingTime = CallingTime;
            info.CallingJson = CallingJson;
            info.CallingParams = CallingParams;
            info.TargetFunName = TargetFunName;
            info.TargetOS = TargetOS;
            info.OutputJson = OutputJson;
            info.OutputParams = OutputParams;
            info.IsSuccess = IsSuccess;
            info.ErrorMessage = ErrorMessage;
            info.ErrorType = ErrorType;
            info.CompletedTime = CompletedTime;
            logInfoList.Add(info);
        }
    }

    /// <summary>
    /// 记录当前内存的日志
    /// </summary>
    public void AddCurMemoryLogStrMessage()
    {
        shareMethods.AddDiagnosisLogStrMessage("AddCurMemoryLogStrMessage");
        if (isSaveLog)
        {
            // fnGetMemoryToIOS runs before useMemoryInPadValue is read, so the message shows
            // whatever that field holds after the call returns.
            CUserInterface.fnGetMemoryToIOS();
            // The message ends with its own line break, like AddLogStrMessage entries, so the
            // joined buffer needs no separator.
            var messageStr = "---------------Cur Memory = " + useMemoryInPadValue + "M timer = " + DateTime.Now.ToString() + " \r\n";

            if (this.isOpenDiagnosisLog)
            {
                this.AddDiagnosisLogStrMessage(messageStr);
            }
            else
            {
                // This branch appends without the front trimming that AddLogStrMessage applies, so
                // memory entries can push logStrList past 21 entries.
                logStrList.Add(messageStr);
            }
        }
    }

    /// <summary>
    /// 获取保存诊断日志的父目录
    /// </summary>
    /// <returns></returns>
    private string getWriteLogFilePath()
    {
        shareMethods.AddDiagnosisLogStrMessage("getWriteLogFilePath");
        // The GUID file name is created once and kept in diagnosisFileName. Repeated calls return
        // the same path until writeLogStrToTxt rolls it over.
        if (string.IsNullOrEmpty(this.diagnosisFileName))
        {
            this.diagnosisFileName = System.Guid.NewGuid().ToString() + ".txt";
        }

        if (string.IsNullOrEmpty(this.diagnosisFolderName))
        {
            this.diagnosisFolderName = "LogFile";// 默认日志文件夹名称
        }

        // Example: with the default folder the result is persistentDataPath + "/APP/LogFile/" + a
        // GUID + ".txt".
        return Application.persistentDataPath + "/APP/" + this.diagnosisFolderName + "/" + this.diagnosisFileName;
    }

    /// <summary>
    /// 异步保存诊断日志，原文件超过10M后创建新的日志文件
    /// </summary>
    /// <param name="logStr"></param>
    /// <returns></returns>
    private IEnumerator writeLogStrToTxt(string logStr)
    {
        shareMethods.AddDiagnosisLogStrMessage("writeLogStrToTxt");
        // isWriteTxtEnd stays false until the last step below, after the log write, the layout
        // save and clearMyMemory have all finished.
        isWriteTxtEnd = false;

        // 获取文件目录
        string path = getWriteLogFilePath();

        // 检查该文件目录是否存在，不存在则创建
        var strArray = path.Split('/');
        // The last path segment is the file name. Removing it leaves the directory with its
        // trailing slash, and that is what Directory.Exists and CreateDirectory receive.
        var urls = path.Replace(strArray[strArray.Length - 1], string.Empty);
        if (!Directory.Exists(urls))
        {
            Directory.CreateDirectory(urls);
        }

        // 创建新的日志文件
        var file = new FileInfo(path);
        long localFileSize = 0;
        // A missing file is created; otherwise text is appended. One diagnosis file therefore
        // collects many writes until the size check below starts a new one.
        var sw = !file.Exists ? file.CreateText() : file.AppendText();
        if (file.Exists)
        {
            localFileSize = file.Length;
        }
        // WriteLine adds one more line break after logStr.
        sw.WriteLine(logStr);
        sw.Close();
        sw.Dispose();
        // Waiting for the end of the frame puts the write and the later size check and layout save
        // in different frames.
        yield return new WaitForEndOfFrame();

        // 继续写文件之前，检查文件是否超过10M，超过了则创建新的日志文件
        if (file.Exists)
        {
            localFileSize = file.Length;
        }
        // The limit is 10,000,000 bytes. Example: a file at 10,000,001 bytes gets a new GUID name
        // here, so the next getWriteLogFilePath call returns a new file and the full one is left
        // as it is. The write that just finished still went to the old file.
        if (localFileSize > 10000000)
        {
            this.diagnosisFileName = System.Guid.NewGuid().ToString() + ".txt";
        }

        // 写户型布局数据
        currentProgramData.GaiaHouseSolutionDataString = AccurateDrawCreateGObj.current.drawingEnginee.ToString();
        // Each log write also saves a layout snapshot, using the same steps and paths as
        // writeCurHouseLayoutDataJsonStr.
        var jsonvalue = JsonMapper.ToJson(currentProgramData);

        var temporaryPath = Application.persistentDataPath + "/APP/temporary.txt";
        //如果是android
        if (curDeviceType == MyDeviceType.Android)
        {
            temporaryPath = CSencesController.strAndroidPath + "temporary.txt";
        }
        //如果是Windows
        if (curDeviceType == MyDeviceType.Windows)
        {
            temporaryPath = Application.persistentDataPath + "/APP/Person/temporary.txt";
        }
        CreateU3dLogFile(temporaryPath, jsonvalue, 0);
        // Yielding 0 waits one frame. The coroutine then starts clearMyMemory and waits for it to
        // finish before marking the write as done.
        yield return 0;

        // 清空保存本次记录的日志
        yield return StartCoroutine(clearMyMemory());

        // 改变写日志文件属性
        isWriteTxtEnd = true;
    }

    /// <summary>
    /// 异常捕获后写操作日志
    /// </summary>
    public void exceptionWriteAllLog()
    {
        shareMethods.AddDiagnosisLogStrMessage("exceptionWriteAllLog");
        // This write runs synchronously in a single call and covers only the plain buffer
        // logStrList, not logInfoList.
        isWriteTxtEnd = false;

        // 合并要写入的字符串
        var logStr = string.Join(string.Empty, logStrList.ToArray());
        // The buffer is cleared before the file is written, so entries are gone from memory even
        // if the write then throws. Each entry carries its own line break, so joining with an
        // empty separator keeps one entry per line.
        logStrList.Clear();

        // 检查该文件目录是否存在，不存在则创建
        var path = getWriteLogFilePath();
        var strArray = path.Split('/');
        var urls = path.Replace(strArray[strArray.Length - 1], string.Empty);
        if (!Directory.Exists(urls))
        {
            Directory.CreateDirectory(urls);
        }

        // 保存日志
        var file = new FileInfo(path);
        // This write goes to the same GUID file as writeLogStrToTxt but checks no size. The
        // 10,000,000-byte rollover happens only in writeLogStrToTxt.
        var sw = !file.Exists ? file.CreateText() : file.AppendText();
        sw.WriteLine(logStr);
        sw.Close();
        sw.Dispose();
    }

    /// <summary>
    /// 根据灯光名称查找灯光
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static LightDto getLightByName(RoomDto curRoom, string name)
    {
        shareMethods.AddDiagnosisLogStrMessage("getLightByName");
        LightDto light = null;
        // The loop does not stop at a match, so with duplicate GUIDs the last matching light is
        // returned, and null when none match. curRoom and its addLightList must be non-null.
        foreach (var r in curRoom.addLightList)
        {
            if (r.GUID == name)
            {
                light = r;
            }
        }
        return light;
    }

    /// <summary>
    /// 根据GameObject名称查找GameObject
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static GameObject getLightGObjByname(string name)
    {
        shareMethods.AddDiagnosisLogStrMessage("getLightGObjByname");
        GameObject gobj = null;

        // Only direct children of lightsParent are checked, not deeper descendants. With duplicate
        // names the last match is returned, and null when there is none.
        for (int i = 0; i < GlobalObject.lightsParent.transform.childCount; i++)
        {
            var child = GlobalObject.lightsParent.transform.GetChild(i).gameObject;
            if (child.name == name)
            {
                gobj = child;
            }
        }

        return gobj;
    }

    /// <summary>
    /// 转换方法
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public static Vector2 to3DPoint(Vector2 pos)
    {
        // The position is returned unchanged; no conversion is applied.
        return pos;
    }

    /// <summary>
    /// 记录素材库URL
    /// </summary>
    /// <param name="usedProDto"></param>
    /// <param name="urlStr"></param>
    public void addFileURLToUsedProDto(UsedProDto usedProDto, string urlStr)
    {
        shareMethods.AddDiagnosisLogStrMessage("addFileURLToUsedProDto");
        // A null DTO or a null URL is ignored. checkProFileURLInUsedPro passes a null DTO for
        // products without a usage entry. fileURLs itself must be non-null.
        if (usedProDto != null && urlStr != null)
        {
            // The Contains check keeps each URL once, so checking the same product repeatedly does
            // not grow the list.
            if (!usedProDto.fileURLs.Contains(urlStr))
            {
                usedProDto.fileURLs.Add(urlStr);
            }
        }
    }

    /// <summary>
    /// 创建素材库使用计数
    /// </summary>
    /// <param name="productID"></param>
    public void createProToUsed(string productID)
    {
        shareMethods.AddDiagnosisLogStrMessage("createProToUsed");
        UsedProDto proUsedDto = null;
        // The first call for an ID creates the entry and leaves it at usedNum 1; later calls add
        // one each. This is the only method here that creates entries or raises a count from 0.
        if (shareMethods._3DUsedPro.ContainsKey(productID))
        {
            proUsedDto = shareMethods._3DUsedPro[productID];
        }
        else
        {
            proUsedDto = new UsedProDto();
            shareMethods._3DUsedPro.Add(productID, proUsedDto);
        }

        proUsedDto.usedNum = proUsedDto.usedNum + 1;
        proUsedDto.productID = productID;
    }

    /// <summary>
    /// 检查素材库中的URL
    /// </summary>
    /// <param name="proDto"></param>
    /// <param name="countindex"></param>
    public void checkProFileURLInUsedPro(Products proDto, int countindex)
    {
        // This uses the plain log path, so it is recorded only while isSaveLog is on, in whichever
        // buffer the diagnosis flag selects.
        shareMethods.AddLogStrMessage("checkProFileURLInUsedPro productID = " + (proDto != null ? proDto.ID : null));
        // Products with a null or empty ID return before any lookup.
        if (proDto == null || proDto.ID == null || proDto.ID.Length <= 0)
        {
            shareMethods.AddLogStrMessage("checkProFileURLInUsedPro productID is null");
            return;
        }

        // When no usage entry exists, proUsedDto stays null and every addFileURLToUsedProDto call
        // below does nothing. createProToUsed must therefore run first for URLs to be recorded.
        UsedProDto proUsedDto = null;
        if (shareMethods._3DUsedPro.ContainsKey(proDto.ID))
        {
            proUsedDto = _3DUsedPro[proDto.ID];
        }

        // 添加素材和素材贴图URL
        if (proDto.ModelList != null && proDto.ModelList.Count > 0 && proDto.ModelList[countindex].U3DFileUrl != null && proDto.ModelList[countindex].U3DFileUrl != string.Empty && proDto.ModelList[countindex].U3DFileUrl.Length > 5)
        {
            // countindex must be a valid index into ModelList. Only that model's file URL and its
            // make-up image URLs are recorded, and only when the file URL is longer than 5
            // characters.
            addFileURLToUsedProDto(proUsedDto, proDto.ModelList[countindex].U3DFileUrl);

            //贴图url
            if (proDto.ModelList[countindex].ModelMakeUPList != null && proDto.ModelList[countindex].ModelMakeUPList.Count > 0)
            {
                foreach (var model in proDto.ModelList[countindex].ModelMakeUPList)
                {
                    // Image URLs are added without a length check; addFileURLToUsedProDto drops
                    // null ones.
                    addFileURLToUsedProDto(proUsedDto, model.ImageU3DUrl);
                }
            }
        }
        shareMethods.AddLogStrMessage("checkProFileURLInUsedPro 11");

        // The floor texture URL is recorded independently of the model list, under the same
        // more-than-5-characters rule.
        if (proDto.FloorTexturedownloadURL != null && proDto.FloorTexturedownloadURL.Length > 5)
        {
            addFileURLToUsedProDto(proUsedDto, proDto.FloorTexturedownloadURL);
        }

        // 添加品花默认带材质属性素材id的URL
        if (proDto.proSort == ProduceSortList.defaultPinHua)
        {
            // Only defaultPinHua products with no models fall back to the image URL of the default
            // price option, which is looked up through CSencesController.
            if (proDto.ModelList == null || (proDto.ModelList != null && proDto.ModelList.Count == 0))
            {
                var pinHuaG3PriceList = CSencesController.Instance.fnGetPinHuaPriceOptions(proDto.ID);
                var pinHuaG3DefaultPrice = CSencesController.Instance.fnGetPinHuaDefaultPriceOption(pinHuaG3PriceList);
                if (pinHuaG3DefaultPrice != null)
                {
                    addFileURLToUsedProDto(proUsedDto, pinHuaG3DefaultPrice.ImageU3DUrl);
                }
            }
        }
        shareMethods.AddLogStrMessage("checkProFileURLInUsedPro end");
    }

    /// <summary>
    /// 增加素材库使用计数
    /// </summary>
    /// <param name="proID"></param>
    public void addProToUsed(string proID)
    {
        shareMethods.AddLogStrMessage("addProToUsed proID = " + proID);
        UsedProDto proUsedDto = null;
        if (shareMethods._3DUsedPro.ContainsKey(proID))
        {
            proUsedDto = shareMethods._3DUsedPro[proID];
        }

        if (proUsedDto != null)
        {
            // Only counts already above 0 are raised: 2 becomes 3, while 0 stays 0 and a missing
            // ID is ignored.
            if (proUsedDto.usedNum > 0)
            {
                proUsedDto.usedNum = proUsedDto.usedNum + 1;
            }
        }
        shareMethods.AddLogStrMessage("addProToUsed end");
    }

    /// <summary>
    /// 减少素材库使用计数
    /// </summary>
    /// <param name="proID"></param>
    public void removeProToUsed(string proID)
    {
        shareMethods.AddLogStrMessage("removeProToUsed proID = " + proID);
        UsedProDto proUsedDto = null;
        if (shareMethods._3DUsedPro.ContainsKey(proID))
        {
            proUsedDto = shareMethods._3DUsedPro[proID];
        }

        if (proUsedDto != null)
        {
            // The count never goes below 0: 1 becomes 0 and 0 stays 0. A count of 0 lets the clear
            // methods release the product's URLs, but the entry itself stays in _3DUsedPro.
            if (proUsedDto.usedNum > 0)
            {
                proUsedDto.usedNum = proUsedDto.usedNum - 1;
            }
        }
        shareMethods.AddLogStrMessage("removeProToUsed end");
    }

    /// <summary>
    /// 释放2D素材
    /// </summary>
    public void clearAll2DDontUsedPro()
    {
        shareMethods.AddDiagnosisLogStrMessage("clearAll2DDontUsedPro");
        // tempDic maps a product ID to the gUIDs of its deleted instances. tempRepectIDs holds the
        // IDs that have at least one live instance.
        Dictionary<string, List<string>> tempDic = new Dictionary<string, List<string>>();
        List<string> tempRepectIDs = new List<string>();
        foreach (var pro in currentProgramData.RoomProductDtoList)
        {
            // IDs that are null, empty or "0" are skipped.
            if (pro.productID != null && pro.productID != string.Empty && pro.productID != "0")
            {
                bool ignorePro = true;

                //当前2d知道该素材是否删除，也有使用，只有删除的，而且其他素材没有使用的话，才删除
                if (pro.DeleteStatus == 0 || tempRepectIDs.Contains(pro.productID))
                {
                    // Once an ID has a live instance it is never released, whatever order the
                    // instances come in. A deleted instance after a live one is skipped, and a
                    // live one after deleted ones removes the ID from tempDic. Example: A deleted
                    // g1, A live g2 and B deleted g3 leave only B with g3.
                    ignorePro = false;
                }

                if (ignorePro)
                {
                    if (tempDic.ContainsKey(pro.productID))
                    {
                        tempDic[pro.productID].Add(pro.gUID);
                    }
                    else
                    {
                        var newlist = new List<string>();
                        newlist.Add(pro.gUID);
                        tempDic.Add(pro.productID, newlist);
                    }
                }
                else
                {
                    if (!tempRepectIDs.Contains(pro.productID))
                    {
                        tempRepectIDs.Add(pro.productID);
                    }
                    if (tempDic.ContainsKey(pro.productID))
                    {
                        // Removing the key drops every deleted gUID gathered earlier for that ID.
                        tempDic.Remove(pro.productID);
                    }
                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("clearAll2DDontUsedPro 11");
        List<string> proIDs = new List<string>();
        foreach (var key in tempDic.Keys)
        {
            proIDs.Add(key);
            var ls = tempDic[key];
            foreach (var str in ls)
            {
                // Each deleted instance's GameObject is looked up by its gUID; instances without a
                // GameObject are skipped.
                var gobj = GetProductGObj(str);
                if (gobj != null)
                {
                    // The texture reference is cleared before Destroy, which Unity carries out at
                    // the end of the frame.
                    if (gobj.GetComponent<UITexture>() != null)
                    {
                        // 需要释放贴图引用
                        gobj.GetComponent<UITexture>().mainTexture = null;
                    }

                    // 释放游戏对象
                    Destroy(gobj);
                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("clearAll2DDontUsedPro 22");

        // The released IDs go out as one comma-separated string. Each returned overlooking image
        // URL is removed from textureAssetDic and downloadedURL, and URLs that are not cached are
        // skipped.
        var proIDStr = string.Join(",", proIDs.ToArray());
        var urlList = CSencesController.Instance.fnGetD3ProductDtoOverlookingImgPathByIDs(proIDStr);
        foreach (var url in urlList)
        {
            if (textureAssetDic.ContainsKey(url))
            {
                var tempTexture = textureAssetDic[url];
                textureAssetDic[url] = null;
                tempTexture = null;
                textureAssetDic.Remove(url);
                downloadedURL.Remove(url);
            }
        }
        tempDic = null;
        tempRepectIDs = null;
    }

    /// <summary>
    /// 释放3D素材
    /// </summary>
    public void clearAll3DDontUsedPro()
    {
        shareMethods.AddLogStrMessage("clearAll3DDontUsedPro");

        // Products with usedNum 0 are released in two passes over the same keys. This pass drops
        // their URLs from textureAssetDic and the next one drops them from loaderObjectDic, so a
        // URL cached in both dictionaries leaves both.
        if (_3DUsedPro != null && _3DUsedPro.Keys.Count > 0)
        {
            foreach (var key in _3DUsedPro.Keys)
            {
                var usedProDto = _3DUsedPro[key];
                if (usedProDto.usedNum == 0)
                {
                    if (usedProDto.fileURLs != null && usedProDto.fileURLs.Count > 0)
                    {
                        foreach (var url in usedProDto.fileURLs)
                        {
                            if (textureAssetDic.ContainsKey(url))
                            {
                                var tempTexture = textureAssetDic[url];
                                textureAssetDic[url] = null;
                                tempTexture = null;
                                textureAssetDic.Remove(url);
                                downloadedURL.Remove(url);
                            }
                        }
                    }
                }
            }

            shareMethods.AddLogStrMessage("clearAll3DDontUsedPro 111");
            // Entries and their fileURLs stay in _3DUsedPro, so a later createProToUsed on the
            // same ID reuses them.
            foreach (var key in _3DUsedPro.Keys)
            {
                var usedProDto = _3DUsedPro[key];
                if (usedProDto.usedNum == 0)
                {
                    if (usedProDto.fileURLs != null && usedProDto.fileURLs.Count > 0)
                    {
                        foreach (var url in usedProDto.fileURLs)
                        {
                            if (loaderObjectDic.ContainsKey(url))
                            {
                                var tempGobj = loaderObjectDic[url];
                                loaderObjectDic[url] = null;
                                tempGobj = null;
                                loaderObjectDic.Remove(url);
                                downloadedURL.Remove(url);
                            }
                        }
                    }
                }
            }
        }

        shareMethods.AddLogStrMessage("clearAll3DDontUsedPro end");
    }

    /// <summary>
    /// 清空素材库中不存在的指定素材
    /// </summary>
    /// <param name="proIDs"></param>
    /// <param name="room"></param>
    public void clearDontUsedProByIDs(List<string> proIDs, RoomDto room)
    {
        shareMethods.AddLogStrMessage("clearDontUsedProByIDs begin");
        bool isFirst = true;
        // Every room other than room is passed to ClearOtherRoomObj, with isFirst true only for
        // the first such room. When room is null, every room is passed with null and false.
        foreach (var myRoom in currentProgramData.RoomList)
        {
            if (room != null)
            {
                if (myRoom.gUID != room.gUID)
                {
                    if (isFirst)
                    {
                        DrawRoomScript.drawRoomScript.ClearOtherRoomObj(myRoom, room, isFirst);
                        isFirst = false;
                    }
                    else
                    {
                        DrawRoomScript.drawRoomScript.ClearOtherRoomObj(myRoom, room, isFirst);
                    }
                }
            }
            else
            {
                DrawRoomScript.drawRoomScript.ClearOtherRoomObj(myRoom, null, false);
            }
        }

        // After the rooms are cleared, products with a count of 0 whose ID is not in proIDs have
        // their cached URLs released. A null proIDs excludes none.
        if (_3DUsedPro != null && _3DUsedPro.Keys.Count > 0)
        {
            foreach (var key in _3DUsedPro.Keys)
            {
                var isGo = true;
                if (proIDs != null)
                {
                    if (proIDs.Contains(key))
                    {
                        isGo = false;
                    }
                }

                if (isGo)
                {
                    var usedProDto = _3DUsedPro[key];
                    if (usedProDto.usedNum == 0)
                    {
                        if (usedProDto.fileURLs != null && usedProDto.fileURLs.Count > 0)
                        {
                            foreach (var url in usedProDto.fileURLs)
                            {
                                // Each URL is removed from textureAssetDic if it is there,
                                // otherwise from loaderObjectDic. A URL cached in both therefore
                                // keeps its loader object here, unlike in clearAll3DDontUsedPro.
                                if (textureAssetDic.ContainsKey(url))
                                {
                                    var tempTexture = textureAssetDic[url];
                                    tempTexture = null;
                                    textureAssetDic.Remove(url);
                                    downloadedURL.Remove(url);
                                }
                                else if (loaderObjectDic.ContainsKey(url))
                                {
                                    var tempGobj = loaderObjectDic[url];
                                    tempGobj = null;
                                    loaderObjectDic.Remove(url);
                                    downloadedURL.Remove(url);
                                }
                            }
                        }
                    }
                }
            }
        }
        shareMethods.AddLogStrMessage("clearDontUsedProByIDs end");
    }

    /// <summary>
    /// 退出渲染图或全景图界面中的释放
    /// </summary>
    public void displayRenderImgOrPanoramaClearAll3D()
    {
        shareMethods.AddLogStrMessage("displayRenderImgOrPanoramaClearAll3D");
        // isClearAll3D tells closeRenderImgOrPanoramaDisplay3D that the 3D scene was released and
        // must be rebuilt, so this method has to run before that one.
        isClearAll3D = true;
        foreach (var value in shareMethods._3DUsedPro.Values)
        {
            // Every count is set to 0, so the call below releases the cached URLs of every
            // recorded product. Afterwards addProToUsed cannot raise these counts; only
            // createProToUsed can.
            value.usedNum = 0;
        }
        clearDontUsedProByIDs(null, null);
        shareMethods.AddLogStrMessage("displayRenderImgOrPanoramaClearAll3D end");
    }

    /// <summary>
    /// 退出渲染图或全景图缓存到本地后的3D场景释放
    /// </summary>
    public void closeRenderImgOrPanoramaDisplay3D()
    {
        shareMethods.AddLogStrMessage("closeRenderImgOrPanoramaDisplay3D");
        // The 3D scene is rebuilt through Go3D(false) only when this release happened and the app
        // is in 3D. The flag is reset either way, so a second call does nothing.
        if (this.isClearAll3D && is3D)
        {
            CUserInterface.fnSetLoading("1");
            shareMethods.AddLogStrMessage("closeRenderImgOrPanoramaDisplay3D go3D");
            DrawRoomScript.drawRoomScript.Go3D(false);
        }

        this.isClearAll3D = false;
        shareMethods.AddLogStrMessage("closeRenderImgOrPanoramaDisplay3D end");
    }

    #region 基础图3D库素材加载相关

    /// <summary>
    /// 获取素材的使用类型
    /// </summary>
    /// <param name="proSort"></param>
    /// <param name="category"></param>
    /// <returns></returns>
    public int getNumTypeByCategoryID(ProduceSortList proSort, int category)
    {
        shareMethods.AddLogStrMessage("getNumTypeByCategoryID");
        int numType = 0;
        // 判断是否是2D3D共用类型的素材
        if (proSort == ProduceSortList.defaultDiZhuanID || proSort == ProduceSortList.defaultDiBanID || proSort == ProduceSortList.defaultBoDaXian || proSort == ProduceSortList.defaultPinHua)
        {
            // The sort check comes first, so these four sorts give 2 whatever the category.
            // Otherwise the result is 1 when isOnlyCreateIn3D accepts the category, and 0 for
            // everything else.
            numType = 2;
        }
        else if (shareMethods.isOnlyCreateIn3D(category))
        {
            numType = 1;
        }

        shareMethods.AddLogStrMessage("getNumTypeByCategoryID end numType = " + numType);
        return numType;
    }

    /// <summary>
    /// 创建或删除素材
    /// </summary>
    /// <param name="room"></param>
    /// <param name="isCreate"></param>
    public void createOrRemoveProductNumByRoom(RoomDto room, bool isCreate)
    {
        // A null room returns before anything is logged or counted.
        if (room == null)
        {
            return;
        }
        shareMethods.AddLogStrMessage("createOrRemoveProductNumByRoom");

        // 天面
        if (room != null && room.CeilingTex != null && room.CeilingTex.ProductID != null && room.CeilingTex.ProductID != string.Empty && room.CeilingTex.ProductID != "0")
        {
            // Each ID that is not null, empty or "0" changes its count by one: createProToUsed on
            // create, removeProToUsed on remove. An ID used several times in the room is counted
            // that many times. Example: a ceiling and floor both using P1 give P1 a count of 2 on
            // create, and removing the room brings it back to 0.
            shareMethods.AddLogStrMessage("createOrRemoveProductNumByRoom room.CeilingTex");
            if (isCreate)
            {
                shareMethods.createProToUsed(room.CeilingTex.ProductID);
            }
            else
            {
                shareMethods.removeProToUsed(room.CeilingTex.ProductID);
            }
        }

        // 地面
        if (room != null && room.FloorTex != null && room.FloorTex.ProductID != null && room.FloorTex.ProductID != string.Empty && room.FloorTex.ProductID != "0")
        {
            shareMethods.AddLogStrMessage("createOrRemoveProductNumByRoom room.FloorTex");
            if (isCreate)
            {
                shareMethods.createProToUsed(room.FloorTex.ProductID);
            }
            else
            {
                shareMethods.removeProToUsed(room.FloorTex.ProductID);
            }
        }

        // 波打线
        if (room != null && room.BoDaXianList != null && room.BoDaXianList.Count > 0)
        {
            shareMethods.AddLogStrMessage("createOrRemoveProductNumByRoom room.BoDaXianList ");
            foreach (var bo in room.BoDaXianList)
            {
                if (bo != null)
                {
                    // Items with DeleteStatus 1 are skipped here, and likewise for walls, YaoXian
                    // entries and products. Create and remove must see the same delete states for
                    // the counts to stay balanced.
                    if (bo.DeleteStatus == 1)
                    {
                        continue;
                    }
                    if (bo.BoDaXianTex.ProductID != null && bo.BoDaXianTex.ProductID != string.Empty && bo.BoDaXianTex.ProductID != "0")
                    {
                        if (isCreate)
                        {
                            shareMethods.createProToUsed(bo.BoDaXianTex.ProductID);
                        }
                        else
                        {
                            shareMethods.removeProToUsed(bo.BoDaXianTex.ProductID);
                        }
                    }


                    if (bo.FloorTex != null && bo.FloorTex.ProductID != null && bo.FloorTex.ProductID != string.Empty && bo.FloorTex.ProductID != "0")
                    {
                        if (isCreate)
                        {
                            shareMethods.createProToUsed(bo.FloorTex.ProductID);
                        }
                        else
                        {
                            shareMethods.removeProToUsed(bo.FloorTex.ProductID);
                        }
                    }
                }
            }
        }

        // 墙面
        if (room != null)
        {
            shareMethods.AddLogStrMessage("createOrRemoveProductNumByRoom room.WallGUIDList");
            // Walls are looked up by GUID, and GUIDs with no wall data are skipped. Each wall adds
            // up to six IDs (two texture product IDs, two TiJiaoXian IDs and two DingXian IDs)
            // plus those of its YaoXian entries.
            foreach (var wallGUID in room.WallGUIDList)
            {
                var wall = GetWallDataByGUID(wallGUID);
                if (wall != null)
                {
                    if (wall.DeleteStatus == 1)
                    {
                        continue;
                    }

                    if (wall.WallMeshATex != null && wall.WallMeshATex.ProductID != null && wall.WallMeshATex.ProductID != string.Empty && wall.WallMeshATex.ProductID != "0")
                    {
                        if (isCreate)
                        {
                            shareMethods.createProToUsed(wall.WallMeshATex.ProductID);
                        }
                        else
                        {
                            shareMethods.removeProToUsed(wall.WallMeshATex.ProductID);
                        }
                    }

                    if (wall.WallMeshBTex != null && wall.WallMeshBTex.ProductID != null && wall.WallMeshBTex.ProductID != string.Empty && wall.WallMeshBTex.ProductID != "0")
                    {
                        if (isCreate)
                        {
                            shareMethods.createProToUsed(wall.WallMeshBTex.ProductID);
                        }
                        else
                        {
                            shareMethods.removeProToUsed(wall.WallMeshBTex.ProductID);
                        }
                    }

                    if (wall.WallMeshATiJiaoXianID != null && wall.WallMeshATiJiaoXianID != string.Empty && wall.WallMeshATiJiaoXianID != "0")
                    {
                        if (isCreate)
                        {
                            shareMethods.createProToUsed(wall.WallMeshATiJiaoXianID);
                        }
                        else
                        {
                            shareMethods.removeProToUsed(wall.WallMeshATiJiaoXianID);
                        }
                    }

                    if (wall.WallMeshBTiJiaoXianID != null && wall.WallMeshBTiJiaoXianID != string.Empty && wall.WallMeshBTiJiaoXianID != "0")
                    {
                        if (isCreate)
                        {
                            shareMethods.createProToUsed(wall.WallMeshBTiJiaoXianID);
                        }
                        else
                        {
                            shareMethods.removeProToUsed(wall.WallMeshBTiJiaoXianID);
                        }
                    }


                    if (wall.WallMeshADingXianID != null && wall.WallMeshADingXianID != string.Empty && wall.WallMeshADingXianID != "0")
                    {
                        if (isCreate)
                        {
                            shareMethods.createProToUsed(wall.WallMeshADingXianID);
                        }
                        else
                        {
                            shareMethods.removeProToUsed(wall.WallMeshADingXianID);
                        }
                    }


                    if (wall.WallMeshBDingXianID != null && wall.WallMeshBDingXianID != string.Empty && wall.WallMeshBDingXianID != "0")
                    {
                        if (isCreate)
                        {
                            shareMethods.createProToUsed(wall.WallMeshBDingXianID);
                        }
                        else
                        {
                            shareMethods.removeProToUsed(wall.WallMeshBDingXianID);
                        }
                    }

                    if (wall.YaoXianList != null && wall.YaoXianList.Count > 0)
                    {
                        foreach (var yaoXian in wall.YaoXianList)
                        {

                            if (yaoXian != null)
                            {
                                if (yaoXian.DeleteStatus == 1)
                                {
                                    continue;
                                }
                                if (yaoXian.YaoXianTex.ProductID != null && yaoXian.YaoXianTex.ProductID != string.Empty && yaoXian.YaoXianTex.ProductID != "0")
                                {
                                    if (isCreate)
                                    {
                                        shareMethods.createProToUsed(yaoXian.YaoXianTex.ProductID);
                                    }
                                    else
                                    {
                                        shareMethods.removeProToUsed(yaoXian.YaoXianTex.ProductID);
                                    }
                                }

                                if (yaoXian.WallTex != null && yaoXian.WallTex.ProductID != null && yaoXian.WallTex.ProductID != string.Empty && yaoXian.WallTex.ProductID != "0")
                                {
                                    if (isCreate)
                                    {
                                        shareMethods.createProToUsed(yaoXian.WallTex.ProductID);
                                    }
                                    else
                                    {
                                        shareMethods.removeProToUsed(yaoXian.WallTex.ProductID);
                                    }
                                }
                            }
                        }
                    }

                }
            }
        }

        // 3D产品
        if (room != null)
        {
            shareMethods.AddLogStrMessage("createOrRemoveProductNumByRoom room.RoomProductDtoGUIDList");
            // Room products are resolved from their GUIDs, so the same product ID placed several
            // times adds one count per placement.
            foreach (var proGUID in room.RoomProductDtoGUIDList)
            {
                var pro = GetProductDataByGUID(proGUID);
                if (pro != null)
                {
                    if (pro.DeleteStatus == 1)
                    {
                        continue;
                    }

                    if (pro.productID != null && pro.productID != string.Empty && pro.productID != "0")
                    {
                        if (isCreate)
                        {
                            shareMethods.createProToUsed(pro.productID);
                        }
                        else
                        {
                            shareMethods.removeProToUsed(pro.productID);
                        }
                    }
                }
            }
        }
    }

    #endregion
}
