namespace daReport {
	using System.Windows.Forms;

	//=====  Page Layout Changed  ===============================
	public delegate void PageLayoutChangedHandler(object sender);

	//=====  Page Size Changed  =================================
	public delegate void PageSizeChangedHandler(object sender);

	//=====  Margins Changed  ===================================
	public delegate void MarginsChangedHandler(object sender);
}
