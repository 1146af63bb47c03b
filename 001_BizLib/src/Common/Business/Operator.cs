/*
 * Plain data holder pairing an operator ID string with an admin flag.
 */
namespace BizLib.Common.Business
{
    public class Operator
    {
        public string OperatorID = string.Empty;//操作员ID
        public bool IsAdmin = false;//是否具有管理员权限
    }
}
