namespace daReport {
	using System;
	using System.Collections;
	using System.Data;
	using System.Drawing;
	using System.Drawing.Printing;
	using System.Globalization;
	using System.Xml;

	/// <summary>
	/// Prints one page from an XML template: its items in order, each text with its {parameters}
	/// filled in, and each table as a line per row of the added DataTable of the same name.
	/// </summary>
	public class DaPrintDocument : PrintDocument {
		private Hashtable m_htTables = new Hashtable();
		private Hashtable m_htParameters = new Hashtable();
		private XmlDocument m_xmlTemplate = new XmlDocument();

		//=====  Data tables, kept by their TableName  ==============
		public void AddData(DataTable dtData) {
			m_htTables[dtData.TableName] = dtData;
		}

		//=====  Template file  =====================================
		public void setXML(string strFileName) {
			m_xmlTemplate.Load(strFileName);
		}

		public void SetParameters(Hashtable htParameters) {
			m_htParameters = htParameters;
		}

		protected override void OnPrintPage(PrintPageEventArgs e) {
			base.OnPrintPage(e);
			XmlElement xmlReport = m_xmlTemplate.DocumentElement;
			float fSize = float.Parse(xmlReport.GetAttribute("size"), CultureInfo.InvariantCulture);
			using (Font font = new Font(xmlReport.GetAttribute("font"), fSize)) {
				float fLeft = e.MarginBounds.Left;
				float fY = e.MarginBounds.Top;
				float fLineHeight = font.GetHeight(e.Graphics);
				foreach (XmlElement xmlItem in xmlReport.SelectNodes("*")) {
					if (xmlItem.Name == "text") {
						e.Graphics.DrawString(FillParameters(xmlItem.InnerText), font, Brushes.Black, fLeft, fY);
						fY += fLineHeight;
					}
					else if (xmlItem.Name == "table") {
						DataTable dtData = (DataTable)m_htTables[xmlItem.GetAttribute("name")];
						if (dtData == null) {
							continue;
						}
						foreach (DataRow dr in dtData.Rows) {
							// Each column is as wide as its width, in hundredths of an inch.
							float fX = fLeft;
							foreach (XmlElement xmlColumn in xmlItem.SelectNodes("column")) {
								e.Graphics.DrawString(dr[xmlColumn.GetAttribute("name")].ToString(), font, Brushes.Black, fX, fY);
								fX += float.Parse(xmlColumn.GetAttribute("width"), CultureInfo.InvariantCulture);
							}
							fY += fLineHeight;
						}
					}
				}
			}
			e.HasMorePages = false;
		}

		private string FillParameters(string strText) {
			foreach (DictionaryEntry de in m_htParameters) {
				strText = strText.Replace("{" + de.Key + "}", Convert.ToString(de.Value));
			}
			return strText;
		}
	}
}
