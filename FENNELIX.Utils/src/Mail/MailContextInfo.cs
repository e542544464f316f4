/*
 * Opens a prepared mail in a mail client: its recipients, subject, body and attachment paths. The
 * static MacMailExportDir, shared by all instances, picks the route. When it is null or empty, the
 * mail goes through MapiMailMessage. Otherwise the attachments are copied into that directory and
 * a text description of the mail is written there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace FENNELIX.Utils.Mail {
    public class MailContextInfo {
        public MailContextInfo() 
        {}

        /// <summary>
        /// Creates a single recipient. Attachments stays null, and both routes treat null as no
        /// attachments.
        /// </summary>
        public MailContextInfo(string recipient, string subject, string message) {
            Recipients = new string[] { recipient };
            SubjectDefault = subject;
            MessageDefault = message;
        }
        
        public string[] Recipients { get; set; }

        public string SubjectDefault { get; set; }
        public string MessageDefault { get; set; }

        public string[] Attachments { get; set; }

        public static string MacMailExportDir { get; set; }

        public void OpenMailInClientApp() {
            if (string.IsNullOrEmpty(MacMailExportDir)) {
                OpenMailInMAPIClient();
                return;
            }

            OpenMailInMac();
        }

        protected void OpenMailInMAPIClient() {
            MapiMailMessage message = new MapiMailMessage(SubjectDefault, MessageDefault);

            if (Recipients != null) {
                foreach (string r in Recipients) {
                    message.Recipients.Add(r);
                }
            }

            if (Attachments != null) {
                foreach (string a in Attachments) {
                    message.Files.Add(a);
                }
            }
            message.ShowDialog();
        }

        /// <summary>
        /// As a side effect, Attachments is rewritten to the copied paths. A second call on the
        /// same object therefore finds them already inside the export directory.
        /// </summary>
        protected void OpenMailInMac() {
            if (Attachments != null) {
                List<string> adjustFn = new List<string>();
                foreach (string a in Attachments) {
                    // A file that lies in the folder itself counts as already exported. A copy
                    // replaces an existing file of the same name in the folder.
                    string exported = Path.Combine(MacMailExportDir, Path.GetFileName(a));
                    // Full paths are compared so that a relative and an absolute spelling of the
                    // same file count as one file, and a file is never copied onto itself.
                    if (Path.GetFullPath(a) != Path.GetFullPath(exported)) {
                        File.Copy(a, exported, true);
                        adjustFn.Add(exported);
                    }
                    else
                        adjustFn.Add(a);
                }

                Attachments = adjustFn.ToArray();
            }

            // The file is written in UTF-16 under a temporary name. Each section opens with a
            // "-begin" line naming it and closes with "-end". A null subject, body or list leaves
            // its section empty.
            StreamWriter writer = new StreamWriter(Path.Combine(MacMailExportDir, "MailContext.temp"), false, Encoding.Unicode);
            try {
                writer.WriteLine("-begin subject");
                if (SubjectDefault != null)
                    writer.WriteLine(SubjectDefault);
                writer.WriteLine("-end");
                writer.WriteLine("-begin recipients");
                if (Recipients != null) {
                    foreach (string s in Recipients)
                        writer.WriteLine(s);
                }
                writer.WriteLine("-end");
                writer.WriteLine("-begin body");
                if (MessageDefault != null)
                    writer.Write(MessageDefault + Environment.NewLine);
                writer.WriteLine("-end");
                writer.WriteLine("-begin attachments");
                if (Attachments != null) {
                    foreach (string s in Attachments) {
                        // Entries made by the copy step start with MacMailExportDir, so they skip
                        // this copy. Only the file name is written, relative to the export
                        // directory.
                        if (!s.Contains(MacMailExportDir))
                            File.Copy(s, Path.Combine(MacMailExportDir, Path.GetFileName(s)));

                        writer.WriteLine(Path.GetFileName(s));
                    }
                }
                
                writer.WriteLine("-end");
            } finally {
                writer.Close();
            }

            //a little trick to guarantee that MAC will not read this file while it is being written
            string mailFile = Path.Combine(MacMailExportDir, "MailContext.txt");
            // File.Move fails when the destination already exists, so the old file is deleted
            // first.
            if (File.Exists(mailFile))
                File.Delete(mailFile);
            File.Move(Path.Combine(MacMailExportDir, "MailContext.temp"), mailFile);
        }
    }
}
