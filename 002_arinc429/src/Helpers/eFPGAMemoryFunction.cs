/*
 * Each function code has a zero low nibble, from ReadStatusRegister 0x10 up to ResetUFMCFM 0xF0.
 */
namespace arinc429.Helpers
{
    public enum eFPGAMemoryFunction
    {
        ReadStatusRegister= 0x10,
        ReadCtrlReq = 0x20,
        WriteCtrlReq = 0x30,
        EraseCFM = 0x40,
        EraseUFM = 0x60,
        ProgramUFMCFM = 0x70,
        ReadUFMCFM = 0x80,
        ResetUFMCFM = 0XF0,
}
}
