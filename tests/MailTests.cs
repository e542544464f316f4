/*
 * Tests both ways OpenMailInClientApp hands over a mail. With MacMailExportDir null it goes
 * through MAPI, and the IXRETRO_MAPI_OUTBOX variable makes that delivery land in a text file the
 * test reads. With an export folder set, the attachments and a MailContext.txt describing the mail
 * are copied there.
 */
using System;
using System.IO;
using System.Text;
using FENNELIX.Utils.Mail;
using Xunit;

namespace IxreTro.Tests
{
    public class MailTests
    {
        [Fact]
        public void MapiClientReceivesTheMessage()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string outbox = Path.Combine(dir, "outbox.txt"), attachment = Path.Combine(dir, "report.pdf");
            File.WriteAllText(attachment, "pdf");
            Environment.SetEnvironmentVariable("IXRETRO_MAPI_OUTBOX", outbox);
            // The property is static, so it is cleared before use to pick the MAPI path no matter
            // what another test left behind.
            MailContextInfo.MacMailExportDir = null;

            new MailContextInfo("kunde@example.org", "Protokoll", "Guten Tag") { Attachments = new[] { attachment } }.OpenMailInClientApp();

            string sent = File.ReadAllText(outbox);
            Assert.Contains("subject: Protokoll", sent);
            // The recipient line is expected to show the number 1, the address and an empty pair
            // of angle brackets.
            Assert.Contains("recipient: 1 kunde@example.org <>", sent);
            Assert.Contains("file: " + attachment + " (report.pdf)", sent);
            Assert.Contains("Guten Tag", sent);
        }

        [Fact]
        public void ExportFolderGetsMailContextAndAttachments()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")), export = Path.Combine(dir, "export");
            Directory.CreateDirectory(export);
            string attachment = Path.Combine(dir, "bild.jpg");
            File.WriteAllText(attachment, "jpg");
            MailContextInfo.MacMailExportDir = export;
            try
            {
                new MailContextInfo("a@example.org", "Betreff", "Zeile 1\r\nZeile 2") { Attachments = new[] { attachment } }.OpenMailInClientApp();
                // The same mail is sent again after the attachment's content changes, so the
                // second export must overwrite the copy from the first.
                File.WriteAllText(attachment, "jpg 2");
                new MailContextInfo("a@example.org", "Betreff", "Zeile 1\r\nZeile 2") { Attachments = new[] { attachment } }.OpenMailInClientApp();
            }
            finally { MailContextInfo.MacMailExportDir = null; }

            Assert.Equal("jpg 2", File.ReadAllText(Path.Combine(export, "bild.jpg")));
            // The context file is read as UTF-16 (Encoding.Unicode). It is made of blocks, each
            // opened by a "-begin name" line, followed by the value lines and closed by "-end".
            string context = File.ReadAllText(Path.Combine(export, "MailContext.txt"), Encoding.Unicode);
            Assert.StartsWith("-begin subject" + Environment.NewLine + "Betreff" + Environment.NewLine + "-end", context);
            Assert.Contains("-begin recipients" + Environment.NewLine + "a@example.org", context);
            Assert.Contains("-begin attachments" + Environment.NewLine + "bild.jpg" + Environment.NewLine + "-end", context);
        }
    }
}
