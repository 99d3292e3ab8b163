/*
 * Draws a signature stamp and returns it as PNG bytes. The stamp is a bordered box holding a
 * centred caption, five labelled file-detail lines and one table row per signer. All layout comes
 * from static margins, paddings and fonts. Lines stack by font height, and columns sit on a grid
 * of ten units, each 72 pixels wide. GetLineRectangle turns a line and column into the rectangle
 * in which each string or cell border is drawn. The canvas size is worked out from the same
 * constants, so changing any of them moves the text and the image size together.
 */
using rallaLin.Core.Extensions;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Linq;

namespace rallaLin.Core.Stamp
{
    public class StampBuilder
    {
        private const int COLUMNS_COUNT = 10;
        private const int RESOLUTION_MULTIPLIER = 1;

        private static Color defaultColor = Color.FromArgb(83, 106, 194);
        /// <summary>
        /// The brush and fonts are static and shared by every GenerateImage call.
        /// </summary>
        private static Brush defaultBrush = new SolidBrush(defaultColor);
        private static float defaultStampBorderWidth = 2.0f;
        private static float defaultTableBorderWidth = 1.0f;
        private static System.Drawing.Font defaultFont = new System.Drawing.Font("Arial", 8);
        private static System.Drawing.Font defaultCaptionFont = new System.Drawing.Font("Arial", 8);
        /// <summary>
        /// Text starts at the left and sits at the bottom of its line rectangle.
        /// </summary>
        private static readonly StringFormat ALIGN_LEFT = new StringFormat
        {
            LineAlignment = StringAlignment.Far,
            Trimming = StringTrimming.Character
        };
        private static readonly StringFormat ALIGN_CENTER = new StringFormat
        {
            Alignment = StringAlignment.Center,
            LineAlignment = StringAlignment.Center,
            Trimming = StringTrimming.Character
        };
        private static int defaultVerticalMargin = 0;
        private static int defaultVerticalPadding = 10;
        private static int defaultHorizontalMargin = 0;
        private static int defaultHorizontalPadding = 20;
        /// <summary>
        /// Width in pixels of one grid column.
        /// </summary>
        private static int defaultHorizontalUnit = 72;

        private static int CalculateHeight(StampInfo stampInfo)
        {
            // Reserves the caption, six body lines and one line per signer, plus margin and
            // padding above and below. With no signers and font height h, this is 20 + 7h. Signers
            // must not be null.
            return ((defaultVerticalMargin+ defaultVerticalPadding)*2) + defaultCaptionFont.Height + ( (6+stampInfo.Signers.Count()) * defaultFont.Height);
        }

        private static int CalculateWidth(StampInfo stampInfo)
        {
            // The width does not depend on the content: 2 × (0 + 20) + 10 × 72 = 760 pixels. Long
            // text is trimmed to its rectangle rather than widening the image.
            return ((defaultHorizontalMargin+ defaultHorizontalPadding)*2)  + (COLUMNS_COUNT * defaultHorizontalUnit);
        }

        private static Rectangle GetLineRectangle(int lineNumber, int columnNumber = 0, int columnCount = COLUMNS_COUNT)
        {
            return new Rectangle {
                X = defaultHorizontalMargin + defaultHorizontalPadding+ columnNumber* defaultHorizontalUnit,
                Y = defaultVerticalMargin + defaultVerticalPadding + (lineNumber > 0 ? defaultCaptionFont.Height + ((lineNumber - 1) * defaultFont.Height) : 0),
                Width = columnCount* defaultHorizontalUnit,
                Height = lineNumber > 0 ? defaultFont.Height : defaultCaptionFont.Height
            };
        }

