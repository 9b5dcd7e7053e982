// Pelrovia.EM.Notify.Client45 at work: connects to the notification hub, subscribes the tour SCEMIDs given and prints
// each notification until Enter. Usage: mono NotifyExample.exe <hub address> <tour SCEMID> ...
using System;
using System.Collections.Generic;
using System.Linq;
using Pelrovia.EM.Notify.Client45;

namespace NotifyExample
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var handler = new NotificationHandler(args[0]);
            handler.OnNotification += (message, scemid) => Console.WriteLine("Notification for tour {0}: {1}", scemid, message);
            handler.StartHub();
            handler.SubscribeScemids(new HashSet<string>(args.Skip(1)));
            Console.WriteLine("Subscribed to {0}; Enter stops.", string.Join(", ", args.Skip(1)));
            Console.ReadLine();
            handler.StopHub().Wait();
        }
    }
}
