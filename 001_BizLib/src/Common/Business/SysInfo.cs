namespace BizLib.Common.Business
{
    /// <summary>
    /// Sales settings kept in memory; the Y/N flags are strings, with "N" meaning the change is not
    /// allowed by default.
    /// </summary>
    public class SysInfo
    {
        /// <summary>
        /// 是否打印发票
        /// </summary>
        public bool IsPrintReport;

        /// <summary>
        /// 比率，默认是10%
        /// </summary>
        public int BonusRatio = 10;

        /// <summary>
        /// 是否能修改提成比例，默认不能
        /// </summary>
        public string CanMoidfiBonus = "N";

        /// <summary>
        /// 是否能修改销售金额，默认不能
        /// </summary>
        public string CanMoidfiMoney = "N";

        /// <summary>
        /// 是否能修改折扣
        /// </summary>
        public string CanMoidfiDiscount = "N";

        /// <summary>
        /// 发票标题
        /// </summary>
        public string ReportTitle = string.Empty;

        /// <summary>
        /// report打印份数
        /// </summary>
        public int PrintReportNum = 1;
    }
}
