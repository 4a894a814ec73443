/*
 * Renders a product's fields as coloured text lines on a 200-pixel-wide light grey image and
 * returns it as a base64 JPEG string. The drawing runs twice. The first pass uses a 1x1 probe
 * bitmap only to add up the measured line heights; the second draws the watermark and text for
 * real on a bitmap of that height. StringAdd and WatermarkAdd draw through the g, arialFont and y
 * fields, which ImageSizeOfProductGet sets up for each pass, so both may only be called inside it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

using CatalogLoaderCommon;
using System.Runtime.InteropServices.ComTypes;

namespace CatalogLoaderWebAPI
{
    public class ProductTexts2Image
    {
        public string ProductAttributes2ImageString(Product product)
        {
            // Example: if twelve lines are drawn and each measures 16 px, the probe pass returns
            // 200x192, and the second pass draws the same twelve lines into a bitmap of that size.
            Size size;
            using (Bitmap probe = new Bitmap(1, 1))
            {
                ImageSizeOfProductGet(product, probe, false, out size);
            }

            using (Bitmap bitmap = new Bitmap(size.Width, size.Height))
            using (MemoryStream memstream = new MemoryStream())
            {
                ImageSizeOfProductGet(product, bitmap, true, out size);
                // Written as JPEG into memory, then the bytes are base64-encoded so they fit in a
                // JSON string field.
                bitmap.Save(memstream, ImageFormat.Jpeg);
                byte[] imageBytes = memstream.ToArray();
                return System.Convert.ToBase64String(imageBytes);
            }
        }

        /// <summary>
        /// Draws four lines of repeated text vertically in opaque cyan at 40 pt; alpha 255 means no
        /// transparency. It draws through the field g, so a Graphics must already be open on this
        /// bitmap.
        /// </summary>
        private void WatermarkAdd(Bitmap bitmap)
        {
            int transparency = 255;

            using (SolidBrush b = new SolidBrush(Color.FromArgb(transparency, Color.Cyan)))
            using (Font wmFont = new Font("Arial", 40))
            using (StringFormat wmFormat = new StringFormat())// declare format for the string
            {
                // With centre line alignment and vertical direction, the text block is centred on
                // x = Width / 2, which is 100 for the 200-px image.
                int wmX = bitmap.Width / 2;
                wmFormat.LineAlignment = StringAlignment.Center;//align the center of the text to the center of the line 
                wmFormat.FormatFlags = StringFormatFlags.DirectionVertical;//text will be written vertically 
                g.DrawString("Sample data. Sample data. Sample data. Sample data. Sample data. Sample data.\r\n" +
"Sample data. Sample data. Sample data. Sample data. Sample data. Sample data.\r\n" +
"Sample data. Sample data. Sample data. Sample data. Sample data. Sample data.\r\n" +
"Sample data. Sample data. Sample data. Sample data. Sample data. Sample data.", wmFont, b,
                wmX, 0, wmFormat);
            }
        }

        Font arialFont;
        /// <summary>
        /// Open only inside the using in ImageSizeOfProductGet, which also disposes it at the end
        /// of each pass.
        /// </summary>
        Graphics g;
        /// <summary>
        /// Top of the next line to draw. It ends each pass as the total height drawn.
        /// </summary>
        float y = 0.0f;

        /// <summary>
        /// Clears the bitmap, optionally adds the watermark, then draws yellow section headers, red
        /// labels and black values in a fixed order. The size it returns is 200 wide by the summed
        /// height.
        /// </summary>
        private void ImageSizeOfProductGet(Product product, Bitmap bitmap, bool watermarkAdd, out Size size)
        {
            // Reset so each pass measures from the top; otherwise the second pass would start
            // below the first pass's total.
            y = 0.0f;
            using (g = Graphics.FromImage(bitmap)) // Don't forget this using!
            {
                // A new Bitmap starts transparent, so the fill gives the JPEG a defined
                // background. On the probe it covers a single pixel.
                g.FillRegion(Brushes.LightGray, new Region(new Rectangle(0, 0, bitmap.Width, bitmap.Height)));
                if (watermarkAdd)
                {
                    // Drawn before any text so the text lies on top of it. It is drawn only in the
                    // second pass, because the probe is never returned.
                    WatermarkAdd(bitmap);
                }
                using (arialFont = new Font("Arial", 10))
                {
                    StringAdd("Основные параметры", Brushes.Yellow);
                    StringAdd("Имя", Brushes.Red);
                    StringAdd(product.Name, Brushes.Black);
                    StringAdd("Артикул", Brushes.Red);
                    StringAdd(product.Art, Brushes.Black);
                    // Name and article always get a label and value. The optional fields below are
                    // drawn only when non-empty.
                    if (product.FullDescription.Length > 0)
                    {
                        StringAdd("Полное описание", Brushes.Red);
                        StringAdd(product.FullDescription, Brushes.Black);
                    }
                    if (product.SmallDescription.Length > 0)
                    {
                        StringAdd("Краткое описание", Brushes.Red);
                        StringAdd(product.SmallDescription, Brushes.Black);
                    }
                    if (product.Price.Length > 0)
                    {
                        StringAdd("Стоимость", Brushes.Red);
                        StringAdd(product.Price, Brushes.Black);
                    }
                    if (product.Manufacturer.Length > 0)
                    {
                        StringAdd("Производитель", Brushes.Red);
                        StringAdd(product.Manufacturer, Brushes.Black);
                    }
                    if (product.Color.Length > 0)
                    {
                        StringAdd("Цвет", Brushes.Red);
                        StringAdd(product.Color, Brushes.Black);
                    }
                    //Дополнительные параметры
                    var dyn_params = product.GetDynamicAttributes();
                    // The dynamic section appears only when there is at least one attribute. Each
                    // pair's key is shown as the label, and its value names the attribute to read.
                    if (dyn_params.Count > 0)
                    {
                        StringAdd("Динамические параметры", Brushes.Yellow);
                        foreach (KeyValuePair<string, string> kvp in dyn_params)
                        {
                            StringAdd(kvp.Key, Brushes.Red);
                            StringAdd(product.GetAttributeValue(kvp.Value), Brushes.Black);
                        }
                    }
                }
            }
            // The cast truncates, so a total of 95.7 gives a 95-pixel-high image. The width is
            // fixed at 200 whatever the measured line widths.
            size = new Size(200, (int)y);
        }

        /// <summary>
        /// Draws the text at the left edge at the current y and advances y by its measured height.
        /// A string with line breaks measures taller, so it moves y down by several lines.
        /// </summary>
        void StringAdd(string text, Brush b)
        {
            g.DrawString(text, arialFont, b, new PointF(0.0f, y));
            SizeF textSize = g.MeasureString(text, arialFont);
            y += textSize.Height;
        }

        Font FindBestFitFont(Graphics g, String text, Font font, Size proposedSize)
        {
            while (true)
            {
                SizeF size = g.MeasureString(text, font);
                if (size.Height <= proposedSize.Height
                        && size.Width <= proposedSize.Width)
                {
                    return font;
                }

                Font oldFont = font;
                font = new Font(
                        font.Name,
                        (float)(font.Size * 0.9),
                        font.Style);
                oldFont.Dispose();
            }
        }
    }
}
