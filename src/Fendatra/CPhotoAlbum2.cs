/*
 * Keeps product photos and documents in a PHOTO folder under the process's current directory and
 * links them to WinForms controls. The lookup methods build a path from an ID or reference and
 * return it only when that file exists, else null. The Safe and Web loaders take such paths and
 * fill a PictureBox or WebBrowser. The Create methods copy a file the user picks into the folder
 * after an overwrite prompt and report the outcome as an integer code. CreatePDF stores the picked
 * path in a static field, and DocumentCreate reads it back through GetLastPdfName, so all state
 * here is shared by every caller.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TelneRo;

namespace Fendatra
{

    public static class CPhotoAlbum2
    {
        /// <summary>
        /// Path of the last PDF linked by CreatePDF; it stays empty until the first successful call
        /// and keeps its old value when a later call fails or is cancelled.
        /// </summary>
        static string LastPdfName = "";
        /// <summary>
        /// Relative, so it resolves against the process current directory at each use;
        /// CStarter.Launch changes that directory, which moves where every method here looks.
        /// </summary>
        static string PHOTO_DIR = "./PHOTO/";
        /// <summary>
        /// Selects how WebPhotoLoad behaves; only 2 navigates, and any other value just shows the
        /// browser.
        /// </summary>
        static int m_Mode = 0;
        /// <summary>
        /// Side length in pixels of the square thumbnail that CreatePhoto writes.
        /// </summary>
        public const int DIMENSION = 400;
        public static void SetMode(int val)
        {
            m_Mode = val;
        }

        public static string GetPhotoFile(int ID)
        {
            // ID 42 gives "./PHOTO/00042.jpg". IDs above 99999 simply produce more digits.
            string chaine = PHOTO_DIR + ID.ToString("00000") + ".jpg";
            if (!File.Exists(chaine))
            {
                return (null);
            }
            else
                return (chaine);
        }
        /// <summary>
        /// The reference is joined as given, with no padding, so "42" looks for 42.jpg, not
        /// 00042.jpg.
        /// </summary>
        public static string GetPhotoFile(string reference)
        {
            string chaine = PHOTO_DIR + reference + ".jpg";
			if (!File.Exists(chaine))
			{
				return null;
			}
			else
				return (chaine);
        }

        public static string GetPdfFile(string reference)
        {
            string chaine = PHOTO_DIR + reference + ".pdf";
            if (!File.Exists(chaine))
            {
                return (null);
            }
            else
                return (chaine);
        }

        /// <summary>
        /// Same existence check as GetPdfFile, but for a .png stored under that reference.
        /// </summary>
        public static string GetPdfImage(string reference)
        {
            string chaine = PHOTO_DIR + reference + ".png";
            if (!File.Exists(chaine))
            {
                return (null);
            }
            else
                return (chaine);
        }

        public static string GetPDF(string Name)
        {
            string chaine = PHOTO_DIR + Name + ".pdf";
            if (!File.Exists(chaine))
            {
                return (null);
            }
            else
                return (chaine);
        }


        /// <summary>
        /// Expects a full path such as GetPhotoFile returns. The image is copied into a second
        /// Bitmap and the one read from disk is disposed at once, because a Bitmap built from a
        /// file keeps that file locked while it lives; this lets CreatePhoto overwrite the photo
        /// later. On a load error the box keeps its previous image and visibility.
        /// </summary>
        public static void SafePhotoLoad(string Name, PictureBox pictureBox1)
        {
            if (!Tools.IsValidString(Name))
            {
                pictureBox1.Visible = false;
            }
            else
            {
                try
                {
                    using (Bitmap bitmap = new Bitmap(Name))
                    {
                        pictureBox1.Image = new Bitmap(bitmap);
                    }

                    pictureBox1.Visible = true;
                }
                catch
                {
                    MessageBox.Show("Chargement de la photo impossible");
                }
            }
        }

        /// <summary>
        /// Shows a fixed icon read from PDF.png in the current directory; if the icon is missing or
        /// unreadable, the error is ignored and the box is left as it was.
        /// </summary>
        public static void LoadPdfImage(PictureBox pictureBox1)
        {
            try
            {
                using (Bitmap bitmap = new Bitmap("./PDF.png"))
                {
                    pictureBox1.Image = new Bitmap(bitmap);
                }
            }
            catch
            {}
        }

        /// <summary>
        /// Shows the icon only when Name.pdf exists in the album; otherwise the box is not touched,
        /// so whatever it already shows stays.
        /// </summary>
        public static void SafePdfLoad(string Name, PictureBox pictureBox1)
        {
            string Name2 = CPhotoAlbum2.GetPDF(Name);
            if (Name2 == null)
            {
                return;
            }
            else
                LoadPdfImage(pictureBox1);
        }

        public static void Navigate(WebBrowser webBrowser1, string address)
        {
            if (String.IsNullOrEmpty(address))
            {
                return;
            }

            if (address.Equals("about:blank"))
                return;
            if (!address.StartsWith("http://") &&
                !address.StartsWith("https://"))
            {
                address = "http://" + address;
                webBrowser1.Size = new Size(300, 300);
            }
            try
            {
                webBrowser1.Navigate(new Uri(address));
            }
            catch (System.UriFormatException)
            {
                return;
            }
        }

        /// <summary>
        /// Name is treated as a web address, not an album file. The browser becomes visible for any
        /// valid Name, even in modes 0 and 1, where nothing is loaded.
        /// </summary>
        public static void WebPhotoLoad(string Name, WebBrowser webBrowser1)
        {
            if (!Tools.IsValidString(Name))
            {
                webBrowser1.Visible = false;
            }
            else
            {
                switch (m_Mode)
                {
                    case 0:
                        break;
                    case 1:
                        break;
                    case 2:
                        Navigate(webBrowser1, Name);

                        break;
                }


                webBrowser1.Visible = true;
            }

        }

        /// <summary>
        /// Returns 0 after handing the photo path to Process.Start, 1 when GetPhotoFile finds no
        /// file for the ID, and 2 when starting fails.
        /// </summary>
        public static int ShowPhoto(int ID)
        {
            string photo_file = GetPhotoFile(ID);
            if (photo_file == null)
                return (1);
            try
            {
                System.Diagnostics.Process.Start(photo_file);
            }
            catch
            {
                return 2;
            }
            return 0;
        }

        /// <summary>
        /// Returns 0 when saved or when the user keeps the existing file, 1 when the folder cannot
        /// be created, and 3 when the dialog is cancelled. A replaced file is overwritten only once
        /// a new one is chosen.
        /// </summary>
        public static int CreatePhoto(Form Mother, string Name)
        {
            // Creating the folder on first use lets the import below assume it exists; if creation
            // fails, the method returns 1.
            if (!(Directory.Exists(PHOTO_DIR)))
            {
                try
                {
                    Directory.CreateDirectory(PHOTO_DIR);
                    MessageBox.Show("Le répertoire " + PHOTO_DIR + " a été crée");
                }
                catch
                {
                    return 1;
                }
            }

            string photo_file = PHOTO_DIR + Name + ".jpg";
            // The question defaults to false, so declining keeps the current photo and still
            // reports success.
            if (File.Exists(photo_file))
            {

                bool answer = Tools.MyQuestion(Mother, "Voulez-vous changer de fichier pour la photo " + photo_file + " ?", false);
                if (answer != true)
                {
                    return 0;
                }
            }

            OpenFileDialog open = new OpenFileDialog();
            open.Filter = "image (*.jpg)|*.jpg|image (*.png)|*.png";
            open.Title = "Recherche de la photo du produit";
            DialogResult result = open.ShowDialog();

            if (result != DialogResult.OK)
            {
                return 3;
            }

            // The picked image is scaled to DIMENSION by DIMENSION whatever its proportions and
            // re-encoded as JPEG, so a PNG pick is still stored under the .jpg name. Both images
            // are disposed after saving, which releases the lock on the picked file.
            Image imgOriginal = Image.FromFile(open.FileName);
            Image tmb = imgOriginal.GetThumbnailImage(DIMENSION, DIMENSION, () => false, IntPtr.Zero);

            tmb.Save(photo_file, System.Drawing.Imaging.ImageFormat.Jpeg);
            tmb.Dispose();
            imgOriginal.Dispose();
            MessageBox.Show("La photo est enregistrée sous " + photo_file);
            return 0;
        }

        /// <summary>
        /// Uses the same folder setup, prompt and return codes as CreatePhoto, but copies the
        /// picked file byte for byte to Name.pdf and overwrites any existing copy. The second
        /// filter lets a non-PDF file be stored under that name. LastPdfName is not touched.
        /// </summary>
        public static int CreatePdf(Form Mother, string Name)
        {

            if (!(Directory.Exists(PHOTO_DIR)))
            {
                try
                {
                    Directory.CreateDirectory(PHOTO_DIR);
                    MessageBox.Show("Le répertoire " + PHOTO_DIR + " a été crée");
                }
                catch
                {
                    return 1;
                }
            }

            string pdf_file = PHOTO_DIR + Name + ".pdf";
            if (File.Exists(pdf_file))
            {

                bool answer = Tools.MyQuestion(Mother, "Voulez-vous changer de fichier pour le pdf " + pdf_file + " ?", false);
                if (answer != true)
                {
                    return 0;
                }
            }

            OpenFileDialog open = new OpenFileDialog();
            open.Filter = "pdf (*.pdf)|*.pdf|autre (*.*)|*.*";
            open.Title = "Recherche le pdf du produit";
            DialogResult result = open.ShowDialog();
            if (result != DialogResult.OK)
            {
                return 3;
            }
            File.Copy(open.FileName, pdf_file,true);
            MessageBox.Show("Le pdf est enregistrée sous " + pdf_file);
            return 0;
        }

        /// <summary>
        /// Like CreatePdf, except that Name is used as the whole file name and no extension is
        /// added, so the caller must include one.
        /// </summary>
        public static int CreateDocument(Form Mother, string Name)
        {

            if (!(Directory.Exists(PHOTO_DIR)))
            {
                try
                {
                    Directory.CreateDirectory(PHOTO_DIR);
                    MessageBox.Show("Le répertoire " + PHOTO_DIR + " a été crée");
                }
                catch
                {
                    return 1;
                }
            }

            string doc_file = PHOTO_DIR + Name ;
            if (File.Exists(doc_file))
            {

                bool answer = Tools.MyQuestion(Mother, "Voulez-vous changer de fichier pour le document " + doc_file + " ?", false);
                if (answer != true)
                {
                    return 0;
                }
            }

            OpenFileDialog open = new OpenFileDialog();
            open.Filter = "pdf (*.pdf)|*.pdf| autre (*.*|*.*";
            open.Title = "Recherche du document du produit";
            DialogResult result = open.ShowDialog();
            if (result != DialogResult.OK)
            {
                return 3;
            }
            File.Copy(open.FileName, doc_file, true);
            MessageBox.Show("Le document est enregistré sous " + doc_file);
            return 0;
        }

        /// <summary>
        /// Returns what the last successful CreatePDF stored; empty before any such call.
        /// </summary>
        public static string GetLastPdfName()
        {
            return LastPdfName;
        }
        /// <summary>
        /// Same return codes as CreatePhoto. On success, the chosen source path is kept for
        /// GetLastPdfName, or the album's path when the existing file is kept.
        /// </summary>
        public static int CreatePDF(Form Mother, string Name)
        {

            if (!(Directory.Exists(PHOTO_DIR)))
            {
                try
                {
                    Directory.CreateDirectory(PHOTO_DIR);
                    MessageBox.Show("Le répertoire " + PHOTO_DIR + " a été crée");
                }
                catch
                {
                    return 1;
                }
            }

            string pdf_file = PHOTO_DIR + Name + ".pdf";
            if (File.Exists(pdf_file))
            {

                bool answer = Tools.MyQuestion(Mother, "Voulez-vous changer de fichier pour le pdf " + pdf_file + " ?", false);
                if (answer != true)
                {
                    // The kept file is the linked document, so DocumentCreate checks its name.
                    LastPdfName = pdf_file;
                    return 0;
                }
            }

            OpenFileDialog open = new OpenFileDialog();
            open.Filter = "document (*.pdf)|*.pdf";
            open.Title = "Recherche du document";
            DialogResult result = open.ShowDialog();
            if (result != DialogResult.OK)
            {
                return 3;
            }
            // No overwrite flag here. An existing target is deleted first.
            File.Delete(pdf_file);
            File.Copy(open.FileName, pdf_file);

            LastPdfName = open.FileName;
            return 0;
        }





        /// <summary>
        /// Pads the ID with the same "00000" format as GetPhotoFile(int), so ID 42 is saved as
        /// 00042.jpg and found again by that lookup.
        /// </summary>
        public static int CreatePhoto(Form Mother, int ID)
        {
            return CreatePhoto(Mother, ID.ToString("00000"));
        }

        /// <summary>
        /// Returns false when CreatePDF gives any non-zero code, after showing that code, or when
        /// the linked name contains ATTENTE in any letter case. For example, a pick named
        /// plan_attente.pdf becomes PLAN_ATTENTE.PDF and is rejected even though the copy has
        /// already been made.
        /// </summary>
        public static bool DocumentCreate(Form Wind, string Name)
        {
            int val = CPhotoAlbum2.CreatePDF(Wind, Name);
            if (val != 0)
            {
                MessageBox.Show("Impossible de lier le document, erreur : " + val.ToString());
                return (false);
            }
            string FileName = CPhotoAlbum2.GetLastPdfName();
            FileName = FileName.ToUpper();
            if (FileName.Contains("ATTENTE"))
            {
                return (false);
            }
            return (true);
        }
    }
}
