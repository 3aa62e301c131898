/*
 * Holds scene objects, prefabs, materials, textures, cameras and sprites that other code reads
 * through static fields instead of searching the scene. Each entry is a pair: a public instance
 * field filled by dragging in the Unity editor, and a static field of the same type initialized to
 * null. When the component's Start runs, it copies every instance field into its static twin.
 * Until then the statics stay null; afterwards they hold whatever the placed component was given,
 * including null for slots left empty.
 */
using UnityEngine;

//  命名约定：
//  _  public可以在游戏编辑器中 拖动赋值
//  static 此类中 静态实体的缓存 供使用

/// <summary>
/// 游戏中 全局使用的 物体
/// /// 此类中提供了全局 可访问静态实体，可以用游戏编辑器中拖动赋值; 或动态赋值 静态缓存
/// 属性  public GameObject aa{get;set;}
/// 公共静态成员： public static GameObject aa{get;set;}
/// 私有成员变量： GameObject _aa;
/// </summary>
public class GlobalObject : MonoBehaviour
{
    /// <summary>
    /// Inspector slot for the static below. Assigning the static directly at runtime also works,
    /// but if that happens before Start runs, Start overwrites it with this slot's value.
    /// </summary>
    public GameObject _weiTiao3DLine;
    /// <summary>
    /// 用于进行3d控制过程的辅助成分：目前是调整大小时 用到
    /// </summary>
    public static GameObject weiTiao3DLine = null;

    public GameObject _weiTiao2DLine;
    /// <summary>
    /// 用于进行2d控制过程的辅助成分：目前是调整大小时 用到
    /// </summary>
    public static GameObject weiTiao2DLine = null;

    public GameObject _threeDJianTou;
    /// <summary>
    /// 3d控制时 使用   箭头与位移
    /// </summary>
    public static GameObject threeDJianTou = null;

    /// <summary>
    /// As with every pair here, an empty inspector slot leaves the static null after Start, so
    /// callers that dereference it get a NullReferenceException.
    /// </summary>
    public GameObject _quanJingXiangJi;
    public static GameObject quanJingXiangJi = null;

    public GameObject _lightRange;
    public static GameObject lightRange = null;

    /// <summary>
    /// The seven sheDeng pairs are independent slots and nothing groups them into an array. Code
    /// that walks them has to name each static, and an extra one needs its own pair and its own
    /// line in Start.
    /// </summary>
    public GameObject _sheDeng1;
    public static GameObject sheDeng1 = null;

    public GameObject _sheDeng2;
    public static GameObject sheDeng2 = null;

    public GameObject _sheDeng3;
    public static GameObject sheDeng3 = null;
    public GameObject _sheDeng4;
    public static GameObject sheDeng4 = null;
    public GameObject _sheDeng5;
    public static GameObject sheDeng5 = null;
    public GameObject _sheDeng6;
    public static GameObject sheDeng6 = null;
    public GameObject _sheDeng7;
    public static GameObject sheDeng7 = null;

    public GameObject _mianGuang;
    public static GameObject mianGuang = null;
    public GameObject _qiuGuang;
    public static GameObject qiuGuang = null;
    public GameObject _taiYang;
    public static GameObject taiYang = null;

    public GameObject _lightsParent;
    public static GameObject lightsParent = null;

    /// <summary>
    /// Typed as UISprite, so the inspector only accepts an object carrying that component, and
    /// callers get the component itself without a GetComponent call.
    /// </summary>
    public UISprite _cloudRenderStatusLabel;
    public static UISprite cloudRenderStatusLabel = null;

    public UISprite _cloudRenderStatus;
    public static UISprite cloudRenderStatus = null;

    /// <summary>
    /// Stored as Camera components rather than GameObjects; reach the owning object through the
    /// component's gameObject property.
    /// </summary>
    public Camera _camera3D;
    public static Camera camera3D = null;

    public Camera _camera2D;
    public static Camera camera2D = null;

    public GameObject _camera3DTarget;
    public static GameObject camera3DTarget = null;

    public GameObject _cameraRoam;
    public static GameObject cameraRoam = null;

    public GameObject _roamObj;
    public static GameObject roamObj = null;

    public GameObject _furniturePanel;
    public static GameObject furniturePanel = null;

    ///3d线的父对象
    public GameObject _lines;
    public static GameObject lines = null;

    public GameObject _points;
    public static GameObject points = null;

    public GameObject _flools;
    public static GameObject flools = null;

    public GameObject _lineTarget;
    public static GameObject lineTarget = null;

    public GameObject _facsimileTexture;
    public static GameObject facsimileTexture = null;


    public GameObject _houseAnchor;
    public static GameObject houseAnchor = null;

    public GameObject _playerPanel;
    public static GameObject playerPanel = null;

    public GameObject _playerController;
    public static GameObject playerController = null;


    public GameObject _screenshotPanel;
    public static GameObject screenshotPanel = null;

