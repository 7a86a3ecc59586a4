/*
 * Drives Microsoft Word through COM interop to open a document, replace text in it, print it and
 * quit. Word is started when the object is created, and Open must succeed before Print or Replace,
 * because both use the document or selection that Open sets up. Missing.Value fills every optional
 * COM argument that is not given.
 */
using System;
using System.Reflection;
using Microsoft.Office.Interop.Word;

namespace TelneRo
{
    public class FendatraWord
    {
        private object MSV_true = true;
        private object MSV_false = false;
        private object MSV = System.Reflection.Missing.Value;
        Microsoft.Office.Interop.Word.Application m_Word = new Microsoft.Office.Interop.Word.Application();
        private Document m_Doc;
        //--------------------------------------
        public int Print( )
            {
            // Prints the open document with Word's default settings. It assumes Open has
            // succeeded.
            m_Doc.PrintOut(ref MSV, ref MSV, ref MSV, ref MSV, ref MSV, ref MSV,
                                ref MSV, ref MSV, ref MSV, ref MSV, ref MSV, ref MSV,
                                ref MSV, ref MSV, ref MSV, ref MSV, ref MSV, ref MSV);
            return 0;
            }
        //--------------------------------------
        public void Visible(bool val)
        {
            m_Word.Visible = val;
        }
        //--------------------------------------
        public int Replace(object findText, object replaceText)
        {
            int Rst = 1;
            try
            {
                object wrap = 1;
                object rep = 2;
                m_Word.Selection.Find.Execute(ref findText,  ref MSV_true, ref MSV_true, ref MSV_false,
                        ref MSV_false, ref MSV_false, ref MSV_true, ref wrap, ref MSV_false,
                        ref replaceText, ref rep, ref MSV, ref MSV, ref MSV, ref MSV);

                Rst = 0;
            }
            catch (Exception ex)
            {
                Rst = 2;
                System.Windows.Forms.MessageBox.Show("Le remplacement de " + findText + " par " + replaceText +
                        " a échoué\r\n" + ex.Message);
            }
            return Rst;
        }
        //--------------------------------------
        public int Open(object FileName, bool visi)
        {
            if (visi == false)
            {
                m_Word.Visible = false;
            }
            else
            {
                m_Word.Visible = true;
            }
            int Rst = 1;

            try
            {
                m_Doc = m_Word.Documents.Open(ref FileName, ref MSV, ref MSV, ref MSV, ref MSV, ref MSV,
                    ref MSV, ref MSV,ref MSV,ref MSV, ref MSV,ref MSV_true,ref MSV,ref MSV,ref MSV,ref MSV);
                m_Doc.Activate();
                Rst = 0;
            }
            catch (Exception ex)
            {
                Rst = 2;
                System.Windows.Forms.MessageBox.Show("Impossible d'ouvrir " + (String)FileName + "\r\n" +
                                                                          ex.Message);
            }
            return Rst;
        }
        //---------------------
        public void Close( Boolean Save)
        {
            if (Save)
            {
                m_Word.Quit( ref MSV_true, ref MSV, ref MSV);
           }
            else
            {
                m_Word.Quit(ref MSV_false, ref MSV, ref MSV);
            }
        }
    }
}
