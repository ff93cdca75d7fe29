/*
 * Message codes with explicit values; the early ones are written in hex and the later ones in
 * decimal, so GetLOSpeedRx429Queue = 29 is 0x1D, GetLOSpeedScope = 30 is 0x1E and
 * AccessInternalFPGAMemory = 31 is 0x1F.
 */
namespace arinc429.Helpers
{
    public enum eMessage
    {
        Set429OutputMode = 0x01,
        SendOneTime429 = 0x02,
        LoadShapeMemory429LowLevelPulse = 0x03,
        LoadShapeMemory429HighLevelPulse = 0x04,
        InputLevelOfAnalogRX429DetectingOne = 0x05,
        InputLevelOfAnalogRx429EndDetectingOne = 0x06,
        InputLevelOfAnalogRx429DetectingZero = 0x07,
        InputLevelOfAnalogRx429EndDetectingZero = 0x08,
        NumberOfPointsShapeMemory = 0x09,
        GetMode = 0x0A,
        SetTx429Queue = 0x0B,
        ResetBLE = 0x0C,
        GetHISpeedRx429Queue = 0x0D,
        GetHISpeedScope = 0x0E,
        GetVersion = 0x0f,
        SetRx2OutputMode = 0x11,
        SetRxCaptureLabel = 0x17,
        GetLOSpeedScope = 30,
        GetLOSpeedRx429Queue = 29,
        /// <summary>
        /// These decimal values are 0x2B, 0x2D and 0x3D in hex.
        /// </summary>
        SetTx2429Queue = 43,
        GetHISpeedRx2429Queue = 45,
        GetLOSpeedRx2429Queue = 61,
        AccessInternalFPGAMemory = 31,
    }
}
