/*
 * Holds string constants shared across the library: the software version, the default group's key
 * in the product table, help and site addresses, operator-type codes and member-status codes.
 */
namespace BizLib.Common
{
    public class ConstValues
    {
        public const string SOFT_VERSION = "5.0";
        //系统默认组在品种表里的Key值
        public const string DEFAULT_GROUP_DATAKEY = "1";
        //公司网址
        public const string DRAREVIK_URL = "http://www.vendor.example/";
        public const string HELP_PAGE_URL = "http://www.vendor.example/help/MemberManager/v5/";
        public const string DRAREVIK_COMPANY_NAME = "示例软件科技有限公司";
        //操作员类型：管理员
        public const string OPERATOR_TYPE_ADMIN = "1";
        //操作员类型：一般
        public const string OPERATOR_TYPE_COMMON = "0";

        /// <summary>
        /// Member status code stored for a member in normal standing.
        /// </summary>
        public const string MEMBER_STATUS_NORMAL = "Y";
        /// <summary>
        /// Member status code stored for a member whose card is marked lost.
        /// </summary>
        public const string MEMBER_STATUS_LOSS = "L";
    }
}
