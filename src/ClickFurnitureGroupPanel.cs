/*
 * Edits a furniture group in either the 2D plan or the 3D view. Is3D is taken from
 * ShareMethods.is3D on each Open. CombineMethod uses it to choose the "_3DProduct" or "_2DProduct"
 * suffix and the matching modify call. Move, rotate, mirror, copy and delete build a ChangeType
 * and send it through CombineMethod. The favourite button toggles the group's favourite state
 * through ZFTools callbacks, and isOper blocks further clicks until the favourite callback runs.
 */
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ClickFurnitureGroupPanel : UIBase
{
    public Button closeBtn;
    public Toggle rotationTog;
    public DragRotationProduct dragRotation;
    public Button copyBtn;
    public Button favroiteBtn;
    public Button delBtn;
    public Button mirrorBtn;
    public Button upBtn;
    public Button downBtn;
    public Button leftBtn;
    public Button rightBtn;

    public Button mius90Btn;
    public Button mius45Btn;
    public Button minus135Btn;
    public Button pos90Btn;
    public Button pos45Btn;
    public Button pos135Btn;
    public Button pos180Btn;
    public Button zeroBtn;

    public GameObject rotatePanel;
    public GameObject finePanel;

    const string exterion = "_3DProduct";

    const string exterion2d = "_2DProduct";


    public Sprite unFavrioutSprite;
    public Sprite favrioutSprite;

    /// <summary>
    /// GUID returned by a favourite made during this opening; Open clears it, and it takes priority
    /// when cancelling.
    /// </summary>
    private string combineGUID;
    
    public int EnumIndex { get; private set; }

    public bool Is3D { get; set; }

    private Image favSprtie;
    /// <summary>
    /// Lazily caches the favourite button's Image and returns null when there is no button.
    /// </summary>
    public Image ChangeFavrioutSprite
    {
        get
        {
            if (favroiteBtn == null)
            {
                return null;
            }

            if (favSprtie == null)
            {
                favSprtie = favroiteBtn.GetComponent<Image>();
            }

            return favSprtie;
        }
    }

    private bool favrioutSate;

    /// <summary>
    /// Cleared when a favourite request starts and set again in its callback or by Open.
    /// </summary>
    private bool isOper = true;
    public bool FavrioutState
    {
        get { return favrioutSate; }
        // The field is updated immediately, before the asynchronous result arrives. The sprite
        // changes only in the callbacks.
        private set
        {
            if (value)
            {
                ZFTools.FavrioutGroups(UnityToPC.unityToPC.GroupsData, (n, guid) => 
				{
                    isOper = true;
                    // The GUID is stored and the filled sprite is shown only when the request
                    // succeeded and returned a group.
                    if (guid != null && n)
                    {
                        combineGUID = guid.GroupGUID;
                        PCDatabase.pcDatabase.InsertFavrioutGroupCallBackGUID(guid);
                        ChangeFavrioutSprite.sprite = n ? favrioutSprite : unFavrioutSprite;
                    }
                });
            }
            else
            {
                string tempGUID = string.Empty;

                if (!string.IsNullOrEmpty(DCPType.FavoriteGroupGUID))
                {
                    tempGUID = PCDatabase.pcDatabase.GetFavrioutGroupGUID(DCPType.FavoriteGroupGUID);
                }

                // A GUID from this session wins; otherwise the one looked up from the payload's
                // FavoriteGroupGUID is used, or empty if neither exists.
                tempGUID = string.IsNullOrEmpty(combineGUID) ? tempGUID : combineGUID;

                ZFTools.CancleFavrioutGroup(tempGUID, (bool n) => {
                    isOper = true;
                    ChangeFavrioutSprite.sprite = n ? unFavrioutSprite : favrioutSprite;
                });
            }

            favrioutSate = value;
        }
    }

    /// <summary>
    /// 收藏回调
    /// </summary>
    /// <param name="state"></param>
    /// <param name="data"></param>
    private void AddFaviroutCallBack(bool state,defaultData data)
    {
        if(data.IsOperationSuccess)
        {

        }
    }
    /// <summary>
    /// 取消收藏回调
    /// </summary>
    /// <param name="state"></param>
    /// <param name="data"></param>
    private void DelFaviroutCallBack(bool state, DelFavoriteResponeData data)
    {
        if (data.ActionResult.Result.Equals("Success"))
        { }
    }

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
		});

        upBtn.onClick.AddListener(() =>
        {
            FineTurning("up");
        });

        downBtn.onClick.AddListener(() =>
        {
            FineTurning("down");
        });

        leftBtn.onClick.AddListener(() =>
        {
            FineTurning("left");
        });

        rightBtn.onClick.AddListener(() =>
        {
            FineTurning("right");
        });

        // The drag control found under this panel replaces the inspector reference, and its angle
        // events go through the same rotation path as the fixed-angle buttons.
        dragRotation = transform.GetComponentInChildren<DragRotationProduct>();

        if(dragRotation != null)
        {
            dragRotation.RotationAngleHandle += RotationHandle;
        }

        delBtn.onClick.AddListener(() =>
        {
            CombineMethod("delete",new ChangeType());
            Close();
        });

        copyBtn.onClick.AddListener(() =>
        {
            CombineMethod("copy",new ChangeType());
        });

        mirrorBtn.onClick.AddListener(() =>
        {
            EnumIndex++;

            int tempIndex = EnumIndex % 4;

            string enumName = ((MirrorEnum)tempIndex).ToString();

            string resultStr = enumName.Substring(1, enumName.Length - 1);

            Mirror(resultStr);
        });

        favroiteBtn.onClick.AddListener(() =>
        {
            if(!isOper)
            {
                return;
            }

            isOper = false;
            // The label is chosen from the state before the toggle: not favourited sends "收藏组合",
            // favourited sends "取消收藏组合".
            string unityToPCstring = !FavrioutState ? "收藏组合" : "取消收藏组合";

            CUserInterface.userInterface.fnFavoriteGroup(unityToPCstring);
            FavrioutState = !FavrioutState;
        });

        mius90Btn.onClick.AddListener(() =>
        {
            RotationHandle(-90);
        });
        mius45Btn.onClick.AddListener(() =>
        {
            RotationHandle(-45);
        });
        minus135Btn.onClick.AddListener(() =>
        {
            RotationHandle(-135);
        });
        pos90Btn.onClick.AddListener(() =>
        {
            RotationHandle(90);
        });
        pos45Btn.onClick.AddListener(() =>
        {
            RotationHandle(45);
        });
        pos135Btn.onClick.AddListener(() =>
        {
            RotationHandle(135);
        });
        pos180Btn.onClick.AddListener(() =>
        {
            RotationHandle(180);
        });
        zeroBtn.onClick.AddListener(() =>
        {
            RotationHandle(0);
        });

        rotationTog.onValueChanged.AddListener((bool n)=> {
            if(n)
            {
                rotatePanel.SetActive(true);
                finePanel.SetActive(false);

                // Only the rotate page is ever shown here; finePanel is hidden, and the toggle
                // listener does nothing when switched off.
                rotationTog.isOn = true;
            }
        });

        rotatePanel.SetActive(true);
        finePanel.SetActive(false);
    }

    private void FineTurning(string dir)
    {
        ChangeType ctype = new ChangeType();

        ctype.paramsAry.changeType = dir;


        CombineMethod("finetuning", ctype);
    }

    //左右翻转
    private void Mirror(string value)
    {
        ChangeType ctype = new ChangeType();

        ctype.paramsAry.MirrorValue = value;

        CombineMethod("mirror", ctype);
    }

    public override void Open(string str)
    {
        base.Open(str);
		combineGUID = string.Empty;
        Initialized();
        isOper = true;
        // A group counts as favourited only when the flag is "1" and a GUID is present. The
        // backing field is set directly, so opening does not send a request.
        bool isFavrioutState = DCPType.isFavoriteGroup.Equals("1") && !string.IsNullOrEmpty(DCPType.FavoriteGroupGUID);

        ChangeFavrioutSprite.sprite = isFavrioutState ? favrioutSprite : unFavrioutSprite;
        favrioutSate = isFavrioutState;
        // Calling the listener directly resets the rotate and fine pages even if the toggle is
        // already on.
        rotationTog.onValueChanged.Invoke(true);
    }

    private void Initialized()
    {
        IsPopup = true;
        UIBaseManger.AddPop(this);
        Is3D = ShareMethods.is3D;
        // FlipStatus is prefixed with "a" to match the MirrorEnum names, as the mirror click
        // expects.
        EnumIndex = (int)System.Enum.Parse(typeof(MirrorEnum), "a" + DCPType.RoomProduct.FlipStatus);
    }

    private void RotationHandle(float angle)
    {
        ChangeType ct = new ChangeType();
        ct.paramsAry.angle = angle;
        CombineMethod("rotation", ct);
    }

    //组合方法
    private void CombineMethod(string method, ChangeType ctype)
    {
        // For example, "rotation" becomes "rotation_3DProduct" in 3D and "rotation_2DProduct" in
        // 2D.
        ctype.methodType = string.Format("{0}{1}", method, Is3D ? exterion : exterion2d);

        string json = JsonMapper.ToJson(ctype);

        if (Is3D)
        {
            CUserInterface.userInterface.fnModifyProduce3D(json);
        }
        else
        {
            CUserInterface.userInterface.fnModifyProduce2D(json);
        }
    }

    private DoubleClickProduct DCPType
    {
        get
        {
            // JsonValue is deserialized again on every access.
            return JsonMapper.ToObject<DoubleClickProduct>(JsonValue);
        }
    }
}
