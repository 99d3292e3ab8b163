/*
 * Shows a PDF for signing in a dialog. A main page viewer and a thumbnail strip share one loaded
 * document, and signature placeholders sit on the main viewer as child controls. The caller builds
 * the form with PDF bytes, then calls Process. Process creates the controls, stamps the PDF if a
 * stamp is configured, loads it and restores saved signatures from settings. After the dialog
 * closes, GetResult or GetImageOnly serialise the selected placeholder. The placeholder list and
 * the current-placeholder field are shared state: each placeholder removes itself from both when
 * disposed, and RefreshButtons recomputes the toolbar after each change, starting from the license
 * check.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PdfiumViewer;
using rallaLin.Core;
using rallaLin.Core.Extensions;
using rallaLin.Core.Helper;
using rallaLin.Core.Helpers;
using rallaLin.Core.TabletProviders;
using rallaLin.Core.TabletProviders.Android;
using rallaLin.Core.TabletProviders.FileSystem;
using rallaLin.Core.TabletProviders.ShenzhenTechnology;
using rallaLin.Core.TabletProviders.TouchScreen;
using rallaLin.Core.TabletProviders.Virtual;
using rallaLin.Core.TabletProviders.Wacom;
using rallaLin.UserControls;

namespace rallaLin
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Holds every placeholder, whether restored from saved signatures or added by the user.
        /// Entries leave the list only through their Disposed handler, so the list drives resizing
        /// and PDF export.
        /// </summary>
        private readonly List<SignaturePlaceholder> _signaturePlaceholders = new List<SignaturePlaceholder>();
        /// <summary>
        /// originalPdf keeps the constructor's bytes until Process replaces both fields with the
        /// stamped version. pdfFile is what the viewers load and what SaveDocument inserts
        /// signatures into.
        /// </summary>
        private byte[] originalPdf, pdfFile;
        /// <summary>
        /// The selected placeholder. Save, Erase, GetResult and GetImageOnly act on this one only,
        /// and it becomes null when that placeholder is disposed.
        /// </summary>
        private SignaturePlaceholder _currentPlaceholder { get; set; }

        /// <summary>
        /// Set by Process when settings carry existing signatures. RefreshButtons then turns off
        /// signing, saving and erasing and retitles the form.
        /// </summary>
        private bool isReadOnlyMode = false;
        /// <summary>
        /// Rectangle in pdfRenderer1 screen coordinates where a new signature is placed without
        /// mouse capture. When it is null, AddSignature starts interactive capture instead.
        /// </summary>
        private Rectangle? defaultPlaceholder;

        /// <summary>
        /// InitializeComponent is not called here, so the controls exist only after Process runs.
        /// Until then, no member that touches a control may be used.
        /// </summary>
        public MainForm(byte[] pdfFile)
        {
            originalPdf = pdfFile;
            AppSettings.Clear();
        }

        internal void Process()
        {
            // The stamp is inserted into the bytes once. originalPdf is then pointed at the
            // stamped result, so both fields hold the same document.
            pdfFile = AppSettings.Instance.DefaultStampImage != null ? PdfHelper.InsertStampToPdf(originalPdf, AppSettings.Instance.DefaultStampImage) : originalPdf;
            originalPdf = pdfFile;

            // Every control used below and in the other members is created here.
            InitializeComponent();

            // A provider change affects the title and the license check, because CheckLicense
            // looks up devices for the current provider.
            AppSettings.Instance.TabletProviderChanged += (o, e) =>
            {
                RefreshTitle();
                RefreshButtons();
            };

            this.SetIconFromResources("Logo.ico");
            if (AppSettings.Instance.DefaultFullScreenMode)
            {
                this.WindowState = FormWindowState.Maximized;
            }
            // Placeholders are positioned in screen pixels, so when the viewer resizes, each
            // visible one recalculates its size to follow the rescaled page.
            pdfRenderer1.Resize += (o, e) =>
            {
                ResizeSign();
            };

            // One PdfDocument is loaded into the main viewer and then handed to pdfRenderer2, so
            // both viewers show the same pages.
            var pdfDocument = PdfDocument.Load(new MemoryStream(pdfFile));
            pdfRenderer1.Load(pdfDocument);
            pdfRenderer1.Refresh();

            pdfRenderer2.Load(pdfRenderer1.Document);

            // A click on the side viewer is mapped to a PDF point, and its zero-based page becomes
            // the main viewer's page.
            pdfRenderer2.MouseClick += (o, e) =>
            {
                var pdfPoint = pdfRenderer2.PointToPdf(e.Location);
                pdfRenderer1.Page = pdfPoint.Page;
            };

            // With a null list, ?. yields null, and null > 0 is false. So both a missing and an
            // empty list take the else branch and leave editing enabled.
            if (AppSettings.Instance.DefaultSignatures?.Count > 0)
            {
                isReadOnlyMode = true;
                ProcessSignatures(AppSettings.Instance.DefaultSignatures);
            }
            else
            {
                isReadOnlyMode = false;
            }

            // Used only when X and Y are both nonzero and Page is at least 1. For example, Page 2
            // with bounds at (50, 700) becomes zero-based page 1.
            if (AppSettings.Instance.DefaultSignaturePlaceholder != null && AppSettings.Instance.DefaultSignaturePlaceholder.PdfBounds.X != 0 && AppSettings.Instance.DefaultSignaturePlaceholder.PdfBounds.Y != 0 && AppSettings.Instance.DefaultSignaturePlaceholder.Page > 0)
            {
                var pdfBounds = AppSettings.Instance.DefaultSignaturePlaceholder.PdfBounds;
                var pdfRect = new PdfRectangle(AppSettings.Instance.DefaultSignaturePlaceholder.Page - 1, pdfBounds);

                // Converted once, at the zoom and scroll in effect at load; later resizes do not
                // update this rectangle.
                defaultPlaceholder = pdfRenderer1.BoundsFromPdf(pdfRect);
            }
            else
            {
                defaultPlaceholder = null;
            }

            RefreshTitle();
            RefreshButtons();
        }

        private void RefreshTitle()
        {
            Text = "Подписание документа. Текущий тип: " + TabletProviderFactory.TabletProviderNames[AppSettings.Instance.TabletProvider];
        }

        /// <summary>
        /// Rebuilds placeholders from saved results. Entries with no image text, no PDF bounds, or
        /// a null decoded image are skipped silently; errors inside the try are logged and reported
        /// once per entry.
        /// </summary>
        private void ProcessSignatures(List<SignResult> signatures)
        {
            foreach (var sign in signatures)
            {
                if (string.IsNullOrEmpty(sign.ImageBase64)) continue;

                if (sign.PdfBounds == null) continue;

                var imageBytes = Convert.FromBase64String(sign.ImageBase64);

                var image = imageBytes.FromBytes();

                if (image == null) continue;

                try
                {
                    var signInfo = new SignInfo();

                    var pdfBounds = sign.PdfBounds.Value;
                    // Saved pages are one-based, so 1 is subtracted. pdfRect keeps the real page
                    // and becomes the placeholder's PdfBounds; the screen Bounds come from
                    // pdfRect0, the same rectangle on page 0.
                    var pdfRect = new PdfRectangle(sign.Page - 1, pdfBounds);
                    var pdfRect0 = new PdfRectangle(0, pdfBounds);

                    var bounds = pdfRenderer1.BoundsFromPdf(pdfRect0);

                    Signature signature = null;
                    // Maps the saved provider class name to a signature type. Wacom and Android
                    // get their own types, and the four other listed providers share
                    // TouchScreenSignature. An unlisted name leaves signature null.
                    switch (sign.TabletProviderName)
                    {
                        case nameof(WacomSignatureTabletProvider):
                            signature = new WacomSignature(image);
                            break;
                        case nameof(AndroidTabletProvider):
                            signature = new AndroidSignature(image);
                            break;
                        case nameof(TouchScreenTabletProvider):
                            signature = new TouchScreenSignature(image);
                            break;
                        case nameof(VirtualTabletProvider):
                            signature = new TouchScreenSignature(image);
                            break;
                        case nameof(ShenzhenTechnologyTabletProvider):
                            signature = new TouchScreenSignature(image);
                            break;
                        case nameof(FileSystemTabletProvider):
                            signature = new TouchScreenSignature(image);
                            break;
                        default:
                            break;
                    }

                    // Both viewers move to each signature's page in turn, so after the loop they
                    // show the page of the last restored entry.
                    pdfRenderer1.Page = sign.Page - 1;
                    pdfRenderer2.Page = sign.Page - 1;

                    // Built with an empty rectangle and then given Bounds and PdfBounds through
                    // the initializer. The fourth argument is true here and false for newly drawn
                    // placeholders.
                    var sp = new SignaturePlaceholder(pdfRenderer1, signature, signInfo, Rectangle.Empty, true, AppSettings.Instance.ShowFrames)
                    {
                        PdfBounds = pdfRect,
                        Bounds = bounds,
                    };

                    _signaturePlaceholders.Add(sp);

                    sp.Parent = pdfRenderer1;
                    // On disposal the placeholder leaves the list, and the current field is
                    // cleared if it was selected, so GetResult then reports that no signature was
                    // added.
                    sp.Disposed += (sender, e) =>
                    {
                        if(sender is SignaturePlaceholder placeholder)
                        {
                            _signaturePlaceholders.Remove(placeholder);
                            if(_currentPlaceholder == placeholder)
                            {
                                _currentPlaceholder = null;
                            }
                        }
                    };
                    sp.CustomMouseDown += (sender, e) =>
                    {
                        SelectPlaceholder(sender);
                    };

                    // RecalcSize after Show sizes the overlay for the current zoom. Selecting each
                    // one in turn leaves the last restored entry current.
                    sp.Show();
                    sp.RecalcSize();
                    SelectPlaceholder(sp);
                }
                catch (Exception ex)
                {
                    LogHelper.Error(ex);

                    MessageBox.Show("Ошибка добавления подписей при их загрузке в документ.");
                }
            }
        }

        /// <summary>
        /// The four editing buttons are enabled only if some connected device for the current
        /// provider has a nonempty serial number whose license validates. FirstOrDefault stops at
        /// the first valid device, so errors holds the message from the last validation tried, or
        /// stays empty if no device had a serial.
        /// </summary>
        private void CheckLicense()
        {
            var errors = string.Empty;
            var knownDevice = KnownDeviceHelper.Default.GetConnectedDevices(AppSettings.Instance.TabletProvider).FirstOrDefault(device =>
                !string.IsNullOrEmpty(device.SerialNumber) && LicenseHelper.ValidateLicense(device.SerialNumber, out errors));
            if (knownDevice == null)
            {
                tsbCancel.Enabled = false;
                tsbErase.Enabled = false;
                tsbSave.Enabled = false;
                tsbSign.Enabled = false;

                LogHelper.Error(errors);
            }
            else
            {
                tsbCancel.Enabled = true;
                tsbErase.Enabled = true;
                tsbSave.Enabled = true;
                tsbSign.Enabled = true;
            }
        }

        /// <summary>
        /// With the simple-signature provider nothing is drawn: the dialog closes with OK at once.
        /// </summary>
        private void AddSignature(string clientName)
        {
            if (AppSettings.Instance.TabletProvider == TabletProviderFactory.SIMPLE_SIGNATURE_PROVIDER)
            {
                DialogResult = DialogResult.OK;
                Close();
                return;
            }
            if(AppSettings.Instance.DefaultSimpleButtonMode)
            {
                // A missing default becomes a 320x180 rectangle at (10,10). Capture then never
                // waits for the mouse, and ProcessPlaceholder closes the dialog right after
                // placement.
                defaultPlaceholder = defaultPlaceholder ?? new Rectangle { X = 10, Y = 10, Width = 320, Height = 180 };
            }

            // The catcher is created and attached before either branch, because ProcessPlaceholder
            // detaches and disposes it in both.
            var catcher = new PlaceholderBoundsCatcher();
            catcher.Attach(pdfRenderer1);
            catcher.CapturedBounds += (o, pe) =>
            {
                var placeholderBounds = pe.CapturedBounds;
                // For Android the captured size is replaced by a fixed 160x90; only the top-left
                // corner is kept.
                if (TabletProviderFactory.CurrentTabletProvider is AndroidTabletProvider)
                {
                    placeholderBounds = new Rectangle(pe.CapturedBounds.X, pe.CapturedBounds.Y, 160, 90);
                }
                ProcessPlaceholder(catcher, placeholderBounds, clientName);
            };
            if (defaultPlaceholder == null)
            {
                catcher.StartCapture();
            }
            else
            {
                ProcessPlaceholder(catcher, defaultPlaceholder.Value, clientName);
            }
        }

        /// <summary>
        /// Chooses the signature source in this order: a preset image from settings, which also
        /// switches the provider to the file-system one; an Android signature with no image; or a
        /// live capture from the current provider.
        /// </summary>
        private void ProcessPlaceholder(PlaceholderBoundsCatcher catcher, Rectangle placeholderBounds, string clientName)
        {
            if (AppSettings.Instance.DefaultSignatureImage != null)
            {
                AppSettings.Instance.SetTabletProvider(TabletProviderFactory.FILE_SYSTEM_PROVIDER);
                var image = AppSettings.Instance.DefaultSignatureImage.FromBytes();
                // Integer division shrinks large images. A 650x300 image gives factor 3 and a
                // 216x100 placeholder; a width of 200 or less keeps factor 1 and the full size.
                int factor = image.Width > 200 ? image.Width / 200 : 1;
                var size = new Rectangle(placeholderBounds.X, placeholderBounds.Y, image.Width / factor, image.Height / factor);
                _currentPlaceholder = AddSignaturePlaceholder(new FileSystemSignature(image), new SignInfo { }, size);
            }
            else if (TabletProviderFactory.CurrentTabletProvider is AndroidTabletProvider)
            {
                _currentPlaceholder = AddSignaturePlaceholder(new AndroidSignature(null), new SignInfo { }, placeholderBounds);
            }
            else
            {
                // Capture can return null, which leaves no current placeholder, so Save and Erase
                // stay disabled.
                _currentPlaceholder = CaptureAndAddSignaturePlaceholder(new SignInfo
                {
                    ClientId = clientName,
                    DateTime = DateTime.UtcNow
                }, placeholderBounds);
            }

            // Detaching and disposing after every branch means each catcher serves one placement
            // only.
            catcher?.Detach(pdfRenderer1);
            catcher?.Dispose();

            RefreshButtons();

            // In simple-button mode the dialog closes with OK right after placement, whether or
            // not a placeholder was created.
            if(AppSettings.Instance.DefaultSimpleButtonMode)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private SignaturePlaceholder CaptureAndAddSignaturePlaceholder(SignInfo signInfo, Rectangle bounds)
        {
            var signature = TabletProviderFactory.CurrentTabletProvider.CaptureSign(signInfo);

            if (signature == null) return null;
            // A zero-size rectangle marks only a point. The placeholder is then sized from the
            // signature and centred on that point.
            if (bounds.Height == 0 && bounds.Width == 0)
            {

                // Example: with display width 600, Zoom 0.5 and page width 595 points,
                // settingsZoom is 300 and zoom is about 0.504 pixels per point; CalibrationFactor
                // then scales it further.
                var settingsZoom = pdfRenderer1.Zoom > 1d ? pdfRenderer1.DisplayRectangle.Width : (pdfRenderer1.Zoom * pdfRenderer1.DisplayRectangle.Width);
                var zoom = settingsZoom / pdfRenderer1.Document.PageSizes[pdfRenderer1.Page].Width;

                var signSize = signature.GetSignatureBoundsUI(zoom * AppSettings.Instance.CalibrationFactor);
                // A point at (400,300) with a 200x100 signature gives Rectangle(300, 250, 200,
                // 100).
                bounds = new Rectangle(bounds.X - signSize.Width / 2, bounds.Y - signSize.Height / 2, signSize.Width, signSize.Height);
            }

            return AddSignaturePlaceholder(signature, signInfo, bounds);
        }

        /// <summary>
        /// Registers the overlay in the list, wires disposal and click selection the same way as
        /// restored ones, then shows and selects it. On an exception it logs, shows the message and
        /// returns null, which callers store as the current placeholder.
        /// </summary>
        private SignaturePlaceholder AddSignaturePlaceholder(Signature signature, SignInfo signInfo, Rectangle bounds)
        {
            try
            {
                var sp = new SignaturePlaceholder(pdfRenderer1, signature, signInfo, bounds, false, AppSettings.Instance.ShowFrames);

                _signaturePlaceholders.Add(sp);

                sp.Parent = pdfRenderer1;
                sp.Disposed += (sender, e) =>
                {
                    if (sender is SignaturePlaceholder placeholder)
                    {
                        _signaturePlaceholders.Remove(placeholder);
                        if (_currentPlaceholder == placeholder)
                        {
                            _currentPlaceholder = null;
                        }
                    }
                };
                sp.CustomMouseDown += (sender, e) =>
                {
                    SelectPlaceholder(sender);
                };

                sp.Show();

                SelectPlaceholder(sp);

                return sp;
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
                MessageBox.Show(ex.Message, "Что-то пошло не так...");

                return null;
            }
        }

        /// <summary>
        /// Re-selecting the current placeholder does nothing. Otherwise the old one is unmarked
        /// before the new one is marked, so at most one is selected.
        /// </summary>
        private void SelectPlaceholder(object sender)
        {
            if (sender == _currentPlaceholder) return;

            if (_currentPlaceholder != null)
            {
                _currentPlaceholder.IsSelected = false;
            }

            _currentPlaceholder = (SignaturePlaceholder)sender;
            _currentPlaceholder.IsSelected = true;
        }

        /// <summary>
        /// A missing or invalid placement yields a SignResult carrying only the provider name and
        /// an error text.
        /// </summary>
        public string GetResult()
        {
            var tp = TabletProviderFactory.CurrentTabletProvider;
            //заглушка на случай проблем в дальнейшем коде
            if (_currentPlaceholder == null)
            {
                return new SignResult
                {
                    TabletProviderName = tp.GetType().Name,
                    Error = "Подпись не добавлена"
                }.ToXmlString();
            }

            if (!_currentPlaceholder.IsPlaceValid())
            {
                return new SignResult
                {
                    TabletProviderName = tp.GetType().Name,
                    Error = "Расположение подписи не валидно"
                }.ToXmlString();
            }

            // BoundsToPdf returns a zero-based page and a rectangle in PDF units. Page is written
            // one-based, matching how ProcessSignatures subtracts 1 when reading it back.
            var pdfBounds = pdfRenderer1.BoundsToPdf(_currentPlaceholder.Bounds);
            var pageSize = pdfRenderer1.Document.PageSizes[pdfBounds.Page];

            // PdfBoundsAdapt measures Y from the page bottom and stores a negative height. On a
            // page 842 high, bounds at Y 100 with height 50 give Y 742 and height -50.
            var result = new SignResult
            {
                TabletProviderName = tp.GetType().Name,
                PdfBounds = pdfBounds.Bounds,
                PdfBoundsAdapt = new RectangleF()
                {
                    X = pdfBounds.Bounds.X,
                    Y = pageSize.Height - pdfBounds.Bounds.Y,
                    Height = -1 * pdfBounds.Bounds.Height,
                    Width = pdfBounds.Bounds.Width
                },
                Page = pdfBounds.Page + 1
            };
            var signature = _currentPlaceholder.Signature;
            // Android and null signatures carry no image, so ImageBase64 stays unset for them.
            if (!(signature is AndroidSignature) && signature != null)
            {
                result.ImageBase64 = signature.GetBase64();
            }

            return result.ToXmlString();
        }

        /// <summary>
        /// Returns bare Base64 on success but XML on failure, so callers must tell the two forms
        /// apart.
        /// </summary>
        public string GetImageOnly()
        {
            var tp = TabletProviderFactory.CurrentTabletProvider;
            //заглушка на случай проблем в дальнейшем коде
            if (_currentPlaceholder == null)
            {
                return new SignResult
                {
                    TabletProviderName = tp.GetType().Name,
                    Error = "Нажата кнопка подписать"
                }.ToXmlString();
            }

            if (!_currentPlaceholder.IsPlaceValid())
            {
                return new SignResult
                {
                    TabletProviderName = tp.GetType().Name,
                    Error = "Расположение подписи не валидно"
                }.ToXmlString();
            }

            return _currentPlaceholder.Signature.GetBase64();
        }

        private void ResizeSign()
        {
            // Only visible placeholders are recalculated; hidden ones keep their previous size.
            var items = _signaturePlaceholders.Where(a => a.Visible).ToList();
            for (int i = 0; i < items.Count; i++)
            {
                items[i].RecalcSize();
            }
        }

        private void RefreshButtons()
        {
            // CheckLicense runs first: read-only mode and a missing placeholder then only narrow
            // what it enabled.
            CheckLicense();

            // When no placeholder is current the button reads as close; both labels set
            // DialogResult.Cancel.
            tsbCancel.Text = (_currentPlaceholder != null) ? "Отменить" : "Закрыть";

            if (isReadOnlyMode)
            {
                Text = "Просмотр документа";
                tsbSign.Enabled = false;
                tsbSave.Enabled = false;
                tsbErase.Enabled = false;
            }
            else
            {
                // &= keeps a button off if the license check disabled it, so Save and Erase need
                // both a valid license and a current placeholder.
                tsbSave.Enabled &= _currentPlaceholder != null;
                tsbErase.Enabled &= _currentPlaceholder != null;
            }

            // Simple-button mode hides everything except Sign and Cancel.
            toolStripSeparator1.Visible = !AppSettings.Instance.DefaultSimpleButtonMode;
            toolStripSeparator2.Visible = !AppSettings.Instance.DefaultSimpleButtonMode;
            toolStripSeparator3.Visible = !AppSettings.Instance.DefaultSimpleButtonMode;
            toolStripSeparator4.Visible = !AppSettings.Instance.DefaultSimpleButtonMode;
            toolStripSeparator5.Visible = !AppSettings.Instance.DefaultSimpleButtonMode;
            tsbAbout.Visible = !AppSettings.Instance.DefaultSimpleButtonMode;
            tsbErase.Visible = !AppSettings.Instance.DefaultSimpleButtonMode;
            tsbSaveToPDF.Visible = !AppSettings.Instance.DefaultSimpleButtonMode;
            tsbSave.Visible = !AppSettings.Instance.DefaultSimpleButtonMode;
        }

        private void tsbSave_Click(object sender, EventArgs e)
        {
            // OK is set only for a current placeholder whose placement is valid; otherwise the
            // dialog stays open.
            if (_currentPlaceholder == null || !_currentPlaceholder.IsPlaceValid())
            {
                MessageBox.Show("Подпись не размещена или размещена не верно!");
                return;
            }

            DialogResult = DialogResult.OK;

            Close();
        }

        private void tsbCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;

            Close();
        }

        private void tsbSign_Click(object sender, EventArgs e)
        {
            AddSignature("Client");
        }

        private void tsbErase_Click(object sender, EventArgs e)
        {
            // Disposal fires the Disposed handler, which removes the placeholder and clears the
            // current field, so RefreshButtons then disables Save and Erase.
            _currentPlaceholder?.Dispose();
            RefreshButtons();
        }

        private void tsbAbout_Click(object sender, EventArgs e)
        {
            var form = new AboutForm();

            form.ShowDialog();

            // The license and button state are checked again after the dialog closes.
            RefreshButtons();
        }

        private void tsbSaveToPDF_Click(object sender, EventArgs e)
        {
            // Only the current placeholder is validated. With none selected, export proceeds and
            // writes every visible signed placeholder.
            if (ValidateDocument())
            {
                var dialogSaveFileDocument = new SaveFileDialog();
                dialogSaveFileDocument.Filter = "Документ PDF|*.pdf|Все файлы|*.*";
                dialogSaveFileDocument.DefaultExt = "pdf";
                dialogSaveFileDocument.AddExtension = true;
                if (dialogSaveFileDocument.ShowDialog() == DialogResult.OK)
                {
                    var signatureContainers = GetSignatureContainers();
                    SaveDocument(signatureContainers, dialogSaveFileDocument.FileName);
                }
            }
        }

        private bool ValidateDocument()
        {
            return _currentPlaceholder == null || _currentPlaceholder.IsPlaceValid();
        }

        public void SaveDocument(IEnumerable<SignatureContainer> signatureContainers, string filePath)
        {
            try
            {
                // Signatures go into pdfFile, which already includes any default stamp. A failure
                // is logged and shown, and no file is written.
                var signedPDF = PdfHelper.InsertSignaturesToPdf(pdfFile, signatureContainers);
                File.WriteAllBytes(filePath, signedPDF);
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);

                MessageBox.Show("Ошибка сохранения документа.");
            }
        }

        private IEnumerable<SignatureContainer> GetSignatureContainers()
        {
            // The sequence is lazy. It is built when InsertSignaturesToPdf enumerates it and
            // covers visible placeholders that hold a signature only.
            return _signaturePlaceholders.Where(a => a.Visible && a.IsSigned()).Select(x =>
            {
                var container = new SignatureContainer
                {
                    SignBitmap = x.Signature.GetBitmap(x.ClientSize, AppSettings.Instance.TabletFont, 1.0F),
                    Bounds = x.Bounds
                };

                // The casts truncate, so a PDF X of 100.7 becomes 100.
                container.PdfBounds = new Rectangle((int)x.PdfBounds.Bounds.X, (int)x.PdfBounds.Bounds.Y, (int)x.PdfBounds.Bounds.Width, (int)x.PdfBounds.Bounds.Height);

                container.Signature = x.Signature;

                container.SignInfo = x.SignInfo;

                // Page stays zero-based here, unlike the one-based Page that GetResult writes.
                container.Page = x.PdfBounds.Page;

                container.TabletIdentificationData = AppSettings.Instance.TabletProvider;

                return container;
            });
        }
    }
}
