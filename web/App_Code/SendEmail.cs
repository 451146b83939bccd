/*
 * Sends one HTML message to one recipient, with the names, subject and body all in the encoding
 * named by codePage.
 */
using System;
using System.Net;
using System.Net.Mail;
using System.Text;

namespace DrabeTraEmail
{
    /// <summary>
    /// 发送 HTML 邮件：SMTP 服务器取自网站设置（主机，或 主机:端口）。
    /// </summary>
    public class SendEmail
    {
        public void DrabeTraSendMail(string fromEmail, string senderName, string codePage, string toName, string toEmail,
            string smtpServer, string userName, string password, string caption, string content)
        {
            Encoding encoding = Encoding.GetEncoding(codePage);
            MailMessage mail = new MailMessage();
            mail.From = new MailAddress(fromEmail, senderName, encoding);
            mail.To.Add(new MailAddress(toEmail, toName, encoding));
            mail.Subject = caption;
            mail.SubjectEncoding = encoding;
            mail.Body = content;
            mail.BodyEncoding = encoding;
            mail.IsBodyHtml = true;
            // A value like "host:587" connects on port 587; without a colon the port is 25, and a
            // non-numeric port makes Convert.ToInt32 throw.
            string[] server = smtpServer.Split(':');
            SmtpClient smtp = new SmtpClient(server[0], server.Length > 1 ? Convert.ToInt32(server[1]) : 25);
            // An empty user name skips authentication; otherwise the password is sent with it.
            if (userName != "")
                smtp.Credentials = new NetworkCredential(userName, password);
            smtp.Send(mail);
        }
    }
}
