/*
 * Fills {0}-style placeholders in SQL text with caller values. With the numeric type, every value
 * must parse as an invariant-culture decimal or an ArgumentException is thrown. Any other type,
 * not only VCHAR, wraps each value in single quotes and doubles the quotes inside it. Either way
 * the result comes from string.Format, and empty SQL returns an empty string.
 */
using System;
using System.Globalization;
using System.Management;

namespace BizLib.Common.Utils
{
    public class UtilBase
    {
        public const string SQLPARAM_TYPE_VCHAR = "VCHAR";
        public const string SQLPARAM_TYPE_NUM = "NUM";
        public static string FormatSQL(String strSQL, string strParamType, params string[] strParams)
        {
            if (string.IsNullOrEmpty(strSQL))
            {
                return string.Empty;
            }
            if (strParams.Length == 0)
            {
                return strSQL;
            }

            if (strParamType == SQLPARAM_TYPE_NUM)
            {
                for (int i = 0; i < strParams.Length; i++)
                {
                    decimal dummy;
                    if (strParams[i] == null || !decimal.TryParse(strParams[i], NumberStyles.Float, CultureInfo.InvariantCulture, out dummy))
                    {
                        throw new ArgumentException("Parameter " + i + " is not a number.", "strParams");
                    }
                }
                return string.Format(strSQL, strParams);
            }
            else
            {
                for (int i = 0; i < strParams.Length; i++)
                {
                    // For example, O'Neil becomes 'O''Neil'. The caller's array is rewritten in
                    // place, and a null value throws at Replace.
                    strParams[i] = "'" + strParams[i].Replace("'", "''") + "'";
                }
                return string.Format(strSQL, strParams);
            }
        }
    }
}
