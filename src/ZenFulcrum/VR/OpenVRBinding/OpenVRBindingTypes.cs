/*
 * Managed versions of OpenVR native structs and enums. The IntPtr fields hold native pointers,
 * such as key and value strings or D3D12 resource and command queue handles. The enums keep
 * OpenVR's numeric values.
 */
using System;

namespace ZenFulcrum.VR.OpenVRBinding
{
    public struct AppOverrideKeys_t
    {
        public IntPtr pchKey;
        public IntPtr pchValue;
    }

    public struct CameraVideoStreamFrameHeader_t
    {
        public EVRTrackedCameraFrameType eFrameType;
        public uint nWidth;
        public uint nHeight;
        public uint nBytesPerPixel;
        public uint nFrameSequence;
        public TrackedDevicePose_t standingTrackedDevicePose;
    }

    public struct D3D12TextureData_t
    {
        public IntPtr m_pResource;
        public IntPtr m_pCommandQueue;
        public uint m_nNodeMask;
    }

    public struct DistortionCoordinates_t
    {
        public float rfRed0;
        public float rfRed1;
        public float rfGreen0;
        public float rfGreen1;
        public float rfBlue0;
        public float rfBlue1;
    }

    /// <summary>
    /// Numbering starts at 1, so the default value 0 names no member.
    /// </summary>
    public enum EChaperoneConfigFile
    {
        Live = 1,
        Temp = 2,
    }

    /// <summary>
    /// The only member is 1, so a field left at its default holds 0, which names no member.
    /// </summary>
    public enum EChaperoneImportFlags
    {
        EChaperoneImport_BoundsOnly = 1,
    }

    public enum ECollisionBoundsStyle
    {
        COLLISION_BOUNDS_STYLE_BEGINNER = 0,
        COLLISION_BOUNDS_STYLE_INTERMEDIATE = 1,
        COLLISION_BOUNDS_STYLE_SQUARES = 2,
        COLLISION_BOUNDS_STYLE_ADVANCED = 3,
        COLLISION_BOUNDS_STYLE_NONE = 4,
        /// <summary>
        /// COUNT equals the number of styles before it, 0 through 4.
        /// </summary>
        COLLISION_BOUNDS_STYLE_COUNT = 5,
    }

    public enum EColorSpace
    {
        Auto = 0,
        Gamma = 1,
        Linear = 2,
    }

    public enum EDeviceActivityLevel
    {
        /// <summary>
        /// Unknown is -1, so the default value 0 means Idle rather than unknown.
        /// </summary>
        k_EDeviceActivityLevel_Unknown = -1,
        k_EDeviceActivityLevel_Idle = 0,
        k_EDeviceActivityLevel_UserInteraction = 1,
        k_EDeviceActivityLevel_UserInteraction_Timeout = 2,
        k_EDeviceActivityLevel_Standby = 3,
    }
}
