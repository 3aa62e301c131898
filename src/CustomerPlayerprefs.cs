/*
 * Unity component holding a Texture, a Texture2D and a UICalculateVolume reference.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Newtonsoft.Json;
using UnityEngine.UI;
public class CustomerPlayerprefs : MonoBehaviour
{
    public Texture m_Texture;
    public UICalculateVolume uICalculateVolume;
    public Texture2D Texture2D;
}