    public GameObject _leftjoy;
    public static GameObject leftjoy = null;

    public GameObject _rightjoy;
    public static GameObject rightjoy = null;

    /// <summary>
    /// This pair and wallChooseState further down are separate slots with separate statics. Filling
    /// one in the editor leaves the other null, and Start copies each on its own. The same holds
    /// for point_choosestate and pointChooseState.
    /// </summary>
    public GameObject _wall_choosestate;
    public static GameObject wall_choosestate = null;

    public GameObject _point_choosestate;
    public static GameObject point_choosestate = null;

    public GameObject _bilichiBar;
    public static GameObject bilichiBar = null;

    public GameObject _customImageItem;
    public static GameObject customImageItem = null;

    public GameObject _effectImageItem;
    public static GameObject effectImageItem = null;


    /// <summary>
    /// Holds a reference to a RenderTexture asset, not a copy, so anything that renders into or
    /// reads from the static shares the same texture.
    /// </summary>
    public RenderTexture _newRenderTexture2D;
    /// <summary>
    /// 摄像机用来裁剪2d的卡通效果 将效果放到这个texture中
    /// </summary>
    public static RenderTexture newRenderTexture2D = null;

    public GameObject _mapPanelObj2D;
    public static GameObject mapPanelObj2D = null;

    public GameObject _RotateFacsimile;
    public static GameObject RotateFacsimile = null;

    /// <summary>
    /// 墙体的默认材质
    /// </summary>
    public Material _defWallMat;
    /// <summary>
    /// The static refers to the same Material asset as the slot, so changing its properties through
    /// the static changes it for every renderer using that material.
    /// </summary>
    public static Material defWallMat = null;

    /// <summary>
    /// 默认墙体 纯色 白色
    /// </summary>
    public Material _defWallColorMat;
    public static Material defWallColorMat = null;

    public Material _defFloorColorMat;
    public static Material defFloorColorMat = null;

    /// <summary>
    /// Start copies the three floor materials in the reverse of their declaration order. Each copy
    /// is independent, so the order has no effect.
    /// </summary>
    public Material _floor52855;
    public static Material floor52855 = null;//略浅

    public Material _floor52838;
    public static Material floor52838 = null; //略深

    public Material _floor52856;
    public static Material floor52856 = null; //适中


    ///墙线阴影克隆的预设体
    public GameObject _shadowsclieItem;
    public static GameObject shadowsclieItem = null;

    public GameObject _tijiaoxian;
    public static GameObject tijiaoxian = null;

    public GameObject _dingxian;
    public static GameObject dingxian = null;

    /// <summary>
    /// Declared static-first, unlike the other pairs. Declaration order does not matter because the
    /// copy happens in Start.
    /// </summary>
    public static GameObject boDaXianZhuanJiao = null;
    public GameObject _boDaXianZhuanJiao;


    public GameObject _tijiaoxianParent;
    public static GameObject tijiaoxianParent = null;

    public GameObject _dingxianParent;
    public static GameObject dingxianParent = null;

    public GameObject _faceMeshParentObj;
    public static GameObject faceMeshParentObj = null;

    public GameObject _faceMeshItemObj;
    public static GameObject faceMeshItemObj = null;

    public GameObject _leftDragPointObj;
    public static GameObject leftDragPointObj = null;

    public GameObject _rightDragPointObj;
    public static GameObject rightDragPointObj = null;

    public GameObject _bilichiObj;
    public static GameObject bilichiObj = null;

    public Texture2D _bilichiTexture;
    public static Texture2D bilichiTexture = null;

    public GameObject _yaoXianParent;
    public static GameObject yaoXianParent = null;

    public GameObject _boDaXianParent;
    public static GameObject boDaXianParent = null;

    /// <summary>
    /// Static names do not always match the slot name after the underscore: _BoDaXianCornerTex
    /// feeds boDaXianCornerTex and _GroupDeleteBtn feeds groupDeleteBtn. Search for a static by its
    /// own spelling.
    /// </summary>
    public Texture2D _BoDaXianCornerTex;
    public static Texture2D boDaXianCornerTex = null;

    public GameObject _GroupDeleteBtn;
    public static GameObject groupDeleteBtn = null;

    public GameObject _ChuangHuObj;
    public static GameObject ChuangHuObj = null;

    public GameObject _DanKaiMenObj;
    public static GameObject DanKaiMenObj = null;

    public GameObject _LuoDiChuangObj;
    public static GameObject LuoDiChuangObj = null;

    public GameObject _PiaoChuangObj;
    public static GameObject PiaoChuangObj = null;

    public GameObject _ShuangKaiMenObj;
    public static GameObject ShuangKaiMenObj = null;

    public GameObject _TuiLaMenObj;
    public static GameObject TuiLaMenObj = null;

    public GameObject _BoDaXianParent_2D;
    public static GameObject BoDaXianParent_2D = null;


