/*
 * Writes log lines into a WPF RichTextBox as coloured paragraphs, one per line, with the prefix
 * kept as a hanging indent. WriteLine moves onto the box's UI thread and builds the paragraph. It
 * measures the prefix with MeasureStringWidth to set the indent, then scrolls to the end. A
 * console branch would write in the configured console colour instead, but the constructor sets
 * its flag to false.
 */
using JsonRPC.Shared.Interfaces;
using JsonRPC.Shared.Models.Log;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace EmulatorFrontendWpf.Models
{
    public class TextBoxLog : ILogWriter
    {
        bool useConsoleRedirect;
        private RichTextBox? richTextBox;

        public TextBoxLog(RichTextBox richBox)
        {
            this.useConsoleRedirect = false;
            this.richTextBox = richBox;
        }

        public void WriteLine(Config config, string prefix, string line)
        {
            if (this.useConsoleRedirect)
            {
                System.Console.ForegroundColor = config.ConsoleColor;
                System.Console.WriteLine(line);
                System.Console.ResetColor();
            }
            else
            {
                // Logging to WPF TextBox
                this.richTextBox!.Dispatcher.Invoke(() =>
                 {
                     Paragraph para = new Paragraph();
                     // The appended non-breaking space separates prefix and text and is counted in
                     // the measured width.
                     prefix = prefix + "\u00A0";
                     para.Inlines.Add(new Run(prefix));
                     para.Inlines.Add(new Run(line));

                     // Measure the width to ensure correct margins when text wraps.
                     int prefixPxCount = MeasureStringWidth(prefix);
                     // A negative first-line indent equal to the left margin makes wrapped lines
                     // start under the text, not under the prefix. For a prefix 60 pixels wide,
                     // the margin is 60 and the first line starts 60 to the left, at 0.
                     para.TextIndent = -prefixPxCount;
                     para.Margin = new Thickness(prefixPxCount, 0, 0, 0);

                     // Set color
                     para.Foreground = (new BrushConverter().ConvertFromString(config.WpfColor) as SolidColorBrush)!;
                     // Add text
                     this.richTextBox.Document.Blocks.Add(para);
                     // Scroll to end
                     this.richTextBox.ScrollToEnd();
                 });
            }
        }

        private int MeasureStringWidth(string candidate)
        {
            var formattedText = new FormattedText(
                candidate,
                CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight,
                new Typeface(
                    this.richTextBox!.FontFamily,
                    this.richTextBox.FontStyle,
                    this.richTextBox.FontWeight,
                    this.richTextBox.FontStretch),
                this.richTextBox.FontSize,
                Brushes.Black,
                new NumberSubstitution(),
                1);
            // The width is measured with the box's own font. With the pixelsPerDip of 1 passed
            // above, the product equals the width, rounded to an int; a width of 52.4 gives 52.
            return Convert.ToInt32(formattedText.Width * formattedText.PixelsPerDip);
        }
    }
}