        public static byte[] GenerateImage(StampInfo stampInfo, bool transparent) 
        {
            var width = CalculateWidth(stampInfo);
            var height = CalculateHeight(stampInfo);
            // The bitmap is disposed when the method ends, which is after GetBytes has encoded it
            // on the return line.
            using var bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            bitmap.SetResolution(96, 96);
            using (var gfx = Graphics.FromImage(bitmap))
            using (var borderPen = new Pen(defaultColor, defaultStampBorderWidth))
            using (var tablePen = new Pen(defaultColor, defaultTableBorderWidth))
            {
                // A transparent background needs the 32bpp ARGB format chosen above; otherwise the
                // canvas is filled white.
                gfx.Clear(transparent ? Color.Transparent : Color.White);
                gfx.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                gfx.DrawRectangle(borderPen,
                    new Rectangle(defaultHorizontalMargin, defaultVerticalMargin, width- defaultHorizontalMargin, height- defaultVerticalMargin));
       
                
            
            gfx.DrawString("ДОКУМЕНТ ПОДПИСАН ПРОСТОЙ ЭЛЕКТРОННОЙ ПОДПИСЬЮ", defaultCaptionFont, defaultBrush,
                        GetLineRectangle(0, 0, COLUMNS_COUNT), ALIGN_CENTER);

                var line = 0;
                gfx.DrawString("Наименование:", defaultCaptionFont, defaultBrush,
                    GetLineRectangle(++line, 0, COLUMNS_COUNT), ALIGN_LEFT);
                gfx.DrawString("hash:", defaultCaptionFont, defaultBrush,
                    GetLineRectangle(++line, 0, COLUMNS_COUNT), ALIGN_LEFT);
                gfx.DrawString("Размер файла:", defaultCaptionFont, defaultBrush,
                    GetLineRectangle(++line, 0, COLUMNS_COUNT), ALIGN_LEFT);
                gfx.DrawString("Дата создания файла:", defaultCaptionFont, defaultBrush,
                    GetLineRectangle(++line, 0, COLUMNS_COUNT), ALIGN_LEFT);
                gfx.DrawString("Дата изменения файла:", defaultCaptionFont, defaultBrush,
                    GetLineRectangle(++line, 0, COLUMNS_COUNT), ALIGN_LEFT);
                line = 0;
                gfx.DrawString(stampInfo.Name, defaultCaptionFont, defaultBrush,
                    GetLineRectangle(++line, 2, COLUMNS_COUNT), ALIGN_LEFT);
                gfx.DrawString(stampInfo.Hash, defaultCaptionFont, defaultBrush,
                    GetLineRectangle(++line, 2, COLUMNS_COUNT), ALIGN_LEFT);
                gfx.DrawString(stampInfo.Size.ToString(), defaultCaptionFont, defaultBrush,
                    GetLineRectangle(++line, 2, COLUMNS_COUNT), ALIGN_LEFT);
                gfx.DrawString(stampInfo.CreationDate.ToString(), defaultCaptionFont, defaultBrush,
                    GetLineRectangle(++line, 2, COLUMNS_COUNT), ALIGN_LEFT);
                gfx.DrawString(stampInfo.ModificationDate.ToString(), defaultCaptionFont, defaultBrush,
                    GetLineRectangle(++line, 2, COLUMNS_COUNT), ALIGN_LEFT);
                line += 2;
                foreach (var signer in stampInfo.Signers)
                {
                    gfx.DrawString(signer.Name, defaultCaptionFont, defaultBrush,
                        GetLineRectangle(line, 0, COLUMNS_COUNT), ALIGN_LEFT);
                    gfx.DrawString(signer.Position, defaultCaptionFont, defaultBrush,
                        GetLineRectangle(line, 3, COLUMNS_COUNT), ALIGN_LEFT);
                    gfx.DrawString(signer.SignDate.ToString(), defaultCaptionFont, defaultBrush,
                        GetLineRectangle(line, 6, COLUMNS_COUNT), ALIGN_LEFT);
                    gfx.DrawString(signer.UserName, defaultCaptionFont, defaultBrush,
                        GetLineRectangle(line, 8, COLUMNS_COUNT), ALIGN_LEFT);

                    // Cell borders split each signer row into columns 0–2, 3–5, 6–7 and 8–9. These
                    // are where the name, position, sign date and user name begin.
                    gfx.DrawRectangle(tablePen,
                        GetLineRectangle(line, 0, 3));
                    gfx.DrawRectangle(tablePen,
                        GetLineRectangle(line, 3, 3));
                    gfx.DrawRectangle(tablePen,
                        GetLineRectangle(line, 6, 2));
                    gfx.DrawRectangle(tablePen,
                        GetLineRectangle(line, 8, 2));
                    line++;
                }
            }
            // GetBytes encodes as PNG when no format is given.
            return bitmap.GetBytes();
        }

    }
}
