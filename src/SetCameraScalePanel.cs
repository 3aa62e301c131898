/*
 * A zoom slider for the view. While the pointer is over the panel, slider changes zoom the 2D plan
 * through DrawRoomScript or set the 3D orbit camera's distance. Leaving the panel ends the 2D
 * scale change. SetInitValue sets the range and value without zooming unless the pointer is
 * inside.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class SetCameraScalePanel : UIBase, IPointerEnterHandler, IPointerExitHandler  {
    private float currentValue;
    private float minValue;
    private float maxValue;
    public Slider slider;
    private bool isclick;
    public override void Init()
    {
        base.Init();
        isclick = false;
        slider.onValueChanged.AddListener(delegate(float value)
        {
            if (!isclick)
            {
                return;
            }
            if (!ShareMethods.is3D)
            {

                DrawRoomScript.drawRoomScript.SlidersetCur2DDisplayScalebegin(slider.value);
            }
            else
            {
                // The slider is inverted in 3D, with distance = max - value. With max 20, a value
                // of 15 gives distance 5, so sliding right moves the camera closer.
                GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().IdealDistance = maxValue - slider.value;
                
            }
        });

    }
    public void SetInitValue(float current, float min, float max)
    {
        currentValue = current;
        minValue = min;
        maxValue = max;
        // The range is set before the value, so the value is kept within the new min and max.
        slider.minValue = min;
        slider.maxValue = max;
        slider.value = current;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isclick = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isclick = false;
        // The end call is sent on every exit, in 3D as well, even when no value changed.
        DrawRoomScript.drawRoomScript.SlidersetCur2DDisplayScaleEnd();
    }
}
