/*
 * Opens the system mail client's compose window through Simple MAPI's MAPISendMail, pre-filled
 * with a subject, a body, an optional To recipient and file attachments. SendMail clears the
 * shared static recipient list and adds the recipient through AddRecipient. GetRecipients then
 * copies that list into one unmanaged array, and the attachments are copied the same way into a
 * second array. The sequential-layout classes mirror the native message, file and recipient
 * structures so MAPISendMail can read them from those blocks. The MAPI result code is returned to
 * the caller unchanged.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;

namespace TeldeNix.VoyageDistance
{
    internal class MAPI
    {
        #region MapiMessage
        /// <summary>
        /// Because it is passed as a class, the message marshals as a pointer to a native
        /// structure; its recips and files fields point to the unmanaged arrays that SendMail
        /// builds.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class MapiMessage
        {
            public int reserved;
            public string subject;
            public string noteText;
            public string messageType;
            public string dateReceived;
            public string conversationID;
            public int flags;
            public IntPtr originator;
            public int recipCount;
            public IntPtr recips;
            public int fileCount;
            public IntPtr files;
        };
        #endregion

        #region MapiFileDesc
        [StructLayout(LayoutKind.Sequential)]
        public class MapiFileDesc
        {
            public int reserved;
            public int flags;
            public int position;
            public string path;
            public string name;
            public IntPtr type;
        }
        #endregion

        #region MapiRecipDesc
        [StructLayout(LayoutKind.Sequential)]
        public class MapiRecipDesc
        {
            public int reserved;
            public int recipClass;
            public string name;
            public string address;
            public int eIDSize;
            public IntPtr entryID;
        }
        #endregion

        #region enum HowTo
        /// <summary>
        /// These values become recipClass: 0 is the originator, 1 is To, 2 is Cc and 3 is Bcc.
        /// </summary>
        private enum HowTo
        {
            MAPI_ORIG = 0,
            MAPI_TO,
            MAPI_CC,
            MAPI_BCC
        }
        #endregion

        private const int MAPI_LOGON_UI = 0x00000001;
        private const int MAPI_DIALOG = 0x00000008;

        [DllImport("MAPI32.DLL")]
        static extern int MAPISendMail(IntPtr sess, IntPtr hwnd, MapiMessage message, int flg, int rsv);

        public static int SendMail(string[] aAttachments, string sSubject, string sBody, string to)
        {
            IntPtr session = new IntPtr(0);
            IntPtr owner = new IntPtr(0);

            int attCount = 0;
            int count = 0;
            // Each mail starts with no recipients, so earlier mails' ones are not sent again.
            m_recipients.Clear();
            if (to != null)
            {
                AddRecipient(to, HowTo.MAPI_TO);
            }
            //Sets the message's subject, body and recipients
            MapiMessage sendMess = new MapiMessage();
            sendMess.subject = sSubject;
            sendMess.noteText = sBody;
            sendMess.recips = GetRecipients(out sendMess.recipCount);
            // A null attachment array throws here; an empty one gives a zero-length block and a
            // fileCount of 0.
            attCount = aAttachments.GetLength(0);
            //Sets the attachments
            MapiFileDesc[] callerAttachments = new MapiFileDesc[attCount];
            int sizeMapiFileDesc = Marshal.SizeOf(typeof(MapiFileDesc)) * attCount;
            IntPtr attachPtr = Marshal.AllocHGlobal(sizeMapiFileDesc);

            long offset;
            foreach (string oneAttachment in aAttachments)
            {
                callerAttachments[count] = new MapiFileDesc();
                // A position of -1 tells MAPI not to place the attachment inside the body text.
                callerAttachments[count].position = -1;
                // Each entry starts one structure size further along: with a size of n, the third
                // attachment (count 2) is written at attachPtr + 2n.
                offset = (long)attachPtr + count * Marshal.SizeOf(typeof(MapiFileDesc));
                callerAttachments[count].name = Path.GetFileName(oneAttachment);
                callerAttachments[count].path = oneAttachment;
                Marshal.StructureToPtr(callerAttachments[count], (IntPtr)offset, false);
                count++;
            }
            sendMess.files = attachPtr;
            sendMess.fileCount = attCount;

            // A zero session lets MAPI log on by itself, and MAPI_LOGON_UI allows a logon prompt.
            // MAPI_DIALOG shows the compose window so the user can edit and send the mail;
            // together the two flags make 0x9.
            return MAPISendMail(session, owner, sendMess, MAPI_DIALOG | MAPI_LOGON_UI, 0);
        }

        private static List<MapiRecipDesc> m_recipients = new System.Collections.Generic.List<MapiRecipDesc>();
        static IntPtr GetRecipients(out int recipCount)
        {
            recipCount = 0;
            // With no recipients, this returns a null pointer and a count of 0, so the message
            // goes out with no pre-filled recipient.
            if (m_recipients.Count == 0)
            {
                return IntPtr.Zero;
            }

            //Allocates unmanaged memory for the recipient array
            int sizeOfMapiRecipDesc = Marshal.SizeOf(typeof(MapiRecipDesc));
            IntPtr intPtr = Marshal.AllocHGlobal(m_recipients.Count * sizeOfMapiRecipDesc);
            long ptr = (long)intPtr;
            foreach (MapiRecipDesc oneRecipient in m_recipients)
            {
                Marshal.StructureToPtr(oneRecipient, (IntPtr)ptr, false);
                ptr += sizeOfMapiRecipDesc;
            }
            recipCount = m_recipients.Count;
            return intPtr;
        }

        static bool AddRecipient(string sEmail, HowTo howTo)
        {
            MapiRecipDesc recipent = new MapiRecipDesc();
            // Only name is set, to the email text, and address stays null; the method returns true
            // in every case.
            recipent.recipClass = (int)howTo;
            recipent.name = sEmail;
            m_recipients.Add(recipent);
            return true;
        }

    }

}
