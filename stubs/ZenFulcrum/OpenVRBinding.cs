// Stand-in for the embedded browser plugin's OpenVR binding types named beside
// src/ZenFulcrum/VR/OpenVRBinding/OpenVRBindingTypes.cs. There is no VR device.
namespace ZenFulcrum.VR.OpenVRBinding
{
    /// <summary>Pose of a tracked device.</summary>
    public struct TrackedDevicePose_t
    {
    }

    /// <summary>Kind of tracked camera frame.</summary>
    public enum EVRTrackedCameraFrameType
    {
    }
}
