/*
 * Holds a device's bootloader version, receive buffer size, sector size and hardware id; Clear
 * sets all four to zero.
 */
namespace SynoTro.Prototype
{
    public class DeviceInfoType
    {
        public byte BootVersion { get; set; }
        public ushort RxBuffSize { get; set; }
        public ushort SectorSize { get; set; }
        public ushort HwId { get; set; }
        public void Clear()
        {
            BootVersion = 0;
            HwId = RxBuffSize = SectorSize = 0;
        }
    }
}
