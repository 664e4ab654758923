// Stand-in for the Word/PDF library that src/Program.cs imports, which no registry serves here.
// It holds only the members that Program.cs calls and hands the conversion to LibreOffice
// (soffice, from Debian's package libreoffice-writer-nogui).
using System;
using System.Diagnostics;
using System.IO;
using Syncfusion.DocIO.DLS;
using Syncfusion.Pdf;

namespace Syncfusion.DocIO.DLS
{
    public class WordDocument
    {
        internal byte[] Bytes;

        //Open the Word document; a missing file throws FileNotFoundException
        public WordDocument(string path)
        {
            Bytes = File.ReadAllBytes(path);
        }
    }
}

namespace Syncfusion.DocToPDFConverter
{
    public class DocToPDFConverter
    {
        public PdfDocument ConvertToPDF(WordDocument document)
        {
            // A fresh folder with its own LibreOffice profile, so that two runs never clash.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string docx = Path.Combine(folder, "document.docx");
            Directory.CreateDirectory(folder);
            try
            {
                File.WriteAllBytes(docx, document.Bytes);
                ProcessStartInfo start = new ProcessStartInfo("soffice") { RedirectStandardOutput = true, RedirectStandardError = true };
                foreach (string argument in new[] { "-env:UserInstallation=file://" + folder + "/profile", "--headless", "--infilter=MS Word 2007 XML", "--convert-to", "pdf", "--outdir", folder, docx })
                    start.ArgumentList.Add(argument);
                Process soffice = Process.Start(start);
                string output = soffice.StandardOutput.ReadToEnd() + soffice.StandardError.ReadToEnd();
                soffice.WaitForExit();
                string pdf = Path.ChangeExtension(docx, ".pdf");
                if (!File.Exists(pdf))
                    throw new InvalidOperationException("soffice made no PDF: " + output);
                return new PdfDocument(File.ReadAllBytes(pdf));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}

namespace Syncfusion.Pdf
{
    public class PdfDocument
    {
        private byte[] bytes;

        internal PdfDocument(byte[] bytes)
        {
            this.bytes = bytes;
        }

        //Write the PDF's bytes to the stream
        public void Save(Stream stream)
        {
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
