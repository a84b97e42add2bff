// Stand-in for MODI, the OCR COM library of Microsoft Office 2003/2007, which these machines don't
// have. It holds only the members that src/Program.cs calls and hands the recognition on to the
// tesseract command (Debian's package tesseract-ocr).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace MODI
{
    public enum MiLANGUAGES
    {
        miLANG_SYSTEMDEFAULT,
        miLANG_ENGLISH
    }

    public class Layout
    {
        public string Text;
    }

    public class Image
    {
        public Layout Layout = new Layout();
    }

    public class Document
    {
        private string file_name;
        // One image per page of the last recognition.
        public List<Image> Images = new List<Image>();

        // Fails when tesseract is missing, as the COM class does when MODI isn't installed.
        public Document()
        {
            Tesseract( "--version" );
        }

        public void Create(string name)
        {
            File.OpenRead(name).Dispose();
            file_name = name;
            Images.Clear();
        }

        // Tesseract deskews by itself, so straightening needs no option.
        public void OCR(MiLANGUAGES language, bool auto_rotate, bool straighten)
        {
            // Tesseract's language packs are named by the three-letter ISO code (eng, jpn, deu).
            string lang = language == MiLANGUAGES.miLANG_ENGLISH ? "eng" : CultureInfo.CurrentUICulture.ThreeLetterISOLanguageName;
            // Page segmentation 1 adds orientation detection to the default, 3.
            string text = Tesseract( file_name, "stdout", "-l", lang, "--psm", auto_rotate ? "1" : "3" );
            // Tesseract separates pages with a form feed.
            foreach( string page in text.TrimEnd('\f').Split('\f') )
            {
                Images.Add( new Image { Layout = { Text = page } } );
            }
        }

        // Runs tesseract and returns its standard output; its standard error is read, never shown,
        // and becomes the exception's message when it fails.
        private static string Tesseract(params string[] args)
        {
            ProcessStartInfo info = new ProcessStartInfo("tesseract", args);
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            using( Process process = Process.Start(info) )
            {
                var error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                if( process.ExitCode != 0 ) throw new Exception( error.Result );
                return output;
            }
        }
    }
}
