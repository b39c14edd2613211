/*
 * Callbacks through which update and diagnostic code report to a user interface. They cover
 * starting, progressing and stopping an operation, device info, waits and messages, scanning for
 * targets, and a diagnostic update's result.
 */
using System.Collections.Generic;

namespace SynoTro.Prototype
{
    public interface IUpdateNotification
    {
        void StartOperation();
        void SetProgress(int max, int pos, string text);
        void StopOperation(string message, bool error = false);

        void SetDeviceInfo(DeviceInfoType info);

        void StartWait();
        void StopWait();
        void MessageBox(bool error, string msg);

        void DiagStartScan();
        void DiagStatus(string text);
        void DiagAddTarget(TargetDevice dev);
        void DiagUpdateTarget(TargetDevice dev);
        void DiagUpdateAttr(Dictionary<string, object> attrs);
        void DiagStopScan();

        void DiagStartUpdate();
        void DiagStopUpdate(bool success);
    }
}
