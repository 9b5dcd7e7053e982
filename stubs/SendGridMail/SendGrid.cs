// Stand-in for SendGrid's old mail API (SendGridMail), which the served SendGrid package no longer has: the message is
// delivered through System.Net.Mail.SmtpClient, which takes its host or pickup folder from the running program's config
// (system.net/mailSettings). Only the members that the project uses.
using System.Collections.Generic;
using System.Configuration;
using System.Net;
using System.Net.Configuration;
using System.Net.Mail;

namespace SendGridMail
{
    public class SendGrid
    {
        private SendGrid()
        {
            To = new List<MailAddress>();
        }

        public static SendGrid GetInstance()
        {
            return new SendGrid();
        }

        public List<MailAddress> To { get; }
        public MailAddress From { get; set; }
        public string Subject { get; set; }
        public string Text { get; set; }

        public void AddTo(string address)
        {
            To.Add(new MailAddress(address));
        }
    }
}

namespace SendGridMail.Transport
{
    public class WebEM
    {
        private readonly NetworkCredential credentials;

        private WebEM(NetworkCredential credentials)
        {
            this.credentials = credentials;
        }

        public static WebEM GetInstance(NetworkCredential credentials, bool https)
        {
            return new WebEM(credentials);
        }

        public void Deliver(SendGrid message)
        {
            using (var mail = new MailMessage { From = message.From, Subject = message.Subject, Body = message.Text })
            using (var client = new SmtpClient())
            {
                message.To.ForEach(mail.To.Add);
                client.Credentials = credentials;
                // Mono's SmtpClient takes only the network settings from the config: the delivery method is applied here
                var settings = (SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp");
                client.DeliveryMethod = settings.DeliveryMethod;
                client.PickupDirectoryLocation = settings.SpecifiedPickupDirectory.PickupDirectoryLocation;
                client.Send(mail);
            }
        }
    }
}
