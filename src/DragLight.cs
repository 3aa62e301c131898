using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A light type entry of the light panel that can be dragged into the 3D room: dropped outside
/// the UI, it adds a light of that type at the drop point (CUserInterface.fnAddLight), with the
/// type's default brightness and colour.
/// </summary>
public class DragLight : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public LightTypeData lightData;

    public void OnBeginDrag(PointerEventData eventData)
    {
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(false);
    }

    public void OnDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
        var hits = ZFTools.GetRaycastHitCout(eventData);
        if (hits.Count > 0 || lightData == null) return;
        AddLightDto dto = new AddLightDto();
        dto.LightType = lightData.LightType;
        dto.pos = string.Format("{0}_{1}", eventData.position.x, eventData.position.y);
        dto.brightness = lightData.DefaultLight;
        dto.color = lightData.DefaultColor;
        dto.angle = 0;
        CUserInterface.userInterface.fnAddLight(JsonMapper.ToJson(dto));
    }
}
