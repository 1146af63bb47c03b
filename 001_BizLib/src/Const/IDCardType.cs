/*
 * Codes stored for the type of identity document: 10 to 13, one constant for each.
 */
namespace BizLib.Const
{
    public class IDCardType
    {
        //身份证--10
        public const string SHEN_FEN_ZHENG = "10";
        //工作证--11
        public const string GONG_ZOU_ZHENG = "11";
        //户口簿--12
        public const string HU_KOU_BEN = "12";
        //军官证--13
        public const string JUN_GUAN_ZHENG = "13";
    }
}
