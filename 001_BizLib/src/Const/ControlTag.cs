/*
 * Holds the tag strings that identify the program's screens and controls: member forms, dealing,
 * settings, history, reports and common pages. Each tag is compared as an exact string. Some
 * values match their constant names and some do not, for example FM01_MemberManage and
 * MemberCharge, so always use the constant rather than retyping its value.
 */
namespace BizLib.Const
{
    public class ControlTag
    {
        public const string FM03_ADD_MEMBER = "FM03_ADD_MEMBER";
        public const string FM01_MEMBER_MANAGE = "FM01_MemberManage";
        public const string UC_MEMBER_CHARGE = "MemberCharge";

        public const string FS03_OPERATOR = "FS03_OPERATOR";
        public const string FS04_MEMBER_GRADE = "FS04_MEMBER_GRADE";
        public const string FS01_BASE_INFO = "FS01_BASE_INFO";

        public const string FM02_DEAL = "FM02_DEAL";
        public const string FM02_DealBG = "FM02_DealBG";

        public const string FS05_SHOPPING_GUIDE = "FS05_SHOPPING_GUIDE";
        public const string FS02_PRODUCT = "FS02_Product";

        /// <summary>
        /// This value, FS03_MemberGrade, differs from FS04_MEMBER_GRADE above even though both
        /// names refer to member grades.
        /// </summary>
        public const string FS03_MEMBER_GRADE= "FS03_MemberGrade";
        public const string FS07_UpdateSoft = "FS07_UpdateSoft";
        public const string FS06_BackupDB= "FS06_BackupDB";

        /// <summary>
        /// This value and the next both end with a space, so any tag compared with them must
        /// include that space.
        /// </summary>
        public const string FM05_MEMBER_CHARGE_HISTORY = "FM05_MEMBER_CHARGE_HISTORY ";
        public const string FM06_MEMBER_DEAL_HISTOR = "FM06_MEMBER_DEAL_HISTOR ";

        public const string FR01_MemberReport = "FR01_MemberReport";
        public const string FR02_SellReport = "FR02_SellReport";
        public const string FR03_MemberChargeReport = "FR03_MemberChargeReport";
        public const string FR04_ShoppingGuideSellReport = "FR04_ShoppingGuideSellReport";
        public const string FR05_MemberDealSortReport = "FR05_MemberDealSortReport";

        public const string FC01_NoLimits = "FC01_NoLimits";
        public const string FC02_IndexForm = "FC02_IndexForm";
    }
}
