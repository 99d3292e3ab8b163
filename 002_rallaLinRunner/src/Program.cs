using System;
using System.IO;

namespace rallaLin.Runner
{
    class Program
    {
        /// <summary>
        /// Main runs in a single-threaded apartment, which components that show UI or use COM
        /// usually require.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            var component = new Component();
            Console.WriteLine("Текущая версия: " + component.GetComponentVersion());
            // LoadDocument takes the PDF as a Base64 string; the relative path resolves against
            // the working directory. It runs first, since the form it creates clears the settings.
            var pdf = Convert.ToBase64String(File.ReadAllBytes("pdf.pdf"));

            component.LoadDocument(pdf);
            component.SetTabletFont("Arial; 18pt");
            component.SetTabletProvider("TouchScreen");
            component.SetShowFramesMode(true);
            component.SetSignatureThickness(10d);

            // Установка дополнительной информации для штампа из файла - "stamp.xml"
            component.AddStampText(File.ReadAllText("stamp.xml"), false);
            component.SetFullScreenMode(true);
            // Blocks until signing ends and returns the result as XML text.
            var signResult = component.ProcessDocumentSync(1);
            File.WriteAllText("SignResultList_res.xml", signResult);
            Console.WriteLine(signResult);
            // Keeps the console open until Enter.
            Console.ReadLine();
        }
    }
}
