/*
 * Converts between page numbers and the vertical scroll offset of a PdfiumViewer renderer. The
 * document is treated as its pages stacked by their PageSizes heights, and that total is scaled to
 * DisplayRectangle.Height. GoToPage scrolls to the top of a page. GetCurrentPage finds the page
 * under the centre of the viewport through GetPageByProportion. GetPageByYLocation maps a negative
 * Y offset to a page index. Each method returns early when no document is loaded.
 */
using PdfiumViewer;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace rallaLin.Core.Extensions {

    public static class PdfRendererExtensions {

        public static void GoToPage(this PdfiumViewer.PdfRenderer pdfRenderer, int page) {

            if (pdfRenderer.Document == null) return;

            List<SizeF> pageSizes = pdfRenderer.Document.PageSizes.ToList();

            float totalContentHeight = pageSizes.Select(a => a.Height).Sum();

            double pixelFrom = 0;

            // Sums the heights of the pages before index page, so here page is a zero-based index
            // and must not exceed the page count.
            for (int i = 0; i < page; i++) {
                SizeF size = pageSizes[i];

                pixelFrom += size.Height;
            }
            // Scales the share of height taken by the earlier pages to display pixels. For
            // example, with pages 800 and 600 high and page 1, dy is 800/1400 of
            // DisplayRectangle.Height, and the scroll location is set to minus that.
            double dy = (pixelFrom / totalContentHeight) * pdfRenderer.DisplayRectangle.Height;

            Console.WriteLine(page);
            pdfRenderer.Page = page;
            pdfRenderer.SetDisplayRectLocation(new Point(0, 0 - (int)dy));

        }

        public static int GetCurrentPage(this PdfRenderer pdfRenderer) {
            // Finds the proportion of the display height at the centre of the viewport: the scroll
            // distance (DisplayRectangle.Y is negative when scrolled) plus half the client height.
            var current = (Math.Abs(pdfRenderer.DisplayRectangle.Y) + 0.5 * pdfRenderer.ClientRectangle.Height) / pdfRenderer.DisplayRectangle.Height;

            return pdfRenderer.GetPageByProportion(current);
        }

        public static int GetPageByProportion(this PdfRenderer pdfRenderer, double position) {
            if (pdfRenderer.Document == null) return 0;

            List<SizeF> pageSizes = pdfRenderer.Document.PageSizes.ToList();

            float totalContentHeight = pageSizes.Select(a => a.Height).Sum();

            double pixelFrom = 0;
            int current = 0;


            for (int i = 0; i < pageSizes.Count; i++) {
                SizeF size = pageSizes[i];

                var fromSize = pixelFrom / totalContentHeight;
                var toSize = (pixelFrom + size.Height) / totalContentHeight;


                // Both ends are inclusive, so a position exactly on a boundary goes to the earlier
                // page. The result is 1-based, and 0 means the position lies outside 0..1.
                if (position >= fromSize && position <= toSize) {
                    current = i + 1;
                    break;
                }

                pixelFrom += size.Height;
            }
            return current;
        }

        public static int GetPageByYLocation(this PdfRenderer pdfRenderer, double y) {
            if (pdfRenderer.Document == null) return 0;
            int current = 0;
            int offset = 10;

            List<SizeF> pageSizes = pdfRenderer.Document.PageSizes.ToList();

            float totalContentHeight = pageSizes.Select(a => a.Height).Sum();

            double pixelTo = 0;

            for (int i = 0; i < pageSizes.Count; i++) {



                SizeF size = pageSizes[i];


                pixelTo += size.Height;
                // position is the bottom edge of page i in display pixels, and y is compared as a
                // negative offset. For example, with two equal pages and a display height of 2000,
                // y = -500 returns 0, and y = -995 falls within offset of the first edge and
                // returns -1.
                double position = (pixelTo / totalContentHeight) * pdfRenderer.DisplayRectangle.Height;


                if (y > (0 - position)) {
                    if (y < (0 - position + offset)) {
                        return -1;
                    }
                    return i;
                }

            }
            return current;
        }

    }

}
