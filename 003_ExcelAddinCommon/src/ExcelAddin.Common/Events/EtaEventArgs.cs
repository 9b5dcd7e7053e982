using System;
using System.Collections.Generic;

namespace Pelrovia.EM.ExcelAddin.Common.Events
{
    /// <summary>
    /// A notification of the ETA service for one tour.
    /// </summary>
    public class EtaEventArgs : EventArgs
    {
        public EtaEventArgs(Dictionary<string, dynamic> message, string scemId)
        {
            Message = message;
            ScemId = scemId;
        }

        /// <summary>
        /// The notification's JSON: notificationContentType and notificationPayLoad, a list of stops with scemid and estimatedTime.
        /// </summary>
        public Dictionary<string, dynamic> Message { get; private set; }

        /// <summary>
        /// SCEMID of the tour.
        /// </summary>
        public string ScemId { get; private set; }
    }
}
