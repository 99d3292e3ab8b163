/*
 * Exposes a PDF signing form to a host as an add-in. LoadDocument decodes a Base64 PDF and builds
 * the form. The Load, Add and Set methods decode their Base64 or XML arguments and hand them to
 * the shared AppSettings singleton, so those settings reach the form only through that shared
 * state. One of the ProcessDocument methods then runs the form and returns or raises its result,
 * and UnloadDocument closes and disposes it.
 */
using rallaLin.Core;
using rallaLin.Core.Helper;
using rallaLin.Core.Helpers;
using rallaLin.Core.Stamp;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace rallaLin
{
    [ProgId("AddIn.1C_SignPush_x86")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Component : AddIn, IComponent
    {
        public override string AddInName
        {
            get { return "1C_SignPush_x86"; }
        }

        /// <summary>
        /// Null until LoadDocument runs, so any call to the Process or Unload methods before it
        /// throws on this field.
        /// </summary>
        private MainForm form;

        public override int Version
        {
            get { return 1000; }
        }

        /// <summary>
        /// Each call replaces the previous form without closing or disposing it.
        /// </summary>
        public void LoadDocument(string pdfFileBase64)
        {
            form = new MainForm(Convert.FromBase64String(pdfFileBase64));
        }

        /// <summary>
        /// The XML must deserialize as a list of SignResult entries.
        /// </summary>
        public void LoadSignatures(string signaturesXml)
        {
            AppSettings.Instance.LoadSignatures(XmlHelper.FromXmlString<List<SignResult>>(signaturesXml));
        }

        public void AddStampImage(string stampImageBase64)
        {
            AppSettings.Instance.AddStampImage(Convert.FromBase64String(stampImageBase64));
        }

        public void AddStampText(string stampInfoXml, bool transparent)
        {
            AppSettings.Instance.AddStampText(XmlHelper.FromXmlString<StampInfo>(stampInfoXml), transparent);
        }

        public void AddDefaultSignaturePlaceholder(string defaultSignaturePlaceholderXml)
        {
            AppSettings.Instance.AddDefaultSignaturePlaceholder(XmlHelper.FromXmlString<SignDefaultPlaceholder>(defaultSignaturePlaceholderXml));
        }

        public void AddDefaultSignature(string defaultSignatureImageBase64)
        {
            AppSettings.Instance.AddDefaultSignature(Convert.FromBase64String(defaultSignatureImageBase64));
        }

        public void SetFullScreenMode(bool fullScreenMode)
        {
            AppSettings.Instance.SetFullScreenMode(fullScreenMode);
        }

        public void SetSimpleButtonsMode(bool simpleButtonMode)
        {
            AppSettings.Instance.SetSimpleButtonsMode(simpleButtonMode);
        }

        public void SetTabletFont(string font)
        {
            AppSettings.Instance.SetTabletFont(font);
        }

        public void SetTabletProvider(string tabletProvider)
        {
            AppSettings.Instance.SetTabletProvider(tabletProvider);
        }

        public void SetCalibrationFactor(int calibrationFactor)
        {
            AppSettings.Instance.SetCalibrationFactor(calibrationFactor);
        }

        public void SetShowFramesMode(bool showFrames)
        {
            AppSettings.Instance.SetShowFramesMode(showFrames);
        }

        public void SetSignatureThickness(double thickness)
        {
            AppSettings.Instance.SetSignatureThickness(thickness);
        }

        /// <summary>
        /// A mode of 0 returns the full signing result, and any other value returns only the image.
        /// Every outcome comes back as a string: a fixed message when the dialog closes without OK,
        /// and the exception message on failure.
        /// </summary>
        public string ProcessDocumentSync(int mode)
        {
            try
            {
                // Process runs before ShowDialog because ShowDialog blocks until the user closes
                // the form.
                form.Process();
                if (form.ShowDialog() == DialogResult.OK)
                {
                    var result = mode == 0 ? form.GetResult() : form.GetImageOnly();
                    LogHelper.Info(result);
                    return result;
                }

                return "Форма закрыта 1C_SignPush";
            }
            catch (Exception e)
            {
                LogHelper.Error(e);
                return e.Message;
            }
        }

        /// <summary>
        /// Returns at once, and the result reaches the host only through the FormClosed external
        /// event, with the same mode choice as the synchronous version.
        /// </summary>
        public void ProcessDocumentAsync(int mode)
        {
            // The handler is attached before Show so that no close is missed.
            form.FormClosed += (o, e) =>
            {
                AsyncEvent?.ExternalEvent(
                    "rallaLinSource",
                    "FormClosed",
                    mode == 0 ? form.GetResult() : form.GetImageOnly());
            };
            // The form is shown first and processed afterwards, the opposite order from the
            // synchronous call, because Show does not block.
            form.Show();
            form.Process();
        }

        /// <summary>
        /// Close runs before Dispose so that the form's closing events still fire.
        /// </summary>
        public void UnloadDocument()
        {
            form.Close();
            form.Dispose();
        }

        /// <summary>
        /// Returns the assembly version, which is separate from the Version property.
        /// </summary>
        public string GetComponentVersion()
        {
            try
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
            catch (Exception e)
            {
                LogHelper.Error(e);
                return e.Message;
            }
        }
    }
}
