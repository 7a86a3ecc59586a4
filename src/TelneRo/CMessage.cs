/*
 * Passes text messages between programs as files in a send folder and a receive folder. Send names
 * each file from a persisted counter, while Receive and ReceiveAll read waiting .txt files and
 * rename them to .old so each is handled once. Errors are shown in a message box instead of being
 * thrown.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Fendatra;

namespace TelneRo
{
    public class CMessage
    {
        /// <summary>
        /// Relative defaults resolve against the working directory; the setters replace them and
        /// create the folder when it is missing.
        /// </summary>
        private string m_PathSend = ".\\SEND";
        private string m_PathReceive = ".\\REVEIVE";
        
        public void
        SetSendPath(string Str)
        {
            m_PathSend = Str;
            // Si le dossier n'existe pas, le crée
            if (!Directory.Exists(Str))
            {
                Directory.CreateDirectory(Str);
            }            
        }

        public void
        SetReceivePath(string Str)
        {
            m_PathReceive = Str;
            // Si le dossier n'existe pas, le crée
            if (!Directory.Exists(Str))
            {
                Directory.CreateDirectory(Str);
            }
        }
        
        public int
        Send(string Txt)
        {
            // The counter is incremented only after the file is written, so a failed write reuses
            // the same number next time; index 7 gives Message_0007.txt.
            int idx = Persistant.GetInt("MessageToSend.txt");
            
            string FileName =
                m_PathSend + "\\Message_" +
                idx.ToString("0000") + ".txt";
            try
            {
                StreamWriter SW = new StreamWriter(FileName);
                SW.WriteLine(Txt);
                SW.Close();
                idx = Persistant.Increment("MessageToSend.txt");
            }
            catch (Exception e)
            { MessageBox.Show(e.Message); }
            // On success this is what Persistant.Increment returns; on failure it is the index
            // that was not used.
            return idx;
        }

        public string
        Receive()
        {
            // Entries are joined to the folder path, so they are taken as names within it; only
            // the first entry, in the list's order, is read.
            System.Collections.Generic.List<string> List = FendatraFile.DirToList(m_PathReceive, "*.txt",true);
            int n = List.Count;
            if(n==0)
                return null;

			string FileName =
                m_PathReceive + "\\" + List[0];
            
            string Txt = null;
            try
            {
                StreamReader SR = new StreamReader(FileName);
                Txt = SR.ReadToEnd();
                SR.Close();
                Persistant.Increment("MessageReceived.txt");
                // Renaming to .old takes the file out of the *.txt filter, so it is not read
                // again. An .old file of that name, read before, is replaced.
                File.Delete(FileName.Replace(".txt", ".old"));
                File.Move(FileName, FileName.Replace(".txt", ".old"));
            }
			catch(Exception e)
			{ MessageBox.Show(e.Message);}
            // Null when no file is waiting or the read fails; if the read succeeds but the rename
            // fails, the text is still returned and the file keeps its .txt name.
            return Txt;
        }
        public System.Collections.Generic.List<string> ReceiveAll()
        {
            System.Collections.Generic.List<string> List = FendatraFile.DirToList(m_PathReceive, "*.txt",true);
            int n = List.Count;
            if(n==0)
                return null;
            
            System.Collections.Generic.List<string> Texts = new System.Collections.Generic.List<string>();
                        	
            // A file that fails is reported and skipped, and the loop goes on with the next one.
            for(int i=0;i<List.Count; i++)
            {
                string FileName = m_PathReceive + "\\" + List[i];
                try
                {
                    StreamReader SR = new StreamReader(FileName);
                    string Txt = SR.ReadToEnd();
                    Texts.Add(Txt);
                    SR.Close();
                    Persistant.Increment("MessageReceived.txt");
                    File.Delete(FileName.Replace(".txt", ".old"));
                    File.Move(FileName, FileName.Replace(".txt", ".old"));
                }
                catch(Exception e)
                { MessageBox.Show(e.Message);}
            }
            return Texts;
        }

    }
}
