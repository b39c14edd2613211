/*
 * Moves update, wait and diagnostic notifications from the calling thread onto the main form's UI
 * thread, and forwards each one to the progress, wait or diagnostic form. Every method queues its
 * work with BeginInvoke on mainForm and returns without waiting for it to run. Most methods first
 * queue the target form's CreateHandles and then the real call. Delegates posted to the same
 * thread run in the order they were posted, so the handle step always comes before the call it
 * prepares.
 */
using System;
using System.Collections.Generic;
using SynoTro.Prototype;
using DalviLin;
using System.Windows.Forms;

namespace DraneVo.Implementation
{
    public class SerialUpdateNotification : IUpdateNotification
    {
        /// <summary>
        /// All four forms come from the constructor and are never reassigned. Only mainForm is used
        /// as the invoke target, so the other forms are touched only on its thread.
        /// </summary>
        readonly MainForm mainForm;
        readonly ProgrForm progrForm;
        readonly WaitForm waitForm;
        readonly Forms.DiagForm diagForm;


        public SerialUpdateNotification(MainForm mainForm, ProgrForm progrForm, WaitForm waitForm, Forms.DiagForm diagForm)
        {
            this.mainForm = mainForm;
            this.progrForm = progrForm;
            this.waitForm = waitForm;
            this.diagForm = diagForm;
        }

        #region IUpdateNotification Members

        /// <summary>
        /// Both calls are queued before either runs. A second StartOperation from another thread
        /// could interleave its pair with this one.
        /// </summary>
        public void StartOperation()
        {
            mainForm.BeginInvoke(new Action(() => progrForm.CreateHandles()));
            mainForm.BeginInvoke(new Action(() => progrForm.StartOperation("Updating...", "preparing...")));
        }

        /// <summary>
        /// The max, pos and text values are captured when the method is called. They reach the
        /// progress form unchanged, with no range check here.
        /// </summary>
        public void SetProgress(int max, int pos, string text)
        {
            mainForm.BeginInvoke(new Action(() => progrForm.CreateHandles()));
            mainForm.BeginInvoke(new Action(() => progrForm.SetProgress(max, pos, text)));
        }

        public void StopOperation(string message, bool error)
        {
            mainForm.BeginInvoke(new Action(() => progrForm.CreateHandles()));
            mainForm.BeginInvoke(new Action(() => progrForm.StopOperation(message, error)));
        }

        public void SetDeviceInfo(DeviceInfoType info)
        {
        }

        public void StartWait()
        {
            mainForm.BeginInvoke(new Action(() => waitForm.CreateHandles()));
            mainForm.BeginInvoke(new Action(() => waitForm.StartWait()));
        }

        public void StopWait()
        {
            mainForm.BeginInvoke(new Action(() => waitForm.StopWait()));
        }

        /// <summary>
        /// Avoids calling MsgBox from a worker thread by running it on the UI thread. The caller is
        /// not blocked until the box is dismissed.
        /// </summary>
        public void MessageBox(bool error, string msg)
        {
            mainForm.BeginInvoke(new Action(() => mainForm.MsgBox(error, msg)));
        }

        #endregion


        public void DiagStartScan()
        {
            mainForm.BeginInvoke(new Action(() => diagForm.CreateHandles()));
            mainForm.BeginInvoke(new Action(() => diagForm.DiagStartScan()));
        }


        public void DiagStatus(string text)
        {
            mainForm.BeginInvoke(new Action(() => diagForm.CreateHandles()));
            mainForm.BeginInvoke(new Action(() => diagForm.DiagStatus(text)));
        }


        public void DiagAddTarget(TargetDevice dev)
        {
            mainForm.BeginInvoke(new Action(() => diagForm.CreateHandles()));
            mainForm.BeginInvoke(new Action(() => diagForm.DiagAddTarget(dev)));
        }


        public void DiagUpdateTarget(TargetDevice dev)
        {
            mainForm.BeginInvoke(new Action(() => diagForm.CreateHandles()));
            mainForm.BeginInvoke(new Action(() => diagForm.DiagUpdateTarget(dev)));
        }


        public void DiagUpdateAttr(Dictionary<string, object> attrs)
        {
            mainForm.BeginInvoke(new Action(() => diagForm.CreateHandles()));
            // The attrs dictionary is captured as a reference, not copied. Changes the caller
            // makes before the queued call runs are seen by the diagnostic form.
            mainForm.BeginInvoke(new Action(() => diagForm.DiagUpdateAttr(attrs)));
        }


        public void DiagStopScan()
        {
            mainForm.BeginInvoke(new Action(() => diagForm.CreateHandles()));
            mainForm.BeginInvoke(new Action(() => diagForm.DiagStopScan()));
        }


        public void DiagStartUpdate()
        {
            mainForm.BeginInvoke(new Action(() => diagForm.CreateHandles()));
            mainForm.BeginInvoke(new Action(() => diagForm.DiagStartUpdate()));
        }


        public void DiagStopUpdate(bool success)
        {
            mainForm.BeginInvoke(new Action(() => diagForm.CreateHandles()));
            mainForm.BeginInvoke(new Action(() => diagForm.DiagStopUpdate(success)));
        }
    }
}
