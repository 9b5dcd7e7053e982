// Pelrovia.EM.Common at work: a message sent with retries and read back from the queue, both forms of e-mail delivered
// to the pickup folder that App.config names, and the primitive-type check. The watcher's e-mail needs TZDIR to name
// stubs/TimeZones. Usage: mono CommonExample.exe
using System;
using System.Configuration;
using System.IO;
using System.Net.Configuration;
using Microsoft.ServiceBus.Messaging;
using Pelrovia.EM.Common;

namespace CommonExample
{
    public static class Program
    {
        public static void Main()
        {
            var queue = QueueClient.Create("eta-events");
            queue.SendWithRetryAsync(new BrokeredMessage("ETA of tour Tour1 changed"), m => m.Properties["tour"] = "Tour1").Wait();
            var received = queue.Receive();
            Console.WriteLine("Read back from the queue: {0} (tour {1})", received.GetBody<string>(), received.Properties["tour"]);

            var smtp = (SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp");
            string pickupFolder = smtp.SpecifiedPickupDirectory.PickupDirectoryLocation;
            Directory.CreateDirectory(pickupFolder);
            var mail = new SendApi("user", "password", "watcher@dravolia.example", new[] { "operations@dravolia.example" });
            mail.SendEmail("Tour1 delayed", "Tour1 will reach Mannheim 20 minutes late.");
            mail.SendEmail("Restart", "WorkerRole", "etamonitor", "Production", "WorkerRole_IN_0", "The instance was restarted.",
                Environment.MachineName, "deployment-1", "Reason", "update");
            foreach (string file in Directory.GetFiles(pickupFolder))
            {
                Console.WriteLine("--- {0}{1}{2}", file, Environment.NewLine, File.ReadAllText(file));
            }

            foreach (var type in new[] { typeof(int), typeof(string), typeof(DayOfWeek?), typeof(DateTime), typeof(Uri) })
            {
                Console.WriteLine("IsPrimitive({0}) = {1}", type, PrimitiveTypes.IsPrimitive(type));
            }
        }
    }
}
