/*
 * Builds plain-text emails and delivers them through the SendGrid library's WebEM transport. It
 * uses the credentials, sender and recipients given to the constructor. The longer SendEmail
 * overload composes a subject and body that describe an Azure role instance and passes them to the
 * short overload.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Mail;
using System.Globalization;
using SendGridMail.Transport;
using SendGridMail;
using Microsoft.WindowsAzure.ServiceRuntime;
namespace Pelrovia.EM.Common
{
    public class SendApi
    {

        private string _username;
        private string _password;
        private string _from;
        private IEnumerable<string> _to;

        public SendApi(string username, string password, string from, IEnumerable<string> recipients)
        {
            _username = username;
            _password = password;
            _from = from;
            _to = recipients;
        }

        public void SendEmail(string subject, string txtMessage)
        {
            Trace.WriteLine("SendEmail");
            var message = SendGrid.GetInstance();
            // The recipients are enumerated again on every send; an empty sequence adds no To
            // address.
            foreach (string to in _to)
            {
                message.AddTo(to);
            }
            message.From = new MailAddress(_from);
            message.Text = txtMessage;
            message.Subject = subject;
            WebEM transport;
            // Only creating the transport and delivering are guarded here. Their exceptions are
            // written to Trace and swallowed, so callers are not told that a send failed, while
            // errors from building the message above still propagate.
            try
            {
                transport = WebEM.GetInstance(new NetworkCredential(_username, _password), false);
                transport.Deliver(message);
            }
            catch (System.Exception e)
            {
                Trace.WriteLine(e);
            }
        }

        public void SendEmail(
            string subjectText,
            string instanceType,
            string hostedServiceName,
            string deploymentSlot,
            string instanceId,
            string messageText,
            string machineName,
            string deploymentId,
            string additionalInfoDescription,
            string additionalInfo
            )
        {
            // A description such as "Details" becomes "Details:", so it reads as a label in front
            // of additionalInfo; a null or empty description is left alone.
            if (!String.IsNullOrEmpty(additionalInfoDescription) && !additionalInfoDescription.EndsWith(":"))
                additionalInfoDescription += ":";

            // The subject keeps only the first character of deploymentSlot and the last character
            // of instanceId; for example, "Production" and "WebRole_IN_3" give "P" and "3". If
            // either string is empty, Substring throws. The timestamp is the local time converted
            // to W. Europe time and written in German day.month.year form.
            String subject = String.Format("DRAVOLIA AzureWatcher Event - {0} ({1}/{2}/{3}/{4}), {5}"
                , subjectText, hostedServiceName, deploymentSlot.Substring(0, 1), instanceType, instanceId.Substring(instanceId.Length - 1)
                , TimeZoneInfo.ConvertTime(DateTime.Now, TimeZoneInfo.FindSystemTimeZoneById("W. Europe Standard Time")).ToString(new CultureInfo("de-DE")));

            // The instance and endpoint counts are read from RoleEnvironment for the current role
            // instance at the moment the body is built.
            String body = String.Format("{0} {1}" +
                "\nHosted Service Name: {2}" +
                "\nDeployment Slot: {3}" +
                "\nInstance: {4}" +
                "\nDeployment Id: {5}" +
                "\nNumber of Instances: " + RoleEnvironment.CurrentRoleInstance.Role.Instances.Count +
                "\nNumber of Endpoints:" + RoleEnvironment.CurrentRoleInstance.InstanceEndpoints.Count +
                "\n{6} {7}", messageText, machineName, hostedServiceName, deploymentSlot, instanceId, deploymentId, additionalInfoDescription, additionalInfo);

            SendEmail(subject, body);
        }
    }
}
