using System;
using System.Xml.Serialization;

namespace GaiaDrawingEnginee.Serialization
{
    /// <summary>
    /// Base of every element of the plan (rooms, walls, points, attachments). The GUID names the
    /// element in the saved XML and is also the name of its objects in the scene.
    /// </summary>
    public class DrawingElement
    {
        public string GUID { get; set; } = Guid.NewGuid().ToString();

        /// <summary>Set by the 2D view once it has drawn the element; not saved.</summary>
        [XmlIgnore]
        public bool HasRender { get; set; }
    }
}