    public GameObject _wallChooseState;
    public static GameObject wallChooseState = null;


    public GameObject _pointChooseState;
    public static GameObject pointChooseState = null;


    public GameObject _CeilingPartitionParent;
    public static GameObject CeilingPartitionParent = null;

    public GameObject _littleMapTextureObj;
    public static GameObject littleMapTextureObj = null;

    public GameObject _Linmo_ReferenceLine; // 造材油漆参考线
    public static GameObject Linmo_ReferenceLine = null;

    public GameObject _GuiZaoNiSuCai; // 柜造窗帘盒
    public static GameObject GuiZaoNiSuCai = null;


	//1、里面只填写静态对象的赋值  
	void Start()
    {
        // Start runs once, before this component's first Update. Code that reads these statics in
        // Awake, or in another component's Start that Unity happens to run earlier, sees null. If
        // the scene holds more than one GlobalObject, the last one to start overwrites the others.
        // The statics also keep their references after this object is destroyed, until another
        // Start replaces them.
        weiTiao3DLine = _weiTiao3DLine;
        weiTiao2DLine = _weiTiao2DLine;
        threeDJianTou = _threeDJianTou;
        quanJingXiangJi = _quanJingXiangJi;
        lightRange = _lightRange;
        sheDeng1 = _sheDeng1;
        sheDeng2 = _sheDeng2;
        sheDeng3 = _sheDeng3;
        sheDeng4 = _sheDeng4;
        sheDeng5 = _sheDeng5;
        sheDeng6 = _sheDeng6;
        sheDeng7 = _sheDeng7;
        mianGuang = _mianGuang;
        qiuGuang = _qiuGuang;
        taiYang = _taiYang;
        lightsParent = _lightsParent;
        cloudRenderStatus = _cloudRenderStatus;
        cloudRenderStatusLabel = _cloudRenderStatusLabel;
        camera3D = _camera3D;
        camera2D = _camera2D;
        camera3DTarget = _camera3DTarget;
        cameraRoam = _cameraRoam;
        lines = _lines;
        points = _points;
        lineTarget = _lineTarget;
        houseAnchor = _houseAnchor;
        flools = _flools;
        furniturePanel = _furniturePanel;
        playerPanel = _playerPanel;
        playerController = _playerController;
        leftjoy = _leftjoy;
        rightjoy = _rightjoy;
        screenshotPanel = _screenshotPanel;
        facsimileTexture = _facsimileTexture;
        point_choosestate = _point_choosestate;
        wall_choosestate = _wall_choosestate;
        bilichiBar = _bilichiBar;
        customImageItem = _customImageItem;
        effectImageItem = _effectImageItem;
        newRenderTexture2D = _newRenderTexture2D;
        roamObj = _roamObj;
        mapPanelObj2D = _mapPanelObj2D;
        defWallMat = _defWallMat;
        defWallColorMat = _defWallColorMat;
        defFloorColorMat = _defFloorColorMat;
        shadowsclieItem = _shadowsclieItem;
        RotateFacsimile = _RotateFacsimile;
        floor52856 = _floor52856;
        floor52838 = _floor52838;
        floor52855 = _floor52855;
       
        tijiaoxian = _tijiaoxian;
        dingxian = _dingxian;
        boDaXianZhuanJiao = _boDaXianZhuanJiao;
        tijiaoxianParent = _tijiaoxianParent;
        dingxianParent = _dingxianParent;
        faceMeshParentObj = _faceMeshParentObj;
        faceMeshItemObj = _faceMeshItemObj;

        leftDragPointObj = _leftDragPointObj;
        rightDragPointObj = _rightDragPointObj;
        bilichiObj = _bilichiObj;
        bilichiTexture = _bilichiTexture;
        yaoXianParent = _yaoXianParent;
        boDaXianParent = _boDaXianParent;
        boDaXianCornerTex = _BoDaXianCornerTex;
        groupDeleteBtn = _GroupDeleteBtn;
        ChuangHuObj = _ChuangHuObj;
        DanKaiMenObj = _DanKaiMenObj;
        LuoDiChuangObj = _LuoDiChuangObj;
        PiaoChuangObj = _PiaoChuangObj;
        ShuangKaiMenObj = _ShuangKaiMenObj;
        TuiLaMenObj = _TuiLaMenObj;

        BoDaXianParent_2D = _BoDaXianParent_2D;

        wallChooseState = _wallChooseState;
        pointChooseState = _pointChooseState;

        CeilingPartitionParent = _CeilingPartitionParent;
        littleMapTextureObj = _littleMapTextureObj;

        Linmo_ReferenceLine = _Linmo_ReferenceLine;
        // A new global needs three edits: the inspector field, its static twin, and a copy line
        // here. Without the copy line, the static stays null no matter what the editor slot holds.
        GuiZaoNiSuCai = _GuiZaoNiSuCai;
    }
}//Class;
