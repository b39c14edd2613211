/*
 * Empty class with no members or behavior.
 */
namespace Network
{
    public class DeviceInfo
    {
    }
}
