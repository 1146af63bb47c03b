/*
 * Prints a receipt through SysUtil to the default printer, which writes each job as a PDF in
 * PDF_FOLDER. The test turns the new PDF into text and checks that it holds the title, items,
 * amounts and cashier. The template has to be made before PrintReport runs. A second test expects
 * PrintReport to return quietly when printing is off or no SysInfo is given.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BizLib.Common.Business;
using BizLib.Common.Utils;
using Xunit;

namespace BizLib.Tests
{
    public class PrintTests : TestDatabase
    {
        // Where the printer stand-in (stubs/printer/setup.sh) writes each job as a PDF.
        private const string PDF_FOLDER = "/var/spool/cups-pdf/receipts";

        [Fact]
        public void ReceiptReachesTheDefaultPrinter()
        {
            // The ampersand checks that the title comes through the XML template intact.
            SysUtil.MakePrintReportXMLTemplate("Tea & Cake Receipt", Application.StartupPath);
            DataTable dt = new DataTable();
            foreach (string strColumn in new[] { "PRODUCT_NAME", "PRODUCT_PRICE", "PRODUCT_COUNT", "TOTAL_PRICE" })
            {
                dt.Columns.Add(strColumn);
            }
            dt.Rows.Add("Green Tea", "3.50", "2", "7.00");
            dt.Rows.Add("Rice Cake", "5.00", "1", "5.00");
            // The files already present are listed first, so the new PDF can be found as the one
            // not among them.
            string[] arrBefore = Directory.GetFiles(PDF_FOLDER);

            // The amounts are total, paid and change: 20.00 − 12.00 = 8.00.
            SysUtil.PrintReport(dt, SysUtil.GetSysBaseInfo(), "cashier9", "12.00", "20.00", "8.00");

            string strText = ReadNewPdf(arrBefore);
            foreach (string strPart in new[] { "Tea & Cake Receipt", "Green Tea", "Rice Cake", "7.00", "12.00", "20.00", "8.00", "cashier9" })
            {
                Assert.Contains(strPart, strText);
            }
        }

        [Fact]
        public void NoReceiptWhenPrintingIsOff()
        {
            // It returns before it touches the table.
            SysUtil.PrintReport(null, new SysInfo { IsPrintReport = false }, "", "", "", "");
            // A null SysInfo must not throw either.
            SysUtil.PrintReport(null, null, "", "", "", "");
        }

        private static string ReadNewPdf(string[] arrBefore)
        {
            // The folder is polled up to 120 times at 500 ms, about a minute in all.
            for (int i = 0; i < 120; i++)
            {
                string strPdf = Directory.GetFiles(PDF_FOLDER).Except(arrBefore).FirstOrDefault();
                if (strPdf != null)
                {
                    // The one-second pause gives the PDF time to finish writing before it is read.
                    Thread.Sleep(1000);
                    // With "-" as the output, pdftotext writes to standard output. That output is
                    // read to the end before WaitForExit, so a full pipe cannot block the child.
                    Process p = Process.Start(new ProcessStartInfo("pdftotext", "\"" + strPdf + "\" -") { RedirectStandardOutput = true, UseShellExecute = false });
                    string strText = p.StandardOutput.ReadToEnd();
                    p.WaitForExit();
                    return strText;
                }
                Thread.Sleep(500);
            }
            throw new TimeoutException("No PDF came from the printer.");
        }
    }
}
